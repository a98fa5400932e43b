/*
 * Loads embedded XML translations whose resource names contain ".lng." into a static array of
 * LanguageOption records. Each record holds a dictionary from tag name to text, and UI text is
 * resolved against the selected record. The static constructor runs readLangFiles before selecting
 * "en-US", and every lookup indexes that array, so loading must come before any selection or text
 * lookup. Culture helpers map between codes, display names and native names using the runtime's
 * CultureInfo list. Separate helpers read and write keys under appSettings in an application's
 * .exe.config file.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using System.Globalization;

namespace CalriZa
{
    /// <summary>
    /// One embedded translation: its code, names derived from that code, resource file name,
    /// position in the loaded array and its tag texts. The constructor sets every string to empty
    /// so comparisons meet "" rather than null.
    /// </summary>
    public class LanguageOption
    {
        public LanguageOption()
        {
            languageCode = "";
            languageName = "";
            languageDisplayName = "";
            languageNativeName = "";
            languageFile = "";
            languageIndex = 0;
        }

        /// <summary>
        /// Culture code such as "de-DE", cut from the resource tail before ".xml".
        /// </summary>
        public String languageCode;
        public String languageName;
        public String languageDisplayName;
        public String languageNativeName;
        /// <summary>
        /// The 9-character tail of the resource name, e.g. "de-DE.xml"; GetSelLangFullPath finds
        /// the resource again by this suffix.
        /// </summary>
        public String languageFile;
        /// <summary>
        /// Equals this record's position in LanguageManager's array.
        /// </summary>
        public Int32 languageIndex;
        /// <summary>
        /// Maps each XML element name to its Content attribute text; filled by readLangDocstream,
        /// read by ResolveText.
        /// </summary>
        public SortedDictionary<String, String> languageDictionary = new SortedDictionary<string, string>();
    }

    public static class LanguageManager
    {
        /// <summary>
        /// Index into languages; it stays 0 until SetSelLang finds a match, so the getters assume
        /// at least one language is loaded.
        /// </summary>
        static int selectedLanguageIndex = 0;
        /// <summary>
        /// Null until readLangFiles runs; it is filled once, since readLangFiles does nothing while
        /// this is non-null.
        /// </summary>
        static LanguageOption[] languages = null;

        static LanguageManager()
        {
            // Loading must come first because SetSelLang searches the loaded array. If "en-US" is
            // not embedded, index 0 stays selected.
            readLangFiles();
            SetSelLang(@"en-US", null);
        }

        /// <summary>
        /// Tries an exact code match first, then a match on the part before the first '-' compared
        /// in upper case, else returns "en-US". Example: UI culture "de-AT" with "de-DE" loaded
        /// fails the first loop, then "DE" equals "DE" and "de-DE" is returned. In each pass the
        /// earliest array entry wins.
        /// </summary>
        public static String GetOSLangMapping()
        {
            String rv = String.Empty; 
            CultureInfo installedUICulture = System.Globalization.CultureInfo.CurrentUICulture;

            for (Int32 i = 0; i < languages.Length; i++)
            {
                if (languages[i].languageCode.CompareTo(installedUICulture.Name) == 0)
                {
                    rv = installedUICulture.Name;
                    return rv;
                }
            }

            for (Int32 i = 0; i < languages.Length; i++)
            {
                String locLanguage = languages[i].languageCode.ToUpper().Split('-')[0];
                String osLanguage = installedUICulture.Name.ToUpper().Split('-')[0];

                // The invariant culture has an empty Name, so its prefix is empty, nothing matches
                // and the default is returned.
                if (!String.IsNullOrEmpty(locLanguage) && !String.IsNullOrEmpty(osLanguage))
                {
                    if (locLanguage == osLanguage)
                    {
                        rv = languages[i].languageCode;
                        return rv;
                    }
                }
            }

            return "en-US"; //Default language is "en-US"
        }

        /// <summary>
        /// Makes two passes over the manifest resource names with the same filter: the first counts
        /// matches to size the array, the second fills it. The two filters must stay identical or
        /// the array ends up too small or with null slots. Any exception is caught and logged, and
        /// the method returns normally.
        /// </summary>
        public static void readLangFiles()
        {
            Stream langDocStream = null;
            Int32 filenum = 0;
            Int32 langfileindex = 0;
            String splangfilename = String.Empty;

            if (null == languages)
            {
                try
                {
                    Assembly currentassembly = Assembly.GetExecutingAssembly();
                    String[] allResourcesNames = currentassembly.GetManifestResourceNames();

                    foreach (String resFileName in allResourcesNames)
                    {
                        splangfilename = String.Empty;
                        if (resFileName.Contains(@".lng.") && resFileName.EndsWith(@".xml"))
                        {
                            // The tail starts 13 characters after the start of ".lng.", past its 5
                            // characters and 8 more; only a tail of exactly 9 characters, such as
                            // "de-DE.xml", counts. A name with ".lng." at position 0 is skipped,
                            // because the index must be positive.
                            langfileindex = resFileName.IndexOf(@".lng.");
                            if (langfileindex > 0)
                            {
                                splangfilename = resFileName.Substring(langfileindex + 13);
                            }

                            if (!String.IsNullOrEmpty(splangfilename) && (splangfilename.Length == 9))
                            {
                                filenum++;
                            }
                        }
                    }

                    languages = new LanguageOption[filenum];

                    int langcounter = 0;

                    foreach (String resFileName in allResourcesNames)
                    {
                        splangfilename = String.Empty;
                        if (resFileName.Contains(@".lng.") && resFileName.EndsWith(@".xml"))
                        {
                            langfileindex = resFileName.IndexOf(@".lng.");
                            if (langfileindex > 0)
                            {
                                splangfilename = resFileName.Substring(langfileindex + 13);
                            }

                            if (!String.IsNullOrEmpty(splangfilename) && (splangfilename.Length == 9))
                            {
                                languages[langcounter] = new LanguageOption();
                                languages[langcounter].languageFile = splangfilename;
                                // Cutting at ".xml" leaves the 5-character code, e.g. "de-DE".
                                languages[langcounter].languageCode = splangfilename.Substring(0, splangfilename.IndexOf(@".xml"));
                                // languageName is filled with the native name, so selecting by
                                // name in SetSelLang compares native names.
                                languages[langcounter].languageName = GetNativeNameFromLangCode(languages[langcounter].languageCode);
                                languages[langcounter].languageDisplayName = getDisplayNameFromLangCode(languages[langcounter].languageCode);
                                languages[langcounter].languageNativeName = GetNativeNameFromLangCode(languages[langcounter].languageCode);
                                languages[langcounter].languageIndex = langcounter;

                                // A resource whose stream can't be opened keeps its record, with
                                // an empty dictionary.
                                langDocStream = currentassembly.GetManifestResourceStream(resFileName);
                                if (null != langDocStream)
                                {
                                    readLangDocstream(langcounter, langDocStream);
                                }
                                // Advances only for accepted files, so indexes stay dense and
                                // match languageIndex.
                                langcounter++;
                            }
                        }
                    }
                }
                catch (Exception ex1)
                {
                    WriteToLog(@"Exception in readLangFiles");
                    WriteToLog(@"Exception: " + ex1.Message);
                }
            }
        }

        /// <summary>
        /// Returns native names in array order, which follows the manifest resource names and is
        /// not sorted here; index i matches languageIndex i. The readLangFiles call loads nothing
        /// if the array already exists.
        /// </summary>
        public static String[] GetLangs()
        {
            readLangFiles();
            String[] sortedLangs = new String[languages.Length];
            for (Int32 i = 0; i < languages.Length; i++)
            {
                sortedLangs[i] = languages[i].languageNativeName;
            }
            return sortedLangs;
        }

        /// <summary>
        /// The first entry whose native name matches exactly wins; the empty string is returned
        /// when none does.
        /// </summary>
        public static String GetLangCodeFromNativeName(String inputlanguage)
        {
            String rv = @"";

            for (Int32 i = 0; i < languages.Length; i++)
            {
                if (languages[i].languageNativeName == inputlanguage)
                {
                    return languages[i].languageCode;
                }
            }

            return rv; //return empty string if nothing is found
        }

        /// <summary>
        /// Returns 0 both for a match at index 0 and for no match, so an unknown code maps to the
        /// first language and callers can't tell the two apart.
        /// </summary>
        public static Int32 getIndexFromLangCode(String inputlanguagecode)
        {
            for (Int32 i = 0; i < languages.Length; i++)
            {
                if (languages[i].languageCode == inputlanguagecode)
                {
                    return i;
                }
            }

            return 0;
        }

        public static LanguageOption GetSelLang()
        {
            // With no loaded languages, index 0 is out of range and this throws.
            return languages[selectedLanguageIndex];
        }

        public static Int32 getSelLangIndex()
        {
            return selectedLanguageIndex;
        }

        public static String getSelLangCode()
        {
            return languages[selectedLanguageIndex].languageCode;
        }

        /// <summary>
        /// Selects by code, by name, or both; null or empty arguments are ignored. Each pass checks
        /// code, then name, so when several entries match, the highest matching index wins. With no
        /// match, the earlier selection stays.
        /// </summary>
        public static void SetSelLang(String selLanguageCode, String selLanguageName)
        {
            for (Int32 i = 0; i < languages.Length; i++)
            {
                if (!String.IsNullOrEmpty(selLanguageCode))
                {
                    if (languages[i].languageCode.CompareTo(selLanguageCode) == 0)
                    {
                        selectedLanguageIndex = i;
                    }
                }

                if (!String.IsNullOrEmpty(selLanguageName))
                {
                    if (languages[i].languageName.CompareTo(selLanguageName) == 0)
                    {
                        selectedLanguageIndex = i;
                    }
                }
            }
        }

        /// <summary>
        /// Fills one language's dictionary from an XML stream, using each child of the
        /// InstallerFrame root as a key. Returns true only when every child was processed. Load
        /// runs outside the try, so malformed XML throws to the caller instead of returning false.
        /// </summary>
        public static Boolean readLangDocstream(Int32 langindex, Stream docstream)
        {
            Boolean b_read_xml = false;
            String xmlnodename = @"";
            String xmlnodecontent = @"";
            Int32 childnodes = 0;

            XmlDocument tagsDoc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched.
            tagsDoc.XmlResolver = null;
            tagsDoc.Load(docstream);

            try
            {
                // Relative to the document, this finds the root element only if it is named
                // InstallerFrame; otherwise configNode is null, the loop throws, and false is
                // returned.
                XmlNode configNode = tagsDoc.SelectSingleNode(@"InstallerFrame");
                foreach (XmlNode childNode in configNode.ChildNodes)
                {
                    xmlnodename = childNode.Name;
                    if (!String.IsNullOrEmpty(xmlnodename))
                    {
                        // A comment, or an element without a Content attribute, gives no content and
                        // is skipped. A repeated element name throws in Add below and ends the read.
                        xmlnodecontent = childNode.Attributes?.GetNamedItem(@"Content")?.Value;

                        if (!String.IsNullOrEmpty(xmlnodecontent))
                        {
                            languages[langindex].languageDictionary.Add(xmlnodename, xmlnodecontent);
                        }
                    }
                    childnodes++;
                }

                // Reached only if no Add threw; entries added before a failure stay in the
                // dictionary.
                b_read_xml = true;
            }
            catch (Exception ex1)
            {
                WriteToLog(@"Exception while readLangDocstream");
                WriteToLog(@"Exception message: " + ex1.Message);
            }

            return b_read_xml;
        }

        /// <summary>
        /// Looks the tag up in the selected language, then in the entry at index 2 of the array. A
        /// missing key throws KeyNotFoundException, which is caught and logged. readLangDocstream
        /// never stores empty text, so an empty result means neither dictionary holds the tag. With
        /// fewer than three languages loaded, the fallback index is out of range; that is caught
        /// too, and the empty string is returned.
        /// </summary>
        public static String ResolveText(String selTagName)
        {
            Int32 selLangIndex = selectedLanguageIndex;
            String tagContent = String.Empty;

            try
            {
                tagContent = languages[selLangIndex].languageDictionary[selTagName];
            }
            catch (Exception ex1)
            {
                WriteToLog(@"Exception while ResolveText");
                WriteToLog(@"Exception message: " + ex1.Message);
            }

            if (String.IsNullOrEmpty(tagContent))
            {
                try
                {
                    tagContent = languages[2].languageDictionary[selTagName];
                }
                catch (Exception ex1)
                {
                    WriteToLog(@"Exception while ResolveText");
                    WriteToLog(@"Exception message: " + ex1.Message);
                }
            }
            return tagContent;
        }

        /// <summary>
        /// Searches all runtime cultures for the first DisplayName equal to the input and returns
        /// its Name, or the empty string. DisplayName is localized by the runtime, so the same
        /// input can match on one system and not on another.
        /// </summary>
        public static String getLangCodeFromDisplayName(String langdisplayname)
        {
            String rv = @"";

            CultureInfo[] cinfo = CultureInfo.GetCultures(CultureTypes.AllCultures);
            foreach (CultureInfo cul in cinfo)
            {
                try
                {
                    if (langdisplayname == cul.DisplayName)
                    {
                        rv = cul.Name;
                        break;
                    }
                }
                catch (Exception ex1)
                {
                    WriteToLog(@"Exception while getLangCodeFromDisplayName");
                    WriteToLog(@"Exception message: " + ex1.Message);
                }
            }

            return rv;
        }

        /// <summary>
        /// First culture whose Name equals the code exactly; an unknown code gives the empty
        /// string.
        /// </summary>
        public static String getDisplayNameFromLangCode(String langcode)
        {
            String rv = @"";

            CultureInfo[] cinfo = CultureInfo.GetCultures(CultureTypes.AllCultures);
            foreach (CultureInfo cul in cinfo)
            {
                if (langcode == cul.Name)
                {
                    rv = cul.DisplayName;
                    break;
                }
            }

            return rv;
        }

        /// <summary>
        /// Same search returning NativeName, e.g. "Deutsch (Deutschland)" for "de-DE";
        /// readLangFiles stores this in two fields.
        /// </summary>
        public static String GetNativeNameFromLangCode(String langcode)
        {
            String rv = @"";

            CultureInfo[] cinfo = CultureInfo.GetCultures(CultureTypes.AllCultures);
            foreach (CultureInfo cul in cinfo)
            {
                if (langcode == cul.Name)
                {
                    rv = cul.NativeName;
                    break;
                }
            }

            return rv;
        }

        /// <summary>
        /// True when an embedded translation exists for the code, so the installer UI can show it.
        /// </summary>
        public static Boolean IsValidInstallerLang(String langcode)
        {
            for (Int32 i = 0; i < languages.Length; i++)
            {
                // Exact, case-sensitive comparison against the loaded codes.
                if (languages[i].languageCode == langcode)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when the code is one of the application's language codes (entries such as "de-DE").
        /// </summary>
        public static Boolean IsValidAppLang(String langcode, ArrayList applangcodes)
        {
            // ArrayList.Contains compares with Equals, so the match is exact and case-sensitive;
            // null or empty codes are rejected before the list is searched.
            return !String.IsNullOrEmpty(langcode) && applangcodes.Contains(langcode);
        }

        /// <summary>
        /// Maps a native name shown in the application language box back to its code in the
        /// application's code list. Returns an empty string when no code of the list has that name.
        /// </summary>
        public static String GetLangCodeFromCodeList(String nativename, ArrayList applangcodes)
        {
            // The first code in list order wins, and every element must be a String or the cast
            // throws. A code the runtime doesn't know gives an empty native name, so an empty
            // nativename returns the first such code.
            foreach (String langcode in applangcodes)
            {
                if (GetNativeNameFromLangCode(langcode) == nativename)
                {
                    return langcode;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Writes the selected language's embedded XML to the temp folder and returns its absolute
        /// path, for readers that need a file, such as an XmlDataProvider source.
        /// </summary>
        public static String GetSelLangFullPath()
        {
            Assembly currentassembly = Assembly.GetExecutingAssembly();
            foreach (String resFileName in currentassembly.GetManifestResourceNames())
            {
                // Matches a resource whose name contains ".lng." and ends with the selected
                // languageFile, e.g. "de-DE.xml"; only the first such resource is written.
                if (resFileName.Contains(@".lng.") && resFileName.EndsWith(GetSelLang().languageFile))
                {
                    // The file takes the full resource name inside the temp folder; File.Create
                    // overwrites an earlier copy, so repeated calls rewrite it.
                    String fullpath = Path.Combine(Path.GetTempPath(), resFileName);
                    using (Stream langDocStream = currentassembly.GetManifestResourceStream(resFileName))
                    using (FileStream outfile = File.Create(fullpath))
                    {
                        langDocStream.CopyTo(outfile);
                    }
                    return fullpath;
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// The application's settings file: the .NET configuration file of its executable
        /// "&lt;basename&gt;.exe" in the application folder, with the values under appSettings.
        /// </summary>
        static String GetConfigFileName(String apppath, String basename)
        {
            // Example: apppath "C:\App" and basename "Tool" give "C:\App\Tool.exe.config".
            return Path.Combine(apppath, basename + @".exe.config");
        }

        /// <summary>
        /// Reads a value such as "Culture" or "Region" from the application's configuration file.
        /// Returns an empty string when the file or the key is missing.
        /// </summary>
        public static String ReadValueFromConfig(String apppath, String product, String basename, String key)
        {
            String configfile = GetConfigFileName(apppath, basename);
            // A load or parse failure is caught and logged, so an empty result also covers an
            // unreadable file; product appears only in the log text.
            try
            {
                if (File.Exists(configfile))
                {
                    XmlDocument configDoc = new XmlDocument();
                    configDoc.XmlResolver = null;
                    configDoc.Load(configfile);
                    // Selects the first add element under configuration/appSettings whose key
                    // attribute equals key; the key is inserted into the expression as literal
                    // text.
                    XmlElement addNode = (XmlElement)configDoc.SelectSingleNode(@"configuration/appSettings/add[@key='" + key + @"']");
                    if (null != addNode)
                    {
                        // An add element without a value attribute yields the empty string.
                        return addNode.GetAttribute(@"value");
                    }
                }
            }
            catch (Exception ex1)
            {
                WriteToLog(@"Exception while ReadValueFromConfig for " + product + @": " + configfile);
                WriteToLog(@"Exception message: " + ex1.Message);
            }
            return String.Empty;
        }

        /// <summary>
        /// Sets a value such as "Culture" or "Region" in the application's configuration file,
        /// adding the key, and the file itself, when they are missing.
        /// </summary>
        public static Boolean WriteValueToConfig(String apppath, String product, String basename, String value, String key)
        {
            // value comes before key here, while key is the last parameter of ReadValueFromConfig.
            // Without an existing file, configDoc starts empty and the lines below build it from
            // the root down.
            String configfile = GetConfigFileName(apppath, basename);
            try
            {
                XmlDocument configDoc = new XmlDocument();
                configDoc.XmlResolver = null;
                if (File.Exists(configfile))
                {
                    configDoc.Load(configfile);
                }
                // Each level is created only when missing, and in this order, since appSettings
                // must sit under configuration. If an existing file's root has another name,
                // appending a second root throws, and false is returned.
                XmlElement configNode = (XmlElement)configDoc.SelectSingleNode(@"configuration") ?? (XmlElement)configDoc.AppendChild(configDoc.CreateElement(@"configuration"));
                XmlElement settingsNode = (XmlElement)configNode.SelectSingleNode(@"appSettings") ?? (XmlElement)configNode.AppendChild(configDoc.CreateElement(@"appSettings"));
                XmlElement addNode = (XmlElement)settingsNode.SelectSingleNode(@"add[@key='" + key + @"']");
                if (null == addNode)
                {
                    addNode = (XmlElement)settingsNode.AppendChild(configDoc.CreateElement(@"add"));
                    addNode.SetAttribute(@"key", key);
                }
                // An existing value is overwritten; other add elements are left as they are.
                addNode.SetAttribute(@"value", value);
                configDoc.Save(configfile);
                return true;
            }
            catch (Exception ex1)
            {
                WriteToLog(@"Exception while WriteValueToConfig for " + product + @": " + configfile);
                WriteToLog(@"Exception message: " + ex1.Message);
            }
            return false;
        }

        public static Int32 WriteToLog(String logentry)
        {
            Int32 rv = 0;

            return rv;
        }
    }
}
