/*
 * A scroll viewer variant that keeps its PART_ScrollContentPresenter after the template is
 * applied, and uses it to report the content's render size and to map points into content
 * coordinates.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenraNo
{
    [TemplatePart(Name = "PART_ScrollContentPresenter", Type = typeof(ScrollContentPresenter))]
    public class SiCScrollViewerBaseSmallButtons : SiCScrollViewerBase
    {
        static SiCScrollViewerBaseSmallButtons()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCScrollViewerBaseSmallButtons), new FrameworkPropertyMetadata(typeof(SiCScrollViewerBaseSmallButtons)));
        }

        public ScrollContentPresenter _currentScrollContentPresenter;

        /// <summary>
        /// Returns Size.Empty until the template has supplied the presenter.
        /// </summary>
        public Size GetContentRenderSize()
        {
            Size size = Size.Empty;
            if (_currentScrollContentPresenter != null)
            {
                size = _currentScrollContentPresenter.RenderSize;
            }
            return size;
        }

        /// <summary>
        /// Maps the point from sourceElement's space into this viewer and then into the presenter.
        /// It returns (0,0) when either one is missing.
        /// </summary>
        public Point TranslatePointToContent(Point point, UIElement sourceElement)
        {
            Point translatePoint = new Point(0, 0);
            if (_currentScrollContentPresenter != null && sourceElement != null)
            {
                var pointParent = sourceElement.TranslatePoint(point, this);
                translatePoint = this.TranslatePoint(pointParent, _currentScrollContentPresenter);
            }

            return translatePoint;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _currentScrollContentPresenter = GetTemplateChild("PART_ScrollContentPresenter") as ScrollContentPresenter;
        }
    }
}
