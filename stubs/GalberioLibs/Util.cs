// Stand-in for the GalberioLibs device plugin: local notifications, the share sheet and the device locale.
using System.Globalization;
using UnityEngine;

namespace GalberioLibs
{
    public class LocaleInfo
    {
        private readonly string name;

        public LocaleInfo(string name) => this.name = name;

        public override string ToString() => name;
    }

    public static class Util
    {
        public static void SendNotification(int id, long delaySeconds, string title, string message, Color32 color,
            bool sound, bool vibrate, bool lights, string bigIcon)
        {
            EngineHost.Print("[Notification] schedule #" + id + " in " + delaySeconds + " s: " + title + " / " + message);
        }

        public static void CancelNotification(int id) => EngineHost.Print("[Notification] cancel #" + id);

        public static void SharedData(string title, string path, string url)
        {
            EngineHost.Print("[Share] " + title + " / " + path + " / " + url);
        }

        // "zh_CN"/"zh_TW" for Chinese, otherwise the culture name as is ("ko", "en-US"...).
        public static LocaleInfo GetCurrentLocale()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            string name = culture.Name;
            if (culture.TwoLetterISOLanguageName == "zh")
            {
                bool traditional = name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO");
                name = traditional ? "zh_TW" : "zh_CN";
            }
            return new LocaleInfo(name);
        }
    }
}
