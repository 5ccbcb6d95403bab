using System;
using System.DirectoryServices;

namespace Selledor.Utils.ActiveDirectory
{
    public abstract class Tools
    {
        /// <summary>
        /// A static method for formatting a byte array into a raw string.
        /// </summary>
        /// <param name="str"></param>
        /// <returns>A formatted hex-string of characters.</returns>
        public static string quote(byte[] str)
        {
            string strQuoted = "";

            foreach (byte b in str)
            {
                // Repeated string concatenation makes this quadratic in the input length, which is
                // acceptable for SIDs and GUIDs of 16 to 28 bytes.
                strQuoted += String.Format("\\{0}", b.ToString("x2"));
            }

            return strQuoted;
        }

        /// <summary>
        /// A static method for escaping the characters that have a special meaning in an LDAP search filter.
        /// </summary>
        /// <param name="value">The value to put into a search filter.</param>
        /// <returns>The escaped value.</returns>
        public static string escape(string value)
        {
            string strEscaped = "";

            foreach (char c in value)
            {
                // Only the backslash, '*', '(', ')' and NUL characters are escaped, using their
                // hex codes. The backslash is handled like the others because each character is
                // processed once.
                switch (c)
                {
                    case '\\': strEscaped += "\\5c"; break;
                    case '*': strEscaped += "\\2a"; break;
                    case '(': strEscaped += "\\28"; break;
                    case ')': strEscaped += "\\29"; break;
                    case '\0': strEscaped += "\\00"; break;
                    default: strEscaped += c; break;
                }
            }

            return strEscaped;
        }
    }
}
