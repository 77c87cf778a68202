using System.IO;
using System.Text;

namespace WelneLix
{
    /// <summary>
    /// The kinds of item in the package skeleton that ConvertAndZip builds.
    /// </summary>
    public enum OPIMType
    {
        Text,
        Directory,
        Info,
        PkgInfo
    }

    /// <summary>
    /// The fixed contents of the package skeleton: the archive description written as text, and
    /// the two small package files written as bytes.
    /// </summary>
    public static class Entry
    {
        public static readonly string Archive = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<Archive version=\"1\"/>\r\n";

        public static readonly byte[] Info = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<plist version=\"1.0\"><dict/></plist>\r\n");

        public static readonly byte[] PkgInfo = Encoding.ASCII.GetBytes("BNDL????");
    }

    /// <summary>
    /// Records each skeleton item with its kind in the index file of the folder that holds it,
    /// one "kind, tab, name" line per item, so the package lists what it contains.
    /// </summary>
    public static class PackageIndex
    {
        public static void WriteOPIM(string path, OPIMType type)
        {
            string full = Path.GetFullPath(path.TrimEnd('\\', '/'));
            string index = Path.Combine(Path.GetDirectoryName(full), ".opim");
            File.AppendAllText(index, type + "\t" + Path.GetFileName(full) + "\r\n");
        }
    }
}
