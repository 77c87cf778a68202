/*
 * Stand-ins for Chilkat's Zip and Tar packers, with only the members the program calls. Their
 * licence check refuses every key, so the program stops where it tests the unlock; the packing
 * members still do their work with System.IO.Compression and a plain ustar writer.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Chilkat
{
    public class Zip
    {
        private string zipPath;
        private string sourceDir;

        public bool UnlockComponent(string key) { return false; }

        public bool NewZip(string path)
        {
            zipPath = path;
            return true;
        }

        public bool AppendFiles(string directory, bool recurse)
        {
            sourceDir = directory;
            return Directory.Exists(directory);
        }

        public bool WriteZipAndClose()
        {
            try
            {
                File.Delete(zipPath);
                ZipFile.CreateFromDirectory(sourceDir, zipPath);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }

    public class Tar
    {
        private string rootDir;

        public bool UnlockComponent(string key) { return false; }

        public string WriteFormat { get; set; }

        public bool AddDirRoot(string directory)
        {
            rootDir = directory;
            return Directory.Exists(directory);
        }

        public bool WriteTarGz(string path)
        {
            try
            {
                string baseDir = Path.GetDirectoryName(Path.GetFullPath(rootDir.TrimEnd('\\', '/')));
                using (Stream gz = new GZipStream(File.Create(path), CompressionMode.Compress))
                {
                    foreach (string file in Directory.GetFiles(rootDir, "*", SearchOption.AllDirectories))
                    {
                        byte[] data = File.ReadAllBytes(file);
                        string name = Path.GetFullPath(file).Substring(baseDir.Length + 1).Replace('\\', '/');
                        byte[] header = new byte[512];
                        Encoding.ASCII.GetBytes(name.Length > 99 ? name.Substring(name.Length - 99) : name).CopyTo(header, 0);
                        Encoding.ASCII.GetBytes("0000644\0").CopyTo(header, 100);
                        Encoding.ASCII.GetBytes(Convert.ToString(data.Length, 8).PadLeft(11, '0') + "\0").CopyTo(header, 124);
                        Encoding.ASCII.GetBytes("        ").CopyTo(header, 148);
                        header[156] = (byte)'0';
                        Encoding.ASCII.GetBytes("ustar\0" + "00").CopyTo(header, 257);
                        int sum = 0;
                        foreach (byte b in header) sum += b;
                        Encoding.ASCII.GetBytes(Convert.ToString(sum, 8).PadLeft(6, '0') + "\0 ").CopyTo(header, 148);
                        gz.Write(header, 0, 512);
                        gz.Write(data, 0, data.Length);
                        gz.Write(new byte[(512 - data.Length % 512) % 512], 0, (512 - data.Length % 512) % 512);
                    }
                    gz.Write(new byte[1024], 0, 1024);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
