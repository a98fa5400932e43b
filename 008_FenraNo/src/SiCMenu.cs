using System.Windows.Controls;

namespace FenraNo
{
    /// <summary>
    /// The menu control; owner type of the Bagel ComponentResourceKeys in SiCResourceKeys.
    /// </summary>
    public class SiCMenu : Menu
    {
    }
}
