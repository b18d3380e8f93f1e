using System;
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Communication;
using IrChat.DCC;
using IrChat.Interface;
using IrChat.UI;
using Values = IrChat.Config.Values;

namespace IrChat.Tests
{
    [TestFixture]
    public class DccTests : Essai
    {
        private static DccTransferts Vue()
        {
            return (DccTransferts)Principal.Instance.Controls.Find(IrChat.Common.Commun.DCC_TABNAME, true)[0];
        }

        private static string Etat(int Index)
        {
            string s = null;
            Programme.Ui(delegate
            {
                ListView lv = (ListView)Vue().Controls[0];
                s = Index < lv.Items.Count ? lv.Items[Index].SubItems[3].Text : string.Empty;
            });
            return s;
        }

        private static IDccTransfert Envoyer(string Nick, string Fichier, Serveur S)
        {
            IDccTransfert t = null;
            Programme.Ui(delegate { t = new DccSend(Nick, Fichier, S); Vue().Ajouter(t); });
            return t;
        }

        [Test]
        public void J20_J21_EnvoiEtReceptionDansLaVueDcc()
        {
            Serveur a = Programme.Connecter("j20a");
            Serveur b = Programme.Connecter("j20b");
            string offre = null;
            b.Connection.OnReadLine += delegate(object o, string l) { if (l.Contains("DCC SEND")) offre = l; };
            Values.General.DccDirectory = Path.Combine(Programme.Dossier, "recus");
            Directory.CreateDirectory(Values.General.DccDirectory);
            string fichier = Path.Combine(Programme.Dossier, "gros.bin");
            byte[] contenu = new byte[150000];
            new Random(20).NextBytes(contenu);
            File.WriteAllBytes(fichier, contenu);

            IDccTransfert envoi = Envoyer("j20b", fichier, a);
            StringAssert.Contains("vous DCC SEND gros.bin", Programme.FermerMessageBox());
            Assert.IsTrue(Programme.Attendre(delegate { return offre != null; }));
            string[] p = offre.Split(' ');
            Assert.AreEqual("2130706433", p[p.Length - 3]);
            int port = int.Parse(p[p.Length - 2]);
            Assert.IsTrue(port >= 5100 && port <= 5110);
            StringAssert.StartsWith("150000", p[p.Length - 1]);

            Assert.IsTrue(Programme.Attendre(delegate { return envoi.State == EtatDccTransfert.Fini; }), Etat(envoi.Index));
            StringAssert.StartsWith("Fini", Etat(envoi.Index));
            Assert.IsTrue(Programme.Attendre(delegate { return Etat(envoi.Index + 1).StartsWith("Fini"); }));
            CollectionAssert.AreEqual(contenu, File.ReadAllBytes(Path.Combine(Values.General.DccDirectory, "gros.bin")));

            Envoyer("j20b", fichier, a);
            Programme.FermerMessageBox();
            Assert.IsTrue(Programme.Attendre(delegate { return Etat(envoi.Index + 3) == "Erreur"; }));
        }

        [Test]
        public void J22_UnTransfertSArreteEtUnFichierAbsentEstEnErreur()
        {
            Serveur a = Programme.Connecter("j22a");
            string fichier = Path.Combine(Programme.Dossier, "petit.txt");
            File.WriteAllText(fichier, "bonjour");
            using (ClientIrc autre = new ClientIrc("j22autre"))
            {
                IDccTransfert envoi = Envoyer("j22autre", fichier, a);
                Assert.IsNotNull(autre.Attendre("DCC SEND petit.txt"));
                Programme.Ui(delegate
                {
                    ListView lv = (ListView)Vue().Controls[0];
                    lv.Items[envoi.Index].Selected = true;
                    lv.ContextMenuStrip.Items[0].PerformClick();
                });
                Assert.IsTrue(Programme.Attendre(delegate { return Etat(envoi.Index).StartsWith("Arret"); }));
            }
            IDccTransfert absent = Envoyer("j22autre", Path.Combine(Programme.Dossier, "absent.txt"), a);
            Assert.AreEqual(EtatDccTransfert.Erreur, absent.State);
            StringAssert.StartsWith("Erreur", Etat(absent.Index));
        }

        [Test]
        public void J21_UneConnexionRefuseeEstEnErreurSansAttendreLeDelai()
        {
            Programme.Connecter("j21b");
            using (ClientIrc autre = new ClientIrc("j21autre"))
            {
                autre.Envoyer("PRIVMSG j21b :\u0001DCC SEND refus.txt 2130706433 5199 10\u0001");
                StringAssert.Contains("vous DCC SEND refus.txt", Programme.FermerMessageBox());
                string etat = null;
                Assert.IsTrue(Programme.Attendre(delegate
                {
                    Programme.Ui(delegate
                    {
                        foreach (ListViewItem lvi in ((ListView)Vue().Controls[0]).Items)
                            if (lvi.Text == "refus.txt") etat = lvi.SubItems[3].Text;
                    });
                    return etat != null && etat.StartsWith("Erreur");
                }, 8), etat);
            }
        }
    }
}
