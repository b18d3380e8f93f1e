/*
 * UI tests for the plugins in the Utilitaires menu, the third item of the main menu strip. They
 * drive plugins through menu clicks, through typed channel commands and through the events and
 * lookups of the External singleton, using real IRC clients and local files. The first fixture
 * checks menu order, event delivery, the clock commands, the Info PC output and the feed articles
 * of Dynamic links. The second fixture covers plugins whose dialogs run on their own thread:
 * Programme.Tenir performs the click while its second delegate handles the box, and Cliquer
 * answers each InputBox in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Communication;
using IrChat.Interface;
using IrChat.Utilitaires;

namespace IrChat.Tests
{
    [TestFixture]
    public class PluginsTests : Essai
    {
        /// <summary>
        /// Index 2 is the third top-level item. The other tests locate each plugin by its position
        /// in this menu, so they depend on the order asserted in the next test.
        /// </summary>
        private static ToolStripMenuItem Utilitaires()
        {
            return (ToolStripMenuItem)Principal.Instance.MainMenuStrip.Items[2];
        }

        [Test]
        public void LesPluginsEnregistresSontChargesAuDemarrage()
        {
            List<string> entrees = new List<string>();
            foreach (ToolStripItem tsi in Utilitaires().DropDownItems)
                entrees.Add(tsi.Text);
            // The order matters as well as the names, because Plugin(1) and Plugin(2) below rely
            // on Crc32 and Dynamic links being at those positions.
            CollectionAssert.AreEqual(new string[] { "Info PC", "Crc32", "Dynamic links" }, entrees);
        }

        [Test]
        public void EvenementsEtAccesExternes()
        {
            List<string> vus = new List<string>();
            External ext = External.Instance;
            // The handlers take a lock on the list, since the assertions read it from the test
            // thread through Programme.Attendre while events may be raised elsewhere.
            External.JoinHandler join = delegate(string id, string c, string h) { lock (vus) vus.Add("join " + c); };
            External.MessageHandler message = delegate(string id, string c, string h, string m) { lock (vus) vus.Add("message " + m); };
            External.PrivmsgHandler privmsg = delegate(string id, string f, string m) { lock (vus) vus.Add("privmsg " + m); };
            External.NickHandler nick = delegate(string id, string a, string n) { lock (vus) vus.Add("nick " + n); };
            External.KickHandler kick = delegate(string id, string c, string k, string b, string r) { lock (vus) vus.Add("kick " + k); };
            External.QuitHandler quit = delegate(string id, string u, string r) { lock (vus) vus.Add("quit"); };
            ext.Join += join; ext.Message += message; ext.Privmsg += privmsg; ext.Nick += nick; ext.Kick += kick; ext.Quit += quit;
            try
            {
                using (ClientIrc autre = new ClientIrc("j30autre"))
                using (ClientIrc trois = new ClientIrc("j30trois"))
                {
                    Serveur s = Programme.Connecter("j30nick");
                    Programme.Rejoindre(s, "#j30");
                    autre.Envoyer("JOIN #j30");
                    trois.Envoyer("JOIN #j30");
                    autre.Envoyer("PRIVMSG #j30 :au channel");
                    autre.Envoyer("PRIVMSG j30nick :en prive");
                    autre.Envoyer("NICK j30neuf");
                    // The test waits for the last event sent before the checks that follow. Join,
                    // message and privmsg are only asserted later, after quit.
                    Assert.IsTrue(Programme.Attendre(delegate { lock (vus) return vus.Contains("nick j30neuf"); }));

                    External.Channel ch = External.Channel.Find(s.Identifiant, "#j30");
                    Assert.IsNull(External.Channel.Find(s.Identifiant, "#inconnu"));
                    // After the NICK change, the lookup has to find the user under the new nick
                    // j30neuf.
                    CollectionAssert.AreEqual(new string[] { "#j30" }, ext.ComChans(s.Identifiant, "j30neuf"));
                    ch.Send("par le plugin");
                    Assert.IsNotNull(autre.Attendre("PRIVMSG #j30 :par le plugin"));
                    // Kicking j30trois gives the kick event checked in the subset assertion.
                    ch.Commandes.Kick("j30trois", "raison");
                    Assert.IsNotNull(autre.Attendre("KICK #j30 j30trois :raison"));
                    External.Serveur.Find(s.Identifiant).Commandes.Notice("j30neuf", "une notice");
                    Assert.IsNotNull(autre.Attendre("NOTICE j30neuf :une notice"));
                    autre.Envoyer("QUIT :fin");
                    Assert.IsTrue(Programme.Attendre(delegate { lock (vus) return vus.Contains("quit"); }));
                    CollectionAssert.IsSubsetOf(new string[] { "join #j30", "message au channel", "privmsg en prive", "kick j30trois" }, vus);
                }
            }
            finally
            {
                // External.Instance is shared, so every handler is removed even when an assertion
                // fails, and none leaks into later tests.
                ext.Join -= join; ext.Message -= message; ext.Privmsg -= privmsg; ext.Nick -= nick; ext.Kick -= kick; ext.Quit -= quit;
            }
        }

        [Test]
        public void DiversRepondDansLeChannel()
        {
            using (ClientIrc autre = new ClientIrc("j31autre"))
            {
                Serveur s = Programme.Connecter("j31nick");
                Channel ch = Programme.Rejoindre(s, "#j31");
                autre.Envoyer("JOIN #j31");
                // This waits for 366, the end of the names list, so that the other client is in
                // the channel before the plugin replies.
                autre.Attendre("366");
                // 86400 seconds after the epoch is one day, so the expected reply is the long date
                // of 2 January 1970.
                Programme.Taper(ch, "clock 86400", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j31 :" + new System.DateTime(1970, 1, 2).ToLongDateString()));
                Programme.Taper(ch, "uclock 2009-01-01 12:00:00", Keys.Return);
                // 2009-01-01 00:00:00 is 1230768000 seconds, and adding 12 hours (43200) gives
                // 1230811200.
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j31 :1230811200"));
                Programme.Taper(ch, "clock", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j31 :[clock] command error : missing argument"));
                Programme.Taper(ch, "clock abc", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j31 :[clock] command error : argument is not integer"));
            }
        }

        [Test]
        public void InfoPcEcritLEspaceDesDisques()
        {
            Serveur s = Programme.Connecter("j32nick");
            Programme.Ui(delegate { Utilitaires().DropDownItems[0].PerformClick(); });
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "[Espace Disque]"));
            // Both texts are awaited in the status channel named $tatus. The second is the line
            // for the root disk.
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "/ : "));
        }

        [Test]
        public void DynamicLinkListeLesArticlesDuFlux()
        {
            ToolStripMenuItem dl = (ToolStripMenuItem)Utilitaires().DropDownItems[2];
            Assert.IsNotNull(dl.Image);
            // The feed items appear asynchronously, so the test polls until the Nouvelles category
            // holds one link with two articles.
            Assert.IsTrue(Programme.Attendre(delegate
            {
                ToolStripMenuItem cat = (ToolStripMenuItem)dl.DropDownItems[2];
                return cat.Text == "Nouvelles" && cat.DropDownItems.Count == 1
                    && ((ToolStripMenuItem)cat.DropDownItems[0]).DropDownItems.Count == 2;
            }));
            ToolStripMenuItem lien = (ToolStripMenuItem)((ToolStripMenuItem)dl.DropDownItems[2]).DropDownItems[0];
            Assert.AreEqual("local", lien.Text);
            Assert.AreEqual("Premier article", lien.DropDownItems[0].Text);
            Assert.AreEqual("Options", dl.DropDownItems[0].Text);

            // The script is written by relative path but referenced through Programme.Dossier.
            // Both must name the same file, so the current directory is expected to be
            // Programme.Dossier, and the same holds for ouvert.txt below.
            File.WriteAllText("navigateur.sh", "echo \"$1\" > " + Path.Combine(Programme.Dossier, "ouvert.txt"));
            Environment.SetEnvironmentVariable("BROWSER", "sh " + Path.Combine(Programme.Dossier, "navigateur.sh"));
            Exception erreur = null;
            try
            {
                Programme.Ui(delegate { lien.DropDownItems[0].PerformClick(); });
            }
            catch (Exception e)
            {
                erreur = e;
            }
            // Mono 6.8 trouve xdg-open mais ne le lance pas : Process.Start lève alors une Win32Exception.
            Assert.IsTrue(erreur != null ? erreur.ToString().Contains("System.Diagnostics.Process.Start")
                : Programme.Attendre(delegate { return File.Exists("ouvert.txt") && File.ReadAllText("ouvert.txt") == "http://127.0.0.1:8765/1\n"; }));
        }
    }

    /// <summary>
    /// Dans leur propre processus : Crc32 et les options de DynamicLink ouvrent leur boîte sur un
    /// thread à eux (voir Programme.Tenir).
    /// </summary>
    [TestFixture, Category("Boites")]
    public class ZPluginsDialoguesTests : Essai
    {
        /// <summary>
        /// Position 1 is Crc32 and position 2 is Dynamic links, in the order asserted by the first
        /// fixture.
        /// </summary>
        private static ToolStripMenuItem Plugin(int Index)
        {
            return (ToolStripMenuItem)((ToolStripMenuItem)Principal.Instance.MainMenuStrip.Items[2]).DropDownItems[Index];
        }

        [Test]
        public void Crc32DuFichierChoisi()
        {
            Serveur s = Programme.Connecter("j33nick");
            // The test waits for the end of the WHOIS reply before joining, so that the channel
            // text checked later is not mixed with connection output.
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "End of WHOIS list"));
            // Le second clic écrit pendant que la boîte s'ouvre : dans un channel presque vide, la
            // fenêtre principale n'a pas à défiler.
            Channel ch = Programme.Rejoindre(s, "#j33");
            File.WriteAllText("crc.txt", "123456789");
            Programme.Tenir(delegate { Plugin(1).PerformClick(); Plugin(1).PerformClick(); },
                delegate { Programme.ChoisirFichier(Path.Combine(Programme.Dossier, "crc.txt")); });
            Assert.IsTrue(Programme.AttendreTexte(ch, "Calcul de Crc32 déjà en cours."));
            // The result is written once the dialog's file choice completes, after the refusal
            // caused by the second click.
            Assert.IsTrue(Programme.AttendreTexte(ch, "Le Crc32 du fichier est : CBF43926"));
        }

        [Test]
        public void OptionsDeDynamicLink()
        {
            // Un hôte qui accepte la connexion et ne répond pas.
            TcpListener muet = new TcpListener(IPAddress.Loopback, 0);
            muet.Start();
            // The port is chosen by the system because the listener binds port 0, and it is passed
            // to Options to build the feed that never answers.
            Programme.Tenir(delegate { Plugin(2).DropDownItems[0].PerformClick(); }, delegate { Options(((IPEndPoint)muet.LocalEndpoint).Port); });
            // The menu ends with four entries: Options, two entries already present, and the new
            // Journaux category.
            Assert.IsTrue(Programme.Attendre(delegate { return Plugin(2).DropDownItems.Count == 4 && Plugin(2).DropDownItems[3].Text == "Journaux"; }));
            // Les flux se lisent hors de la fenêtre, qui reste libre pendant que le flux muet attend.
            Thread.Sleep(1000);
            DateTime debut = DateTime.Now;
            // An empty call to the UI thread measures how long it stays busy. Under five seconds
            // means the feed that never answers is not blocking it.
            Programme.Ui(delegate { });
            Assert.Less((DateTime.Now - debut).TotalSeconds, 5);
            muet.Stop();
        }

        private static void Options(int Muet)
        {
            // The test waits for the options form by its type name.
            DynamicLinkOptions o = (DynamicLinkOptions)Programme.AttendreBoite("DynamicLinkOptions");
            Assert.IsNotNull(o.Icon);
            TreeView tv = (TreeView)o.Controls["TV"];
            // Each rejected name closes with a message box whose text is checked. Blogs is
            // accepted and becomes tv.Nodes[1].
            Cliquer(o, o.Controls["button1"], "Options");
            Assert.AreEqual("Impossible de donner ce nom à une catégorie.", Programme.FermerMessageBox());
            Cliquer(o, o.Controls["button1"], "Nouvelles");
            Assert.AreEqual("Cette catégorie existe déjà.", Programme.FermerMessageBox());
            Cliquer(o, o.Controls["button1"], "2024");
            Assert.AreEqual("Impossible de donner ce nom à une catégorie.", Programme.FermerMessageBox());
            Cliquer(o, o.Controls["button1"], "Blogs");

            TreeNode cat = null;
            // Editing the tree has to happen on the dialog's own thread, so it goes through
            // Invoke.
            o.Invoke(new MethodInvoker(delegate
            {
                cat = tv.Nodes[1];
                // Le nom saisi avec une espace : le nœud prend le nom de l'élément XML.
                cat.BeginEdit();
                tv.Controls[0].Text = "Jour naux";
                cat.EndEdit(false);
                Assert.AreEqual("Journaux", cat.Text);
                // Selecting another node first makes the right-click reach the category itself.
                tv.SelectedNode = tv.Nodes[0];
                ClicDroit(tv, cat);
            }));
            Cliquer(o, cat.ContextMenuStrip.Items[0], "Flux", Programme.FLUX);
            // flux differs from Flux only by case, yet it is refused, so only one answer is given.
            Cliquer(o, cat.ContextMenuStrip.Items[0], "flux");
            Assert.AreEqual("Ce nom existe déjà.", Programme.FermerMessageBox());
            Cliquer(o, cat.ContextMenuStrip.Items[0], "L'autre", "http://127.0.0.1:8765/autre");
            Assert.IsTrue(Programme.Attendre(delegate { return cat.Nodes.Count == 2; }));
            o.Invoke(new MethodInvoker(delegate { ClicDroit(tv, tv.Nodes[0]); }));
            Cliquer(o, tv.Nodes[0].ContextMenuStrip.Items[0], "Muet", "http://127.0.0.1:" + Muet + "/muet");
            o.Invoke(new MethodInvoker(delegate { cat.Expand(); ClicDroit(tv, cat.Nodes[1]); }));
            Cliquer(o, cat.Nodes[1].ContextMenuStrip.Items[0]);
            // The removed node is L'autre, leaving only Flux under Journaux, as the config checks
            // confirm.
            Assert.AreEqual("Etes vous sur de vouloir supprimer ce lien ?", Programme.FermerMessageBox());
            Assert.IsTrue(Programme.Attendre(delegate { return cat.Nodes.Count == 1; }));
            // The empty Invoke lets pending work on the dialog thread finish before the close
            // button is pressed.
            o.Invoke(new MethodInvoker(delegate { }));
            Cliquer(o, o.Controls["button2"]);
            Assert.IsTrue(Programme.Attendre(delegate { return !o.Visible; }));

            System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
            xd.Load("DynamicLink.config");
            Assert.AreEqual(Programme.FLUX, xd.SelectSingleNode("/root/Journaux/lien[nom='Flux']/url").InnerText);
            // Blogs no longer appears because the rename turned it into Journaux.
            Assert.AreEqual(1, xd.SelectNodes("/root/Journaux/lien").Count);
            Assert.IsNull(xd.SelectSingleNode("/root/Blogs"));
        }

        /// <summary>
        /// Clic droit sur un nœud : la souris appuyée, avant que son menu ne s'ouvre.
        /// </summary>
        private static void ClicDroit(TreeView Tv, TreeNode Noeud)
        {
            // OnMouseDown is protected, so reflection is used to call it. The point lies 2 pixels
            // inside the node's bounds, so the tree resolves the click to that node.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Tv, new object[] { new MouseEventArgs(MouseButtons.Right, 1, Noeud.Bounds.X + 2, Noeud.Bounds.Y + 2, 0) });
        }

        /// <summary>
        /// Clique dans la boîte de DynamicLink, puis répond aux InputBox qui s'ouvrent.
        /// </summary>
        private static void Cliquer(Form Dialogue, object Element, params string[] Reponses)
        {
            // BeginInvoke does not wait, because the click may open a modal InputBox or MessageBox
            // that the loop below must answer. The cast to MethodInvoker gives the conditional
            // operator a common type for its two method groups.
            Dialogue.BeginInvoke(new MethodInvoker(Element is Button ? (MethodInvoker)((Button)Element).PerformClick : ((ToolStripItem)Element).PerformClick));
            foreach (string r in Reponses)
                Programme.RepondreInputBox(r);
        }
    }
}
