using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Enterprise.Tests
{
    internal static class MessageBoxes
    {
        /// <summary>
        /// Runs the action and closes the message box it shows; returns the box's text (null if none showed).
        /// </summary>
        internal static string MessageOf(Action action)
        {
            string text = null;
            EventHandler answer = null;
            answer = (sender, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
                if (box != null)
                {
                    Application.Idle -= answer;
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                }
            };
            Application.Idle += answer;
            action();
            Application.Idle -= answer;
            return text;
        }
    }
}
