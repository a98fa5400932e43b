using System.Windows;
using System.Windows.Media;

namespace SyreFen
{
    /// <summary>Colour scheme of the lab products, merged into the window's resources.</summary>
    public class inLabStyle : ResourceDictionary
    {
        public inLabStyle()
        {
            this["WindowBackground"] = new SolidColorBrush(Color.FromArgb(255, 90, 90, 90));
        }
    }

    /// <summary>Colour scheme of all other products, merged into the window's resources.</summary>
    public class CERECStyle : ResourceDictionary
    {
        public CERECStyle()
        {
            this["WindowBackground"] = new SolidColorBrush(Color.FromArgb(255, 59, 106, 175));
        }
    }
}
