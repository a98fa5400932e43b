/*
 * A content control that places its content in a template column beside a grid splitter and limits
 * that column's width from the control's height. OnApplyTemplate stores the template parts in
 * fields. The Loaded handler then hooks size changes of the container, footer and content panel.
 * These re-run InvalidateMaxWidth, or the footer variant, to recompute the column's MaxWidth and
 * the content's MaxHeight. In FixedAspect mode the column width is scaled by aspect ratio; in
 * Snapping mode a click on the splitter without a drag toggles the column between StartWidth and a
 * remembered or default width, with the splitter's press, drag and release handlers sharing
 * _splitterMoved to tell a click from a drag.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace FenraNo
{
    /// <summary>
    /// Parts are looked up by these names in OnApplyTemplate with as-casts, so a part that is
    /// absent or of another type leaves its field null.
    /// </summary>
    [TemplatePart(Name = "PART_ContentBubble", Type = typeof(ContentPresenter))]
    [TemplatePart(Name = "PART_Footer", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_ContentPanel", Type = typeof(StackPanel))]
    [TemplatePart(Name = "PART_ResizableContainer", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_SplitterColumn", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_GridSplitter", Type = typeof(GridSplitter))]
    public class SiCResizeBubble : ContentControl
    {
        #region Fields

        /// <summary>
        /// Set from PART_ResizableContainer. Its DesiredSize is the unscaled size that the aspect
        /// ratio is worked from, and it is also exposed through BubbleRealSizeGrid.
        /// </summary>
        Grid _resizableContainer;
        /// <summary>
        /// Width remembered when a Snapping click collapses the column to StartWidth, so the next
        /// click can restore it. Until first written it is a default GridLength, which reports
        /// IsAuto.
        /// </summary>
        GridLength _cachedColumnWidth;
        /// <summary>
        /// The column beside the splitter: its Width is toggled in Snapping mode and its MaxWidth
        /// is recomputed in FixedAspect mode.
        /// </summary>
        ColumnDefinition _splitterColumn;
        GridSplitter _gridSplitter;
        /// <summary>
        /// Footer grid. Its ActualHeight is subtracted when the content height is capped, and its
        /// growth triggers Footers_SizeChanged.
        /// </summary>
        Grid _footerContent;
        /// <summary>
        /// Content panel. Comparing its ActualHeight with the control's picks which branch of
        /// InvalidateMaxWidth runs.
        /// </summary>
        StackPanel _panelContent;
        /// <summary>
        /// Presenter whose MaxHeight is capped when the column is pinned at MinBubbleWidth, and
        /// reset to infinity in the other FixedAspect branches.
        /// </summary>
        ContentPresenter _InnerContent;
        /// <summary>
        /// True once a DragDelta has arrived since the last left-button press; a release while it
        /// is false counts as a click.
        /// </summary>
        bool _splitterMoved;

        #endregion

        #region Properties


        public bool IsDragged
        {
            get;
            private set;
        }

        #endregion

        #region CLR Properties

        /// <summary>
        /// Gibt zurück oder setzt den Header der Bubble.
        /// </summary>
        [Description("Gibt zurück oder setzt den Header der Bubble.")]
        [Category("Appearance")]
        [Browsable(true)]
        public object Header
        {
            get { return (object)this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }

        /// <summary>
        /// Gibt zurück oder setzt den Footer der Bubble.
        /// </summary>
        [Description("Gibt zurück oder setzt den Footer der Bubble.")]
        [Category("Appearance")]
        [Browsable(true)]
        public object Footer
        {
            get { return (object)this.GetValue(FooterProperty); }
            set { this.SetValue(FooterProperty, value); }
        }

        /// <summary>
        /// Gibt zurück oder setzt ein Bild rechts von dem Bubble.
        /// </summary>
        [Description("Gibt zurück oder setzt ein Bild rechts von dem Bubble.")]
        [Category("Appearance")]
        [Browsable(true)]
        public ImageSource RightImage
        {
            get { return (ImageSource)this.GetValue(RightImageProperty); }
            set { this.SetValue(RightImageProperty, value); }
        }

        /// <summary>
        /// Gibt die linke Bubble zurück
        /// </summary>
        [Browsable(false)]
        [Category("Appearance")]
        [Description("Gibt die linke Bubble zurück")]
        public Grid BubbleRealSizeGrid
        {
            // Filled by OnApplyTemplate with the resizable container, so outside code can read the
            // container's real size.
            get { return (Grid)this.GetValue(BubbleRealSizeGridProperty); }
            set { this.SetValue(BubbleRealSizeGridProperty, value); }
        }

        /// <summary>
        /// Minimale Bubble Breite
        /// </summary>
        [Description("Minimale Bubble Breite")]
        [Browsable(true)]
        [Category("Evvovik")]
        public double MinBubbleWidth
        {
            get { return (double)this.GetValue(MinBubbleWidthProperty); }
            set { this.SetValue(MinBubbleWidthProperty, value); }
        }

        /// <summary>
        /// Visibility fuer den Bubble-Header
        /// </summary>
        [Description("Visibility fuer den Bubble-Header")]
        [Browsable(true)]
        [Category("Evvovik")]
        public Visibility HeaderVisibility
        {
            get { return (Visibility)this.GetValue(HeaderVisibilityProperty); }
            set { this.SetValue(HeaderVisibilityProperty, value); }
        }

        /// <summary>
        /// Die Breite der Bubble beim Öffnen.
        /// </summary>
        [Description("Die Breite der Bubble beim Öffnen.")]
        [Browsable(true)]
        [Category("Evvovik")]
        public double StartWidth
        {
            // In Snapping mode this is the width written on the first InvalidateMaxWidth call, and
            // also the collapsed width that a click toggles to.
            get { return (double)this.GetValue(StartWidthProperty); }
            set { this.SetValue(StartWidthProperty, value); }
        }

        /// <summary>
        /// Legt das Verhalten der Bubble bei Größenänderungen fest.
        /// Mögliche Werte: FixedAspect oder Snapping
        /// </summary>
        [Description("Legt das Verhalten der Bubble bei Größenänderungen fest.")]
        [Browsable(true)]
        [Category("Evvovik")]
        public ResizeModes ResizeMode
        {
            get { return (ResizeModes)this.GetValue(ResizeModeProperty); }
            set { this.SetValue(ResizeModeProperty, value); }
        }

        /// <summary>
        /// Die Breite des Inhalts beim Öffnen der ResizeBubble
        /// </summary>
        [Description("Die Breite des Inhalts beim Öffnen der ResizeBubble")]
        [Browsable(true)]
        [Category("Evvovik")]
        public double StartContentWidth
        {
            // Width a Snapping click restores when the remembered width is Auto or smaller than
            // this value; zero makes the click fall back to 250.
            get { return (double)this.GetValue(StartContentWidthProperty); }
            set { this.SetValue(StartContentWidthProperty, value); }
        }

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(SiCResizeBubble),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty FooterProperty =
            DependencyProperty.Register("Footer", typeof(object), typeof(SiCResizeBubble),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty RightImageProperty =
            DependencyProperty.Register("RightImage", typeof(ImageSource), typeof(SiCResizeBubble),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BubbleRealSizeGridProperty =
            DependencyProperty.Register("BubbleRealSizeGrid", typeof(Grid), typeof(SiCResizeBubble));

        /// <summary>
        /// Default 350. In the fitting branch and in Footers_SizeChanged, no width is written while
        /// the container's desired width is below it; when content overflows and the scaled width
        /// falls under it, the column is pinned at it.
        /// </summary>
        public static readonly DependencyProperty MinBubbleWidthProperty =
            DependencyProperty.Register("MinBubbleWidth", typeof(double), typeof(SiCResizeBubble), new FrameworkPropertyMetadata(350.0));

        public static readonly DependencyProperty HeaderVisibilityProperty =
            DependencyProperty.Register("HeaderVisibility", typeof(Visibility), typeof(SiCResizeBubble), new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Default 0, so a Snapping bubble without StartWidth set starts with a zero-width column
        /// and collapses back to it.
        /// </summary>
        public static readonly DependencyProperty StartWidthProperty =
            DependencyProperty.Register("StartWidth", typeof(double), typeof(SiCResizeBubble), new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// FixedAspect by default. The mode is read on every call, so a change takes effect on the
        /// next size change or splitter release.
        /// </summary>
        public static readonly DependencyProperty ResizeModeProperty =
            DependencyProperty.Register("ResizeMode", typeof(ResizeModes), typeof(SiCResizeBubble), new FrameworkPropertyMetadata(ResizeModes.FixedAspect));

        public static readonly DependencyProperty StartContentWidthProperty =
            DependencyProperty.Register("StartContentWidth", typeof(double), typeof(SiCResizeBubble), new FrameworkPropertyMetadata(0.0));

        #endregion

        #region CTOR

        /// <summary>
        /// Lets Snapping mode write StartWidth only once, so later size changes do not overwrite a
        /// width the user has set.
        /// </summary>
        private bool isFirstStart = true;

        /// <summary>
        /// Hooks Loaded and Unloaded because the size-change handlers need template parts that
        /// exist only after the template is applied.
        /// </summary>
        public SiCResizeBubble()
        {
            this.Loaded += new RoutedEventHandler(SiCResizeBubble_Loaded);
            this.Unloaded += new RoutedEventHandler(SiCResizeBubble_Unloaded);
        }

        /// <summary>
        /// Points the default style key at this type, so the theme style registered for
        /// SiCResizeBubble supplies the template with the PART_ elements.
        /// </summary>
        static SiCResizeBubble()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCResizeBubble), new FrameworkPropertyMetadata(typeof(SiCResizeBubble)));
        }

        #endregion

        #region Public Methods

        #endregion

        #region Protected Methods

        /// <summary>
        /// Recomputes layout limits from current sizes. In FixedAspect mode it scales the
        /// container's desired width by a height ratio and writes the floored result to the
        /// column's MaxWidth; in Snapping mode it only applies StartWidth on the first call.
        /// </summary>
        void InvalidateMaxWidth()
        {
            if (ResizeMode == ResizeModes.FixedAspect)
            {
                if (_resizableContainer != null && _panelContent != null)
                {
                    // DesiredSize is the container's measured size, and the ratio below maps it
                    // onto the height the bubble actually has.
                    Size desiredSize = _resizableContainer.DesiredSize;
                    double containerAspectRatio = 0;
                    // Content fits vertically, so no height cap is needed and the width scales by
                    // bubble height over container height. Example: with ActualHeight 300 and a
                    // desired size of 600 by 400, the ratio is 0.75 and MaxWidth becomes 450.
                    if (_panelContent.ActualHeight <= this.ActualHeight)
                    {
                        _InnerContent.MaxHeight = Double.PositiveInfinity;
                        
                        //Width is exceeding minimum width. In this case calculate the scale ratio with the height of the bubble and the height of the overall grid.
                        if (desiredSize.Height != 0 && desiredSize.Width >= MinBubbleWidth)
                            containerAspectRatio = (this.ActualHeight / desiredSize.Height);

                        //Scale factor to fit the viewbox inside the bubble
                        double viewWidth = (desiredSize.Width * containerAspectRatio);

                        //Width of the final column is rounded down to shift to a new pixel and gain some width.
                        double newWidth = Math.Floor(viewWidth);

                        // A zero result, from a desired width below MinBubbleWidth or a zero
                        // desired height, leaves the previous MaxWidth in place.
                        if (newWidth != _splitterColumn.MaxWidth && newWidth > 0)
                        {
                            _splitterColumn.MaxWidth = newWidth;
                        }
                    }
                    else if (this.ActualHeight > 0)
                    {
                        // Content is taller than the bubble here, so this ratio is below 1.
                        // Example: ActualHeight 400, panel height 800 and desired width 600 give a
                        // ratio of 0.5 and a scaled width of 300.
                        containerAspectRatio = ((double)this.ActualHeight / _panelContent.ActualHeight);
                        double viewWidth = (desiredSize.Width * containerAspectRatio);
                        double newWidth = Math.Floor(viewWidth);
                        if (newWidth >= MinBubbleWidth || containerAspectRatio >= 1)
                        {
                            _InnerContent.MaxHeight = Double.PositiveInfinity;
                            if (newWidth != _splitterColumn.MaxWidth)
                                _splitterColumn.MaxWidth = newWidth;
                        }
                        else if (newWidth < MinBubbleWidth && containerAspectRatio < 1)
                        {
                            // With the default MinBubbleWidth of 350, the 300 from the example
                            // lands here: the column is held at 350 and the content is
                            // height-capped instead of narrowed further.
                            _splitterColumn.MaxWidth = MinBubbleWidth;
                            // The cap is the bubble height minus the footer height and a fixed 49
                            // units. It is held at zero when the footer is taller than that.
                            _InnerContent.MaxHeight = Math.Max(0, this.ActualHeight - _footerContent.ActualHeight - 49);
                        }
                    }
                }
            }
            else if (ResizeMode == ResizeModes.Snapping && isFirstStart)
            {
                // isFirstStart is never set back to true in this class, so this write happens once
                // per instance.
                _splitterColumn.Width = new GridLength(StartWidth);
                isFirstStart = false;
            }
        }

        /// <summary>
        /// Writes the given width to the column through SetCurrentValue, which leaves any binding
        /// or style on Width in place. The height is ignored, and nothing happens before the
        /// template supplies the column.
        /// </summary>
        public void SetRealSize(Size currentSize)
        {
            if (_splitterColumn != null)
                _splitterColumn.SetCurrentValue(ColumnDefinition.WidthProperty, new GridLength(currentSize.Width));
        }

        /// <summary>
        /// Caches the template parts and wires the splitter's events. The Loaded handler relies on
        /// these fields to hook size events.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _resizableContainer = GetTemplateChild("PART_ResizableContainer") as Grid;
            if (_resizableContainer != null)
                SetCurrentValue(BubbleRealSizeGridProperty, _resizableContainer);

            _gridSplitter = GetTemplateChild("PART_GridSplitter") as GridSplitter;

            if (_gridSplitter != null)
            {
                // The press resets the moved flag, DragDelta sets it, and the release reads it;
                // this order is what separates a click from a drag.
                _gridSplitter.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(_gridSplitter_DragDelta);
                _gridSplitter.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(_gridSplitter_PreviewMouseLeftButtonDown);
                _gridSplitter.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(_gridSplitter_PreviewMouseLeftButtonUp);
            }

            _splitterColumn = GetTemplateChild("PART_SplitterColumn") as ColumnDefinition;
            _footerContent = GetTemplateChild("PART_Footer") as Grid;
            _panelContent = GetTemplateChild("PART_ContentPanel") as StackPanel;
            _InnerContent = GetTemplateChild("PART_ContentBubble") as ContentPresenter;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Re-runs InvalidateMaxWidth on every drag step and marks the gesture as a drag, so the
        /// release that follows does not toggle the column.
        /// </summary>
        void _gridSplitter_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            InvalidateMaxWidth();
            _splitterMoved = true;
        }

        void _gridSplitter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _splitterMoved = false;
        }

        /// <summary>
        /// In Snapping mode a release without a drag toggles the column. If the column is at
        /// StartWidth, it expands to the remembered width when that width is at least
        /// StartContentWidth; otherwise it goes to StartContentWidth, or to 250 when that is zero.
        /// If the column is not at StartWidth, the current width is remembered and the column
        /// collapses. Example: with StartWidth 40, StartContentWidth 300 and column 500, the first
        /// click caches 500 and sets 40, and the second click restores 500.
        /// </summary>
        void _gridSplitter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ResizeMode == ResizeModes.Snapping && !_splitterMoved)
            {
                GridLength currentColumnWidth = _splitterColumn.Width;
                // GridLength.Equals compares unit type and value, so a star or Auto width never
                // counts as collapsed.
                if (currentColumnWidth.Equals(new GridLength(StartWidth)))
                {
                    // Catches the case where nothing has been remembered yet, since the default
                    // GridLength is Auto.
                    if (!_cachedColumnWidth.IsAuto)
                    {
                        if (_cachedColumnWidth.Value >= StartContentWidth)
                        {
                            _splitterColumn.Width = _cachedColumnWidth;
                        }
                        else
                        {
                            if (StartContentWidth != 0)
                            {
                                _splitterColumn.Width = new GridLength(StartContentWidth);
                            }
                            else
                            {
                                _splitterColumn.Width = new GridLength(250.0);
                            }
                        }
                    }
                    else
                    {
                        if (StartContentWidth != 0)
                        {
                            _splitterColumn.Width = new GridLength(StartContentWidth);
                        }
                        else
                        {
                            _splitterColumn.Width = new GridLength(250.0);
                        }
                    }
                }
                else if (!_splitterColumn.Width.Equals(new GridLength(StartWidth)))
                {
                    _cachedColumnWidth = _splitterColumn.Width;
                    _splitterColumn.Width = new GridLength(StartWidth);
                }
            }
            // Cleared on every release, so the next gesture starts from a clean state even if no
            // press was seen.
            _splitterMoved = false;
        }

        /// <summary>
        /// Shared by the container's and the content panel's SizeChanged, so a resize of either one
        /// recomputes the limits.
        /// </summary>
        private void ResizableContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateMaxWidth();
        }

        /// <summary>
        /// Acts only when the footer grows while the bubble is exactly as tall as the container's
        /// desired height; it then scales MaxWidth by the height left after that growth. Example:
        /// height 400, desired size 600 by 400, footer growth 40 give a ratio of 360/400 = 0.9 and
        /// a MaxWidth of 540. Shrinking is ignored.
        /// </summary>
        private void Footers_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Height > e.PreviousSize.Height && _resizableContainer != null)
            {
                var desiredSize = _resizableContainer.DesiredSize;
                // This compares doubles exactly, so any fractional difference skips the
                // recalculation.
                if (this.ActualHeight.Equals(desiredSize.Height))
                {
                    var inputHeightChange = e.NewSize.Height - e.PreviousSize.Height;
                    double containerAspectRatio = 0;
                    var calculatedHeight = desiredSize.Height - inputHeightChange;
                    if (calculatedHeight > 0 && desiredSize.Width >= MinBubbleWidth)
                        containerAspectRatio = calculatedHeight / this.ActualHeight;

                    double viewWidth = desiredSize.Width * containerAspectRatio;

                    double newWidth = Math.Floor(viewWidth);
                    // Like InvalidateMaxWidth, a zero width is never written.
                    if (newWidth != _splitterColumn.MaxWidth && newWidth > 0)
                    {
                        _splitterColumn.MaxWidth = newWidth;
                    }
                }
            }

        }

        /// <summary>
        /// Container and footer handlers, and the first InvalidateMaxWidth call, only happen when
        /// both parts exist. Each Loaded adds its handlers again.
        /// </summary>
        private void SiCResizeBubble_Loaded(object sender, RoutedEventArgs e)
        {
            if (_resizableContainer != null && _footerContent != null)
            {
                _resizableContainer.SizeChanged += new SizeChangedEventHandler(ResizableContainer_SizeChanged);
                _footerContent.SizeChanged += new SizeChangedEventHandler(Footers_SizeChanged);
                InvalidateMaxWidth();
            }

            if (_panelContent != null)
            {
                _panelContent.SizeChanged += new SizeChangedEventHandler(ResizableContainer_SizeChanged);
            }
        }

        /// <summary>
        /// Removes the SizeChanged handlers that Loaded added to the container and the content
        /// panel; the panel is detached inside the container's null check.
        /// </summary>
        private void SiCResizeBubble_Unloaded(object sender, RoutedEventArgs e)
        {
            if (_resizableContainer != null)
            {
                _resizableContainer.SizeChanged -= new SizeChangedEventHandler(ResizableContainer_SizeChanged);
                _panelContent.SizeChanged -= new SizeChangedEventHandler(ResizableContainer_SizeChanged);
            }
        }



        #endregion

        #region Event Handlers

        #endregion

        #region Nested Types

        /// <summary>
        /// Beschreibt das Verhalten der ResizeBubble bei Größenänderungen.
        /// </summary>
        public enum ResizeModes
        {
            /// <summary>
            /// Behält die Proportionen der Bubble bei
            /// </summary>
            FixedAspect,
            /// <summary>
            /// Die Breite der Bubble lässt sich nur soweit verändern bis die der Inhalt der Bubble vollständig angezeigt wird.
            /// </summary>
            Snapping
        }

        #endregion
    }
}
