/*
 * Checks the state left by start-up and a connection made from the Serveurs menu. The first test
 * reads configuration values and the main window directly; the second clicks a menu entry on the
 * UI thread and follows the new server through its status channel until the server closes the
 * connection.
 */
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Communication;
using IrChat.Interface;
using Values = IrChat.Config.Values;

namespace IrChat.Tests
{
    [TestFixture]
    public class DemarrageTests : Essai
    {
        [Test]
        public void LeDemarrageLitIrChatConfigEtOuvreLaFenetre()
        {
            Assert.AreEqual(5100, Values.General.DccPortsStart);
            Assert.AreEqual("fr-FR", Values.General.Language.Name);
            Assert.IsTrue(Principal.Instance.Visible);
            // Exactly three top-level menus; ChoisirServeur also relies on this order, taking the
            // Serveurs menu at index 1.
            Assert.AreEqual(3, Principal.Instance.MainMenuStrip.Items.Count);
        }

        [Test]
        public void LeMenuServeursConnecteEtAfficheLaBienvenue()
        {
            // The entry's text is "Local (" plus the address; the resulting server is keyed by the
            // address and j2nick.
            Programme.Ui(delegate { ChoisirServeur("Local (" + Programme.ADRESSE + ")"); });
            Assert.IsTrue(Programme.Attendre(delegate { return Principal.Serveurs.ContainsKey(Programme.ADRESSE + ":j2nick"); }));
            Serveur s = Principal.Serveurs[Programme.ADRESSE + ":j2nick"];
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "Welcome to the Internet Relay Network j2nick"));
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "Bienvenue sur le serveur IRC local"));
            // Le serveur ferme la connexion après un QUIT envoyé tel quel.
            s.Commandes.Raw("QUIT :fin");
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "Déconnecté de 127.0.0.1"));
        }

        /// <summary>
        /// Ouvre le menu Serveurs de la fenêtre principale et clique sur l'entrée donnée.
        /// </summary>
        private static void ChoisirServeur(string Entree)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)Principal.Instance.MainMenuStrip.Items[1];
            // The drop-down is shown before its items are clicked and hidden after; every item
            // with matching text is clicked, not just the first.
            menu.ShowDropDown();
            foreach (ToolStripItem tsi in menu.DropDownItems)
                if (tsi.Text == Entree)
                    tsi.PerformClick();
            menu.HideDropDown();
        }
    }
}
