/*
 * Modal dialog that asks the user for one line of text. Because the constructor is private, the
 * static Show methods are the way to open it. Show builds the form, runs it with ShowDialog, and
 * reads the text box before the using block disposes the form. The OK and Annuler buttons each
 * carry the dialog result that closes the form, and Enter and Escape are mapped to them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IrChat.Common
{
    /// <summary>
    /// Petite boîte de saisie d'un texte.
    /// </summary>
    public class InputBox : Form
    {
        #region Variables
        private Label lblTexte;
        private TextBox tbSaisie;
        private Button btnOk;
        private Button btnAnnuler;
        #endregion

        #region Constructeurs
        /// <summary>
        /// Places the question label, the entry box pre-filled with Defaut, and the two buttons at
        /// fixed coordinates inside a 324 by 95 client area.
        /// </summary>
        private InputBox(string Texte, string Defaut)
        {
            lblTexte = new Label();
            lblTexte.Location = new Point(12, 9);
            lblTexte.Size = new Size(300, 16);
            lblTexte.Text = Texte;

            tbSaisie = new TextBox();
            tbSaisie.Location = new Point(12, 30);
            tbSaisie.Size = new Size(300, 20);
            tbSaisie.Text = Defaut;

            btnOk = new Button();
            btnOk.Location = new Point(156, 60);
            btnOk.Size = new Size(75, 23);
            btnOk.Text = "OK";
            // Setting DialogResult on a button makes a click close the modal form with that
            // result, so no click handler is needed.
            btnOk.DialogResult = DialogResult.OK;

            btnAnnuler = new Button();
            btnAnnuler.Location = new Point(237, 60);
            btnAnnuler.Size = new Size(75, 23);
            btnAnnuler.Text = "Annuler";
            btnAnnuler.DialogResult = DialogResult.Cancel;

            // Enter then presses OK and Escape presses Annuler.
            AcceptButton = btnOk;
            CancelButton = btnAnnuler;
            ClientSize = new Size(324, 95);
            Controls.AddRange(new Control[] { lblTexte, tbSaisie, btnOk, btnAnnuler });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "IrChat";
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Demande un texte à l'utilisateur.
        /// </summary>
        /// <param name="Texte">Question posée</param>
        /// <returns>Le texte saisi, null si l'utilisateur annule</returns>
        public static string Show(string Texte)
        {
            // An empty default leaves the entry box blank.
            return Show(Texte, string.Empty);
        }

        /// <summary>
        /// Demande un texte à l'utilisateur, avec une valeur proposée.
        /// </summary>
        public static string Show(string Texte, string Defaut)
        {
            using (InputBox ib = new InputBox(Texte, Defaut))
            {
                // Any result other than OK returns null, including closing with the title bar
                // button. The text is read here, while the form is still alive inside the using
                // block.
                return ib.ShowDialog() == DialogResult.OK ? ib.tbSaisie.Text : null;
            }
        }
        #endregion
    }
}
