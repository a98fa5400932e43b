/*
 * A WPF text box that accepts only input forming a floating-point number in the current culture,
 * built on SiCIntOnlyTextBox by overriding its typing, paste and validation hooks. Typed
 * characters and pasted text are checked one character at a time, and a comma or point is let
 * through as the decimal mark. A DataText attached property lets a bound value push text into the
 * box. Its change callback writes Text only when the number differs, and a flag tells
 * OnTextChanged that the write came from DataText, so the caret is put back instead of the base
 * handling running.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenraNo.Manager;
using WPFLocalizeExtension.Engine;

namespace FenraNo.InputControls {
    public class SiCFloatOnlyTextBox : SiCIntOnlyTextBox {
        /// <summary>
        /// Set only for the span of the Text write in DataTextPropertyChanged, so OnTextChanged can
        /// tell that write apart from user edits.
        /// </summary>
        private bool _dataTextChange = false;
        public static readonly DependencyProperty DataTextProperty =
                   DependencyProperty.RegisterAttached(
                       "DataText",
                       typeof(string),
                       typeof(SiCFloatOnlyTextBox),
                       new FrameworkPropertyMetadata(string.Empty,
                           DataTextPropertyChanged,
                           DataTextCoerceValue));

        /// <summary>
        /// Caret position saved after each user edit and restored after a DataText write.
        /// </summary>
        private int _carretIndex;

        protected override void OnTextChanged(TextChangedEventArgs e) {
            // For a DataText write the base handler is skipped and the caret returns to where the
            // last user edit left it.
            if (_dataTextChange) {

                this.CaretIndex = _carretIndex;

                return;
            }

            base.OnTextChanged(e);

            _carretIndex = this.CaretIndex;
        }

        [AttachedPropertyBrowsableForChildren]
        public static string GetDataText(DependencyObject obj) {
            return (string)obj.GetValue(DataTextProperty);
        }

        public static void SetDataText(DependencyObject obj, string value) {
            obj.SetValue(DataTextProperty, value);
        }

        private static void DataTextPropertyChanged(
                            DependencyObject sender,
                            DependencyPropertyChangedEventArgs args) {

            var newTextBox = sender as SiCFloatOnlyTextBox;
            if (newTextBox != null) {
                if (args.NewValue != null) {
                    var newText = (string)args.NewValue;

                    var newFloatVal = 0f;
                    var textFloatVal = 0f;

                    // When both strings parse to the same number, Text is left as typed; for
                    // example DataText "2" against Text "2.0" in a culture with a point separator
                    // returns here, so the user's formatting and caret stay put.
                    if (Single.TryParse(newText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out newFloatVal)
                    && Single.TryParse(newTextBox.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out textFloatVal)) {
                        if (newFloatVal.Equals(textFloatVal)) {
                            return;
                        }
                    }

                    newTextBox._dataTextChange = true;
                    // SetCurrentValue changes Text without replacing any binding on it; text that
                    // does not parse, or a different number, is always written.
                    newTextBox.SetCurrentValue(TextBox.TextProperty, newText);
                    newTextBox._dataTextChange = false;
                }
            }
        }

        private static object DataTextCoerceValue(
                            DependencyObject sender,
                            object baseValue) {
            // Values pass through unchanged.
            return baseValue;
        }

        protected override Boolean validateInputText(string inputText) {
            Boolean isValid = false;
            float testFloat;
            // Whole-string check under NumberStyles.Any and the current culture; the callers here
            // pass single characters, so digits pass.
            isValid = float.TryParse(inputText, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out testFloat);
            return isValid;
        }

        // SiCTextBox's paste check asks this for each pasted character; a comma or point passes
        // there as in checkPastedInput.
        protected override bool ValidateInputText(String inputText) {
            return inputText == "," || inputText == "." || validateInputText(inputText);
        }

        protected override void HandleTextInput(TextCompositionEventArgs e) {
            // A second decimal mark is refused if either a comma or a point is already in the
            // text, whichever one the culture uses.
            if (e.Text.Equals(",") || e.Text.Equals(".")) {
                if (Text.Contains(",") || Text.Contains(".")) {
                    e.Handled = true; //don't write new input - swallow input, we already have decimal value at this position 
                }
            }
            else {
                // Any other typed text must parse as a number by itself.
                if (!validateInputText(e.Text)) {
                    e.Handled = true;
                }
            }
        }

        protected override void checkPastedInput(object sender, DataObjectPastingEventArgs e) {
            // A paste with no string form is cancelled.
            if (e.DataObject.GetDataPresent(typeof(String))) {
                String pasteText = e.DataObject.GetData(typeof(String)).ToString();

                // Each pasted character other than a comma or point must parse as a number by itself.
                foreach (char inputChar in pasteText) {
                    if (inputChar != ',' && inputChar != '.' && !validateInputText(inputChar.ToString())) {
                        e.CancelCommand();
                        return;
                    }
                }
            }
            else {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Reports whether the character at index equals the current culture's decimal separator;
        /// empty or whitespace-only text gives false. Convert.ToChar needs the separator to be
        /// exactly one character.
        /// </summary>
        public Boolean HasDecimalSeparatorOnIndex(int index) {
            Boolean found = false;
            if (!String.IsNullOrWhiteSpace(Text)) {

                char separator = Convert.ToChar(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);

                if (Text[index].Equals(separator)) {
                    found = true;
                }
            }

            return found;
        }
    }
}
