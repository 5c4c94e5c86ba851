/*
 * Static converters from raw byte buffers to numbers, flags and text. Multi-byte integers are
 * built little-endian, with the lowest byte first. Only GetU16 and GetU32 check bounds, and they
 * return 0 when too few bytes remain.
 */
using System.Linq;

namespace Zalrevel.Common.PCL
{
    public static class ByteParserHelper
    {
        /// <summary>
        /// Copies each char's two UTF-16 bytes as they sit in memory, with no encoding applied, so
        /// "AB" gives 4 bytes; GetString does the reverse copy.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            var bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static string GetString(byte[] bytes)
        {
            var chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }

        /// <summary>
        /// Maps each byte to the char with the same code, one char per byte, so 0x41 becomes 'A'.
        /// </summary>
        public static string GetStringFromBytes(byte[] value)
        {
            return value.Aggregate(string.Empty, (current, b) => current + ((char)b).ToString());
        }

        /// <summary>
        /// Bit 0 is the least significant bit; for 0x05 with bitIndex 2 the mask is 0x04, so the
        /// result is true.
        /// </summary>
        public static bool GetBitSet(byte dataByte, int bitIndex)
        {
            return (dataByte & (1 << bitIndex)) > 0;
        }

        public static bool GetBool(byte byteValue)
        {
            return byteValue != 0;
        }

        public static float GetFloat(byte[] bytes, int startPosition)
        {
            return System.BitConverter.ToSingle(bytes, startPosition);
        }

        public static short GetS16(byte[] bytes, int startPos)
        {
            // The bytes 0x34, 0x12 give 0x1234, and 0xFF, 0xFF give -1 through the short cast.
            return (short)(bytes[startPos] | (bytes[startPos + 1] << 8));
        }

        public static int GetS32(byte[] bytes, int startPosition)
        {
            return (ushort)GetS16(bytes, startPosition) | GetS16(bytes, startPosition + 2) << 16;
        }

        public static ushort GetU8(byte[] bytes, int startPosition)
        {
            return bytes[startPosition];
        }

        public static short GetS8(byte[] bytes, int startPosition)
        {
            // The sbyte cast makes bytes 0x80 to 0xFF negative, so 0xFF returns -1.
            return (sbyte)bytes[startPosition];
        }

        public static ushort GetU16(byte[] bytes, int startPosition)
        {
            if (startPosition + 1 >= bytes.Length)
                return 0;
            return (ushort)(bytes[startPosition] | (ushort)(bytes[startPosition + 1] << 8));
        }

        public static uint GetU32(byte[] bytes, int startPosition)
        {
            if (bytes.Length <= startPosition + 3)
                return 0;
            return bytes[startPosition] | (uint)bytes[startPosition + 1] << 8 | (uint)bytes[startPosition + 2] << 16 | (uint)bytes[startPosition + 3] << 24;
        }
    }
}
