/*
 * A localization provider for WPFLocalizeExtension that looks up values in XAML resource
 * dictionaries loaded from pack URIs built from an assembly name and a dictionary name.
 * GetLocalizedObject sets the thread cultures and splits the key. When the key names no assembly,
 * it falls back to SiCLanguageManager. It then asks GetResourceDictionary for the dictionary and
 * indexes it by key. Loaded dictionaries are cached per URI and culture under a reader-writer
 * lock, and each new load scans the folder of the executing assembly for satellite assemblies to
 * extend AvailableCultures. Failures are reported through ProviderError and return null.
 */
using System;
using System.IO;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Resources;
using System.Threading;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reflection;

using System.Linq;

using WPFLocalizeExtension.Engine;

namespace FenraNo.Manager.WPFLocalizeExtension.Providers {
    /// <summary>
    /// Provider to retrieve localized values from resource dictionaries.
    /// </summary>
    public sealed class RdLocalizationProvider : DependencyObject, global::WPFLocalizeExtension.Providers.ILocalizationProvider {
        #region Singelton
        private static object InstanceLock = new object();

        private static RdLocalizationProvider instance;
        /// <summary>
        /// Thread-safe support for singleton.
        /// </summary>
        public static RdLocalizationProvider Instance {
            get {
                // Double-checked lock: the outer test skips locking once the instance exists, and
                // the inner one stops two threads that both saw null from each creating an
                // instance.
                if (instance == null) {
                    lock (InstanceLock) {
                        if (instance == null)
                            instance = new RdLocalizationProvider();
                    }
                }

                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Keyed by the pack URI string and the culture, so the same dictionary file is cached
        /// separately per culture; a null value marks a load that threw.
        /// </summary>
        private readonly Dictionary<KeyValuePair<String, CultureInfo>, ResourceDictionary> resourceDictionaryDict = new Dictionary<KeyValuePair<String, CultureInfo>, ResourceDictionary>();
        private readonly ReaderWriterLock resourceDictionaryLock = new ReaderWriterLock();

        /// <summary>
        /// Initializes the provider.
        /// </summary>
        private RdLocalizationProvider() {
            // When LocalizeDictionary includes the invariant culture, it is listed first; further
            // cultures are added by MergeAvailabileCultures.
            this.AvailableCultures = LocalizeDictionary.Instance.IncludeInvariantCulture
                                         ? new ObservableCollection<CultureInfo> { CultureInfo.InvariantCulture }
                                         : new ObservableCollection<CultureInfo>();
        }

        public ObservableCollection<CultureInfo> AvailableCultures { get; private set; }

        #region ILocalizationProvider

        public global::WPFLocalizeExtension.Providers.FullyQualifiedResourceKeyBase GetFullyQualifiedResourceKey(string key, DependencyObject target) {
            //This follows the WPFLocalizeExtension's ResxLocalizationProviderBase exactly.
            return
                global::WPFLocalizeExtension.Providers.ResxLocalizationProvider.Instance.GetFullyQualifiedResourceKey(key, target);
        }

        public event global::WPFLocalizeExtension.Providers.ProviderChangedEventHandler ProviderChanged;

        /// <summary>
        /// This event gets invoked every time an error occurs. This will NOT be invoked if a key
        /// does not exist, only for errors retrieving the resource/dependency object.
        /// </summary>
        public event global::WPFLocalizeExtension.Providers.ProviderErrorEventHandler ProviderError;

        public event global::WPFLocalizeExtension.Providers.ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// Calls the registered ErrorHandler.
        /// </summary>
        /// <param name="target">VisualElement that where the error occured.</param>
        /// <param name="key">Key for which the error occured.</param>
        /// <param name="message">Error message.</param>
        private void OnProviderError(DependencyObject target, String key, String message) {
            // Raises ProviderError only when a handler is attached.
            if (this.ProviderError != null)
                this.ProviderError(this, new global::WPFLocalizeExtension.Providers.ProviderErrorEventArgs(target, key, message));
        }


        private ResourceDictionary GetResourceDictionary(String resourceAssembly, String resourceDictionary, CultureInfo culture) {

            // Only needs to be run once
            try {
                // Registers the pack scheme if it is not yet known, so the pack URI below can be
                // built; any error from registering is ignored.
                if (!UriParser.IsKnownScheme("pack")) {
                    UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
                }
            }
            catch {   }

            // Readers share the cache; the timeout waits up to Int32.MaxValue milliseconds.
            resourceDictionaryLock.AcquireReaderLock(Int32.MaxValue);

            try {
                // For example, assembly "App" and dictionary "Strings" give
                // "/App;component/Strings.xaml".
                String resKey = String.Format("/{0};component/{1}.xaml", resourceAssembly, resourceDictionary);
                if (resourceDictionaryDict.ContainsKey(new KeyValuePair<String, CultureInfo>(resKey, culture))) {
                    return resourceDictionaryDict[new KeyValuePair<String, CultureInfo>(resKey, culture)];
                }
                else {

                    // On a miss, the reader lock is raised to a writer lock before the cache is
                    // changed.
                    resourceDictionaryLock.UpgradeToWriterLock(Int32.MaxValue);
                    Uri ur = new Uri(resKey, UriKind.RelativeOrAbsolute);
                    try
                    {
                        // Setting Source loads the XAML at once; if that throws, the catch below
                        // caches null for this URI and culture, and null is returned.
                        ResourceDictionary rd = new ResourceDictionary { Source = ur };

                        resourceDictionaryDict.Add(new KeyValuePair<String, CultureInfo>(resKey, culture), rd);
                        // Runs on every new dictionary; cultures already in AvailableCultures
                        // are skipped.
                        MergeAvailabileCultures(resourceAssembly);
                        return rd;
                    }
                    catch {
                        resourceDictionaryDict.Add(new KeyValuePair<String, CultureInfo>(resKey, culture), null);
                    }
                }
            }
            catch (Exception) {
                //No such resource exists.
            }
            finally {
                // ReleaseLock frees the lock whether it is held as a reader or, after the upgrade,
                // as a writer.
                resourceDictionaryLock.ReleaseLock();
            }

            return null;
        }

        private void MergeAvailabileCultures(String resourceAssembly) {
            // Looks for the satellite file in a subfolder named after each culture, beside the
            // executing assembly; for "App" and culture "de" that is App.resources.dll inside the
            // de subfolder.
            String assemblyToLookFor = String.Format("{0}.resources.dll", resourceAssembly);
            String entryPoint =
                  Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            if (entryPoint == null)
                return;

            // Every culture known to .NET is tested, so each call makes one file check per
            // culture.
            IEnumerable<CultureInfo> existingLocalCultures = CultureInfo.GetCultures(CultureTypes.AllCultures).Where(c => File.Exists(Path.Combine(Path.Combine(entryPoint, c.Name), assemblyToLookFor)));
            foreach (CultureInfo ci in existingLocalCultures)
            {
                // Skips cultures already listed, so repeated scans add no duplicates.
                if (!AvailableCultures.Contains(ci))
                    AvailableCultures.Add(ci);
            }
        }

        /// <summary>
        /// Gets the value for a resource key based on a specific culture.
        /// </summary>
        /// <param name="key">Resource key.</param>
        /// <param name="target">Object where the result is used.</param>
        /// <param name="culture">The CultureInfor to use when obtaining the object.</param>
        /// <returns>Localized value or null.</returns>
        public object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture) {
            // The UI culture is always set to the requested one; the formatting culture is set
            // only when LocalizeDictionary asks for it.
            if (LocalizeDictionary.Instance.SetCurrentThreadCulture) {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            Thread.CurrentThread.CurrentUICulture = culture;

            String packageName, resourceDictionary;

            // ParseKey splits the key into package, dictionary and plain key, and overwrites key
            // with the last part.
            global::WPFLocalizeExtension.Providers.ResxLocalizationProviderBase.ParseKey(key, out packageName, out resourceDictionary, out key);

            if (String.IsNullOrEmpty(packageName)) {
                // With no package in the key, the assembly and dictionary come from
                // SiCLanguageManager's lookup of the plain key.
                StringDictionaryValue strDict = SiCLanguageManager.TryRetrieveValue(key);

                packageName = strDict.Assembly;
                resourceDictionary = strDict.Dictionary;
            }

            // Checked in order: assembly, then dictionary, then key; the first one missing is
            // reported through ProviderError and null is returned.
            if (String.IsNullOrWhiteSpace(packageName)) {
                OnProviderError(target, key, "No assembly provided.");
                return null;
            }
            if (String.IsNullOrEmpty(resourceDictionary)) {
                OnProviderError(target, key, "No dictionary provided.");
                return null;
            }
            if (String.IsNullOrEmpty(key)) {
                OnProviderError(target, key, "No key provided.");
                return null;
            }

            try {
                ResourceDictionary rd = GetResourceDictionary(packageName, resourceDictionary, culture);

                // If GetResourceDictionary returned null, the indexer throws, and the catch turns
                // that into a ProviderError and a null result.
                return (rd[key]);
            }
            catch (Exception e) {
                OnProviderError(target, key, "Error retrieving the resource manager\r\n" + e.Message);
                return null;
            }
        }

        #endregion
    }
}
