// Stand-in for WPFLocalizeExtension.Engine.LocalizeDictionary of the WPFLocalizeExtension library:
// only the settings that FenraNo's RdLocalizationProvider reads.
namespace WPFLocalizeExtension.Engine
{
    /// <summary>
    /// Process-wide localization settings.
    /// </summary>
    public sealed class LocalizeDictionary
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        /// <summary>
        /// Whether providers list the invariant culture among their available cultures.
        /// </summary>
        public bool IncludeInvariantCulture { get; set; } = true;

        /// <summary>
        /// Whether a lookup also sets the thread's CurrentCulture (the UI culture is always set).
        /// </summary>
        public bool SetCurrentThreadCulture { get; set; }
    }
}
