using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    public class UpdaterTests
    {
        static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        static string Run(int status, byte[] body, string tmp)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                listener.Start();
                Task serve = Task.Run(() =>
                {
                    HttpListenerContext ctx = listener.GetContext();
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentLength64 = body.Length;
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                });
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Dir, "Updater.exe") + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                };
                psi.EnvironmentVariables["UPDATER_URL"] = "http://127.0.0.1:" + port + "/update.exe";
                psi.EnvironmentVariables["TMPDIR"] = tmp;
                using (Process p = Process.Start(psi))
                {
                    p.StandardInput.Close();
                    string output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    serve.Wait();
                    return output;
                }
            }
        }

        static string Scratch()
        {
            string tmp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tmp);
            return tmp;
        }

        [Fact]
        public void DownloadsSavesAndLaunchesInstaller()
        {
            string tmp = Scratch();
            byte[] installer = File.ReadAllBytes(Path.Combine(Dir, "update.exe"));
            string output = Run(200, installer, tmp);
            Assert.Contains("Download complete!", output);
            Assert.Contains("Update started.", output);
            string[] saved = Directory.GetFiles(tmp, "*", SearchOption.AllDirectories);
            Assert.Single(saved);
            Assert.Equal(installer, File.ReadAllBytes(saved[0]));
            Assert.Contains("Installer stand-in running from " + saved[0], output);
        }

        [Fact]
        public void FailedDownloadReportsErrorAndLaunchesNothing()
        {
            string output = Run(404, new byte[0], Scratch());
            Assert.Contains("ERROR downloading installer:", output);
            Assert.Contains("404", output);
            Assert.DoesNotContain("Launching installer", output);
        }
    }
}
