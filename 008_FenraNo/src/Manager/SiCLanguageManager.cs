using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;

namespace FenraNo.Manager
{
    /// <summary>
    /// Translates text keys. The texts stand in XAML resource dictionaries named by assembly and
    /// dictionary (StringDictionary); the same dictionaries are embedded as plain XAML and read here
    /// as XML, so the lookup also works where WPF does not run.
    /// </summary>
    public static class SiCLanguageManager
    {
        private const String XamlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml";

        private static readonly List<StringDictionary> dictionaries = new List<StringDictionary>
        {
            new StringDictionary { Assembly = "FenraNo", Dictionary = "Manager/Strings" }
        };

        private static readonly Object valuesLock = new Object();
        private static Dictionary<String, StringDictionaryValue> values;

        /// <summary>
        /// Returns the text of the key, or the key itself when no dictionary holds it.
        /// </summary>
        public static String TranslateString(String key)
        {
            return TranslateString(key, key);
        }

        /// <summary>
        /// Returns the text of the key, or defaultValue when no dictionary holds it.
        /// </summary>
        public static String TranslateString(String key, String defaultValue)
        {
            StringDictionaryValue value = TryRetrieveValue(key);
            return value != null ? value.Value : defaultValue;
        }

        /// <summary>
        /// Returns the text of the key with the assembly and dictionary it stands in, or null.
        /// </summary>
        public static StringDictionaryValue TryRetrieveValue(String key)
        {
            StringDictionaryValue value;
            return key != null && LoadValues().TryGetValue(key, out value) ? value : null;
        }

        private static Dictionary<String, StringDictionaryValue> LoadValues()
        {
            lock (valuesLock)
            {
                if (values != null)
                    return values;

                values = new Dictionary<String, StringDictionaryValue>();
                foreach (StringDictionary dictionary in dictionaries)
                {
                    Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == dictionary.Assembly)
                                        ?? Assembly.Load(dictionary.Assembly);
                    String resourceName = dictionary.Assembly + "." + dictionary.Dictionary.Replace('/', '.') + ".xaml";
                    using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                    {
                        if (stream == null)
                            continue;

                        XmlDocument document = new XmlDocument { XmlResolver = null };
                        document.Load(stream);
                        foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
                        {
                            String key = element.GetAttribute("Key", XamlNamespace);
                            if (!String.IsNullOrEmpty(key) && !values.ContainsKey(key))
                                values.Add(key, new StringDictionaryValue { Assembly = dictionary.Assembly, Dictionary = dictionary.Dictionary, Value = element.InnerText });
                        }
                    }
                }
                return values;
            }
        }
    }
}
