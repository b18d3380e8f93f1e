/*
 * Tests the channel view and its nick-list menu by calling private ChannelControl handlers through
 * reflection on the UI thread, and by checking what a separate raw ClientIrc receives. Appeler is
 * the shared way to invoke a non-public ChannelControl instance method on a Channel tab's first
 * child control. ZInfosChannelTests is in the "Boites" category because the channel-info dialog
 * runs on its own thread: the main window is held with Programme.Tenir while the dialog is driven
 * through Invoke, then released. Tests that fill Values.Messages clear those entries afterwards.
 */
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Communication;
using IrChat.Interface;
using Values = IrChat.Config.Values;

namespace IrChat.Tests
{
    [TestFixture]
    public class InterfaceChannelTests : Essai
    {
        internal static void Appeler(Channel Ch, string Methode, params object[] Args)
        {
            Programme.Ui(delegate
            {
                // GetMethod with NonPublic | Instance finds only non-public instance methods; a
                // wrong name gives null and Invoke then throws.
                typeof(ChannelControl).GetMethod(Methode, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ch.Controls[0], Args);
            });
        }

        [Test]
        public void DoubleClicSurUnNickOuvreUneRequete()
        {
            using (ClientIrc autre = new ClientIrc("j14autre"))
            {
                autre.Envoyer("JOIN #j14");
                // 366 ends the NAMES reply, so the other nick is already in #j14 when j14nick
                // joins.
                autre.Attendre("366");
                Serveur s = Programme.Connecter("j14nick");
                Channel ch = Programme.Rejoindre(s, "#j14");
                ListView lv = ((ChannelControl)ch.Controls[0]).ircNicklist;
                autre.Envoyer("PRIVMSG #j14 :viens sur #j14b");
                Assert.IsTrue(Programme.AttendreTexte(ch, "#j14b"));
                // The trailing ")" restricts the match to where the nick is followed by a
                // parenthesis in the chat text.
                DoubleClicTexte(ch, "j14autre)");
                // The query opens inside the handler, so it is checked at once; joining #j14b
                // waits on the server and is polled.
                Assert.IsTrue(s.Channels.ContainsKey("j14autre"));
                DoubleClicTexte(ch, "#j14b");
                Assert.IsTrue(Programme.Attendre(delegate { return s.Channels.ContainsKey("#j14b"); }));

                Programme.Ui(delegate { s.Channels["j14autre"].Fermeture(); });
                Assert.IsFalse(s.Channels.ContainsKey("j14autre"));
                // Row 0 of the nick list is taken to be j14autre; DblClick with the list as sender
                // must reopen the closed query.
                Programme.Ui(delegate { lv.Items[0].Selected = true; });
                Appeler(ch, "DblClick", lv, null);
                Assert.IsTrue(s.Channels.ContainsKey("j14autre"));
            }
        }

        private static void DoubleClicTexte(Channel Ch, string Mot)
        {
            Programme.Ui(delegate
            {
                RichTextBox rtb = (RichTextBox)Ch.Controls[0].Controls["ircChat"];
                // LastIndexOf takes the latest occurrence and + 1 puts the point inside the word;
                // if Mot is absent, -1 + 1 gives character 0.
                Point p = rtb.GetPositionFromCharIndex(rtb.Text.LastIndexOf(Mot) + 1);
                // The real mouse cursor is moved because ChannelDblClick is called with null
                // sender and arguments, leaving the cursor as the only way to say where the click
                // was.
                Cursor.Position = rtb.PointToScreen(new Point(p.X + 2, p.Y + 4));
            });
            Appeler(Ch, "ChannelDblClick", null, null);
        }

        [Test]
        public void SalutALArriveeEtCouleurDesOnglets()
        {
            // Greet maps a nick to the text sent to the channel when that nick joins.
            Values.Messages.Greet["j16autre"] = "Salut toi";
            using (ClientIrc autre = new ClientIrc("j16autre"))
            {
                Serveur s = Programme.Connecter("j16nick");
                Channel ch = Programme.Rejoindre(s, "#j16");
                Programme.Rejoindre(s, "#j16b");
                autre.Envoyer("JOIN #j16");
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j16 :Salut toi"));

                // #j16b was joined later, so #j16 is not the selected tab and its title takes the
                // action colour; selecting it resets it to black.
                Assert.AreEqual(Values.Apparence.TabTitleActionColor, ch.ForeColor);
                Programme.Ui(delegate { s.TabControl.SelectedTab = ch; });
                Assert.AreEqual(Color.Black, ch.ForeColor);
            }
            Values.Messages.Greet.Clear();
        }

        [Test]
        public void LaSelectionEstCopiee()
        {
            Serveur s = Programme.Connecter("j18nick");
            Channel ch = Programme.Rejoindre(s, "#j18");
            RichTextBox rtb = (RichTextBox)ch.Controls[0].Controls["ircChat"];
            string copie = null, apresClic = null;
            MethodInfo clic = typeof(ChannelControl).GetMethod("MouseUpGeneral", BindingFlags.NonPublic | BindingFlags.Instance);
            Programme.Ui(delegate
            {
                // Selects the nine letters of "rejoindre" in the join message.
                rtb.Select(rtb.Text.IndexOf("rejoindre"), 9);
                // MouseUpGeneral with the text box as sender copies the selection; Clipboard calls
                // need this UI thread.
                clic.Invoke(ch.Controls[0], new object[] { rtb, null });
                copie = Clipboard.GetText();
                // Un simple clic, sans sélection, garde ce qui a été copié.
                clic.Invoke(ch.Controls[0], new object[] { rtb, null });
                apresClic = Clipboard.GetText();
            });
            Assert.AreEqual("rejoindre", copie);
            Assert.AreEqual("rejoindre", apresClic);
        }

        [Test]
        public void MenuDeLaNicklist()
        {
            Values.Messages.Kick["Flood"] = "Pas de flood";
            Values.Messages.Ban["Spam"] = "Pas de spam";
            // $nick is replaced by the target, giving "ACTION gifle j19autre avec une truite".
            Values.Messages.Slaps["Truite"] = "gifle $nick avec une truite";
            Values.Messages.Ctcp["Version"] = "VERSION";
            using (ClientIrc autre = new ClientIrc("j19autre"))
            {
                Serveur s = Programme.Connecter("j19nick");
                Channel ch = Programme.Rejoindre(s, "#j19");
                autre.Envoyer("JOIN #j19");
                Assert.IsTrue(Programme.Attendre(delegate { return ch.Users.ContainsKey("j19autre"); }));
                ListView lv = ((ChannelControl)ch.Controls[0]).ircNicklist;
                ContextMenuStrip cm = Principal.Instance.cmNicklist;
                Programme.Ui(delegate
                {
                    s.TabControl.SelectedTab = ch;
                    foreach (ListViewItem lvi in lv.Items)
                        lvi.Selected = lvi.SubItems[1].Text == "j19autre";
                    cm.Show(lv, 1, 1);
                    cm.Close();
                    ((ToolStripMenuItem)cm.Items[2]).DropDownItems[0].PerformClick();
                    ((ToolStripMenuItem)cm.Items[3]).DropDownItems[0].PerformClick();
                    ((ToolStripMenuItem)cm.Items[1]).DropDownItems[0].PerformClick();
                });
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j19 :\u0001ACTION gifle j19autre avec une truite\u0001"));
                Assert.IsNotNull(autre.Attendre("PRIVMSG j19autre :\u0001VERSION\u0001"));
                // The ban mask is built from j19autre's host.
                Assert.IsNotNull(autre.Attendre("MODE #j19 +b *!*@localhost"));
                Assert.IsNotNull(autre.Attendre("KICK #j19 j19autre :Pas de spam"));
            }
            Values.Messages.Kick.Clear();
            Values.Messages.Ban.Clear();
            Values.Messages.Slaps.Clear();
            Values.Messages.Ctcp.Clear();
        }
    }

    /// <summary>
    /// Dans son propre processus : la boîte d'informations tourne sur son propre thread (voir
    /// Programme.Tenir).
    /// </summary>
    [TestFixture, Category("Boites")]
    public class ZInfosChannelTests : Essai
    {
        [Test]
        public void InformationsDuChannelEtExpiration()
        {
            Serveur s = Programme.Connecter("j15nick");
            Channel ch = Programme.Rejoindre(s, "#j15");
            using (ClientIrc autre = new ClientIrc("j15autre"))
            {
                autre.Envoyer("PRIVMSG j15nick :salut");
                Assert.IsTrue(Programme.Attendre(delegate { return s.Channels.ContainsKey("j15autre"); }));
                Channel requete = s.Channels["j15autre"];
                // A query has no channel information, so an error message must appear.
                InterfaceChannelTests.Appeler(requete, "ChannelInfos");
                Assert.IsTrue(Programme.AttendreTexte(requete, "Impossible d'obtenir les informations du channel"));
                // The message must not appear with a 3 directly before it.
                StringAssert.DoesNotContain("3Impossible", Programme.Texte(requete));

                autre.Envoyer("JOIN #j15");
                // +s and a ban are set so the dialog opens with cbs checked and a non-empty ban
                // list.
                ch.Commandes.Mode("+s");
                ch.Commandes.Mode("+b", "*!*@banni");
                Assert.IsTrue(Programme.AttendreTexte(ch, "a mis les modes +b"));
                // La fenêtre principale est tenue dès la fin des bans (368), avant que la boîte ne
                // s'ouvre sur le thread des informations.
                ManualResetEvent libre = null;
                // libre is set once, on the first line with numeric 368 (end of the ban list); the
                // main window stays held until Lacher.
                s.Connection.OnReadLine += delegate(object o, string l) { if (libre == null && l.Contains(" 368 ")) libre = Programme.Tenir(null); };
                InterfaceChannelTests.Appeler(ch, "ChannelInfos");
                try
                {
                    Infos(autre);
                }
                finally
                {
                    // Released in finally so the main window is not left held when an assertion in
                    // Infos fails.
                    if (libre != null)
                        Programme.Lacher(libre);
                }
            }
        }

        private static void Infos(ClientIrc autre)
        {
            // Waits for the form named ChanInfos that opens on the information thread.
            Form infos = Programme.AttendreBoite("ChanInfos");
            // The controls are read and changed through Invoke, on the dialog's own thread.
            infos.Invoke(new MethodInvoker(delegate
            {
                Assert.AreEqual("", infos.Controls["tbTopic"].Text);
                Assert.IsTrue(((CheckBox)infos.Controls["cbs"]).Checked);
                Assert.AreEqual("*!*@banni", ((ListView)infos.Controls["LV"]).Items[0].Text);
                infos.Controls["tbTopic"].Text = "Nouveau sujet";
                ((CheckBox)infos.Controls["cbm"]).Checked = true;
                ((CheckBox)infos.Controls["cbl"]).Checked = true;
                infos.Controls["tbl"].Text = "12";
                ((CheckBox)infos.Controls["cbk"]).Checked = true;
                infos.Controls["tbk"].Text = "secret";
                ((Button)infos.Controls["btnTopic"]).PerformClick();
            }));
            Assert.IsNotNull(autre.Attendre("TOPIC #j15 :Nouveau sujet"));
            // All mode changes go in one MODE line, flags first, then their arguments in the same
            // order: "+mlk 12 secret".
            StringAssert.EndsWith("MODE #j15 +mlk 12 secret", autre.Attendre("MODE #j15 +m"));
            // Clicking btnTopic must also close and dispose the dialog.
            Assert.IsTrue(Programme.Attendre(delegate { return infos.IsDisposed; }));
        }
    }
}
