using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;

namespace PritaTia.Behavior
{
    /// <summary>
    /// Shows, behind its child, the part of the effect layer sources (see SiCEffectLayerManager)
    /// that lies under it, blurred; a popup or tooltip template puts it around its content. The
    /// inherited EffectSources names the source IDs, separated by commas.
    /// </summary>
    public class SiCManagedEffectLayerPresenter : Decorator
    {
        private readonly Rectangle _layer = new Rectangle { IsHitTestVisible = false, Effect = new BlurEffect { Radius = 10 } };

        public static readonly DependencyProperty EffectSourcesProperty =
            DependencyProperty.RegisterAttached("EffectSources", typeof(string), typeof(SiCManagedEffectLayerPresenter),
                                                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, EffectSourcesPropertyChanged));

        public static string GetEffectSources(DependencyObject obj)
        {
            return (string)obj.GetValue(EffectSourcesProperty);
        }

        public static void SetEffectSources(DependencyObject obj, string value)
        {
            obj.SetValue(EffectSourcesProperty, value);
        }

        public SiCManagedEffectLayerPresenter()
        {
            AddVisualChild(_layer);
            // The popup can move over the source without a layout change of the source, so the
            // visible part is taken again on each layout pass.
            LayoutUpdated += (sender, args) => RefreshLayer();
        }

        private static void EffectSourcesPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            (sender as SiCManagedEffectLayerPresenter)?.RefreshLayer();
        }

        /// <summary>
        /// Paints the first registered source that is on screen, cut to the area under this
        /// presenter; with none, the layer stays empty.
        /// </summary>
        private void RefreshLayer()
        {
            string ids = GetEffectSources(this);
            Visual source = ids == null ? null : ids.Split(',').Select(id => SiCEffectLayerManager.GetSource(id.Trim())).FirstOrDefault(s => s != null && PresentationSource.FromVisual(s) != null);
            if (source == null || PresentationSource.FromVisual(this) == null)
            {
                _layer.Fill = null;
                return;
            }

            Point topLeft = source.PointFromScreen(PointToScreen(new Point(0, 0)));
            Rect viewbox = new Rect(topLeft, RenderSize);
            var brush = _layer.Fill as VisualBrush;
            if (brush != null && brush.Visual == source && brush.Viewbox == viewbox)
                return;

            _layer.Fill = new VisualBrush(source)
            {
                ViewboxUnits = BrushMappingMode.Absolute,
                Viewbox = viewbox,
                Stretch = Stretch.None,
                AlignmentX = AlignmentX.Left,
                AlignmentY = AlignmentY.Top
            };
        }

        protected override int VisualChildrenCount
        {
            get { return Child == null ? 1 : 2; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index == 0)
                return _layer;
            if (index == 1 && Child != null)
                return Child;
            throw new ArgumentOutOfRangeException("index");
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _layer.Measure(constraint);
            return base.MeasureOverride(constraint);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            _layer.Arrange(new Rect(arrangeSize));
            return base.ArrangeOverride(arrangeSize);
        }
    }
}
