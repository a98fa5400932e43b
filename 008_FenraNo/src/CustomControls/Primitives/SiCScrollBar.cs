/*
 * Scroll bar that keeps all ScrollBar behavior and only points its default style lookup at its own
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FenraNo.CustomControls.Primitives
{
    public class SiCScrollBar : ScrollBar
    {
        static SiCScrollBar()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCScrollBar),
                new FrameworkPropertyMetadata(typeof(SiCScrollBar)));
        }

    }
}
