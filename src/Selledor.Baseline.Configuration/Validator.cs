/*
 * Static checks that report whether a string can be read as a given kind of value, returning false
 * instead of throwing when parsing fails. The numeric and boolean checks parse with XmlConvert, so
 * they accept XML Schema lexical forms rather than culture-specific ones.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Selledor.Baseline.Configuration
{
    internal static class Validator
    {
        // VALIDATE BY TYPE
        public static bool IsValidString(string str)
        {
            return (str != null);
        }

        public static bool IsValidLong(string str)
        {
            try
            {
                XmlConvert.ToInt64(str);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false; 
            }
            return true;
        }

        public static bool IsValidDouble(string str)
        {
            try
            {
                XmlConvert.ToDouble(str);
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// XmlConvert.ToBoolean accepts only 'true', 'false', '1' and '0', with surrounding white
        /// space, so 'True' fails.
        /// </summary>
        public static bool IsValidBoolean(string str)
        {
            try
            {
                XmlConvert.ToBoolean(str);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so 'daily' does not match 'Daily'.
        /// </summary>
        public static bool IsValidEnum(string str, List<string> validValues)
        {
            return validValues.Find ( v => { return v == str; } ) != null;
        }

        public static bool IsValidByteArray(string str)
        {
            return (str != null);
        }
    }
}
