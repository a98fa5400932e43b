using System.Windows;

namespace FenraNoExample
{
    public partial class App : Application
    {
    }
}
