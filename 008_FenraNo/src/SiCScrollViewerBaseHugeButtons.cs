/*
 * A scroll viewer variant with its own default style key and a default Padding of 0,1,0,-1.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenraNo
{
    public class SiCScrollViewerBaseHugeButtons : SiCScrollViewerBase
    {
        static SiCScrollViewerBaseHugeButtons()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCScrollViewerBaseHugeButtons), new FrameworkPropertyMetadata(typeof(SiCScrollViewerBaseHugeButtons)));
            // This default applies only while no style or local value sets Padding.
            Control.PaddingProperty.OverrideMetadata(typeof(SiCScrollViewerBaseHugeButtons), new FrameworkPropertyMetadata(new Thickness(0, 1, 0, -1)));
        }
    }
}
