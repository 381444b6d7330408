using System;
using System.Drawing;
using System.Windows.Forms;

namespace SharedLib
{
    /// <summary>
    /// A small modal prompt with a text and two buttons.
    /// </summary>
    class AlertDialog : Form
    {
        /// <summary>
        /// Waits until the dialog closes, then runs the action of the button that closed it, if any;
        /// closing it from its title bar runs none.
        /// </summary>
        public static void Show(string text, string caption, string button1Text, Action button1Action, string button2Text, Action button2Action, IWin32Window owner)
        {
            using (var dialog = new AlertDialog
            {
                Text = caption,
                ClientSize = new Size(360, 120),
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
            })
            {
                dialog.Controls.Add(new Label { Text = text, Location = new Point(12, 12), Size = new Size(336, 60) });
                dialog.Controls.Add(new Button { Text = button1Text, DialogResult = DialogResult.Yes, Location = new Point(192, 84), Size = new Size(75, 24) });
                dialog.Controls.Add(new Button { Text = button2Text, DialogResult = DialogResult.No, Location = new Point(273, 84), Size = new Size(75, 24) });
                var result = dialog.ShowDialog(owner);
                if (result == DialogResult.Yes) button1Action?.Invoke();
                else if (result == DialogResult.No) button2Action?.Invoke();
            }
        }
    }
}
