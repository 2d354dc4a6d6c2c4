using System.Drawing;
using System.Windows.Forms;

namespace dalraRa.BACommon.Geocoding.Locators
{
    /// <summary>
    /// Message box for texts too long for a standard one: a label, the text in a scrolling box
    /// and the buttons of a MessageBoxButtons value.
    /// </summary>
    public class LargeMessageForm : Form
    {
        private readonly Label label = new Label { AutoSize = false, Height = 36, Dock = DockStyle.Top };
        private readonly TextBox text = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill };
        private readonly FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Height = 36, Dock = DockStyle.Bottom };

        public LargeMessageForm()
        {
            ClientSize = new Size(520, 360);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Controls.Add(text);
            Controls.Add(label);
            Controls.Add(buttons);
            SetButtons((int)MessageBoxButtons.OK);
        }

        public void SetText(string message, string caption, string messageLabel)
        {
            text.Text = message;
            Text = caption;
            label.Text = messageLabel;
        }

        /// <summary>
        /// Shows the buttons of the given MessageBoxButtons value; each closes the form with its
        /// DialogResult.
        /// </summary>
        public void SetButtons(int buttonsType)
        {
            DialogResult[] results;
            switch ((MessageBoxButtons)buttonsType)
            {
                case MessageBoxButtons.OKCancel: results = new[] { DialogResult.OK, DialogResult.Cancel }; break;
                case MessageBoxButtons.AbortRetryIgnore: results = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
                case MessageBoxButtons.YesNoCancel: results = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
                case MessageBoxButtons.YesNo: results = new[] { DialogResult.Yes, DialogResult.No }; break;
                case MessageBoxButtons.RetryCancel: results = new[] { DialogResult.Retry, DialogResult.Cancel }; break;
                default: results = new[] { DialogResult.OK }; break;
            }
            buttons.Controls.Clear();
            // Right to left: the last button is added first, so they read in order.
            for (int i = results.Length - 1; i >= 0; i--)
            {
                buttons.Controls.Add(new Button { Text = results[i].ToString(), DialogResult = results[i] });
            }
            AcceptButton = (IButtonControl)buttons.Controls[buttons.Controls.Count - 1];
        }
    }
}
