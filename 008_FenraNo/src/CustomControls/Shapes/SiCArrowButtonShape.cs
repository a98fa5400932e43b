using System.Windows;

namespace FenraNo.CustomControls.Shapes
{
    /// <summary>
    /// The arrow chain flags of the buttons in a SiCToggleButtonContainer: whether an arrow comes
    /// in at a button's left side (HasStartArrow) and whether its right side points out
    /// (HasEndArrow). The container sets them on its buttons; their descendants inherit them.
    /// </summary>
    public static class SiCArrowButtonShape
    {
        public static readonly DependencyProperty HasStartArrowProperty =
            DependencyProperty.RegisterAttached("HasStartArrow", typeof(bool), typeof(SiCArrowButtonShape),
                                                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty HasEndArrowProperty =
            DependencyProperty.RegisterAttached("HasEndArrow", typeof(bool), typeof(SiCArrowButtonShape),
                                                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits | FrameworkPropertyMetadataOptions.AffectsRender));
    }
}
