/*
 * Builds a modal Windows Forms dialog in code, shows it, and returns the clicked button's result.
 * The form sizes itself to its contents: a label that wraps long text above a bottom row of
 * buttons. The buttons are Abort and Ignore, plus Retry for AbortRetryIgnore. The form is disposed
 * once Show returns.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SyreFen
{
    public enum FlexibleMessageBoxButtons
    {
        AbortIgnore,
        AbortRetryIgnore
    }

    /// <summary>
    /// A Windows Forms message box whose text area grows with the text, with the button sets the
    /// installer's start-up checks need. Show returns the clicked button as a DialogResult.
    /// </summary>
    public static class FlexibleMessageBox
    {
        public static DialogResult Show(string text, string caption, FlexibleMessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (Form form = new Form())
            {
                form.Text = caption;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.TopMost = true;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                // With right-to-left flow the first button added sits at the right edge, so the
                // add order Ignore, Retry, Abort reads Abort, Retry, Ignore from left to right.
                FlowLayoutPanel buttonPanel = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Bottom, AutoSize = true };
                if (buttons == FlexibleMessageBoxButtons.AbortRetryIgnore)
                {
                    AddButton(form, buttonPanel, "Ignore", DialogResult.Ignore);
                    AddButton(form, buttonPanel, "Retry", DialogResult.Retry);
                }
                else
                {
                    AddButton(form, buttonPanel, "Ignore", DialogResult.Ignore);
                }
                // Abort is added in both cases and always ends up leftmost.
                AddButton(form, buttonPanel, "Abort", DialogResult.Abort);

                // A left padding of 50 leaves room for the icon drawn at the top left. A
                // MaximumSize of 600 wide and 0 high makes the text wrap at 600 pixels while the
                // label grows downward without limit.
                Label label = new Label { Text = text, AutoSize = true, MaximumSize = new Size(600, 0), Padding = new Padding(icon == MessageBoxIcon.None ? 10 : 50, 15, 10, 15), Dock = DockStyle.Fill };
                if (icon != MessageBoxIcon.None)
                {
                    // Error and Warning get their own system icons; any other non-None value, such
                    // as Question, falls back to the Information icon.
                    label.Image = (icon == MessageBoxIcon.Error ? SystemIcons.Error : icon == MessageBoxIcon.Warning ? SystemIcons.Warning : SystemIcons.Information).ToBitmap();
                    label.ImageAlign = ContentAlignment.TopLeft;
                }
                form.Controls.Add(label);
                form.Controls.Add(buttonPanel);
                // ShowDialog blocks until a button with a DialogResult is clicked or the form is
                // closed, and returns that result.
                return form.ShowDialog();
            }
        }

        private static void AddButton(Form form, FlowLayoutPanel panel, string text, DialogResult result)
        {
            Button button = new Button { Text = text, DialogResult = result };
            panel.Controls.Add(button);
            // Making Abort the form's CancelButton lets the Escape key choose Abort.
            if (result == DialogResult.Abort)
            {
                form.CancelButton = button;
            }
        }
    }
}
