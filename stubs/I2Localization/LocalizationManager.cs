// Stands in for I2 Localization's LocalizationManager: no translations, every term comes back as itself.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string CurrentLanguage = "English";

        public static string GetTranslation(string term)
        {
            return term;
        }
    }
}
