// Stand-in for I2 Localization (I2.Loc): the language sources, the current language and the translation of terms.
using System;
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        // One source exists from the start (the game imports its CSV into Sources[0]).
        public static List<LanguageSource> Sources = new List<LanguageSource> { new LanguageSource() };

        public static string CurrentLanguage { get; set; }

        // The term's text in the current language, or null when no source has it.
        public static string GetTermTranslation(string Term, bool FixForRTL = true)
        {
            foreach (LanguageSource source in Sources)
            {
                string translation = source.GetTranslation(Term, CurrentLanguage);
                if (translation != null) return translation;
            }
            return null;
        }

        // Re-applies the translations to the Localize components; the game has none.
        public static void LocalizeAll()
        {
        }
    }
}
