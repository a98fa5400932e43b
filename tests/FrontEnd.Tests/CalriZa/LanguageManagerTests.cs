using System.Globalization;
using System.Threading;
using CalriZa;
using Xunit;

namespace FrontEnd.Tests.CalriZa
{
    public class LanguageManagerTests
    {
        [Fact]
        public void ResolvesTagOfSelectedLanguage()
        {
            LanguageManager.SetSelLang("en-US", null);
            Assert.Equal("en-US", LanguageManager.GetSelLang().languageCode);
            Assert.Equal("Next", LanguageManager.ResolveText("Next"));
            Assert.Contains(LanguageManager.GetNativeNameFromLangCode("en-US"), LanguageManager.GetLangs());
        }

        [Fact]
        public void UnknownTagGivesEmptyText()
        {
            LanguageManager.SetSelLang("en-US", null);
            Assert.Equal(string.Empty, LanguageManager.ResolveText("NoSuchTag"));
        }

        [Fact]
        public void NativeNameAndCodeMapBothWays()
        {
            string name = LanguageManager.GetNativeNameFromLangCode("en-US");
            Assert.False(string.IsNullOrEmpty(name));
            Assert.Equal("en-US", LanguageManager.GetLangCodeFromNativeName(name));
            Assert.Equal(string.Empty, LanguageManager.GetLangCodeFromNativeName("Klingon"));
            Assert.Equal(string.Empty, LanguageManager.GetNativeNameFromLangCode("xx-XX"));
        }

        [Fact]
        public void UnknownLanguageCodeKeepsSelection()
        {
            LanguageManager.SetSelLang("en-US", null);
            LanguageManager.SetSelLang("xx-XX", null);
            Assert.Equal("en-US", LanguageManager.GetSelLang().languageCode);
        }

        [Theory]
        [InlineData("en-US", "en-US")]   // exact match
        [InlineData("en-GB", "en-US")]   // same language part
        [InlineData("fr-FR", "en-US")]   // no match: default
        [InlineData("en", "en-US")]      // neutral culture without '-'
        [InlineData("", "en-US")]        // invariant culture, as under LANG=C
        public void MapsOsCultureToEmbeddedLanguage(string uiCulture, string expected)
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(uiCulture);
                Assert.Equal(expected, LanguageManager.GetOSLangMapping());
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
