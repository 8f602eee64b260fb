using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Manufacturing.Tests.AddIn
{
    // answers the message boxes (and other modal forms) a command shows, as a user would, and records their texts;
    // a file dialog gets the file name typed in and its OK button
    static class MessageBoxes
    {
        public static List<string> Answer(Action run, DialogResult answer = DialogResult.OK, string fileName = null)
        {
            var texts = new List<string>();
            // A Windows Forms timer ticks through the message loop that the modal dialog runs, so
            // it fires while run() is blocked inside ShowDialog.
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    // Non-modal forms are left alone. A file dialog still listing its folder is
                    // skipped until a later tick.
                    if (!form.Modal || Listing(form))
                        continue;
                    // If the form's type has this private field, its value is recorded as the
                    // message; otherwise the caption is.
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
                    // A file dialog is recognised by a plain ComboBox with an editable drop-down.
                    // With no fileName given, it is closed with the answer like any other form.
                    ComboBox name = Descendants(form).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                    if (name != null && fileName != null)
                    {
                        name.Text = fileName;
                        ((Button)form.AcceptButton).PerformClick();
                        // Only one form is answered per tick; a dialog opened from it is handled
                        // on a later tick.
                        break;
                    }
                    form.DialogResult = answer;
                    form.Close();
                    break;
                }
            };
            timer.Start();
            try
            {
                run();
            }
            finally
            {
                // The timer is stopped even when run throws, so it cannot answer dialogs opened by
                // later tests.
                timer.Stop();
                timer.Dispose();
            }
            // The texts are in the order the dialogs were answered.
            return texts;
        }

        // Mono's file dialog lists its folder on a worker thread that then calls the dialog back: closing the dialog before
        // that call ends the process, so the dialog is answered once its listing is done
        static bool Listing(Form form)
        {
            foreach (Control view in Descendants(form).Where(c => c.GetType().Name == "MWFFileView"))
            {
                object folders = view.GetType().GetField("vfs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view);
                var worker = (System.Threading.Thread)folders.GetType().GetField("worker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(folders);
                if (worker != null && worker.IsAlive)
                    return true;
            }
            return false;
        }

        static IEnumerable<Control> Descendants(Control control)
        {
            // Depth-first, with each control listed before its children.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }
    }
}
