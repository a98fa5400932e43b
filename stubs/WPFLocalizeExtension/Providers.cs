// Stand-in for WPFLocalizeExtension.Providers of the WPFLocalizeExtension library: the provider
// contract, its events and the key parsing that FenraNo's RdLocalizationProvider calls.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace WPFLocalizeExtension.Providers
{
    public delegate void ProviderChangedEventHandler(object sender, EventArgs args);

    public delegate void ProviderErrorEventHandler(object sender, ProviderErrorEventArgs args);

    public delegate void ValueChangedEventHandler(object sender, EventArgs args);

    /// <summary>
    /// A source of localized values.
    /// </summary>
    public interface ILocalizationProvider
    {
        FullyQualifiedResourceKeyBase GetFullyQualifiedResourceKey(string key, DependencyObject target);

        object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture);

        ObservableCollection<CultureInfo> AvailableCultures { get; }

        event ProviderChangedEventHandler ProviderChanged;

        event ProviderErrorEventHandler ProviderError;

        event ValueChangedEventHandler ValueChanged;
    }

    /// <summary>
    /// Reports a failed lookup.
    /// </summary>
    public class ProviderErrorEventArgs : EventArgs
    {
        public ProviderErrorEventArgs(DependencyObject target, string key, string message)
        {
            Target = target;
            Key = key;
            Message = message;
        }

        public DependencyObject Target { get; private set; }
        public string Key { get; private set; }
        public string Message { get; private set; }
    }

    /// <summary>
    /// A key with the assembly and dictionary it belongs to; written "Assembly:Dictionary:Key".
    /// </summary>
    public class FullyQualifiedResourceKeyBase
    {
        public FullyQualifiedResourceKeyBase(string assembly, string dictionary, string key)
        {
            Assembly = assembly;
            Dictionary = dictionary;
            Key = key;
        }

        public string Assembly { get; private set; }
        public string Dictionary { get; private set; }
        public string Key { get; private set; }
    }

    /// <summary>
    /// Key handling shared by the resource providers.
    /// </summary>
    public abstract class ResxLocalizationProviderBase
    {
        /// <summary>
        /// Splits "Assembly:Dictionary:Key", "Dictionary:Key" or "Key" into its parts; a missing
        /// part is null.
        /// </summary>
        public static void ParseKey(string inKey, out string outAssembly, out string outDict, out string outKey)
        {
            outAssembly = null;
            outDict = null;
            outKey = null;
            if (inKey == null)
                return;

            string[] parts = inKey.Trim().Split(':');
            outKey = parts[parts.Length - 1];
            if (parts.Length > 1)
                outDict = parts[parts.Length - 2];
            if (parts.Length > 2)
                outAssembly = parts[parts.Length - 3];
        }

        public FullyQualifiedResourceKeyBase GetFullyQualifiedResourceKey(string key, DependencyObject target)
        {
            string assembly, dictionary;
            ParseKey(key, out assembly, out dictionary, out key);
            return new FullyQualifiedResourceKeyBase(assembly, dictionary, key);
        }
    }

    /// <summary>
    /// The default provider; here only its key handling.
    /// </summary>
    public sealed class ResxLocalizationProvider : ResxLocalizationProviderBase
    {
        public static ResxLocalizationProvider Instance { get; } = new ResxLocalizationProvider();

        private ResxLocalizationProvider()
        {
        }
    }
}
