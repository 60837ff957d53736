// Stand-in for Android Goodies (DeadMosquito.AndroidGoodies): the Android progress dialog, printed.
using System;

namespace DeadMosquito.AndroidGoodies
{
    public enum AGDialogTheme { Default, Light, Dark }

    public class AGProgressDialog
    {
        readonly string title;

        public bool showing { get; private set; }

        AGProgressDialog(string title) => this.title = title;

        /// <summary>
        /// The message and the theme are ignored here, while the Android Goodies dialog also shows
        /// the message.
        /// </summary>
        public static AGProgressDialog CreateSpinnerDialog(string title, string message, AGDialogTheme theme) => new AGProgressDialog(title);

        public void Show()
        {
            showing = true;
            Console.WriteLine("[Android] spinner: " + title);
        }

        public void Dismiss()
        {
            showing = false;
            Console.WriteLine("[Android] spinner dismissed");
        }
    }
}
