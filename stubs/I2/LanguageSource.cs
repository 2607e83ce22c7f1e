// Stand-in for I2 Localization (I2.Loc): a language source holding terms and their translations, read from a CSV.
using System;
using System.Collections.Generic;
using System.Text;

namespace I2.Loc
{
    /// <summary>
    /// Only Replace exists in this stub, while I2's update mode also offers None, Merge and
    /// AddNewTerms.
    /// </summary>
    public enum eSpreadsheetUpdateMode { Replace }

    public class LanguageData
    {
        /// <summary>
        /// This stub keeps only the language name, while I2's LanguageData also stores the language
        /// code.
        /// </summary>
        public string Name;
    }

    public class LanguageSource
    {
        public List<LanguageData> mLanguages = new List<LanguageData>();

        // Term -> translations, one for each of mLanguages.
        private readonly Dictionary<string, List<string>> terms = new Dictionary<string, List<string>>();

        // Reads a CSV whose header is Key;Type;Desc;<language>... (fields may be quoted, "" is a quote).
        public void Import_CSV(string Category, string CSVstring, eSpreadsheetUpdateMode UpdateMode, char Separator)
        {
            List<List<string>> rows = ReadCSV(CSVstring, Separator);
            if (rows.Count == 0) return;

            if (UpdateMode == eSpreadsheetUpdateMode.Replace)
            {
                mLanguages.Clear();
                terms.Clear();
            }

            List<string> header = rows[0];
            int[] languageIndex = new int[Math.Max(0, header.Count - 3)];
            for (int column = 3; column < header.Count; column++)
            {
                int index = mLanguages.FindIndex(l => l.Name == header[column]);
                if (index < 0)
                {
                    mLanguages.Add(new LanguageData { Name = header[column] });
                    index = mLanguages.Count - 1;
                }
                languageIndex[column - 3] = index;
            }

            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
                List<string> translations;
                if (!terms.TryGetValue(row[0], out translations))
                {
                    translations = new List<string>();
                    terms[row[0]] = translations;
                }
                for (int column = 3; column < row.Count && column < header.Count; column++)
                {
                    int index = languageIndex[column - 3];
                    while (translations.Count <= index) translations.Add(null);
                    translations[index] = row[column];
                }
            }
        }

        internal string GetTranslation(string term, string language)
        {
            List<string> translations;
            if (term == null || !terms.TryGetValue(term, out translations)) return null;
            int index = mLanguages.FindIndex(l => l.Name == language);
            return index >= 0 && index < translations.Count ? translations[index] : null;
        }

        private static List<List<string>> ReadCSV(string text, char separator)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i += 2; continue; }
                    if (c == '"') quoted = false;
                    else field.Append(c);
                }
                else if (c == '"') quoted = true;
                else if (c == separator) { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\n' || c == '\r')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
                    row = new List<string>();
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                }
                else field.Append(c);
                i++;
            }
            row.Add(field.ToString());
            if (row.Count > 1 || row[0].Length > 0) rows.Add(row);
            return rows;
        }
    }
}
