/*
 * Sets the calling thread's UI culture from a language choice, so resources looked up afterwards
 * on that thread use the matching neutral culture. Only the calling thread changes; when this is
 * called from a worker, the UI thread keeps its culture.
 */
using System.Threading;
using System.Globalization;

namespace Selledor.Baseline.GUI.Common
{
	public class LanguageManager
	{
         public enum Languages
        {
            English = 1,
            Spanish = 2,
            French = 3,
            Norweigan = 4,
            Swedish = 5,
            Danish = 6
        }

        /// <summary>
        /// An int with no matching member, such as 0 or 7, casts without error and falls to the
        /// default case, which leaves the culture unchanged.
        /// </summary>
        public static void SetLanguage(int lang)
        {
            SetLanguage((Languages)lang);
        }

        public static void SetLanguage(Languages lang)
        {
            switch (lang)
            {
                case Languages.English:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                    break;
                case Languages.French:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr");
                    break;
                case Languages.Norweigan:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("no");
                    break;
                case Languages.Spanish:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("es");
                    break;
                case Languages.Swedish:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("sv");
                    break;

                case Languages.Danish:
                    System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("da");
                    break;
                default:
                    break;
            }
        }
    }
}
