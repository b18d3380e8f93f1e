/*
 * NUnit tests that drive the single main window against IRC servers on the loopback address, with
 * ClientIrc peers whose lines and replies are checked. They cover connection errors, ping, quit
 * and reconnection, nicklist contents and updates, message display and colors, typed commands, the
 * notice and CTCP echo flags, and closing tabs through the tab context menu. Many steps depend on
 * order: a peer joins, or waits for the end-of-names reply 366, before the program acts, so the
 * expected state exists when it is asserted. One test switches static Values options on and sets
 * them back before it ends.
 */
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Common;
using IrChat.Communication;
using IrChat.Interface;
using Values = IrChat.Config.Values;

namespace IrChat.Tests
{
    [TestFixture]
    public class ChatTests : Essai
    {
        #region Connexion
        [Test]
        public void UneSaisieInvalideAfficheLErreurEtRetireLOnglet()
        {
            // BeginInvoke queues the call without waiting, because a modal message box is expected
            // and this thread must stay free to read and close it. A nick starting with a digit is
            // expected to be rejected.
            Principal.Instance.BeginInvoke(new MethodInvoker(delegate { Principal.Instance.Connecter(Programme.ADRESSE, "9abc"); }));
            StringAssert.Contains("Le nick entré n'est pas valide.", Programme.FermerMessageBox());
            // Port 0 is expected to be refused, and the server entry created for it must then
            // disappear.
            Principal.Instance.BeginInvoke(new MethodInvoker(delegate { Principal.Instance.Connecter("127.0.0.1:0", "j4nick"); }));
            StringAssert.Contains("Le port spécifié n'est pas valide.", Programme.FermerMessageBox());
            Assert.IsTrue(Programme.Attendre(delegate { return !Principal.Serveurs.ContainsKey("127.0.0.1:0:j4nick"); }));
            // The rejected nick must not stay registered under its key either.
            Assert.IsFalse(Principal.Serveurs.ContainsKey(Programme.ADRESSE + ":9abc"));

            Programme.Ui(delegate { Principal.Instance.Connecter("127.0.0.1:6699", "j4nick"); });
            Channel status = Principal.Serveurs["127.0.0.1:6699:j4nick"].Channels["$tatus"];
            Assert.IsTrue(Programme.AttendreTexte(status, "Impossible de trouver le réseau."));
        }

        [Test]
        public void LePingDuServeurRecoitUnPong()
        {
            Serveur s = Programme.Connecter("j6nick");
            string pong = null;
            // The PONG is caught on the outgoing-line event, so the test sees what the program
            // sends back; a larger wait limit of 40 is passed here.
            s.Connection.OnWriteLine += delegate(object o, string m) { if (m.StartsWith("PONG")) pong = m; };
            Assert.IsTrue(Programme.Attendre(delegate { return pong != null; }, 40));
            // Answering the ping must leave the connection open.
            Assert.IsTrue(s.Connection.Connected);
        }

        [Test]
        public void QuitPuisFermetureDuStatus()
        {
            using (ClientIrc autre = new ClientIrc("j7autre"))
            {
                // The peer joins #j7 first and waits for 366, so it is already there when both
                // program servers join.
                autre.Envoyer("JOIN #j7");
                autre.Attendre("366");
                Serveur s = Programme.Connecter("j7nick");
                Serveur deux = Programme.Connecter("j7deux");
                Channel ch = Programme.Rejoindre(s, "#j7");
                Programme.Rejoindre(deux, "#j7");
                // A quit message typed in a channel is sent in quotes, and the peer sees the QUIT
                // with the program's nick prefix.
                Programme.Taper(ch, "/quit au revoir", Keys.Return);
                StringAssert.StartsWith(":j7nick!", autre.Attendre("QUIT :\"au revoir\""));
                // Typed in the status tab without text, /quit sends the default quit message.
                Programme.Taper(deux.Channels["$tatus"], "/quit", Keys.Return);
                StringAssert.StartsWith(":j7deux!", autre.Attendre("QUIT :\"IrChat - seulement pour les chats !\""));
                // The first server is disconnected, but its tab and status channel remain.
                Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "Déconnecté de 127.0.0.1"));
                Assert.IsFalse(s.Connection.Connected);
                // La même connexion rouverte s'enregistre de nouveau.
                Connection c = deux.Connection;
                // The second connection must be down before the same object is reused with
                // Connect(null). The 001 welcome reply proves a fresh registration.
                Assert.IsTrue(Programme.Attendre(delegate { return !c.Connected; }));
                string bienvenue = null;
                c.OnReadLine += delegate(object o, string l) { if (l.Contains(" 001 ")) bienvenue = l; };
                c.Connect(null);
                Assert.IsTrue(Programme.Attendre(delegate { return bienvenue != null; }));
                c.Disconnect();
                // Le même serveur, choisi de nouveau dans le menu Serveurs, se reconnecte dans l'onglet resté.
                Assert.AreSame(s, Programme.Connecter("j7nick"));
                // Only the text after the last disconnect line is searched, so the connect line
                // found must come from this reconnection.
                string status = Programme.Texte(s.Channels["$tatus"]);
                StringAssert.Contains("Connecté à", status.Substring(status.LastIndexOf("Déconnecté de")));

                // Closing the status tab closes the whole server: its entry is removed and its
                // control disposed.
                Programme.Ui(delegate { s.Channels["$tatus"].Fermeture(); });
                Assert.IsFalse(Principal.Serveurs.ContainsKey(s.Identifiant));
                Assert.IsTrue(s.IsDisposed);
            }

            // Un serveur qui ferme la connexion dès le QUIT lu : la déconnexion n'est pas une erreur.
            TcpListener ecoute = new TcpListener(IPAddress.Loopback, 6679);
            // A bare listener on port 6679 plays the server, so the test controls when the socket
            // closes.
            ecoute.Start();
            Programme.Ui(delegate { Principal.Instance.Connecter("127.0.0.1:6679", "j7vite"); });
            Serveur vite = Principal.Serveurs["127.0.0.1:6679:j7vite"];
            using (TcpClient tcp = ecoute.AcceptTcpClient())
            {
                StreamWriter w = new StreamWriter(tcp.GetStream());
                // One NOTICE line is written first, then the program's registration is expected to
                // begin with NICK.
                w.Write(":vite NOTICE * :bonjour\r\n");
                w.Flush();
                StreamReader r = new StreamReader(tcp.GetStream());
                Assert.IsTrue(r.ReadLine().StartsWith("NICK j7vite"));
                // The disconnect is queued on the window's thread. The loop reads until the QUIT
                // arrives, and leaving the using block closes the socket right after it.
                Principal.Instance.BeginInvoke(new MethodInvoker(delegate { vite.Connection.Disconnect(); }));
                while (!r.ReadLine().StartsWith("QUIT")) { }
            }
            ecoute.Stop();
            Assert.IsTrue(Programme.AttendreTexte(vite.Channels["$tatus"], "Déconnecté de 127.0.0.1"));
            // Half a second gives any late error from the closed socket time to reach the status
            // text before the absence of ERREUR is checked.
            Thread.Sleep(500);
            StringAssert.DoesNotContain("ERREUR", Programme.Texte(vite.Channels["$tatus"]));
        }
        #endregion

        #region Channel
        [Test]
        public void JoinRemplitLaNicklistTrieeEtColoree()
        {
            using (ClientIrc autre = new ClientIrc("j8autre"))
            {
                // The peer joins first and is expected to hold op. That puts @j8autre ahead of
                // j8nick in the sorted list, drawn in the op color.
                autre.Envoyer("JOIN #j8");
                autre.Attendre("366");
                Serveur s = Programme.Connecter("j8nick");
                Channel ch = Programme.Rejoindre(s, "#j8");
                // Both nicks must be listed before the ListView is read.
                Assert.IsTrue(Programme.Attendre(delegate { return ch.NicksOnChannel.Count == 2; }));
                ListView lv = ((ChannelControl)ch.Controls[0]).ircNicklist;
                string premier = null;
                Color couleur = Color.Empty;
                Programme.Ui(delegate { premier = lv.Items[0].Text; couleur = lv.Items[0].ForeColor; });
                Assert.AreEqual("@j8autre", premier);
                Assert.AreEqual(Principal.NicksColors["@"], couleur);
                Assert.AreEqual(ChannelAccess.Op, ch.GetAccess("j8autre"));
            }
        }

        [Test]
        public void EnvoiEchoHistoriqueEtCouleurs()
        {
            using (ClientIrc autre = new ClientIrc("j9autre"))
            {
                Serveur s = Programme.Connecter("j9nick");
                Channel ch = Programme.Rejoindre(s, "#j9");
                autre.Envoyer("JOIN #j9");
                Programme.Taper(ch, "bonjour \u00034rouge", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j9 :bonjour \u00034rouge"));
                Assert.IsTrue(Programme.AttendreTexte(ch, "(j9nick) bonjour rouge"));

                RichTextBox rtb = (RichTextBox)ch.Controls[0].Controls["ircChat"];
                Color c = Color.Empty;
                // The color is read from the rich text box selection over the last "rouge".
                Programme.Ui(delegate { rtb.Select(rtb.Text.LastIndexOf("rouge"), 5); c = rtb.SelectionColor; });
                Assert.AreEqual(Color.Red.ToArgb(), c.ToArgb());

                TextBox cmde = (TextBox)ch.Controls[0].Controls["ircCmde"];
                // History: Up recalls the latest line, then the one before it, and two Downs
                // return to an empty box.
                Programme.Taper(ch, "deux", Keys.Return);
                Programme.Taper(ch, null, Keys.Up);
                Assert.AreEqual("deux", cmde.Text);
                Programme.Taper(ch, null, Keys.Up);
                Assert.AreEqual("bonjour \u00034rouge", cmde.Text);
                Programme.Taper(ch, null, Keys.Down);
                Programme.Taper(ch, null, Keys.Down);
                Assert.AreEqual("", cmde.Text);
                // Ctrl+K is expected to insert the color control character ahead of the typed
                // text.
                Programme.Taper(ch, "ab", Keys.Control | Keys.K);
                Assert.AreEqual("\u0003ab", cmde.Text);
            }
        }

        [Test]
        public void MessagesEntrantsRequetesActionsNoticesInvitesCtcp()
        {
            using (ClientIrc autre = new ClientIrc("j10autre"))
            {
                Serveur s = Programme.Connecter("j10nick");
                Channel ch = Programme.Rejoindre(s, "#j10");
                string invite = null;
                // The Invite event of External is expected to receive the channel, the invited
                // nick and the inviter.
                External.InviteHandler h = delegate(string id, string chan, string invited, string by) { invite = chan + " " + invited + " " + by; };
                External.Instance.Invite += h;
                autre.Envoyer("JOIN #j10");
                autre.Envoyer("PRIVMSG #j10 :J'ai 100 pommes");
                Assert.IsTrue(Programme.AttendreTexte(ch, "(j10autre) J'ai 100 pommes"));
                // Each of these lines carries a command word or a colon inside the message text.
                // All must show as plain messages, and none may put an ERREUR line in status.
                autre.Envoyer("PRIVMSG #j10 :je PART demain");
                autre.Envoyer("PRIVMSG #j10 :il faut JOIN :maintenant");
                autre.Envoyer("PRIVMSG #j10 :la commande PRIVMSG #aide :texte");
                // A CTCP ACTION is shown as *nick followed by the text.
                autre.Envoyer("PRIVMSG #j10 :\u0001ACTION danse\u0001");
                Assert.IsTrue(Programme.AttendreTexte(ch, "*j10autre danse"));
                StringAssert.Contains("(j10autre) je PART demain", Programme.Texte(ch));
                StringAssert.Contains("(j10autre) il faut JOIN :maintenant", Programme.Texte(ch));
                StringAssert.Contains("(j10autre) la commande PRIVMSG #aide :texte", Programme.Texte(ch));
                StringAssert.DoesNotContain("ERREUR", Programme.Texte(s.Channels["$tatus"]));
                // A private message opens a query tab named after the sender.
                autre.Envoyer("PRIVMSG j10nick :en prive");
                Assert.IsTrue(Programme.Attendre(delegate { return s.Channels.ContainsKey("j10autre"); }));
                Assert.IsTrue(Programme.AttendreTexte(s.Channels["j10autre"], "(j10autre) en prive"));
                // Un channel rejoint après la ligne de la requête a bien sa première ligne.
                Assert.IsTrue(Programme.AttendreTexte(Programme.Rejoindre(s, "#j10c"), "Vous venez de rejoindre le channel #j10c"));
                // With #j10 selected, a notice must go to status only, while an invite is shown in
                // the active channel.
                Programme.Ui(delegate { s.TabControl.SelectedTab = ch; });
                autre.Envoyer("NOTICE j10nick :une notice");
                autre.Envoyer("JOIN #j10b");
                autre.Envoyer("INVITE j10nick #j10b");
                Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "<Notice [j10autre]> une notice"));
                Assert.IsTrue(Programme.AttendreTexte(ch, "<Invite [j10autre]> #j10b"));
                StringAssert.DoesNotContain("une notice", Programme.Texte(ch));
                Assert.AreEqual("#j10b j10nick j10autre", invite);
                External.Instance.Invite -= h;

                // These static flags also echo CTCP requests and notices into the active channel.
                // They are set back to false afterwards because they persist across tests.
                Values.Messages.StatusAndChannelCtcp = true;
                Values.Messages.StatusAndChannelNotice = true;
                autre.Envoyer("PRIVMSG j10nick :\u0001VERSION\u0001");
                autre.Envoyer("NOTICE j10nick :seconde notice");
                Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "j10autre -> [VERSION]"));
                Assert.IsTrue(Programme.AttendreTexte(ch, "j10autre -> [VERSION]"));
                Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "<Notice [j10autre]> seconde notice"));
                Assert.IsTrue(Programme.AttendreTexte(ch, "<Notice [j10autre]> seconde notice"));
                Values.Messages.StatusAndChannelCtcp = false;
                Values.Messages.StatusAndChannelNotice = false;
                // Channel messages never reach the status tab.
                Assert.IsFalse(Programme.Texte(s.Channels["$tatus"]).Contains("pommes"));
            }
        }

        [Test]
        public void CommandesMeNickKickBanEchoEtBrutes()
        {
            using (ClientIrc autre = new ClientIrc("j11autre"))
            {
                Serveur s = Programme.Connecter("j11nick");
                Channel ch = Programme.Rejoindre(s, "#j11");
                autre.Envoyer("JOIN #j11");
                autre.Attendre("366");
                // /me becomes a CTCP ACTION sent with PRIVMSG.
                Programme.Taper(ch, "/me saute", Keys.Return);
                Assert.IsNotNull(autre.Attendre("PRIVMSG #j11 :\u0001ACTION saute\u0001"));
                // Each command typed without its arguments must print the not-enough-parameters
                // line in the channel.
                Programme.Taper(ch, "/kick", Keys.Return);
                Assert.IsTrue(Programme.AttendreTexte(ch, "/kick : Pas assez de parametres."));
                Programme.Taper(ch, "/ban", Keys.Return);
                Assert.IsTrue(Programme.AttendreTexte(ch, "/ban : Pas assez de parametres."));
                Programme.Taper(ch, "/me", Keys.Return);
                Assert.IsTrue(Programme.AttendreTexte(ch, "/me : Pas assez de parametres."));
                Programme.Taper(ch, "/nick", Keys.Return);
                Assert.IsTrue(Programme.AttendreTexte(ch, "/nick : Pas assez de parametres."));
                // /echo host is expected to print localhost on the loopback server.
                Programme.Taper(ch, "/echo host", Keys.Return);
                Assert.IsTrue(Programme.AttendreTexte(ch, "Votre host : localhost"));
                // /topic is expected to reach the server as the TOPIC line, and the /whois reply
                // is shown in status.
                Programme.Taper(ch, "/topic #j11 :Le sujet", Keys.Return);
                Assert.IsNotNull(autre.Attendre("TOPIC #j11 :Le sujet"));
                Programme.Taper(ch, "/whois j11autre", Keys.Return);
                // Le nom réel entier ; l'utilisateur dépend de l'ident, qu'un ident du programme encore
                // en attente peut donner au client de test.
                Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "@localhost (Client de test)"));
                // Ping is expected to send a CTCP PING to the nick.
                s.Commandes.Ping("j11autre");
                Assert.IsNotNull(autre.Attendre("PRIVMSG j11autre :\u0001PING "));
                // This /kick names the channel explicitly. After the peer rejoins, /kick without a
                // channel uses the current one and takes the rest as the reason.
                Programme.Taper(ch, "/kick #j11 j11autre", Keys.Return);
                Assert.IsNotNull(autre.Attendre("KICK #j11 j11autre"));
                autre.Envoyer("JOIN #j11");
                autre.Attendre("366");
                Programme.Taper(ch, "/kick j11autre dehors", Keys.Return);
                Assert.IsNotNull(autre.Attendre("KICK #j11 j11autre :dehors"));
                // Une requête ouverte avant un channel : le changement de nick les traite tous.
                autre.Envoyer("PRIVMSG j11nick :salut");
                Assert.IsTrue(Programme.Attendre(delegate { return s.Channels.ContainsKey("j11autre"); }));
                // This channel is joined after the query, so the nick change must reach tabs on
                // both sides of the query in the list.
                Channel apres = Programme.Rejoindre(s, "#j11b");
                Programme.Taper(ch, "/nick j11neuf", Keys.Return);
                Assert.IsTrue(Programme.AttendreTexte(ch, "Vous avez changé de nick en j11neuf"));
                Assert.IsTrue(Programme.Attendre(delegate { return ch.Users.ContainsKey("j11neuf") && apres.Users.ContainsKey("j11neuf"); }));
                Assert.IsTrue(Programme.AttendreTexte(s.Channels["j11autre"], "Vous avez changé de nick en j11neuf"));
                StringAssert.DoesNotContain("ERREUR", Programme.Texte(s.Channels["$tatus"]));
            }
        }

        [Test]
        public void LesAutresModifientLaNicklist()
        {
            using (ClientIrc autre = new ClientIrc("j12autre"))
            using (ClientIrc trois = new ClientIrc("j12trois"))
            {
                Serveur s = Programme.Connecter("j12nick");
                Channel ch = Programme.Rejoindre(s, "#j12");
                autre.Envoyer("JOIN #j12");
                trois.Envoyer("JOIN #j12");
                // Waiting for the second join guarantees both peers are listed.
                Assert.IsTrue(Programme.AttendreTexte(ch, "j12trois vient de rejoindre le channel"));
                // A MODE sent by the program and MODEs sent by a peer must both change access
                // levels, and removing voice must return to None.
                Programme.Taper(ch, "/mode #j12 +o j12autre", Keys.Return);
                Assert.IsTrue(Programme.Attendre(delegate { return ch.GetAccess("j12autre") == ChannelAccess.Op; }));
                autre.Envoyer("MODE #j12 +v j12trois");
                Assert.IsTrue(Programme.Attendre(delegate { return ch.GetAccess("j12trois") == ChannelAccess.Voice; }));
                autre.Envoyer("MODE #j12 -v j12trois");
                Assert.IsTrue(Programme.Attendre(delegate { return ch.GetAccess("j12trois") == ChannelAccess.None; }));
                autre.Envoyer("TOPIC #j12 :nouveau sujet");
                Assert.IsTrue(Programme.AttendreTexte(ch, "j12autre a changé le topic de #j12 : nouveau sujet"));
                // A nick change renames the entry, and PART removes it.
                trois.Envoyer("NICK j12ni");
                Assert.IsTrue(Programme.Attendre(delegate { return ch.Users.ContainsKey("j12ni"); }));
                trois.Envoyer("PART #j12 :au revoir");
                Assert.IsTrue(Programme.Attendre(delegate { return !ch.Users.ContainsKey("j12ni"); }));
                // Seul j12ni quitte la liste, pas @j12nick qui commence de même.
                CollectionAssert.AreEquivalent(new string[] { "j12nick", "j12autre" }, ch.NicksOnChannel);
                // Being kicked empties the channel's nick list.
                autre.Envoyer("KICK #j12 j12nick :ouste");
                Assert.IsTrue(Programme.AttendreTexte(ch, "Vous avez été kické par j12autre (ouste)"));
                Assert.AreEqual(0, ch.NicksOnChannel.Count);
            }
        }

        [Test]
        public void FermerUnChannelEnvoiePartEtUneRequeteSeFerme()
        {
            using (ClientIrc autre = new ClientIrc("j13autre"))
            {
                Serveur s = Programme.Connecter("j13nick");
                Channel ch = Programme.Rejoindre(s, "#j13");
                Channel autreCh = Programme.Rejoindre(s, "#j13b");
                autre.Envoyer("JOIN #j13b");
                autre.Envoyer("PRIVMSG j13nick :coucou");
                Assert.IsTrue(Programme.Attendre(delegate { return s.Channels.ContainsKey("j13autre"); }));
                Channel requete = s.Channels["j13autre"];
                // A query closes at once, with no server round trip.
                FermerParLeMenu(s, autreCh, requete);
                Assert.IsTrue(requete.IsDisposed);
                Assert.IsFalse(s.Channels.ContainsKey("j13autre"));
                // Closing a channel is waited for, and the selected channel must stay open.
                FermerParLeMenu(s, autreCh, ch);
                Assert.IsTrue(Programme.Attendre(delegate { return !s.Channels.ContainsKey("#j13") && ch.IsDisposed; }));
                Assert.IsFalse(autreCh.IsDisposed);
                // Closing the status tab quits with the default message and removes the server.
                FermerParLeMenu(s, autreCh, s.Channels["$tatus"]);
                StringAssert.StartsWith(":j13nick!", autre.Attendre("QUIT :\"IrChat - seulement pour les chats !\""));
                Assert.IsFalse(Principal.Serveurs.ContainsKey(s.Identifiant));
            }
        }

        /// <summary>
        /// Clic droit sur l'onglet d'un channel, un autre étant sélectionné, puis « Fermer ».
        /// </summary>
        private static void FermerParLeMenu(Serveur S, Channel Selection, Channel Onglet)
        {
            // Another tab is selected first, so the menu must act on the right-clicked tab rather
            // than the active one. OnMouseUp is protected, so it is called by reflection with a
            // right click two pixels inside the tab's rectangle. Then Fermer is clicked and the
            // menu closed.
            Programme.Ui(delegate
            {
                S.TabControl.SelectedTab = Selection;
                Rectangle r = S.TabControl.GetTabRect(S.TabControl.TabPages.IndexOf(Onglet));
                typeof(TabControlEx).GetMethod("OnMouseUp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(S.TabControl, new object[] { new MouseEventArgs(MouseButtons.Right, 1, r.X + 2, r.Y + 2, 0) });
                Principal.Instance.cmChannel.Items[0].PerformClick();
                Principal.Instance.cmChannel.Close();
            });
        }
        #endregion
    }
}
