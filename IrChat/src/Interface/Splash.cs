/*
 * Startup screen: a borderless dark magenta window with the program title centered, shown for
 * about a second and a half and then disposed.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace IrChat.Interface
{
    /// <summary>
    /// Écran affiché pendant le démarrage.
    /// </summary>
    internal class Splash : Form
    {
        #region Constructeurs
        private Splash()
        {
            Label lblTitre = new Label();
            lblTitre.Dock = DockStyle.Fill;
            lblTitre.Font = new Font(FontFamily.GenericSansSerif, 28f, FontStyle.Bold);
            lblTitre.ForeColor = Color.White;
            lblTitre.Text = "IrChat";
            lblTitre.TextAlign = ContentAlignment.MiddleCenter;

            Controls.Add(lblTitre);
            BackColor = Color.DarkMagenta;
            ClientSize = new Size(320, 160);
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "IrChat";
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Affiche l'écran de démarrage un court instant.
        /// </summary>
        public static void ShowSplash()
        {
            // Show is modeless, so DoEvents lets the window paint before Thread.Sleep blocks the
            // calling thread for 1500 ms. Close and the using block then dispose it.
            using (Splash s = new Splash())
            {
                s.Show();
                Application.DoEvents();
                Thread.Sleep(1500);
                s.Close();
            }
        }
        #endregion
    }
}
