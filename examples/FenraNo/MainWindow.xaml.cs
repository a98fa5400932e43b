/*
 * Example window that fills a text block from the localization provider for the current UI culture
 * and gives a grid three fixed strings. An executed Open command shows its parameter in a message
 * box.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Input;
using FenraNo.CustomControls;
using FenraNo.Manager.WPFLocalizeExtension.Providers;

namespace FenraNoExample
{
    public partial class MainWindow : SiCWindow
    {
        public MainWindow()
        {
            InitializeComponent();
            // A key without assembly and dictionary: SiCLanguageManager names FenraNo's Manager/Strings.
            LocalizedText.Text = RdLocalizationProvider.Instance.GetLocalizedObject("IDS_PATIENTCHANGEERROR", LocalizedText, CultureInfo.CurrentUICulture) as string;
            Grid.ItemsSource = new[] { "Alpha", "Beta", "Gamma" };
        }

        private void Open_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            MessageBox.Show(this, "Open " + e.Parameter);
        }
    }
}
