/*
 * Tests DCC file transfers end to end through the DCC tab of the main window. The helpers read the
 * tab's ListView on the UI thread: column 3 holds a row's state text and column 4 its progress,
 * and a transfer's row is found through IDccTransfert.Index. Each test sets Values.General.DccMode
 * and DccDirectory, then uses as the other end a second Serveur, a raw ClientIrc or a plain
 * TcpListener or TcpClient. Rows build up during a test, so later rows are located as offsets from
 * the first transfer's Index.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Common;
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
            // Find searches nested controls by name and the first match is taken; if the tab is
            // not there, indexing the empty result throws.
            return (DccTransferts)Principal.Instance.Controls.Find(IrChat.Common.Commun.DCC_TABNAME, true)[0];
        }

        private static string Etat(int Index)
        {
            string s = null;
            Programme.Ui(delegate
            {
                ListView lv = (ListView)Vue().Controls[0];
                // An index past the last row gives an empty string instead of throwing, so polling
                // can begin before the row appears.
                s = Index < lv.Items.Count ? lv.Items[Index].SubItems[3].Text : string.Empty;
            });
            return s;
        }

        /// <summary>
        /// Etat et progression de la ligne d'un fichier, vides tant qu'elle n'est pas là.
        /// </summary>
        private static string[] Ligne(string Fichier)
        {
            string[] l = { string.Empty, string.Empty };
            Programme.Ui(delegate
            {
                foreach (ListViewItem lvi in ((ListView)Vue().Controls[0]).Items)
                    if (lvi.Text == Fichier) l = new string[] { lvi.SubItems[3].Text, lvi.SubItems[4].Text };
            });
            return l;
        }

        private static int Lignes()
        {
            int n = 0;
            Programme.Ui(delegate { n = ((ListView)Vue().Controls[0]).Items.Count; });
            return n;
        }

        private static IDccTransfert Envoyer(string Nick, string Fichier, Serveur S)
        {
            IDccTransfert t = null;
            // The DccSend and its row are created together on the UI thread, so Index is valid
            // when this returns.
            Programme.Ui(delegate { t = new DccSend(Nick, Fichier, S); Vue().Ajouter(t); });
            return t;
        }

        private static void Arreter(IDccTransfert T)
        {
            Programme.Ui(delegate
            {
                ListView lv = (ListView)Vue().Controls[0];
                // Stopping is done as a user would: only this transfer's row is selected and the
                // first context-menu item is clicked.
                lv.SelectedItems.Clear();
                lv.Items[T.Index].Selected = true;
                lv.ContextMenuStrip.Items[0].PerformClick();
            });
        }

        private static int Port(string Offre)
        {
            string[] p = Offre.Split(' ');
            return int.Parse(p[p.Length - 2]);
        }

        [Test]
        public void EnvoiEtReceptionDansLaVueDcc()
        {
            Serveur a = Programme.Connecter("j20a");
            Serveur b = Programme.Connecter("j20b");
            string offre = null;
            // Keeps the raw line b receives with the offer; the handler stays attached for the
            // whole test, so offre is reset before it is reused.
            b.Connection.OnReadLine += delegate(object o, string l) { if (l.Contains("DCC SEND")) offre = l; };
            Values.General.DccDirectory = Path.Combine(Programme.Dossier, "recus");
            Directory.CreateDirectory(Values.General.DccDirectory);
            string fichier = Path.Combine(Programme.Dossier, "gros.bin");
            byte[] contenu = new byte[150000];
            // A seeded Random makes the 150000 bytes the same on every run.
            new Random(20).NextBytes(contenu);
            File.WriteAllBytes(fichier, contenu);

            // Accepter : reçu sans question.
            Values.General.DccMode = DccMode.Accepte;
            IDccTransfert envoi = Envoyer("j20b", fichier, a);
            Assert.IsTrue(Programme.Attendre(delegate { return offre != null; }));
            string[] p = offre.Split(' ');
            // Counting from the end: address third from last, then port, then size.
            Assert.AreEqual("2130706433", p[p.Length - 3]);
            int port = Port(offre);
            // The listening port must lie in the DCC range that starts at 5100, the DccPortsStart
            // value DemarrageTests checks.
            Assert.IsTrue(port >= 5100 && port <= 5110);
            StringAssert.StartsWith("150000", p[p.Length - 1]);

            Assert.IsTrue(Programme.Attendre(delegate { return envoi.State == EtatDccTransfert.Fini; }), Etat(envoi.Index));
            StringAssert.StartsWith("Fini", Etat(envoi.Index));
            // The receiving row is added right after the sending row, at Index + 1.
            Assert.IsTrue(Programme.Attendre(delegate { return Etat(envoi.Index + 1).StartsWith("Fini"); }));
            CollectionAssert.AreEqual(contenu, File.ReadAllBytes(Path.Combine(Values.General.DccDirectory, "gros.bin")));

            Envoyer("j20b", fichier, a);
            // The repeat send takes rows Index + 2 and Index + 3; its receiving row must read
            // exactly "Erreur".
            Assert.IsTrue(Programme.Attendre(delegate { return Etat(envoi.Index + 3) == "Erreur"; }));

            // Refuser : ni question ni réception ; le message suivant passe.
            Values.General.DccMode = DccMode.Refuse;
            File.WriteAllText(Path.Combine(Programme.Dossier, "refuse.txt"), "non");
            offre = null;
            Envoyer("j20b", Path.Combine(Programme.Dossier, "refuse.txt"), a);
            Assert.IsTrue(Programme.Attendre(delegate { return offre != null; }));
            // A private message sent after the refused offer shows that b keeps handling incoming
            // lines.
            a.Commandes.Privmsg("j20b", "apres l'offre");
            Assert.IsTrue(Programme.Attendre(delegate { return b.Channels.ContainsKey("j20a"); }));
            Assert.IsTrue(Programme.AttendreTexte(b.Channels["j20a"], "apres l'offre"));
            // Refuse mode adds no receiving row: send, receive, send, receive, then the refused
            // send, five rows counted from Index.
            Assert.AreEqual(envoi.Index + 5, Lignes());
            Assert.IsFalse(File.Exists(Path.Combine(Values.General.DccDirectory, "refuse.txt")));
        }

        [Test]
        public void UneReceptionDePlusDeDixSecondesVaJusquAuBout()
        {
            Programme.Connecter("j21lent");
            Values.General.DccMode = DccMode.Accepte;
            Values.General.DccDirectory = Path.Combine(Programme.Dossier, "lents");
            Directory.CreateDirectory(Values.General.DccDirectory);
            byte[] contenu = new byte[24000];
            new Random(21).NextBytes(contenu);
            // Un envoyeur en 127.0.0.2, une adresse sans nom inverse.
            TcpListener ecoute = new TcpListener(IPAddress.Parse("127.0.0.2"), 0);
            ecoute.Start();
            using (ClientIrc autre = new ClientIrc("j21envoi"))
            {
                // The offer is written by hand with the listener's own address and port, and the
                // size 24000.
                autre.Envoyer("PRIVMSG j21lent :\u0001DCC SEND lent.bin 2130706434 " + ((IPEndPoint)ecoute.LocalEndpoint).Port + " " + contenu.Length + "\u0001");
                // Pending is polled so that AcceptTcpClient does not block.
                Assert.IsTrue(Programme.Attendre(delegate { return ecoute.Pending(); }));
                using (TcpClient envoyeur = ecoute.AcceptTcpClient())
                {
                    // 23 blocs de 1000 octets, un toutes les 500 ms : 11,5 s, plus que l'attente de 10 s.
                    for (int i = 0; i < 23; i++)
                    {
                        envoyeur.GetStream().Write(contenu, i * 1000, 1000);
                        Thread.Sleep(500);
                    }
                    // With 23000 of 24000 bytes sent the row must still be in progress and show
                    // "96 %" (23000 / 24000 = 95.8, rounded), within a limit of 5.
                    Assert.IsTrue(Programme.Attendre(delegate
                    {
                        string[] ligne = Ligne("lent.bin");
                        return ligne[0].StartsWith("EnCours") && ligne[1] == "96 %";
                    }, 5), Ligne("lent.bin")[0]);
                    // The last block completes the file, which must then reach "Fini".
                    envoyeur.GetStream().Write(contenu, 23000, 1000);
                    Assert.IsTrue(Programme.Attendre(delegate { return Ligne("lent.bin")[0].StartsWith("Fini"); }), Ligne("lent.bin")[0]);
                }
            }
            ecoute.Stop();
            CollectionAssert.AreEqual(contenu, File.ReadAllBytes(Path.Combine(Values.General.DccDirectory, "lent.bin")));
        }

        [Test]
        public void UnTransfertSArreteEtUnFichierAbsentEstEnErreur()
        {
            Serveur a = Programme.Connecter("j22a");
            string fichier = Path.Combine(Programme.Dossier, "petit.txt");
            File.WriteAllText(fichier, "bonjour");
            using (ClientIrc autre = new ClientIrc("j22autre"))
            {
                IDccTransfert envoi = Envoyer("j22autre", fichier, a);
                // Attendre returns the received line containing the text, from which the offer's
                // port is parsed.
                int port = Port(autre.Attendre("DCC SEND petit.txt"));
                Arreter(envoi);
                Assert.IsTrue(Programme.Attendre(delegate { return Etat(envoi.Index).StartsWith("Arret"); }));
                // L'offre arrêtée n'écoute plus.
                Assert.Throws<SocketException>(delegate { new TcpClient("127.0.0.1", port); });

                // Un envoi arrêté en cours ferme sa connexion : le receveur le voit tout de suite.
                byte[] contenu = new byte[1000000];
                // A million bytes is far more than can arrive before the stop below.
                File.WriteAllBytes(Path.Combine(Programme.Dossier, "long.bin"), contenu);
                envoi = Envoyer("j22autre", Path.Combine(Programme.Dossier, "long.bin"), a);
                using (TcpClient receveur = new TcpClient("127.0.0.1", Port(autre.Attendre("DCC SEND long.bin"))))
                {
                    NetworkStream ns = receveur.GetStream();
                    // If the sender never closes, Read throws IOException after 8000 ms, which
                    // then fails the 4 second check.
                    ns.ReadTimeout = 8000;
                    byte[] bloc = new byte[2048];
                    int recu = ns.Read(bloc, 0, bloc.Length);
                    // Four bytes are written back after each read, the size of a DCC
                    // acknowledgement.
                    ns.Write(new byte[4], 0, 4);
                    Arreter(envoi);
                    DateTime arret = DateTime.Now;
                    try
                    {
                        int n;
                        // Reads until the sender closes (Read returns 0) or the connection fails.
                        while ((n = ns.Read(bloc, 0, bloc.Length)) > 0)
                        {
                            recu += n;
                            ns.Write(new byte[4], 0, 4);
                            Thread.Sleep(20);
                        }
                    }
                    catch (IOException) { }
                    // The sender must close its connection within 4 seconds of the stop.
                    Assert.Less((DateTime.Now - arret).TotalSeconds, 4);
                    Assert.Less(recu, contenu.Length);
                }
            }
            IDccTransfert absent = Envoyer("j22autre", Path.Combine(Programme.Dossier, "absent.txt"), a);
            // A missing file is in error as soon as Envoyer returns, with no waiting.
            Assert.AreEqual(EtatDccTransfert.Erreur, absent.State);
            StringAssert.StartsWith("Erreur", Etat(absent.Index));
        }

        [Test]
        public void UneConnexionRefuseeEstEnErreurSansAttendreLeDelai()
        {
            Programme.Connecter("j21b");
            // Demander : la question est posée.
            Values.General.DccMode = DccMode.Demande;
            using (ClientIrc autre = new ClientIrc("j21autre"))
            {
                // The offer names port 5199 and a size of 10; the test expects the connection to
                // that port to be refused.
                autre.Envoyer("PRIVMSG j21b :\u0001DCC SEND refus.txt 2130706433 5199 10\u0001");
                // Demande mode asks with a message box; FermerMessageBox closes it and returns its
                // text.
                StringAssert.Contains("vous DCC SEND refus.txt", Programme.FermerMessageBox());
                // The limit of 8 is what checks that the error comes from the refusal, not from a
                // timeout.
                Assert.IsTrue(Programme.Attendre(delegate { return Ligne("refus.txt")[0].StartsWith("Erreur"); }, 8), Ligne("refus.txt")[0]);
            }
        }
    }
}
