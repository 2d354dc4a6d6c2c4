using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace dalraRa.Shared
{
    public static class SharedUtilities
    {
        /// <summary>
        /// Makes the calling thread, and threads started later, use the user interface language
        /// of the installed system, which the desktop shows.
        /// </summary>
        public static void InitUICulture()
        {
            CultureInfo culture = CultureInfo.InstalledUICulture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>
        /// The subfolder of baseDirectory for the current UI culture, tried by full name, then
        /// three-letter and two-letter language name (e.g. "fr-FR", "fra", "fr"); baseDirectory
        /// itself when none exists.
        /// </summary>
        public static string GetLocalizedDirectory(string baseDirectory)
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            return new[] { culture.Name, culture.ThreeLetterISOLanguageName, culture.TwoLetterISOLanguageName }
                .Select(name => Path.Combine(baseDirectory, name))
                .FirstOrDefault(Directory.Exists) ?? baseDirectory;
        }
    }
}
