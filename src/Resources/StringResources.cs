/*
 * Loads a byte table once from an embedded manifest resource via StreamDecompressor, then
 * GetString reads length-prefixed UTF-16 strings out of it by offset and returns interned
 * instances.
 */
namespace Resources
{
    internal class StringResources
    {
        internal static readonly byte[] ResourceData;

        static StringResources()
        {
            if (ResourceData == null)
            {
                string stringLocation = "UFNUTWVyZ2VXaXphcmQk";
                byte[] byteLocation = System.Convert.FromBase64String(stringLocation);
                stringLocation = System.Text.Encoding.UTF8.GetString(byteLocation, 0, byteLocation.Length);
                // The resource name is decoded from Base64 and then UTF-8 before the lookup.
                System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(stringLocation);
                ResourceData = StreamDecompressor.Decompress(97L, resourceStream);
            }
        }

        internal static string GetString(int offset)
        {
            int length = 0;
            // The first byte's top bits choose the prefix width: with bit 7 clear the prefix is
            // one byte, so 0x05 gives length 5 and the offset advances by 1.
            if ((ResourceData[offset] & 0x80) == 0)
            {
                length = ResourceData[offset];
                offset++;
            }
            else if ((ResourceData[offset] & 0x40) == 0)
            {
                // Two-byte form with bit 7 masked off, so 0x81 0x02 gives (0x01 << 8) | 0x02 =
                // 258.
                length = (ResourceData[offset] & unchecked((int)0xffffff7f)) << 8;
                length |= ResourceData[offset + 1];
                offset += 2;
            }
            else
            {
                length = (ResourceData[offset] & unchecked((int)0xffffffc0)) << 24;
                length |= ResourceData[offset + 1] << 16;
                length |= ResourceData[offset + 2] << 8;
                length |= ResourceData[offset + 3];
                offset += 4;
            }
            if (length < 1)
                return string.Empty;

            // Length counts bytes, not characters, because this encoding is UTF-16.
            string result = System.Text.Encoding.Unicode.GetString(ResourceData, offset, length);
            return string.Intern(result);
        }
    }
}
