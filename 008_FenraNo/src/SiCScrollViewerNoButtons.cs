/*
 * Declares a scroll viewer variant that only swaps in its own default style, and a subclass of it
 * with an overridable per-item hook.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FenraNo
{
    public class SiCScrollViewerBaseNoButtons : SiCScrollViewerBase
    {
        static SiCScrollViewerBaseNoButtons()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCScrollViewerBaseNoButtons), new FrameworkPropertyMetadata(typeof(SiCScrollViewerBaseNoButtons)));
        }
    }
    public class SiCScrollBarScrollViewer : SiCScrollViewerBaseNoButtons
    {
        /// <summary>
        /// Returns null here; subclasses can override it.
        /// </summary>
        public virtual Animatable GetItemRepresentation(uint item) { return null; }

    }
}
