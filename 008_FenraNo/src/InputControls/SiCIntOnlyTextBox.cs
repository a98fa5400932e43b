using System;
using System.Windows;
using FenraNo.CustomControls;

namespace FenraNo.InputControls
{
    /// <summary>
    /// SiCTextBox in its IntOnly input pattern, with the input checks as members that derived
    /// input boxes override.
    /// </summary>
    public class SiCIntOnlyTextBox : SiCTextBox
    {
        static SiCIntOnlyTextBox()
        {
            InputPatternProperty.OverrideMetadata(typeof(SiCIntOnlyTextBox), new FrameworkPropertyMetadata(SiEInputPatternTextBox.IntOnly));
        }

        public SiCIntOnlyTextBox()
        {
            DataObject.AddPastingHandler(this, new DataObjectPastingEventHandler(checkPastedInput));
        }

        /// <summary>
        /// Whether the typed or pasted text may go in.
        /// </summary>
        protected virtual Boolean validateInputText(string inputText)
        {
            return ValidateIntOnlyInputText(inputText);
        }

        protected override bool ValidateInputText(String inputText)
        {
            return validateInputText(inputText);
        }

        /// <summary>
        /// SiCTextBox already checks each pasted character through ValidateInputText; derived boxes
        /// add their own paste rules here.
        /// </summary>
        protected virtual void checkPastedInput(object sender, DataObjectPastingEventArgs e)
        {
        }
    }
}
