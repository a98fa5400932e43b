using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using FenraNo.CustomControls;

namespace FenraNo.Adorners
{
    /// <summary>
    /// Lays a SiCResizeChrome over the adorned element; the chrome's thumbs resize the element at
    /// the edges and corners that the three mode properties allow.
    /// </summary>
    public class SiCResizeAdorner : Adorner
    {
        // The chrome's own mode properties: SiCResizableContentControl binds them on the adorner,
        // and the adorner hands them on to its chrome.
        public static readonly DependencyProperty HorizontalResizeModesProperty = SiCResizeChrome.HorizontalResizeModesProperty.AddOwner(typeof(SiCResizeAdorner));

        public static readonly DependencyProperty VerticalResizeModesProperty = SiCResizeChrome.VerticalResizeModesProperty.AddOwner(typeof(SiCResizeAdorner));

        public static readonly DependencyProperty DiagonalResizeModesProperty = SiCResizeChrome.DiagonalResizeModesProperty.AddOwner(typeof(SiCResizeAdorner));

        private readonly SiCResizeChrome _chrome;

        public SiCResizeAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _chrome = new SiCResizeChrome { ElementToResize = adornedElement as FrameworkElement };
            foreach (DependencyProperty mode in new[] { HorizontalResizeModesProperty, VerticalResizeModesProperty, DiagonalResizeModesProperty })
                _chrome.SetBinding(mode, new System.Windows.Data.Binding { Path = new PropertyPath(mode), Source = this });
            AddVisualChild(_chrome);
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _chrome;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _chrome.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
