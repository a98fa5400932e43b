/*
 * Implements a tooltip that is collapsed while it has no content. While it is open, it dims the
 * main window's elements that are flagged with SiCToolTipService.DimOnToolTip and that overlap it
 * on screen. When it closes, it resets every flagged element. With HasBlurredBackground set,
 * InitializeOwnerBlurID gives the owning window an effect-layer id, links the tooltip to it
 * through EffectSources, and clips the window's first visual child; OnClosed restores that clip
 * from the cached owner and flag. The static constructor makes tooltip show duration effectively
 * unlimited for every FrameworkElement and turns off the standard popup animation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Media;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using FenraNo.Manager;
using WPFLocalizeExtension.Providers;
using WPFLocalizeExtension.Engine;
using PritaTia.Behavior;
using FenraNo.CustomControls.Shapes;
using FenraNo.Helpers;

namespace FenraNo.CustomControls
{
    public class SiCToolTip : ToolTip
    {
        #region members
        /// <summary>
        /// Filled in OnOpened with one storyboard per animated dim, and removed and cleared in
        /// OnClosed.
        /// </summary>
        private List<Storyboard> _currentStoryboards;
        /// <summary>
        /// Static, so it is shared by all tooltip instances and holds the id most recently read or
        /// created.
        /// </summary>
        private static string BlurId;
        /// <summary>
        /// Cached together with _ownerCache so OnClosed can put the window's first child back to
        /// its earlier clipping.
        /// </summary>
        private bool _oldClipToBoundsCache;
        private Window _ownerCache;
        /// <summary>
        /// Defaults to false; while false, InitializeOwnerBlurID does nothing.
        /// </summary>
        public static readonly DependencyProperty HasBlurredBackgroundProperty = DependencyProperty.Register("HasBlurredBackground", typeof(bool), typeof(SiCToolTip), new FrameworkPropertyMetadata(false));
        #endregion

        #region properties

        [Category("Evvovik")]
        [Browsable(true)]
        [Description("HasBlurredBackground")]
        public bool HasBlurredBackground
        {
            get { return (bool)GetValue(HasBlurredBackgroundProperty); }
            set { SetValue(HasBlurredBackgroundProperty, value); }
        }
        #endregion

        #region constructor
        public SiCToolTip()
        {
            // Starts collapsed because content starts empty; OnContentChanged switches it
            // afterwards, and SetCurrentValue leaves any binding or style setter on Visibility in
            // place.
            SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
            _currentStoryboards = new List<Storyboard>();
        }

        static SiCToolTip()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCToolTip), new FrameworkPropertyMetadata(typeof(SiCToolTip)));
            // Overridden on FrameworkElement itself, so it applies to every element;
            // Int32.MaxValue milliseconds is about 24.8 days, so the show timer practically never
            // closes a tooltip.
            ToolTipService.ShowDurationProperty.OverrideMetadata(typeof(FrameworkElement), new FrameworkPropertyMetadata(Int32.MaxValue));

            //turn off default tooltip animation
            if (Application.Current != null)
                Application.Current.Resources[SystemParameters.ToolTipPopupAnimationKey] = PopupAnimation.None;

        }
        #endregion

        #region private methods
        private void InitializeOwnerBlurID()
        {
            // Links this tooltip to the owner window's effect-layer id and clips the window's
            // first child; it is a no-op unless HasBlurredBackground is true.
            if (HasBlurredBackground)
            {
                _ownerCache = SiCVisualTreeTools.FindParent<Window>(PlacementTarget, false);

                if (_ownerCache != null)
                {
                    string blurId = _ownerCache.GetValue(SiCEffectLayerManager.EffectLayerSourceIDProperty) as string;

                    // The first visual child's ClipToBounds is remembered before being forced to
                    // true, so OnClosed can restore it.
                    UIElement firstChild = VisualTreeHelper.GetChild(_ownerCache, 0) as UIElement;
                    if (firstChild != null && firstChild is FrameworkElement)
                    {
                        _oldClipToBoundsCache = (firstChild as FrameworkElement).ClipToBounds;
                        (firstChild as FrameworkElement).ClipToBounds = true;
                    }

                    // A blank id gets a new Guid, stored on the window so later calls and other
                    // tooltips in the same window reuse it.
                    if (string.IsNullOrWhiteSpace(blurId))
                    {
                        BlurId = Guid.NewGuid().ToString();
                        _ownerCache.SetValue(SiCEffectLayerManager.EffectLayerSourceIDProperty, BlurId);
                    }
                    else
                        BlurId = blurId;

                    // Points this tooltip's effect sources at the window's id.
                    SetValue(SiCManagedEffectLayerPresenter.EffectSourcesProperty, BlurId);
                }
            }
        }

        /// <summary>
        /// Collects every flagged element in the main window regardless of position, so closing
        /// resets each one even if it was never dimmed.
        /// </summary>
        private  List<FrameworkElement> GetDimControls()
        {

            List<FrameworkElement> outList = new List<FrameworkElement>();


            // Only the main window's tree is searched; flagged elements in other windows are never
            // dimmed or reset.
            Window mainWindow = Application.Current.MainWindow;
            IEnumerable<DependencyObject> collection = SiCVisualTreeTools.GetChildrenRecursive(mainWindow);
            if (collection != null)
            {
                foreach (var eachItem in collection)
                {
                    if (eachItem is FrameworkElement)
                    {
                        FrameworkElement itemAsFrameWorkElement = eachItem as FrameworkElement;
                        if ((bool)itemAsFrameWorkElement.GetValue(SiCToolTipService.DimOnToolTipProperty))
                        {
                            outList.Add(itemAsFrameWorkElement);
                        }

                    }
                }
            }

            return outList;
        }

        /// <summary>
        /// Like GetDimControls, but keeps only elements whose screen rectangle overlaps the
        /// tooltip's. Example: a tooltip at screen (100,100) of size 50x20 and an element at
        /// (130,110) of size 40x40 intersect, so that element is dimmed.
        /// </summary>
        private List<FrameworkElement> GetValidDimControls()
        {

            List<FrameworkElement> outList = new List<FrameworkElement>();


            Window mainWindow = Application.Current.MainWindow;
            IEnumerable<DependencyObject> collection = SiCVisualTreeTools.GetChildrenRecursive(mainWindow);
            if (collection != null)
            {
                Rect ttBounds = VisualTreeHelper.GetDescendantBounds(this);
                // A tooltip with no rendered content has empty bounds, and then no element is
                // returned.
                if (ttBounds != Rect.Empty)
                {
                    // Only the origin is converted to screen coordinates; width and height keep
                    // their local values.
                    Point ttPosGlobal = this.PointToScreen(new Point(ttBounds.X, ttBounds.Y));
                    ttBounds.X = ttPosGlobal.X;
                    ttBounds.Y = ttPosGlobal.Y;

                    foreach (var eachItem in collection)
                    {
                        if (eachItem is FrameworkElement)
                        {
                            FrameworkElement itemAsFrameWorkElement = eachItem as FrameworkElement;
                            if ((bool)itemAsFrameWorkElement.GetValue(SiCToolTipService.DimOnToolTipProperty))
                            {
                                Rect dimCtrlBounds = VisualTreeHelper.GetDescendantBounds(itemAsFrameWorkElement);
                                // Elements with empty bounds or a NaN or infinite origin are
                                // skipped before PointToScreen is called.
                                if (dimCtrlBounds != Rect.Empty && !double.IsInfinity(dimCtrlBounds.X) && !double.IsNaN(dimCtrlBounds.X) && !double.IsInfinity(dimCtrlBounds.Y) && !double.IsNaN(dimCtrlBounds.Y))
                                {
                                    Point dimPosGlobal = itemAsFrameWorkElement.PointToScreen(new Point(dimCtrlBounds.X, dimCtrlBounds.Y));
                                    dimCtrlBounds.X = dimPosGlobal.X;
                                    dimCtrlBounds.Y = dimPosGlobal.Y;

                                    if (ttBounds.IntersectsWith(dimCtrlBounds))
                                        outList.Add(itemAsFrameWorkElement);

                                }
                            }
                        }
                    }

                }
            }

            return outList;
        }

        #endregion

        #region Overrides
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            InitializeOwnerBlurID();
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            // Shows the tooltip only while it has content; null content collapses it again.
            if (newContent != null)
            {
                SetCurrentValue(VisibilityProperty, Visibility.Visible);
            }

            else
            {
                SetCurrentValue(VisibilityProperty, Visibility.Collapsed);
            }
        }

        protected override void OnOpened(RoutedEventArgs e)
        {
            base.OnOpened(e);

            // Only elements overlapping the tooltip at opening time are dimmed.
            List<FrameworkElement> dimCtrls = GetValidDimControls();


            // Drops references to earlier storyboards so the list holds only those begun for this
            // opening.
            _currentStoryboards.Clear();

            if (dimCtrls != null)
            {
                foreach (var item in dimCtrls)
                {
                    double opacity = (double)item.GetValue(SiCToolTipService.DimOpacityProperty);
                    double duration = (double)item.GetValue(SiCToolTipService.DimAnimationDurationProperty);
                    bool isAnimated = (bool)item.GetValue(SiCToolTipService.IsDimAnimatedProperty);

                    if (isAnimated)
                    {

                        DoubleAnimation dimAnim = new DoubleAnimation();
                        // Starts from the element's current opacity, so an element that is already
                        // partly faded does not jump.
                        dimAnim.From = item.Opacity;
                        dimAnim.To = opacity;
                        // The last 20 percent of the duration decelerates.
                        dimAnim.DecelerationRatio = 0.2;
                        // DimAnimationDuration is read as milliseconds.
                        dimAnim.Duration = new Duration(TimeSpan.FromMilliseconds(duration));
                        Storyboard dimStoryboard = new Storyboard();
                        dimStoryboard.Children.Add(dimAnim);
                        Storyboard.SetTarget(dimAnim, item);
                        Storyboard.SetTargetProperty(dimAnim, new PropertyPath(FrameworkElement.OpacityProperty));

                        dimStoryboard.Begin();

                        _currentStoryboards.Add(dimStoryboard);
                    }
                    else
                    {
                        // Sets a local value, which OnClosed later clears.
                        item.Opacity = (double)item.GetValue(SiCToolTipService.DimOpacityProperty);
                    }
                }
            }

            // Runs again on every opening, so the owner and clip state cached for OnClosed match
            // the current placement target.
            InitializeOwnerBlurID();

        }

        protected override void OnClosed(RoutedEventArgs e)
        {
            base.OnClosed(e);
            // Uses the unfiltered list, so elements dimmed while overlapping are reset even if the
            // tooltip has moved since.
            List<FrameworkElement> dimCtrls = GetDimControls();


            if (dimCtrls != null)
            {
                foreach (var item in dimCtrls)
                {
                    bool isAnimated = (bool)item.GetValue(SiCToolTipService.IsDimAnimatedProperty);

                    // Only non-animated dims are cleared here; clearing the local value lets the
                    // style, inherited or default opacity apply again. Animated dims are undone by
                    // removing their storyboards below.
                    if (!isAnimated)
                        item.ClearValue(FrameworkElement.OpacityProperty);
                }
            }


            foreach (var item in _currentStoryboards)
            {
                // Removing a storyboard drops its animation, so Opacity falls back to its base
                // value.
                item.Remove();

            }
            _currentStoryboards.Clear();

            // Restores the clip set in InitializeOwnerBlurID and forgets the owner, so a later
            // close without a new owner touches nothing.
            if (_ownerCache != null)
            {
                UIElement firstChild = VisualTreeHelper.GetChild(_ownerCache, 0) as UIElement;
                if (firstChild != null && firstChild is FrameworkElement)
                    (firstChild as FrameworkElement).ClipToBounds = _oldClipToBoundsCache;
                _ownerCache = null;
            }
        }

        #endregion


    }
}
