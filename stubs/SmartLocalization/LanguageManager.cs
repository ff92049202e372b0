// Stand-in for SmartLocalization (LanguageManager): reads Assets/Resources/Localization/<code>.txt, one key=value a line.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager
    {
        static LanguageManager s_instance;

        static LanguageManager()
        {
            UnityEngine.Engine.onReset += () => s_instance = null;
        }

        /// <summary>The manager, created (with the default language loaded) on first use.</summary>
        public static LanguageManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new LanguageManager();
                    s_instance.ChangeLanguage(s_instance.defaultLanguage);
                }
                return s_instance;
            }
        }

        public static bool HasInstance { get { return s_instance != null; } }

        /// <summary>Unity keeps the manager across scenes; this plain object lives as long as Instance anyway.</summary>
        public static void SetDontDestroyOnLoad() { }

        public string defaultLanguage = "en";

        public event ChangeLanguageEventHandler OnChangeLanguage;

        Dictionary<string, string> m_texts = new Dictionary<string, string>();

        static string DataPath(string code)
        {
            return Path.Combine(System.AppContext.BaseDirectory, "Assets", "Resources", "Localization", code + ".txt");
        }

        static string Normalize(string code)
        {
            return string.IsNullOrEmpty(code) ? null : code.Trim().ToLowerInvariant();
        }

        /// <summary>The culture for a language code, or null when the game ships no data for it.</summary>
        public SmartCultureInfo GetCultureInfo(string languageCode)
        {
            string code = Normalize(languageCode);
            if (code == null || code.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !File.Exists(DataPath(code)))
                return null;
            return new SmartCultureInfo(code);
        }

        /// <summary>The machine's UI language if supported, else the default language.</summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            string device = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return GetCultureInfo(device) ?? GetCultureInfo(defaultLanguage) ?? new SmartCultureInfo(defaultLanguage);
        }

        public void ChangeLanguage(SmartCultureInfo cultureInfo)
        {
            if (cultureInfo == null) return;
            ChangeLanguage(cultureInfo.languageCode);
        }

        /// <summary>Loads the language's data and tells the listeners; an unknown code keeps the current language.</summary>
        public void ChangeLanguage(string languageCode)
        {
            SmartCultureInfo culture = GetCultureInfo(languageCode);
            if (culture == null) return;

            var texts = new Dictionary<string, string>();
            foreach (string raw in File.ReadAllLines(DataPath(culture.languageCode), Encoding.UTF8))
            {
                string line = raw.TrimEnd('\r');
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
            }
            m_texts = texts;

            ChangeLanguageEventHandler handler = OnChangeLanguage;
            if (handler != null) handler(this);
        }

        /// <summary>The text for a key in the loaded language, or null when the key is missing.</summary>
        public string GetTextValue(string key)
        {
            string value;
            if (key != null && m_texts.TryGetValue(key, out value)) return value;
            return null;
        }
    }
}
