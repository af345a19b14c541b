using System;

namespace calravia.TiLocalDisplay.Protocol
{
    /// <summary>
    /// Turns a string of hex digits into bytes, two digits a byte, most significant first.
    /// </summary>
    public class HexEncoding
    {
        /// <summary>
        /// An odd count of digits leaves the last one out; bytesFilled is the length of the result.
        /// </summary>
        public static byte[] GetBytes(string hexString, out int bytesFilled)
        {
            bytesFilled = hexString.Length / 2;
            byte[] bytes = new byte[bytesFilled];
            for (int i = 0; i < bytesFilled; i++)
            {
                bytes[i] = Convert.ToByte(hexString.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
