using System;
using System.Reflection;
using System.Windows.Forms;
using calravia.TiLocalDisplay;

namespace TiLocalDisplay.Tests
{
    /// <summary>
    /// The program's own start (Program.Init), run once for all tests.
    /// </summary>
    static class App
    {
        static bool _started;

        public static void Start()
        {
            if (_started)
                return;
            Program.Init();
            _started = true;
        }

        /// <summary>
        /// The start menu, as Program.Main opens it.
        /// </summary>
        public static StartMenu StartMenu()
        {
            Start();
            return new StartMenu();
        }

        /// <summary>
        /// Runs the action and answers the first dialog of type T it opens with answer.
        /// </summary>
        public static void AnswerDialog<T>(Action action, Action<T> answer) where T : Form
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form is T && form.Visible)
                    {
                        timer.Stop();
                        answer((T)form);
                        return;
                    }
                }
            };
            timer.Start();
            action();
            timer.Stop();
        }

        /// <summary>
        /// Runs the action and answers the first message box it shows with OK, as a user would;
        /// returns the message's text, null when none came.
        /// </summary>
        public static string AnswerMessageBox(Action action)
        {
            string message = null;
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form.GetType().Name.Contains("MessageBox"))
                    {
                        // Mono's message box draws its text itself and keeps it in a field.
                        message = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        timer.Stop();
                        form.Close();
                        return;
                    }
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return message;
        }
    }
}
