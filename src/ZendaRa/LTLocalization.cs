using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Localized text from the table Resources/Localization: a header "key,EN,CN", then a key and
    /// its text in each language on every line.
    /// </summary>
    public static class LTLocalization
    {
        private const string TABLE_PATH = "Localization";

        private static Dictionary<string, string[]> table;

        private static List<string> languages;

        /// <summary>
        /// The current language.
        /// </summary>
        public static LanguageType LanguageType { get; set; }

        /// <summary>
        /// The key's text in the current language; the key itself when the table lacks it.
        /// </summary>
        public static string GetText(string key)
        {
            if (table == null)
            {
                Load();
            }
            string[] row;
            int column = languages.IndexOf(LanguageType.ToString()) + 1;
            if (!table.TryGetValue(key, out row) || column <= 0 || column >= row.Length)
            {
                return key;
            }
            return row[column];
        }

        private static void Load()
        {
            table = new Dictionary<string, string[]>();
            string[] lines = Resources.Load<TextAsset>(TABLE_PATH).text.Replace("\r", string.Empty).Split('\n');
            languages = new List<string>(lines[0].Split(','));
            languages.RemoveAt(0);
            for (int i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length > 0)
                {
                    string[] row = lines[i].Split(',');
                    table[row[0]] = row;
                }
            }
        }
    }
}
