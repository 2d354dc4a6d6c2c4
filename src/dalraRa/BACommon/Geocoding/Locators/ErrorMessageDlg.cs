/*
 * Shows an exception in a fixed-size dialog centred on its parent: the exception's type name as
 * the caption, its message in a label across the top, its full ToString text in a read-only
 * scrolling box, and an OK button at the bottom.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace dalraRa.BACommon.Geocoding.Locators
{
    /// <summary>
    /// Dialog that shows an exception: its message on top and the full exception text below, with
    /// an OK button.
    /// </summary>
    public class ErrorMessageDlg : Form
    {
        public ErrorMessageDlg(Exception exception)
        {
            // A null exception is allowed; the caption, label and text box are then all left
            // empty.
            Text = exception == null ? "" : exception.GetType().Name;
            ClientSize = new Size(480, 300);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var ok = new Button { Text = dalraRa.Common.res.localization.IDS_OK, DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var details = new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Text = exception == null ? "" : exception.ToString()
            };
            var message = new Label
            {
                AutoSize = false,
                Height = 48,
                Dock = DockStyle.Top,
                Text = exception == null ? "" : exception.Message
            };
            // The fill control is added first because docking lays out the last-added control
            // first: the button and the label claim their edges, and the text box gets the space
            // that is left.
            Controls.Add(details);
            Controls.Add(message);
            Controls.Add(ok);
            AcceptButton = ok;
        }
    }
}
