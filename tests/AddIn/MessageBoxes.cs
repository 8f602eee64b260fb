using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Manufacturing.Tests.AddIn
{
    // answers the message boxes (and other modal forms) a command shows, as a user would, and records their texts
    static class MessageBoxes
    {
        public static List<string> Answer(Action run, DialogResult answer = DialogResult.OK)
        {
            var texts = new List<string>();
            var timer = new Timer { Interval = 20 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (!form.Modal)
                        continue;
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    texts.Add(text != null ? (string)text.GetValue(form) : form.Text);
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
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }
    }
}
