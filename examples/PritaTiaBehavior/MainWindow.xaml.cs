/*
 * Example window that only loads its XAML-defined content.
 */
using System.Windows;

namespace PritaTiaBehaviorExample
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
