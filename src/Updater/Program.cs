using System;
using System.Net;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Updater
{
    class Program
    {
        static AutoResetEvent downloadDone = new AutoResetEvent(false);

        static void Main()
        {
            Console.WriteLine("Starting update...");

            string installerUrl = Environment.GetEnvironmentVariable("UPDATER_URL") ?? "https://downloads.example/desktop-downloads/update.exe";

            // Временная папка для установщика
            string tempDir = Path.Combine(Path.GetTempPath(), "ZENVETO_Installer");
            Directory.CreateDirectory(tempDir);
            string installerPath = Path.Combine(tempDir, "ZENVETO_Setup.exe");

            // Включаем TLS1.2
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // ------------ ЗАГРУЗКА ------------
            Console.WriteLine("Downloading installer...\n");

            try
            {
                Exception downloadError = null;

                using (WebClient wc = new WebClient())
                {
                    wc.DownloadProgressChanged += (s, e) =>
                    {
                        DrawProgressBar(e.ProgressPercentage);
                    };

                    wc.DownloadFileCompleted += (s, e) =>
                    {
                        downloadError = e.Error;
                        downloadDone.Set();
                    };

                    wc.DownloadFileAsync(new Uri(installerUrl), installerPath);
                    downloadDone.WaitOne();
                }

                if (downloadError != null)
                    throw downloadError;

                Console.WriteLine("\n\nDownload complete!");
            }
            catch (Exception ex)
            {
                Console.WriteLine("\nERROR downloading installer: " + ex.Message);
                Console.ReadLine();
                return;
            }

            // ------------ ЗАПУСК УСТАНОВЩИКА ------------
            Console.WriteLine("Launching installer...");

            try
            {
                Thread.Sleep(400); // дать файлу закрыться
                Process.Start(new ProcessStartInfo
                {
                    FileName = installerPath,
                    UseShellExecute = true
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR: cannot start installer: " + ex.Message);
                Console.ReadLine();
                return;
            }

            Console.WriteLine("Update started. Close this window.");
            Thread.Sleep(1500);
        }

        // ---- Красивый прогресс-бар ----
        static void DrawProgressBar(int percent)
        {
            int barWidth = 50;
            int filled = percent * barWidth / 100;

            string bar =
                "[" + new string('█', filled) +
                new string('░', barWidth - filled) +
                $"] {percent}%";

            Console.CursorLeft = 0;
            Console.Write(bar);
        }
    }
}
