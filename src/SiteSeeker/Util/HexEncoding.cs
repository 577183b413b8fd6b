using System;
using System.Collections.Generic;
using System.Text;

namespace SiteSeeker.Util
{
    public class HexEncoding
    {
        public static string ToString(byte[] bytes)
        {
            StringBuilder s = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                s.Append(b.ToString("X2"));
            return s.ToString();
        }

        /// <summary>
        /// Reads the hex digits of a string two by two. Other characters, such as the dashes of
        /// BitConverter.ToString, and a last odd digit are skipped and counted in discarded.
        /// </summary>
        public static byte[] GetBytes(string hex, out int discarded)
        {
            List<byte> bytes = new List<byte>(hex.Length / 2);
            discarded = 0;
            int high = -1;
            foreach (char c in hex)
            {
                if (!Uri.IsHexDigit(c))
                {
                    discarded++;
                    continue;
                }
                if (high < 0)
                    high = Uri.FromHex(c);
                else
                {
                    bytes.Add((byte)(high * 16 + Uri.FromHex(c)));
                    high = -1;
                }
            }
            if (high >= 0)
                discarded++;
            return bytes.ToArray();
        }
    }
}
