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
            LanguageManager.setSelLang("en-US", null);
            Assert.Equal("en-US", LanguageManager.getSelLang().languageCode);
            Assert.Equal("Next", LanguageManager.resolveText("Next"));
            Assert.Contains(LanguageManager.getNativeNameFromLangCode("en-US"), LanguageManager.getLangs());
        }

        [Fact]
        public void UnknownTagGivesEmptyText()
        {
            LanguageManager.setSelLang("en-US", null);
            Assert.Equal(string.Empty, LanguageManager.resolveText("NoSuchTag"));
        }

        [Fact]
        public void NativeNameAndCodeMapBothWays()
        {
            string name = LanguageManager.getNativeNameFromLangCode("en-US");
            Assert.False(string.IsNullOrEmpty(name));
            Assert.Equal("en-US", LanguageManager.getLangCodeFromNativeName(name));
            Assert.Equal(string.Empty, LanguageManager.getLangCodeFromNativeName("Klingon"));
            Assert.Equal(string.Empty, LanguageManager.getNativeNameFromLangCode("xx-XX"));
        }

        [Fact]
        public void UnknownLanguageCodeKeepsSelection()
        {
            LanguageManager.setSelLang("en-US", null);
            LanguageManager.setSelLang("xx-XX", null);
            Assert.Equal("en-US", LanguageManager.getSelLang().languageCode);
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
                Assert.Equal(expected, LanguageManager.getOSLangMapping());
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }
    }
}
