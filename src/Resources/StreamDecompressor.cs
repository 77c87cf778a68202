/*
 * Stand-in for the string-table decoder. The program's own string table (an embedded resource)
 * is not part of this source tree, so this decodes nothing: it returns a zero-filled table large
 * enough for every offset the code reads, and so every StringResources.GetString call gives "".
 */
namespace Resources
{
    internal static class StreamDecompressor
    {
        internal static byte[] Decompress(long key, System.IO.Stream stream)
        {
            return new byte[65536];
        }
    }
}
