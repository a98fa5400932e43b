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
        public static readonly DependencyProperty HorizontalResizeModesProperty = SiCResizeChrome.HorizontalResizeModesProperty.AddOwner(typeof(SiCResizeAdorner), new FrameworkPropertyMetadata(SiEHorizontalResizeModes.Right));

        public static readonly DependencyProperty VerticalResizeModesProperty = SiCResizeChrome.VerticalResizeModesProperty.AddOwner(typeof(SiCResizeAdorner), new FrameworkPropertyMetadata(SiEVerticalResizeModes.Bottom));

        public static readonly DependencyProperty DiagonalResizeModesProperty = SiCResizeChrome.DiagonalResizeModesProperty.AddOwner(typeof(SiCResizeAdorner), new FrameworkPropertyMetadata(SiEDiagonalResizeModes.BottomRight));

        public SiEHorizontalResizeModes HorizontalResizeModes
        {
            get { return (SiEHorizontalResizeModes)GetValue(HorizontalResizeModesProperty); }
            set { SetValue(HorizontalResizeModesProperty, value); }
        }

        public SiEVerticalResizeModes VerticalResizeModes
        {
            get { return (SiEVerticalResizeModes)GetValue(VerticalResizeModesProperty); }
            set { SetValue(VerticalResizeModesProperty, value); }
        }

        public SiEDiagonalResizeModes DiagonalResizeModes
        {
            get { return (SiEDiagonalResizeModes)GetValue(DiagonalResizeModesProperty); }
            set { SetValue(DiagonalResizeModesProperty, value); }
        }

        private readonly SiCResizeChrome _chrome;

        public SiCResizeAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            _chrome = new SiCResizeChrome { ElementToResize = adornedElement as FrameworkElement };
            _chrome.SetBinding(SiCResizeChrome.HorizontalResizeModesProperty, new System.Windows.Data.Binding("HorizontalResizeModes") { Source = this });
            _chrome.SetBinding(SiCResizeChrome.VerticalResizeModesProperty, new System.Windows.Data.Binding("VerticalResizeModes") { Source = this });
            _chrome.SetBinding(SiCResizeChrome.DiagonalResizeModesProperty, new System.Windows.Data.Binding("DiagonalResizeModes") { Source = this });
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
