/*
 * Starts the application: shows the splash, loads options, applies the configured language to this
 * thread's cultures, enables visual styles, then runs the main window's message loop.
 */
using System;
using System.Windows.Forms;

namespace IrChat.Common
{
    class EntryPoint
    {
        public EntryPoint()
        { }

        [STAThread]
        public static void Main(string[] args)
        {
            Interface.Splash.ShowSplash();
            Interface.Principal.InitOptions();

            // Set after InitOptions and before Application.Run, so the main window runs under the
            // configured language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = IrChat.Config.Values.General.Language;
            System.Threading.Thread.CurrentThread.CurrentCulture = IrChat.Config.Values.General.Language;

            Application.EnableVisualStyles();

            Application.Run(IrChat.Interface.Principal.Instance);
        }
    }
}
