using System.Windows;

namespace PritaTiaBehaviorExample
{
    public partial class App : Application
    {
    }
}
