/*
 * Checks SiCLanguageManager's lookup: a known key gives its format text, an unknown key gives back
 * the key or the given default, and TryRetrieveValue gives null.
 */
using FenraNo.Manager;
using Xunit;

namespace FrontEnd.Tests.FenraNo
{
    public class SiCLanguageManagerTests
    {
        [Fact]
        public void TranslatesKeyFromEmbeddedDictionary()
        {
            Assert.Equal("A patient with the card ID 7 already exists.", string.Format(SiCLanguageManager.TranslateString("IDS_CARDIDEXIST"), 7));
        }

        [Fact]
        public void UnknownKeyGivesKeyOrDefaultAndNoValue()
        {
            Assert.Equal("IDS_UNKNOWN", SiCLanguageManager.TranslateString("IDS_UNKNOWN"));
            Assert.Equal("", SiCLanguageManager.TranslateString("IDS_UNKNOWN", ""));
            Assert.Null(SiCLanguageManager.TryRetrieveValue("IDS_UNKNOWN"));
        }
    }
}
