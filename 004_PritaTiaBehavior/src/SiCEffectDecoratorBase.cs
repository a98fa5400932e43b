using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Imaging;

namespace PritaTia.Behavior
{
    /// <summary>
    /// Base of the effect decorators: shows a bitmap of the source element (RenderToImage, which
    /// derived decorators may recolour) with the decorator's effect, widened by the extra margin,
    /// moved by the render transform and faded by EffectOpacity.
    /// </summary>
    public abstract class SiCEffectDecoratorBase : Decorator
    {
        public static readonly DependencyProperty EffectOpacityProperty =
            DependencyProperty.Register("EffectOpacity", typeof(double), typeof(SiCEffectDecoratorBase),
                                        new FrameworkPropertyMetadata(1d, EffectOpacityPropertyChanged));

        public double EffectOpacity
        {
            get { return (double)GetValue(EffectOpacityProperty); }
            set { SetValue(EffectOpacityProperty, value); }
        }

        private readonly Image _imageElement = new Image { Stretch = Stretch.None };
        private BitmapSource _image;

        /// <summary>
        /// The bitmap shown; setting it shows the new one.
        /// </summary>
        protected BitmapSource image
        {
            get { return _image; }
            set
            {
                _image = value;
                _imageElement.Source = value;
            }
        }

        /// <summary>
        /// The element whose bitmap is shown; set by the behavior that owns this decorator.
        /// </summary>
        internal FrameworkElement SourceElement { get; set; }

        protected SiCEffectDecoratorBase()
        {
            IsHitTestVisible = false;
            Child = _imageElement;
        }

        private static void EffectOpacityPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ((SiCEffectDecoratorBase)sender)._imageElement.Opacity = (double)args.NewValue;
        }

        protected abstract Effect GetEffectToApply();

        /// <summary>
        /// The room the effect needs around the element, in device-independent pixels.
        /// </summary>
        protected virtual double GetExtraMargin()
        {
            return 0;
        }

        protected virtual TranslateTransform GetRenderTransform()
        {
            return new TranslateTransform();
        }

        /// <summary>
        /// Renders the element at 96 dpi into a Pbgra32 bitmap with a transparent border of the
        /// extra margin; null while the element has no size.
        /// </summary>
        protected virtual BitmapSource RenderToImage(FrameworkElement SourceElement)
        {
            double margin = Math.Max(GetExtraMargin(), 0);
            double width = SourceElement.ActualWidth, height = SourceElement.ActualHeight;
            if (width <= 0 || height <= 0)
                return null;

            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(new VisualBrush(SourceElement) { Stretch = Stretch.None }, null, new Rect(margin, margin, width, height));
            }

            var bitmap = new RenderTargetBitmap((int)Math.Ceiling(width + 2 * margin), (int)Math.Ceiling(height + 2 * margin), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// Renders the element's bitmap anew and applies the effect and position.
        /// </summary>
        public void RefreshDecoration()
        {
            image = SourceElement == null ? null : RenderToImage(SourceElement);
            _imageElement.Effect = GetEffectToApply();
            RefreshPosition();
        }

        /// <summary>
        /// Places the bitmap again: its border of the extra margin around the element, then moved
        /// by the render transform.
        /// </summary>
        public void RefreshPosition()
        {
            _imageElement.Margin = new Thickness(-Math.Max(GetExtraMargin(), 0));
            _imageElement.RenderTransform = GetRenderTransform();
        }
    }
}
