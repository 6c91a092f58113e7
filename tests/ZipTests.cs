using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Ionic.Zip;
using Xunit;

namespace Tests
{
    public class ZipTests
    {
        [Fact]
        public void ReadAndExtractAllUnpacksEveryEntry()
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string zip = dir + ".zip";
            using (ZipArchive archive = new ZipArchive(File.Create(zip), ZipArchiveMode.Create))
            {
                foreach (string name in new[] { "a.txt", "sub/b.txt", "empty/" })
                {
                    using (Stream s = archive.CreateEntry(name).Open())
                    {
                        byte[] text = Encoding.UTF8.GetBytes(name.EndsWith("/") ? "" : "text of " + name);
                        s.Write(text, 0, text.Length);
                    }
                }
            }
            Directory.CreateDirectory(dir);
            using (Ionic.Zip.ZipFile z = Ionic.Zip.ZipFile.Read(zip))
            {
                z.ExtractAll(dir, ExtractExistingFileAction.OverwriteSilently);
                Assert.Equal(new[] { "a.txt", "sub/b.txt", "empty/" }, z.Entries.Select(e => e.FileName));
            }
            Assert.Equal("text of a.txt", File.ReadAllText(Path.Combine(dir, "a.txt")));
            Assert.Equal("text of sub/b.txt", File.ReadAllText(Path.Combine(dir, "sub", "b.txt")));
            Assert.True(Directory.Exists(Path.Combine(dir, "empty")));
        }
    }
}
