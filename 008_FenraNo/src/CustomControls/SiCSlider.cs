/*
 * Extends the WPF Slider with extras that a custom template wires in through named parts, which
 * OnApplyTemplate looks up. Text labels are placed on a canvas at fractions of the value range,
 * then centered and clamped once they have been measured. A default-value marker is moved by its
 * left margin, and right-click resets the value to DefaultValue. While the mouse is over the
 * control, the two end labels fade as the thumb comes near them. Mouse and arrow-key preview
 * events drive CurrentSliderState. MinimumText and MaximumText are produced only by coercion.
 */
using NLog;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// Ein Slider für Double-Werte, bei dem die min/max-Grenzen deaktiviert sind wenn der Mauszeiger außerhalb des Slider-Controls ist
    /// </summary>
    [TemplatePart(Name = TemplatePartNameTickTextPanel, Type = typeof(Canvas))]
    [TemplatePart(Name = TemplatePartNameDefault, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = TemplatePartNameLeftText, Type = typeof(FrameworkElement))]
    [TemplatePart(Name = TemplatePartNameTrack, Type = typeof(Track))]
    [TemplatePart(Name = TemplatePartNameRightText, Type = typeof(FrameworkElement))]
    public class SiCSlider : Slider
    {
        #region Private Fields

        /// <summary>
        /// Gap, in device-independent units, below which an end label starts to fade; a gap of 25
        /// or more keeps full opacity, and a gap of 10 gives 10 / 25 = 0.4.
        /// </summary>
        private const double OpacityDimmerDistance = 25;
        /// <summary>
        /// Part names the template must use; a missing part leaves its field null, and the feature
        /// that reads that field then does nothing.
        /// </summary>
        private const string TemplatePartNameTrack = "PART_Track";
        private const string TemplatePartNameDefault = "PART_Default";
        private const string TemplatePartNameLeftText = "PART_LeftText";
        private const string TemplatePartNameRightText = "PART_RightText";
        private const string TemplatePartNameTickTextPanel = "PART_TickTextPanel";
        /// <summary>
        /// Only its Thumb is used, as the reference rectangle for fading the end labels; while it
        /// is null both computed opacities stay 1.
        /// </summary>
        private System.Windows.Controls.Primitives.Track _sliderTrack;
        /// <summary>
        /// Marker that InvalidateDefaultPosition moves horizontally by rewriting Margin.Left.
        /// </summary>
        private FrameworkElement _defaultElement;
        /// <summary>
        /// End labels whose visibility near the thumb becomes ComputedLeftOpacity and
        /// ComputedRightOpacity.
        /// </summary>
        private FrameworkElement _leftTextElement, _rightTextElement;
        /// <summary>
        /// Holds only the SiCTextBlocks built by AddTickTextBlock; InvalidateTickText clears and
        /// refills it completely.
        /// </summary>
        private Canvas _tickTextCanvas;
        /// <summary>
        /// Set by OnMouseEnter and cleared by OnMouseLeave; the opacity coerce callbacks read it
        /// and force 1 while it is false.
        /// </summary>
        private bool _isMouseEntered;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Only Loaded and Unloaded are hooked here, so the size and default-element handlers
        /// attached in SiCSlider_Loaded are added and removed each time the control enters or
        /// leaves the visual tree.
        /// </summary>
        public SiCSlider()
        {
            this.Loaded += new RoutedEventHandler(SiCSlider_Loaded);
            this.Unloaded += new RoutedEventHandler(SiCSlider_Unloaded);
        }

        /// <summary>
        /// Makes WPF look up the style keyed by the SiCSlider type instead of Slider's, which is
        /// where the template that supplies the PART_ elements comes from.
        /// </summary>
        static SiCSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCSlider), new FrameworkPropertyMetadata(typeof(SiCSlider)));
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Die Position der einzelnen Ticks richtet sich nach den Minimum- und Maximum-Werten.
        /// Aus der Differenz dieser beiden Positionen kann die Breite des Tickbereiches ermittelt werden.
        /// Der eigentliche Slider-Wert spiegelt dann eine bestimmte Position auf
        /// dieser Strecke wieder. Für Slider mit mixed-Werten stimmt diese Rechnung nicht, da bei diesen geteilten
        /// Sliders LabelTicks irgendwo in den Tickbereich eingezeichnet werden.
        /// Die TickTextBlocks müssen an der gleichen Stelle angezeigt werden wie die LabelTicks
        /// dazu müsste man die Breite der Bereiche kennen, was aber nicht möglich ist. Daher wird nur diese spezielle
        /// Anpassung auf solche mixed-Werte vorgenommen. Bei mixed-Werten stimmt die Position des Textes
        /// nicht genau mit der Position der LabelTicks wieder.
        /// </summary>
        private void AddTickTextBlock(double value, Canvas parent)
        {
            // For mixed signs both formulas give the same span: Minimum -10 and Maximum 30 give
            // |-10 - 30| = 40 and 10 + 30 = 40.
            double range = Math.Abs(this.Minimum - this.Maximum);
            if (this.Minimum < 0 && this.Maximum > 0)
            {
                range = Math.Abs(this.Minimum) + Math.Abs(this.Maximum);
            }

            // Default text is the value, a space and the Unit, e.g. 5 with "mm" becomes "5 mm"; a
            // format string replaces it, and a converter in turn replaces both.
            string tickText = value.ToString() + " " + this.Unit;
            if (!string.IsNullOrWhiteSpace(this.TickTextFormat))
            {
                // Only the value is passed as {0}, so the unit appears only if the format string
                // itself contains it.
                tickText = string.Format(this.TickTextFormat, value);
            }
            if (this.TickTextConverter != null)
            {
                // The converter gets the value, the Unit as its parameter, and null for target
                // type and culture; its result is cast to string.
                tickText = (string)this.TickTextConverter.Convert(value, null, this.Unit, null);
            }

            // bestimmt den festgelegten offset der einzelnen werte auf der leiste
            double offsetMod = value / range;
            // min-max positiv
            if (this.Minimum > 0 && this.Maximum > 0)
            {
                // All positive: Minimum 10, Maximum 30, value 15 gives |15 - 10| / 20 = 0.25. With
                // Minimum exactly 0 no branch matches and value / range is used, e.g. 25 / 100 =
                // 0.25.
                offsetMod = Math.Abs(value - this.Minimum) / range;
            }
            // min-max negativ
            else if (this.Minimum < 0 && this.Maximum < 0)
            {
                // All negative: Minimum -30, Maximum -10, range 20, value -25 gives |-25 + 30| /
                // 20 = 0.25.
                offsetMod = Math.Abs(value - this.Minimum) / range;
            }
            // min-max gemischt
            else if (this.Minimum < 0 && this.Maximum > 0)
            {
                // Practise-Werte positiv
                if (value >= 0)
                {
                    // Mixed, value not negative: Minimum -10, Maximum 30, value 10 gives (10 + 10)
                    // / 40 = 0.5.
                    offsetMod = (value + Math.Abs(this.Minimum)) / range;
                }
                // Practise-Werte negativ
                else
                {
                    // Mixed, value negative: Minimum -10, value -5 gives |-5 + 10| / 40 = 0.125.
                    offsetMod = Math.Abs(value - this.Minimum) / range;
                }
            }
            // Provisional left edge at the raw fraction; the text width is not known yet, so
            // centering waits for TickTextBlock_SizeChanged.
            double offset = offsetMod * parent.ActualWidth;
            SiCTextBlock textBlock = new SiCTextBlock();
            textBlock.Text = tickText;
            // The fraction is kept on the block so InvalidateTickTextPosition can recompute the
            // left edge for any canvas width without redoing the range logic.
            textBlock.Tag = offsetMod;
            textBlock.SetValue(Canvas.LeftProperty, offset);
            // Fires once the block has been measured, which is when centering becomes possible.
            textBlock.SizeChanged += TickTextBlock_SizeChanged;
            parent.Children.Add(textBlock);
        }

        private void InvalidateTickText()
        {
            // Builds nothing without text ticks, with ShowTickText off, or before the canvas has a
            // finite non-zero width; the canvas SizeChanged handler calls this again after layout.
            if (this.TextTicks != null && this.TextTicks.Count > 0 && ShowTickText && this._tickTextCanvas != null && this._tickTextCanvas.ActualWidth != 0 && !double.IsNaN(this._tickTextCanvas.ActualWidth) && !double.IsInfinity(this._tickTextCanvas.ActualWidth))
            {
                // Every block is discarded and rebuilt, so a change to range, unit or format is
                // reflected in all labels at once.
                this._tickTextCanvas.Children.Clear();
                if (this.DrawStartEndTick)
                {
                    // End labels come first; if TextTicks also holds Minimum or Maximum, a second
                    // block lands on the same spot.
                    AddTickTextBlock(this.Minimum, this._tickTextCanvas);
                    AddTickTextBlock(this.Maximum, this._tickTextCanvas);
                }
                foreach (var textTick in this.TextTicks)
                {
                    // DoubleCollection items are doubles, so the cast only unboxes.
                    var value = (double)textTick;
                    AddTickTextBlock(value, this._tickTextCanvas);
                }
            }
        }

        private void InvalidateTickTextPosition()
        {
            // Same guard as InvalidateTickText, so nothing is moved while the canvas width is zero
            // or not finite.
            if (this.TextTicks != null && this.TextTicks.Count > 0 && ShowTickText && this._tickTextCanvas != null && this._tickTextCanvas.ActualWidth != 0 && !double.IsNaN(this._tickTextCanvas.ActualWidth) && !double.IsInfinity(this._tickTextCanvas.ActualWidth))
            {
                foreach (var tickTexts in this._tickTextCanvas.Children)
                {
                    SiCTextBlock textBlock = tickTexts as SiCTextBlock;
                    if (textBlock != null)
                    {
                        // Reads back the fraction stored by AddTickTextBlock; children that are
                        // not SiCTextBlock are skipped.
                        var offsetMod = Convert.ToDouble(textBlock.Tag);
                        double offset = offsetMod * this._tickTextCanvas.ActualWidth;
                        // Blocks not yet measured keep their provisional left edge until their own
                        // SizeChanged triggers another pass.
                        if (textBlock.ActualWidth != 0 && !double.IsNaN(textBlock.ActualWidth) && !double.IsInfinity(textBlock.ActualWidth))
                        {
                            // Right edge if the text started at the anchor; only the right clamp
                            // uses it.
                            double doubleValue2 = (offsetMod * this._tickTextCanvas.ActualWidth) + textBlock.ActualWidth;
                            // Centers the text on its anchor: canvas 200, fraction 0.5, text width
                            // 40 gives 100 - 20 = 80.
                            offset = offset - (textBlock.ActualWidth / 2);
                            if (offset < 0)
                            {
                                // Left clamp, e.g. fraction 0 gives -20, which becomes 0, so the
                                // text starts at the canvas edge.
                                offset = 0;
                            }
                            else if (doubleValue2 > this._tickTextCanvas.ActualWidth)
                            {
                                // Right clamp: fraction 1.0 on a 200-wide canvas with text width
                                // 40 gives anchor 200, 200 + 40 > 200, so the left edge becomes
                                // 160.
                                offset = this._tickTextCanvas.ActualWidth - textBlock.ActualWidth;
                            }
                            textBlock.SetValue(Canvas.LeftProperty, offset);
                        }
                    }
                }
            }
        }

        private void InvalidateDefaultPosition()
        {
            // Needs the marker part and a finite marker width; a zero width still positions it,
            // just without centering.
            if (this._defaultElement != null && !double.IsNaN(this._defaultElement.ActualWidth) && !double.IsInfinity(this._defaultElement.ActualWidth))
            {
                var offset = GetDefaultOffset();
                // Centers the marker on the computed point: offset 100 and marker width 20 give a
                // left margin of 90.
                offset -= this._defaultElement.ActualWidth / 2;
                // Thickness is a struct, so it is copied, changed and assigned back, which keeps
                // the other three sides.
                var margin = this._defaultElement.Margin;
                margin.Left = offset;
                this._defaultElement.Margin = margin;
            }
        }

        /// <summary>
        /// Each label is judged on its own against the thumb; a missing label gets opacity 1.
        /// </summary>
        private void InvalidateTextOpacity()
        {
            this.InvalidateFrameworkElementOpacity(ComputedLeftOpacityProperty, this._leftTextElement);
            this.InvalidateFrameworkElementOpacity(ComputedRightOpacityProperty, this._rightTextElement);
        }

        private void InvalidateFrameworkElementOpacity(DependencyProperty currentProperty, FrameworkElement element)
        {
            // Stays 1 when the track or element is missing or the gap is at least
            // OpacityDimmerDistance.
            var opacity = 1.0;
            if (this._sliderTrack != null)
            {
                // Thumb and label are both mapped into this control's coordinates so their
                // rectangles can be compared.
                var transformation = this._sliderTrack.Thumb.TransformToVisual(this);
                var thumbBounds = transformation.TransformBounds(new Rect(0, 0, this._sliderTrack.Thumb.ActualWidth, this._sliderTrack.Thumb.ActualHeight));

                if (element != null)
                {
                    transformation = element.TransformToVisual(this);
                    var elementInTargetBounds = transformation.TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight));

                    // Any overlap with the thumb hides the label completely (opacity 0).
                    var intersection = Rect.Intersect(thumbBounds, elementInTargetBounds);
                    if (intersection.IsEmpty == true)
                    {
                        double distance = 0;
                        // Only the gap along the slider's axis counts; a horizontal slider ignores
                        // vertical offsets, and a vertical one ignores horizontal offsets.
                        if (this.Orientation == Orientation.Horizontal)
                        {
                            if (elementInTargetBounds.X < thumbBounds.X) // Element ist links
                            {
                                // Element to the left: the gap runs from its right edge to the
                                // thumb's left edge; otherwise it runs from the thumb's right edge
                                // to the element's left edge.
                                distance = Math.Abs(elementInTargetBounds.TopRight.X - thumbBounds.TopLeft.X);
                            }
                            else
                            {
                                distance = Math.Abs(elementInTargetBounds.TopLeft.X - thumbBounds.TopRight.X);
                            }
                        }
                        else
                        {
                            if (elementInTargetBounds.Y < thumbBounds.Y) // Element ist oben
                            {
                                // Element above: the gap runs from its bottom edge to the thumb's
                                // top; otherwise from the thumb's bottom to the element's top.
                                distance = Math.Abs(elementInTargetBounds.BottomLeft.Y - thumbBounds.TopLeft.Y);
                            }
                            else
                            {
                                distance = Math.Abs(elementInTargetBounds.TopLeft.Y - thumbBounds.BottomLeft.Y);
                            }
                        }

                        if (distance < OpacityDimmerDistance)
                        {
                            // Linear fade: a gap of 5 gives 5 / 25 = 0.2.
                            opacity = distance / OpacityDimmerDistance;
                        }
                    }
                    else
                    {
                        opacity = 0.0;
                    }
                }
            }
            // Goes through the coerce callback, which replaces the result with 1 while the mouse
            // is not over the control; SetCurrentValue leaves any binding on the property in
            // place.
            this.SetCurrentValue(currentProperty, opacity);
        }

        private double GetDefaultOffset()
        {
            // Returns 0 when the width is not finite or Maximum equals Minimum, so the marker sits
            // at the left edge.
            double offset = 0;

            if (!double.IsInfinity(this.ActualWidth) && !double.IsNaN(this.ActualWidth))
            {
                // Maps over the whole control's ActualWidth, not over the track.
                double range = this.Maximum - this.Minimum;
                if (range != 0)
                {
                    var factor = this.ActualWidth / range;
                    // Minimum 0, Maximum 10, width 200 and the registered default of 5.0 give 20 *
                    // 5 = 100.
                    offset = factor * (this.DefaultValue - this.Minimum);
                }
            }

            return offset;
        }

        /// <summary>
        /// This moves CurrentSliderState when a drag or key interaction starts, changes the value,
        /// or ends. Setting the state it already has does nothing. Each case clears allowed for the
        /// moves it takes, and only those are written.
        /// </summary>
        private void SetCurrentSliderState(SiESliderState currentState)
        {
            // A repeated state such as ValueChanged during a drag returns here, so the property
            // changes only on a real transition.
            if (currentState != this.CurrentSliderState)
            {
                var allowed = true;
                switch (currentState)
                {
                    case SiESliderState.Started:
                        // Started is written only from Unknown or Completed, so a second press
                        // while Started or ValueChanged leaves the state unchanged.
                        if (this.CurrentSliderState == SiESliderState.Unknown || this.CurrentSliderState == SiESliderState.Completed)
                            allowed = false;
                        break;
                    case SiESliderState.ValueChanged:
                        // ValueChanged is written only from Unknown or Started; a value change
                        // after Completed, e.g. by right-click reset or a binding, leaves
                        // Completed in place.
                        if (this.CurrentSliderState == SiESliderState.Unknown || this.CurrentSliderState == SiESliderState.Started)
                            allowed = false;
                        break;
                    case SiESliderState.Completed:
                        // Completed can only follow Unknown, Started or ValueChanged.
                        if (this.CurrentSliderState == SiESliderState.Unknown || this.CurrentSliderState == SiESliderState.Started || this.CurrentSliderState == SiESliderState.ValueChanged)
                        {
                            // A Completed coming from Unknown, Started or ValueChanged is judged by
                            // whether the left mouse button or an arrow key is still held at that moment.
                            if (Mouse.LeftButton != MouseButtonState.Pressed && !Keyboard.IsKeyDown(Key.Up) && !Keyboard.IsKeyDown(Key.Down) && !Keyboard.IsKeyDown(Key.Left) && !Keyboard.IsKeyDown(Key.Right))
                                allowed = false;
                        }
                        break;
                    case SiESliderState.Unknown:
                        // Unknown, and any other enum value, is always written when it differs
                        // from the current state.
                        allowed = false;
                        break;
                    default:
                        allowed = false;
                        break;
                }
                if(!allowed)
                {
                    // SetCurrentValue keeps a binding on CurrentSliderState alive while the state
                    // is changed.
                    this.SetCurrentValue(CurrentSliderStateProperty, currentState);
                }
            }
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// Gibt zurück oder setzt die String-Repräsentation für Minimum.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt die String-Repräsentation für Minimum.")]
        public string MinimumText
        {
            get
            {
                return (string)GetValue(MinimumTextProperty);
            }
            // The setter is private, and the value callers see comes from
            // MinimumTextPropertyCoerceValue.
            private set
            {
                SetValue(MinimumTextProperty, value);
            }
        }

        /// <summary>
        /// Ignores baseValue on a SiCSlider and builds the text from Minimum, Unit and Precision;
        /// Precision 2, Minimum 0.5 and Unit "V" give "0.50V" with a point-decimal culture, with no
        /// space before the unit, unlike tick text.
        /// </summary>
        private static object MinimumTextPropertyCoerceValue(DependencyObject sender, object baseValue)
        {
            string value = baseValue as string;
            SiCSlider slider = sender as SiCSlider;
            if (slider != null)
            {
                // Precision is turned into text and appended to "F", so the default 0.0 yields the
                // format "F0" and no decimals.
                value = string.Format("{0:F" + slider.Precision + "}{1}", slider.Minimum, slider.Unit);
            }
            return value;
        }

        /// <summary>
        /// Gibt zurück oder setzt die String-Repräsentation für Maximum.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt die String-Repräsentation für Maximum.")]
        public string MaximumText
        {
            get
            {
                return (string)GetValue(MaximumTextProperty);
            }
            // Private like MinimumText; the value is produced by MaximumTextPropertyCoerceValue.
            private set
            {
                SetValue(MaximumTextProperty, value);
            }
        }

        /// <summary>
        /// Same rule as for the minimum text, applied to Maximum; re-run from OnPropertyChanged
        /// when Maximum, Unit or Precision changes.
        /// </summary>
        private static object MaximumTextPropertyCoerceValue(DependencyObject sender, object baseValue)
        {
            string value = baseValue as string;
            SiCSlider slider = sender as SiCSlider;
            if (slider != null)
            {
                value = string.Format("{0:F" + slider.Precision + "}{1}", slider.Maximum, slider.Unit);
            }
            return value;
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt, ob ein Default-Button angezeigt wird oder nicht.")]
        public bool HasDefault
        {
            // When true, a right click sets Value to DefaultValue.
            get { return (bool)GetValue(HasDefaultProperty); }
            set { SetValue(HasDefaultProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt den Default-Wert.")]
        public double DefaultValue
        {
            // Also where the marker is placed; a change moves it immediately through
            // DefaultValuePropertyChanged.
            get { return (double)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        private static void DefaultValuePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var slider = sender as SiCSlider;
            if (slider != null)
            {
                // Recomputes the marker margin so it follows the new default without waiting for a
                // resize.
                slider.InvalidateDefaultPosition();
            }
        }

        /// <summary>
        /// Gibt zurück oder setzt die Anzahl der Nachkommastellen, die für Max- und MinValue angezeigt werden sollen.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt die Anzahl der Nachkommastellen, die für Max- und MinValue angezeigt werden sollen.")]
        public double Precision
        {
            get
            {
                // Used as a digit count for the minimum and maximum text, not for tick text.
                return (double)GetValue(PrecisionProperty); ;
            }
            set
            {
                SetValue(PrecisionProperty, value);
            }
        }

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der festlegt, ob der Default Wert der vorherige Wert ist oder nicht.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt, ob der Default Wert der vorherige Wert ist oder nicht.")]
        public SiESliderState CurrentSliderState
        {
            // Public setter, but inside the control the value changes only through
            // SetCurrentSliderState, which applies the transition rules.
            get
            {
                return (SiESliderState)GetValue(CurrentSliderStateProperty);
            }
            set
            {
                SetValue(CurrentSliderStateProperty, value);
            }
        }

        /// <summary>
        /// While the mouse is not over the control the label is always fully visible; otherwise the
        /// opacity computed in InvalidateFrameworkElementOpacity passes through.
        /// </summary>
        static object ComputedLeftOpacityCoerceValue(DependencyObject target, object value)
        {
            var opacity = (double)value;
            var sCSlider = target as SiCSlider;
            if (sCSlider != null)
            {
                if (sCSlider._isMouseEntered == false)
                {
                    // This is why leaving with the mouse, which clears _isMouseEntered before the
                    // opacity update, restores full opacity.
                    opacity = 1;
                }
            }
            return opacity;
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt (private) die Sichtbarkeit des Textes, der den Minimalwert in der Regel anzeigt.")]
        public double ComputedLeftOpacity
        {
            get
            {
                return (double)GetValue(ComputedLeftOpacityProperty);
            }
            private set
            {
                SetValue(ComputedLeftOpacityProperty, value);
            }
        }

        /// <summary>
        /// Same rule as for the left label, applied to the right label.
        /// </summary>
        static object ComputedRightOpacityCoerceValue(DependencyObject target, object value)
        {
            var opacity = (double)value;
            var slider = target as SiCSlider;
            if (slider != null)
            {
                if (slider._isMouseEntered == false)
                {
                    opacity = 1;
                }
            }
            return opacity;
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt (private) die Sichtbarkeit des Textes, der den Maximalwert in der Regel anzeigt.")]
        public double ComputedRightOpacity
        {
            get
            {
                return (double)GetValue(ComputedRightOpacityProperty);
            }
            private set
            {
                SetValue(ComputedRightOpacityProperty, value);
            }
        }

        /// <summary>
        /// Gibt zurück oder setzt einen Wert, der wie ein Tastschalter zu bedienen ist. Ein Setzen der Property auf True bewirkt die Ausführung der Funktion Focus.
        /// </summary>
        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der wie ein Tastschalter zu bedienen ist. Ein Setzen der Property auf True bewirkt die Ausführung der Funktion Focus.")]
        public bool SetFocusSwitch
        {
            // Acts like a push button: setting it to true requests focus, and the control then
            // sets it back to false.
            get { return (bool)GetValue(SetFocusSwitchProperty); }
            set { SetValue(SetFocusSwitchProperty, value); }
        }

        /// <summary>
        /// A change to false does nothing here, so only a false-to-true change gives focus.
        /// </summary>
        private static void SetFocusSwitchPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var element = sender as SiCSlider;
            if (element != null)
            {
                if (args.NewValue != null)
                {
                    if ((bool)args.NewValue)
                    {
                        // Focus is attempted only if the control is enabled and focusable, but the
                        // reset below runs in every case.
                        if (element.IsEnabled && element.Focusable)
                            element.Focus();

                        // The reset is queued on the dispatcher at Send priority instead of being
                        // done inline, so the true value settles first; going back to false lets
                        // the next true count as a change, and the two-way default pushes that
                        // false back to the bound source.
                        element.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            element.SetCurrentValue(SetFocusSwitchProperty, false);
                        }), System.Windows.Threading.DispatcherPriority.Send);
                    }
                }
            }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt ob der Minimum-Wert am Slider angezeigt werden soll.")]
        public bool ShowMinimum
        {
            get { return (bool)GetValue(ShowMinimumProperty); }
            set { SetValue(ShowMinimumProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt ob der Maximum-Wert am Slider angezeigt werden soll.")]
        public bool ShowMaximum
        {
            get { return (bool)GetValue(ShowMaximumProperty); }
            set { SetValue(ShowMaximumProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description(" Gibt zurück oder setzt einen Wert, der festlegt ob der Anfangs- und der Endpunkt in der Tickbar gezeichnet werden soll.")]
        public bool DrawStartEndTick
        {
            // When true, labels for Minimum and Maximum are added in front of the TextTicks
            // labels.
            get { return (bool)GetValue(DrawStartEndTickProperty); }
            set { SetValue(DrawStartEndTickProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt ob die Ticks nur an den TextTicks gezeichnet werden sollen.")]
        public bool DrawOnlyTextTicks
        {
            // Changing it rebuilds the tick text here.
            get { return (bool)GetValue(DrawOnlyTextTicksProperty); }
            set { SetValue(DrawOnlyTextTicksProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt ob an den einzelnen Ticks ein entsprechender Text angezeigt werden soll.")]
        public bool ShowTickText
        {
            // Without it InvalidateTickText and InvalidateTickTextPosition do nothing.
            get { return (bool)GetValue(ShowTickTextProperty); }
            set { SetValue(ShowTickTextProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Converter, der aus einem Slider-Wert einen formatierten Text erstellen soll. Dies dient letztlich zur formatierten Darstellung der Werte an den einzelnen Ticks. Wird somit nur verwendet wenn ShowTickText auf True gesetzt ist.")]
        public string TickTextFormat
        {
            // Composite format with the value as {0}, e.g. "{0:F1} s" and 2 give "2.0 s" with a
            // point-decimal culture; a non-empty string replaces the value-plus-unit default.
            get { return (string)GetValue(TickTextFormatProperty); }
            set { SetValue(TickTextFormatProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Converter, mit dem aus einem Slider-Wert ein formatierter Text erstellt werden soll. Dies dient letztlich zur formatierten Darstellung der Werte an den einzelnen Ticks. Wird somit nur verwendet wenn ShowTickText auf True gesetzt ist.")]
        public System.Windows.Data.IValueConverter TickTextConverter
        {
            // If set, its output is used for every tick text, and TickTextFormat has no effect.
            get { return (System.Windows.Data.IValueConverter)GetValue(TickTextConverterProperty); }
            set { SetValue(TickTextConverterProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt ein Liste mit double-Werten als an denen ein Text angezeigt werden soll.")]
        public DoubleCollection TextTicks
        {
            // Values at which labels are placed; null or empty means no labels are built.
            get { return (DoubleCollection)GetValue(TextTicksProperty); }
            set { SetValue(TextTicksProperty, value); }
        }

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt einen Wert, der festlegt, ob der SiCSlider visuell touch-fähig ist.")]
        public bool IsTouchCapable
        {
            get { return (bool)GetValue(IsTouchCapableProperty); }
            set { SetValue(IsTouchCapableProperty, value); }
        }

        #endregion Public Properties

        #region Dependency Properties

        /// <summary>
        /// Defaults to an empty string; it feeds both tick text and the minimum and maximum text,
        /// and changing it rebuilds and re-coerces both.
        /// </summary>
        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit",
                                        typeof(string), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(string.Empty));

        [Browsable(true), Category("Evvovik"), Description("Gibt zurück oder setzt die entsprechende Einheit, die angezeigt werden soll.")]
        public string Unit
        {
            get
            {
                return (string)GetValue(SiCSlider.UnitProperty);
            }
            set
            {
                SetValue(UnitProperty, value);
            }
        }

        /// <summary>
        /// Registered with a coerce callback only, so its value is fixed whenever CoerceValue runs
        /// on it.
        /// </summary>
        public static readonly DependencyProperty MinimumTextProperty =
          DependencyProperty.Register("MinimumText",
                                      typeof(string), typeof(SiCSlider),
                                      new FrameworkPropertyMetadata(string.Empty, null, new CoerceValueCallback(SiCSlider.MinimumTextPropertyCoerceValue)));

        public static readonly DependencyProperty MaximumTextProperty =
                DependencyProperty.Register("MaximumText",
                                            typeof(string), typeof(SiCSlider),
                                            new FrameworkPropertyMetadata(string.Empty, null, new CoerceValueCallback(SiCSlider.MaximumTextPropertyCoerceValue)));

        public static readonly DependencyProperty HasDefaultProperty =
            DependencyProperty.Register("HasDefault",
                                        typeof(bool), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Default 5.0; the changed callback keeps the marker in place.
        /// </summary>
        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register("DefaultValue",
                                        typeof(double), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(5.0, new PropertyChangedCallback(SiCSlider.DefaultValuePropertyChanged)));

        public static readonly DependencyProperty PrecisionProperty =
            DependencyProperty.Register("Precision",
                                        typeof(double), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(0.0));

        /// <summary>
        /// Starts as Unknown, from which Started, ValueChanged and Completed may all be entered.
        /// </summary>
        public static readonly DependencyProperty CurrentSliderStateProperty =
            DependencyProperty.Register("CurrentSliderState",
                                    typeof(SiESliderState), typeof(SiCSlider),
                                    new FrameworkPropertyMetadata(SiESliderState.Unknown));

        /// <summary>
        /// Defaults to fully visible; both opacity properties share the same coerce rule.
        /// </summary>
        public static readonly DependencyProperty ComputedLeftOpacityProperty =
            DependencyProperty.Register("ComputedLeftOpacity",
                                        typeof(double),
                                        typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(1.0, null,
                                                new CoerceValueCallback(SiCSlider.ComputedLeftOpacityCoerceValue)));

        public static readonly DependencyProperty ComputedRightOpacityProperty =
            DependencyProperty.Register("ComputedRightOpacity",
                                        typeof(double),
                                        typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(1.0, null,
                                                new CoerceValueCallback(SiCSlider.ComputedRightOpacityCoerceValue)));

        /// <summary>
        /// Two-way by default so the automatic reset to false reaches the bound source.
        /// </summary>
        public static readonly DependencyProperty SetFocusSwitchProperty =
            DependencyProperty.Register("SetFocusSwitch",
                                        typeof(bool), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(SiCSlider.SetFocusSwitchPropertyChanged)));


        public static readonly DependencyProperty ShowMinimumProperty =
            DependencyProperty.Register("ShowMinimum",
                                        typeof(bool), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ShowMaximumProperty =
            DependencyProperty.Register("ShowMaximum",
                                        typeof(bool), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(false));

        /// <summary>
        /// AffectsRender triggers OnRender, which repositions the tick text.
        /// </summary>
        public static readonly DependencyProperty DrawStartEndTickProperty =
            DependencyProperty.Register("DrawStartEndTick",
                                        typeof(bool), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

        public static readonly DependencyProperty DrawOnlyTextTicksProperty =
            DependencyProperty.Register("DrawOnlyTextTicks",
                                        typeof(bool), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty ShowTickTextProperty =
            DependencyProperty.Register("ShowTickText", typeof(bool), typeof(SiCSlider),
                                                        new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Registered without metadata, so the default is null and only OnPropertyChanged reacts to
        /// changes.
        /// </summary>
        public static readonly DependencyProperty TickTextFormatProperty =
            DependencyProperty.Register("TickTextFormat",
                                        typeof(string), typeof(SiCSlider));

        public static readonly DependencyProperty TickTextConverterProperty =
           DependencyProperty.Register("TickTextConverter",
                                        typeof(System.Windows.Data.IValueConverter), typeof(SiCSlider));

        public static readonly DependencyProperty TextTicksProperty =
            DependencyProperty.Register("TextTicks",
                                        typeof(System.Windows.Media.DoubleCollection), typeof(SiCSlider));

        public static readonly DependencyProperty IsTouchCapableProperty =
            DependencyProperty.Register("IsTouchCapable",
                                        typeof(bool), typeof(SiCSlider),
                                        new FrameworkPropertyMetadata(false));
        #endregion Dependency Properties

        #region Events

        /// <summary>
        /// Removes exactly the handlers that SiCSlider_Loaded attached, so repeated load and unload
        /// cycles do not stack them.
        /// </summary>
        private void SiCSlider_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this._defaultElement != null)
            {
                this._defaultElement.Loaded -= new RoutedEventHandler(this.DefaultElement_Loaded);
            }
            this.SizeChanged -= new SizeChangedEventHandler(this.SiCSlider_SizeChanged);
        }

        /// <summary>
        /// The marker's Loaded handler is attached only if OnApplyTemplate has already found the
        /// part; the marker is positioned right away as well.
        /// </summary>
        private void SiCSlider_Loaded(object sender, RoutedEventArgs e)
        {
            if (this._defaultElement != null)
            {
                this._defaultElement.Loaded += new RoutedEventHandler(this.DefaultElement_Loaded);
            }
            this.SizeChanged += new SizeChangedEventHandler(this.SiCSlider_SizeChanged);
            InvalidateDefaultPosition();
        }

        /// <summary>
        /// Width changes alter the pixels per unit, so the marker is placed again.
        /// </summary>
        private void SiCSlider_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            InvalidateDefaultPosition();
        }

        /// <summary>
        /// The marker's own width is known only after it loads, and that width is needed to center
        /// it.
        /// </summary>
        private void DefaultElement_Loaded(object sender, RoutedEventArgs e)
        {
            InvalidateDefaultPosition();
        }

        /// <summary>
        /// One-shot handler: it unsubscribes after the first measurement, then repositions all
        /// blocks now that this one's width is known.
        /// </summary>
        private void TickTextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var textBlock = sender as SiCTextBlock;
            textBlock.SizeChanged -= TickTextBlock_SizeChanged;
            this.InvalidateTickTextPosition();
        }

        #endregion Events

        #region Abgeleitete Methoden

        /// <summary>
        /// Parts are fetched again on every template application; each missing part leaves its
        /// field null.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            this._defaultElement = GetTemplateChild(TemplatePartNameDefault) as FrameworkElement;
            if (this._defaultElement != null)
            {
                // Early placement may use widths that are still zero; the Loaded and SizeChanged
                // handlers correct it later.
                InvalidateDefaultPosition();
            }
            this._leftTextElement = GetTemplateChild(TemplatePartNameLeftText) as FrameworkElement;
            this._rightTextElement = GetTemplateChild(TemplatePartNameRightText) as FrameworkElement;

            this._sliderTrack = GetTemplateChild(TemplatePartNameTrack) as System.Windows.Controls.Primitives.Track;

            this._tickTextCanvas = base.GetTemplateChild(TemplatePartNameTickTextPanel) as Canvas;
            if (this._tickTextCanvas != null)
            {
                // A resized canvas leads to a full rebuild, not just a repositioning.
                this._tickTextCanvas.SizeChanged += _tickTextCanvas_SizeChanged;
            }
            this.InvalidateTickText();
        }

        /// <summary>
        /// Rebuilds with the new width; the new blocks center themselves once they are measured.
        /// </summary>
        private void _tickTextCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.InvalidateTickText();
        }

        /// <summary>
        /// The thumb moves with the value, so the end-label fade is recalculated on every change.
        /// </summary>
        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            SetCurrentSliderState(SiESliderState.ValueChanged);
            this.InvalidateTextOpacity();
        }

        /// <summary>
        /// The flag is set before the update so the coerce callbacks let the computed opacity
        /// through.
        /// </summary>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            this._isMouseEntered = true;
            this.InvalidateTextOpacity();
        }

        /// <summary>
        /// The flag is cleared first, so the coerce callbacks force both labels back to 1.
        /// </summary>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            this._isMouseEntered = false;
            this.InvalidateTextOpacity();
        }

        /// <summary>
        /// Preview event, so Started is requested before the track or thumb reacts to the press.
        /// </summary>
        protected override void OnPreviewMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            SetCurrentSliderState(SiESliderState.Started);
        }

        protected override void OnPreviewMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            // Completed is written only when, by this point, the left button no longer reads as
            // pressed and no arrow key is held.
            SetCurrentSliderState(SiESliderState.Completed);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            // Arrow keys across the slider's axis are marked handled, and since the preview shares
            // its args with the bubbling KeyDown, they neither move the value nor start a state
            // change.
            if (((e.Key == Key.Left || e.Key == Key.Right) && this.Orientation == Orientation.Vertical) ||
                ((e.Key == Key.Up || e.Key == Key.Down) && this.Orientation == Orientation.Horizontal))
            {
                e.Handled = true;
            }
            if (((e.Key == Key.Left || e.Key == Key.Right) && this.Orientation == Orientation.Horizontal) ||
                ((e.Key == Key.Up || e.Key == Key.Down) && this.Orientation == Orientation.Vertical))
            {
                // Arrow keys along the axis request Started, just as a mouse press does.
                SetCurrentSliderState(SiESliderState.Started);
            }
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);
            // Any arrow key release requests Completed, including keys that were across the axis.
            if (e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Up || e.Key == Key.Down)
            {
                SetCurrentSliderState(SiESliderState.Completed);
            }
        }

        protected override void OnMouseRightButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseRightButtonDown(e);
            // Resets to DefaultValue while keeping any binding on Value.
            if (this.HasDefault)
            {
                this.SetCurrentValue(ValueProperty, this.DefaultValue);
            }
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            // Swaps ends only when Value equals Minimum or Maximum exactly; any value in between
            // is left unchanged.
            if (this.Value == this.Maximum)
            {
                this.SetCurrentValue(ValueProperty, this.Minimum);
            }
            else if (this.Value == this.Minimum)
            {
                this.SetCurrentValue(ValueProperty, this.Maximum);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Each render pass re-centers and clamps the tick text, so anything that triggers a
            // redraw also refreshes the label positions.
            this.InvalidateTickTextPosition();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Any property that affects which labels exist or what they read leads to a full
            // rebuild.
            if (e.Property == TicksProperty
                || e.Property == TextTicksProperty
                || e.Property == ShowTickTextProperty
                || e.Property == TickTextConverterProperty
                || e.Property == TickTextFormatProperty
                || e.Property == UnitProperty
                || e.Property == DrawStartEndTickProperty
                || e.Property == DrawOnlyTextTicksProperty)
            {
                InvalidateTickText();
            }
            // Minimum, Unit and Precision feed the minimum text, so it is coerced again; the
            // maximum text follows below by the same rule.
            if (e.Property == MinimumProperty || e.Property == UnitProperty || e.Property == PrecisionProperty)
            {
                this.CoerceValue(MinimumTextProperty);
            }
            if (e.Property == MaximumProperty || e.Property == UnitProperty || e.Property == PrecisionProperty)
            {
                this.CoerceValue(MaximumTextProperty);
            }
        }

        #endregion Abgeleitete Methoden
    }
}
