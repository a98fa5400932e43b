using System.Windows;

// The controls' default styles stand in Themes/Generic.xaml of this assembly; there are no
// per-theme dictionaries.
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]
