/*
 * Tests the static LanguageManager: choosing a language by code, resolving text tags for the
 * chosen language, mapping between codes and native names, mapping the thread's UI culture to an
 * embedded language, checking installer and app languages, and reading and writing keys in an
 * application's .exe.config. The chosen language is static state shared by every test in the
 * process. For that reason each test that reads it first calls SetSelLang("en-US", null) instead
 * of relying on the order in which the tests run.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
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
            // The list from GetLangs must hold the native name that the code-to-name mapping gives
            // for en-US, so both draw on the same language table.
            Assert.Contains(LanguageManager.GetNativeNameFromLangCode("en-US"), LanguageManager.GetLangs());

            // A comment or an element without Content is skipped; the tags after it are still read.
            string file = "<InstallerFrame><!-- note --><NoContent /><AfterComment Content=\"read\" /></InstallerFrame>";
            // The hand-built document is read into the slot of the currently selected language,
            // found through getSelLangIndex. The call must return true, and ResolveText afterwards
            // sees the tags it held.
            Assert.True(LanguageManager.readLangDocstream(LanguageManager.getSelLangIndex(), new MemoryStream(System.Text.Encoding.UTF8.GetBytes(file))));
            Assert.Equal("read", LanguageManager.ResolveText("AfterComment"));
        }

        [Fact]
        public void UnknownTagGivesEmptyText()
        {
            LanguageManager.SetSelLang("en-US", null);
            // An unknown tag yields string.Empty, not null and not the tag itself, unlike a known
            // tag such as Next, which resolves to its Content.
            Assert.Equal(string.Empty, LanguageManager.ResolveText("NoSuchTag"));
        }

        [Fact]
        public void NativeNameAndCodeMapBothWays()
        {
            // Round trip: code to native name and back must give the same code. An unknown name
            // and an unknown code both map to string.Empty rather than throwing.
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
            // The unknown code is ignored, so the earlier en-US selection stays in place instead
            // of being cleared.
            LanguageManager.SetSelLang("xx-XX", null);
            Assert.Equal("en-US", LanguageManager.GetSelLang().languageCode);
        }

        /// <summary>
        /// Each case sets the thread's UI culture and expects GetOSLangMapping to pick an exact
        /// code first and then a code with the same language part, so en-GB gives en-US. With no
        /// match the default en-US is returned. An empty string builds the invariant culture.
        /// </summary>
        [Theory]
        [InlineData("en-US", "en-US")]   // exact match
        [InlineData("en-GB", "en-US")]   // same language part
        [InlineData("fr-FR", "en-US")]   // no match: default
        [InlineData("", "en-US")]        // invariant culture, as under LANG=C
        public void MapsOsCultureToEmbeddedLanguage(string uiCulture, string expected)
        {
            // The culture is restored in finally so the changed value does not leak into later
            // tests that run on the same thread.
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

        [Fact]
        public void ChecksInstallerAndAppLanguages()
        {
            // App languages are checked against the caller's list, while installer languages
            // depend on the embedded translations. This is why de-DE passes for the app but not
            // for the installer.
            ArrayList applangs = new ArrayList { "de-DE", "en-US" };
            Assert.True(LanguageManager.IsValidInstallerLang("en-US"));
            Assert.False(LanguageManager.IsValidInstallerLang("de-DE"));   // no German translation embedded
            Assert.True(LanguageManager.IsValidAppLang("de-DE", applangs));
            Assert.False(LanguageManager.IsValidAppLang("fr-FR", applangs));
            // GetLangCodeFromCodeList turns a native name back into a code only when that code is
            // in the given list. fr-FR is not in the list, so its name gives string.Empty.
            Assert.Equal("de-DE", LanguageManager.GetLangCodeFromCodeList(LanguageManager.GetNativeNameFromLangCode("de-DE"), applangs));
            Assert.Equal(string.Empty, LanguageManager.GetLangCodeFromCodeList(LanguageManager.GetNativeNameFromLangCode("fr-FR"), applangs));
        }

        [Fact]
        public void SelectedLanguageIsWrittenToAFile()
        {
            LanguageManager.SetSelLang("en-US", null);
            // The selected language's texts are written to a file. Its path must be rooted, and it
            // must hold the Next tag in element form.
            string file = LanguageManager.GetSelLangFullPath();
            Assert.True(Path.IsPathRooted(file));
            Assert.Contains("<Next Content=\"Next\"", File.ReadAllText(file));
        }

        [Fact]
        public void CultureAndRegionRoundTripThroughAppConfig()
        {
            // A GUID-named folder under the temp path keeps each run apart. It is deleted
            // recursively in finally even when an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), "LmTest_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // Reading before any config file exists gives string.Empty instead of an
                // exception.
                Assert.Equal(string.Empty, LanguageManager.ReadValueFromConfig(dir, "APP", "App Base", "Culture"));
                // The config file name is the application name plus ".exe.config". Its Other key
                // must survive the writes that follow.
                File.WriteAllText(Path.Combine(dir, "App Base.exe.config"), "<configuration><startup/><appSettings><add key=\"Other\" value=\"1\"/></appSettings></configuration>");

                Assert.True(LanguageManager.WriteValueToConfig(dir, "APP", "App Base", "de-DE", "Culture"));
                Assert.True(LanguageManager.WriteValueToConfig(dir, "APP", "App Base", "276", "Region"));
                // Culture is written a second time, and the read below returns ja-JP, so the later
                // write wins. Region, written in between, keeps 276.
                Assert.True(LanguageManager.WriteValueToConfig(dir, "APP", "App Base", "ja-JP", "Culture"));
                Assert.Equal("ja-JP", LanguageManager.ReadValueFromConfig(dir, "APP", "App Base", "Culture"));
                Assert.Equal("276", LanguageManager.ReadValueFromConfig(dir, "APP", "App Base", "Region"));
                Assert.Equal("1", LanguageManager.ReadValueFromConfig(dir, "APP", "App Base", "Other"));

                // A new application folder gets a fresh file.
                Assert.True(LanguageManager.WriteValueToConfig(dir, "APP", "New", "en-US", "Culture"));
                Assert.Equal("en-US", LanguageManager.ReadValueFromConfig(dir, "APP", "New", "Culture"));
                // In a folder that does not exist, the write returns false instead of creating the
                // folder.
                Assert.False(LanguageManager.WriteValueToConfig(Path.Combine(dir, "missing"), "APP", "New", "en-US", "Culture"));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
