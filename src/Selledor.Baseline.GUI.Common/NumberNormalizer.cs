using System;

namespace Selledor.Baseline.GUI.Common
{
    /// <summary>
    /// Normalizes a number to its first three digits followed by zeros.
    /// </summary>
    public static class NumberNormalizer
    {
        /// <summary>
        /// Normalizes the number.
        /// </summary>
        /// <param name="aNumber">A number.</param>
        public static long NormalizeNumber(double aNumber)
        {
            //take the integer portion of anumber
            long numberAsLong = (long)Math.Round(aNumber);
            //convert to string
            string numberString = numberAsLong.ToString();
            int stringLength = numberString.Length;
            // Numbers of three characters or fewer, including any sign, come back unchanged.
            if (stringLength > 3)
            {
                // Keep the three leading characters and pad with zeros to the original length, so
                // the magnitude is kept. For example, 123456.7 rounds to 123457, which becomes
                // "123" plus "000", giving 123000.
                numberString = numberString.Substring(0, 3);
                numberString += RepeatString("0", stringLength - 3);
            }
            return long.Parse(numberString);
        }

     
        /// <summary>
        /// Repeats the string.
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="aString">A string.</param>
        /// <param name="qty">Quantity.</param>
        private static string RepeatString(string aString, int qty)
        {
            string stringToReturn = "";
            // A zero or negative quantity returns an empty string.
            for (int index = 0; index < qty; index++)
            {
                stringToReturn += aString;
            }
            return stringToReturn;
        }
    }
}
