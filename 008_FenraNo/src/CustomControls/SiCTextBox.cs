/*
 * Extends TextBox with input filtering, numeric range flagging and a confirm command. Typed text
 * goes through HandleTextInput, pasted text through CheckPastedInput, and the Space key through
 * OnPreviewKeyDown, each filtered by InputPattern. Every text change re-checks the value against
 * NumericalValueRangeMinimum and NumericalValueRangeMaximum and sets IsNumericalValueOutOfRange.
 * Enter, or Ctrl+Enter when AcceptsReturn is set, trims the text and runs Command; the class-wide
 * ClearText command empties the box and runs Command too. SetFocusSwitch acts as a pulse that
 * focuses the box and falls back to false.
 */
using FenraNo.CustomControls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Data;
using System.Text.RegularExpressions;

namespace FenraNo.CustomControls
{
	public class SiCTextBox : TextBox, ICommandSource
	{
		#region DependencyProperties
		/// <summary>
		/// Default applies no filtering; only IntOnly and FloatOnly restrict input and enable the
		/// range check.
		/// </summary>
		public static readonly DependencyProperty InputPatternProperty = DependencyProperty.Register("InputPattern", typeof(SiEInputPatternTextBox), typeof(SiCTextBox), new FrameworkPropertyMetadata(SiEInputPatternTextBox.Default));
        public static readonly DependencyProperty StylePatternProperty = DependencyProperty.Register("StylePattern", typeof(SiEStylePatternTextBox), typeof(SiCTextBox), new FrameworkPropertyMetadata(SiEStylePatternTextBox.Default));
        /// <summary>
        /// When true, each text change pushes Text to its binding source at once.
        /// </summary>
        public static readonly DependencyProperty IsTextCoercedProperty = DependencyProperty.Register("IsTextCoerced", typeof(bool), typeof(SiCTextBox), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Two-way by default, so the automatic reset to false flows back to a bound source and the
        /// next true is again a change.
        /// </summary>
        public static readonly DependencyProperty SetFocusSwitchProperty = DependencyProperty.Register("SetFocusSwitch", typeof(bool), typeof(SiCTextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, new PropertyChangedCallback(SetFocusSwitchPropertyChanged)));
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(SiCTextBox), new FrameworkPropertyMetadata(string.Empty));
        public static readonly DependencyProperty ShowWatermarkProperty = DependencyProperty.Register("ShowWatermark", typeof(bool), typeof(SiCTextBox), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// NaN turns the range check off until both limits hold numbers. A change to either limit
        /// re-validates the current text.
        /// </summary>
        public static readonly DependencyProperty NumericalValueRangeMinimumProperty = DependencyProperty.Register("NumericalValueRangeMinimum", typeof(double), typeof(SiCTextBox), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(NumericalValueRangeChanged)));
        public static readonly DependencyProperty NumericalValueRangeMaximumProperty = DependencyProperty.Register("NumericalValueRangeMaximum", typeof(double), typeof(SiCTextBox), new FrameworkPropertyMetadata(double.NaN, new PropertyChangedCallback(NumericalValueRangeChanged)));
        public static readonly DependencyProperty IsNumericalValueOutOfRangeProperty = DependencyProperty.Register("IsNumericalValueOutOfRange", typeof(bool), typeof(SiCTextBox), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(SiCTextBox));
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(SiCTextBox));
		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(SiCTextBox));
		#endregion DependencyProperties

		#region RoutedCommands
		/// <summary>
		/// Created and bound for the whole class in the static constructor. It can execute only
		/// while Text is not empty.
		/// </summary>
		public static RoutedCommand ClearText { get; private set; }
		#endregion RoutedCommands

		#region Properties

		[System.ComponentModel.Browsable(true), System.ComponentModel.Category("Evvovik"), System.ComponentModel.Description("Gibt zurueck oder setzt das Pattern mit welchem der Input validiert wird. Nur gueltiger Userinput wird zugelassen.")]
        public SiEInputPatternTextBox InputPattern
        {
            get { return (SiEInputPatternTextBox)GetValue(InputPatternProperty); }
            set { SetValue(InputPatternProperty, value); }
        }

        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Gibt zurück oder setzt das visuelle Pattern welches dieser ToggleButton annehmen soll.")]
        public SiEStylePatternTextBox StylePattern
        {
            get { return (SiEStylePatternTextBox)GetValue(StylePatternProperty); }
            set { SetValue(StylePatternProperty, value); }
        }

        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Gibt zurück oder setzt einen Wert, der festlegt ob der Text Coerced wird oder nicht.")]
        public bool IsTextCoerced
        {
            get { return (Boolean)GetValue(IsTextCoercedProperty); }
            set { SetValue(IsTextCoercedProperty, value); }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Description("Gibt zurück oder setzt einen Wert, der wie ein Tastschalter zu bedienen ist. Ein Setzen der Property auf True bewirkt die Ausführung der Funktion Focus.")]
        public bool SetFocusSwitch
        {
            get
            {
                return (Boolean)GetValue(SetFocusSwitchProperty);
            }
            set
            {
                SetValue(SetFocusSwitchProperty, value);
            }
        }

        /// <summary>
        /// Acts only on a change to true: it selects all text and takes focus if the box is enabled
        /// and focusable. It then queues a reset to false at Send priority, and SetCurrentValue
        /// keeps any binding in place. Without the reset, a second true would not count as a change
        /// and would not focus again.
        /// </summary>
        private static void SetFocusSwitchPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SiCTextBox element = sender as SiCTextBox;
            if (element != null && args.NewValue != null)
            {
                Boolean setFocus = (Boolean)args.NewValue;
                if (setFocus == true)
                {
                    if (element.IsEnabled == true && element.Focusable == true)
                    {
                        element.SelectAll();
                        element.Focus();
                    }

                    element.Dispatcher.BeginInvoke((Action)(() => element.SetCurrentValue(SetFocusSwitchProperty, false)), System.Windows.Threading.DispatcherPriority.Send);
                }
            }
        }

        [System.ComponentModel.Description("Gibt zurück oder setzt das Wasserzeichen, dass angezeigt werden soll. Das Wasserzeichen wird nur angezeigt, wenn AcceptsReturn auf false sowie ShowWatermark auf True ist.")]
        [System.ComponentModel.Category("Evvovik")]
        [System.ComponentModel.Browsable(true)]
        public string Watermark 
        { 
            get { return (string)GetValue(WatermarkProperty); } 
            set { SetValue(WatermarkProperty, value); } 
        }
    
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Gibt zurück oder setzt einen Wert der angibt, ob ein Wasserzeichen angezeigt werden soll oder nicht.")]
        [System.ComponentModel.Category("Evvovik")]
        public bool ShowWatermark
        {
            get { return (bool)GetValue(ShowWatermarkProperty); }
            set { SetValue(ShowWatermarkProperty, value); }
        }

        [System.ComponentModel.Description("Gibt die untere Grenze des Bereichs an, den die TextBox ohne Anzeige eines Fehlers akzeptiert. Wird nur bei den InputPatterns IntOnly und FloatOnly unterstützt.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        public double NumericalValueRangeMinimum
        {
            get { return (Double)GetValue(NumericalValueRangeMinimumProperty); }
            set { SetValue(NumericalValueRangeMinimumProperty, value); }
        }

        static private void NumericalValueRangeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            SiCTextBox element = sender as SiCTextBox;
            // NewValue is a boxed double here and is never null, so every change of either limit
            // re-runs the range check.
            if (element != null && args.NewValue != null)
            {
                element.ValidateValueRange();
            }
        }

        [System.ComponentModel.Description("Gibt die untere Grenze des Bereichs an, den die TextBox ohne Anzeige eines Fehlers akzeptiert. Wird nur bei den InputPatterns IntOnly und FloatOnly unterstützt.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        public double NumericalValueRangeMaximum
        {
            get { return (Double)GetValue(NumericalValueRangeMaximumProperty); }
            set { SetValue(NumericalValueRangeMaximumProperty, value); }
        }

        [System.ComponentModel.Description("Gibt an, ob der Zahlenwert in der TextBox innerhalb des durch NumericalValueMinimum und NumericalValueMaximum angegebenen Bereichs liegt oder nicht.")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Evvovik")]
        public bool IsNumericalValueOutOfRange
        {
            get { return (bool)GetValue(IsNumericalValueOutOfRangeProperty); }
            set { SetValue(IsNumericalValueOutOfRangeProperty, value); }
        }

		[System.ComponentModel.Browsable(true), System.ComponentModel.Category("Evvovik"), System.ComponentModel.Description("Gibt zurück oder setzt ein Command welches ausgeführt wird, wenn die Eingabe in der SiCTextBox durch Enter oder Return bestätigt wird.")]
		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		[System.ComponentModel.Browsable(true), System.ComponentModel.Category("Evvovik"), System.ComponentModel.Description("Gibt zurück oder setzt den Parameter der bei der Property Command mit übergeben werden soll.")]
		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		[System.ComponentModel.Browsable(true), System.ComponentModel.Category("Evvovik"), System.ComponentModel.Description("Gibt zurück oder setzt das Target auf dem das ICommand in der Property Command ausgeführt werden soll.")]
		public IInputElement CommandTarget
		{
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}
		#endregion Properties

		static SiCTextBox()
		{
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SiCTextBox), new FrameworkPropertyMetadata(typeof(SiCTextBox)));

            ClearText = new RoutedCommand("ClearText", typeof(SiCTextBox));
            CommandManager.RegisterClassCommandBinding(typeof(SiCTextBox), new CommandBinding(ClearText, OnClearTextCommand, OnCanClearTextCommand));
        }

		public SiCTextBox()
		{
            // Routes every paste into this box through CheckPastedInput, which may cancel it.
            DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(CheckPastedInput));
		}

		/// <summary>
		/// Runs Command with CommandParameter after trimming Text; SetCurrentValue keeps a binding
		/// on Text in place. A RoutedCommand is first tried on CommandTarget, and if it cannot run
		/// there the plain ICommand CanExecute/Execute pair below is tried. With no Command nothing
		/// happens and the text is not trimmed.
		/// </summary>
		private void RaiseCommand()
		{
			if (Command != null)
			{
                this.SetCurrentValue(SiCTextBox.TextProperty, this.Text.Trim());

				RoutedCommand cmdRouted = Command as RoutedCommand;
				if (cmdRouted != null && cmdRouted.CanExecute(CommandParameter, CommandTarget))
				{
					cmdRouted.Execute(CommandParameter, CommandTarget);
					return;
				}

				if (Command.CanExecute(CommandParameter))
				{
					Command.Execute(CommandParameter);
				}
			}
		}

		private void CheckPastedInput(object sender, DataObjectPastingEventArgs e)
		{         
            // Data without a string format cancels the paste.
            if(e.DataObject.GetDataPresent(typeof(string)))
            {
                // Each pasted character is checked alone, so characters that are only valid as
                // part of a longer text are still rejected; in FloatOnly the separators "." and
                // "," are let through. Any single bad character cancels the whole paste.
                string pasteClipboard = e.DataObject.GetData(typeof(string)).ToString();
               
                foreach(char strChar in pasteClipboard)
                {
                    // In IntOnly, pasting "-5" is cancelled because "-" alone does not parse as an
                    // int. In FloatOnly, "1.5" passes because the separator is let through and the
                    // digits match.
                    if(!(InputPattern == SiEInputPatternTextBox.FloatOnly && (strChar == '.' || strChar == ',')) && !ValidateInputText(strChar.ToString()))
                    {
                        e.CancelCommand();
                        return;
                    }
                }
            }
            else
            {
                e.CancelCommand();
            }
		}

        /// <summary>
        /// Virtual check shared by typed and pasted input. Patterns other than IntOnly and
        /// FloatOnly accept any text.
        /// </summary>
        protected virtual bool ValidateInputText(String inputText)
        {
            switch(InputPattern)
            {
                case SiEInputPatternTextBox.IntOnly:
                    return ValidateIntOnlyInputText(inputText);
                case SiEInputPatternTextBox.FloatOnly:
                    return ValidateFloatOnlyInputText(inputText);
                default:
                    return true;
            }
        }

        protected virtual bool ValidateFloatOnlyInputText(String inputText)
        {
            // Matches any run of characters other than digits and '-', so "7" and "-" pass while
            // "a" or "." fail. Separators are handled by the callers before this check, and empty
            // text has no match and passes.
            Regex regex = new Regex("[^0-9-]+");
            return !regex.IsMatch(inputText);
        }

        protected virtual bool ValidateIntOnlyInputText(String inputText)
        {
            // Parses the text on its own as a whole number, so a lone digit passes while "-", "+"
            // or "." fail. When input arrives one character at a time, a minus sign therefore
            // cannot be typed.
            int value;
            return int.TryParse(inputText, out value);
        }
        
        /// <summary>
        /// Runs before the text is inserted; setting Handled drops the input. In FloatOnly a "." or
        /// "," is let through only while Text holds neither, so "12" then "," gives "12,", but a
        /// following "." is dropped.
        /// </summary>
        protected virtual void HandleTextInput(TextCompositionEventArgs e)
        {
            if (InputPattern == SiEInputPatternTextBox.FloatOnly)
            {
                if (e.Text.Equals(".") || e.Text.Equals(","))
                {
                    if (!this.Text.Contains(".") && !this.Text.Contains(","))
                    {
                        return;
                    }
                    else
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }

            if (!ValidateInputText(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Empties the box first, so the Command that follows sees the empty text.
        /// </summary>
        static private void OnClearTextCommand(object sender, ExecutedRoutedEventArgs e)
        {
            SiCTextBox textBox = sender as SiCTextBox;
            if (textBox != null)
            {
                textBox.Clear();
                textBox.RaiseCommand();
            }
        }

        static private void OnCanClearTextCommand(object sender, CanExecuteRoutedEventArgs e)
        {
            bool result = false;
            SiCTextBox textBox = sender as SiCTextBox;
            if (textBox != null)
            {
                // An empty or null Text disables ClearText.
                result = !String.IsNullOrEmpty(textBox.Text);
            }
            e.CanExecute = result;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Range validation runs on every edit, including programmatic changes and Clear.
            base.OnTextChanged(e);
            ValidateValueRange();
            if (IsTextCoerced)
            {
                // With IsTextCoerced, the binding source is updated on each change whatever the
                // binding's UpdateSourceTrigger is. Without a binding nothing is pushed.
                BindingExpression exp = GetBindingExpression(TextProperty);
                if (exp != null)
                {
                    exp.UpdateSource();
                }
            }
        }

        /// <summary>
        /// Checks the range only for IntOnly and FloatOnly, and only when both limits are numbers
        /// and differ; otherwise IsNumericalValueOutOfRange is not touched.
        /// </summary>
        private void ValidateValueRange()
        {
            if (InputPattern == SiEInputPatternTextBox.FloatOnly || InputPattern == SiEInputPatternTextBox.IntOnly)
            {
                if (NumericalValueRangeMinimum != NumericalValueRangeMaximum && !double.IsNaN(NumericalValueRangeMinimum) && !double.IsNaN(NumericalValueRangeMaximum))
                {
                    double result;
                    // Both "." and "," are read as the decimal separator. Empty or unparsable text,
                    // such as "-", is flagged as out of range.
                    if (Double.TryParse(Text.Replace(',', '.'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out result))
                    {
                        // Example: with limits 0 and 10, Text "12,5" parses to 12.5 and sets the
                        // flag; "7" clears it. Both limits are inclusive, and a successful parse
                        // also removes validation errors from the Text binding.
                        SetCurrentValue(IsNumericalValueOutOfRangeProperty, !(result <= NumericalValueRangeMaximum && result >= NumericalValueRangeMinimum));
                        BindingExpression textBinding = GetBindingExpression(TextProperty);
                        if (textBinding != null)
                        {
                            Validation.ClearInvalid(textBinding);
                        }
                    }
                    else
                    {
                        SetCurrentValue(IsNumericalValueOutOfRangeProperty, true);
                    }
                }
            }
        }

        #region Überschriebene Funktionen
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            base.OnPreviewKeyUp(e);

            // Confirmation happens on key-up. Without AcceptsReturn, Enter or Return alone
            // confirms; with it, plain Enter inserts a new line and Ctrl is needed to confirm.
            bool isCommandEvent = false;
            if (!this.AcceptsReturn)
            {
                isCommandEvent = e.Key == Key.Enter || e.Key == Key.Return;
            }
            else
            {
                isCommandEvent = (e.Key == Key.Enter || e.Key == Key.Return) && Keyboard.Modifiers.HasFlag(ModifierKeys.Control);   
            }

            if (isCommandEvent)
            {
                RaiseCommand();
            }
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            HandleTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            
            // Only IntOnly and FloatOnly go on to block Space; Default and any other value let
            // every key through.
            switch(InputPattern)
            {
                case SiEInputPatternTextBox.Default:
                    return;
                case SiEInputPatternTextBox.IntOnly:
                    break;
                case SiEInputPatternTextBox.FloatOnly:
                    break;
                default:
                    return;
            }

            // Space is blocked at key-down, apart from the text-input check.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }
        #endregion Überschriebene Funktionen
    }
}
