using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Ionic.Zip
{
    public enum ExtractExistingFileAction
    {
        OverwriteSilently = 0
    }

    public class ZipEntry
    {
        public string FileName;
        public bool IsDirectory;

        internal Stream _stream;

        public void Extract(string baseDir, ExtractExistingFileAction action)
        {
            string dest = Path.Combine(baseDir, FileName);
            if (IsDirectory)
            {
                Directory.CreateDirectory(dest);
            }
            else
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dest));
                using (FileStream fs = File.Create(dest))
                using (Stream s = OpenReader())
                {
                    s.CopyTo(fs);
                }
            }
        }

        public Stream OpenReader()
        {
            return _stream;
        }
    }

    public class ZipFile : IDisposable
    {
        public List<ZipEntry> Entries = new List<ZipEntry>();

        public static ZipFile Read(string fileName)
        {
            ZipFile z = new ZipFile();
            using (FileStream fs = File.OpenRead(fileName))
            using (ZipArchive archive = new ZipArchive(fs, ZipArchiveMode.Read))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    ZipEntry zip = new ZipEntry();
                    zip.FileName = entry.FullName;
                    zip.IsDirectory = entry.FullName.EndsWith("/");
                    zip._stream = new MemoryStream();
                    using (Stream s = entry.Open())
                    {
                        s.CopyTo(zip._stream);
                    }
                    zip._stream.Position = 0;
                    z.Entries.Add(zip);
                }
                return z;
            }
        }

        public void ExtractAll(string baseDir, ExtractExistingFileAction action)
        {
            foreach (ZipEntry e in Entries)
                e.Extract(baseDir, action);
        }

        public void Dispose()
        {
        }
    }
}
