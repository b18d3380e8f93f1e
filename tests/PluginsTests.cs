using System.Collections.Generic;
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Communication;
using IrChat.Interface;

namespace IrChat.Tests
{
    [TestFixture]
    public class PluginsTests : Essai
    {
        private static ToolStripMenuItem Utilitaires()
        {
            return (ToolStripMenuItem)Principal.Instance.MainMenuStrip.Items[2];
        }

        [Test]
        public void J29_LesPluginsEnregistresSontChargesAuDemarrage()
        {
            List<string> entrees = new List<string>();
            foreach (ToolStripItem tsi in Utilitaires().DropDownItems)
                entrees.Add(tsi.Text);
            CollectionAssert.AreEqual(new string[] { "Info PC", "Crc32", "Dynamic links" }, entrees);
        }

        [Test]
        public void J30_EvenementsEtAccesExternes()
        {
            List<string> vus = new List<string>();
            External ext = External.Instance;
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
                    Assert.IsTrue(Programme.Attendre(delegate { lock (vus) return vus.Contains("nick j30neuf"); }));

                    External.Channel ch = External.Channel.Find(s.Identifiant, "#j30");
                    Assert.IsNull(External.Channel.Find(s.Identifiant, "#inconnu"));
                    CollectionAssert.AreEqual(new string[] { "#j30" }, ext.ComChans(s.Identifiant, "j30neuf"));
                    ch.Send("par le plugin");
                    Assert.IsNotNull(autre.Attendre("PRIVMSG #j30 :par le plugin"));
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
                ext.Join -= join; ext.Message -= message; ext.Privmsg -= privmsg; ext.Nick -= nick; ext.Kick -= kick; ext.Quit -= quit;
            }
        }

        [Test]
        public void J31_DiversRepondDansLeChannel()
        {
            using (ClientIrc autre = new ClientIrc("j31autre"))
            {
                Serveur s = Programme.Connecter("j31nick");
                Channel ch = Programme.Rejoindre(s, "#j31");
                autre.Envoyer("JOIN #j31");
                autre.Attendre("366");
                Programme.Taper(ch, "clock 86400", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j31 :" + new System.DateTime(1970, 1, 2).ToLongDateString()));
                Programme.Taper(ch, "uclock 2009-01-01 12:00:00", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j31 :1230811200"));
                Programme.Taper(ch, "clock", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j31 :[clock] command error : missing argument"));
                Programme.Taper(ch, "clock abc", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j31 :[clock] command error : argument is not integer"));
            }
        }

        [Test]
        public void J32_InfoPcEcritLEspaceDesDisques()
        {
            Serveur s = Programme.Connecter("j32nick");
            Programme.Ui(delegate { Utilitaires().DropDownItems[0].PerformClick(); });
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "[Espace Disque]"));
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "/ : "));
        }

        [Test]
        public void J34_DynamicLinkListeLesArticlesDuFlux()
        {
            ToolStripMenuItem dl = (ToolStripMenuItem)Utilitaires().DropDownItems[2];
            Assert.IsNotNull(dl.Image);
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
        }
    }
}
