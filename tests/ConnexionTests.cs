/*
 * Drives connections through the main window against local IRC servers and checks TLS
 * certificates, the ident reply and the built-in identd. Each test starts a connection, then polls
 * with Programme.Attendre or AttendreTexte until the Serveur object or its "$tatus" channel shows
 * the expected state. Servers are keyed as host:port:nick, and the "+" written before the port in
 * Connecter does not appear in that key. The identd test shares Identd.Instance and port 113, so
 * it first clears any request still pending there.
 */
using System;
using System.IO;
using System.Net.Sockets;
using NUnit.Framework;
using IrChat.Communication;

namespace IrChat.Tests
{
    [TestFixture]
    public class ConnexionTests : Essai
    {
        [Test]
        public void ConnexionTlsAvecUnCertificatReconnu()
        {
            // Connecter runs on the UI thread through Programme.Ui; the next line reads the entry
            // at once, so the Serveurs entry must exist when Connecter returns.
            Programme.Ui(delegate { IrChat.Interface.Principal.Instance.Connecter("localhost:+6697", "j3nick"); });
            Serveur s = IrChat.Interface.Principal.Serveurs["localhost:6697:j3nick"];
            // The limit of 40 is passed instead of the default; on failure the status channel's
            // text becomes the assertion message, showing how far the handshake got.
            Assert.IsTrue(Programme.Attendre(delegate { return s.Registered; }, 40), Programme.Texte(s.Channels["$tatus"]));
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "Bienvenue sur le serveur IRC local d'IrChat en TLS"));
            IrChat.Interface.Channel ch = Programme.Rejoindre(s, "#j3");
            Assert.IsTrue(Programme.AttendreTexte(ch, "Vous venez de rejoindre le channel #j3"));
            // QUIT is sent raw, so the disconnect message can only come from the server closing
            // the connection.
            s.Commandes.Raw("QUIT :fin");
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "Déconnecté de localhost"));
        }

        [Test]
        public void UnCertificatNonReconnuEstRefuse()
        {
            Programme.Ui(delegate { IrChat.Interface.Principal.Instance.Connecter("localhost:+6698", "j3refus"); });
            Serveur s = IrChat.Interface.Principal.Serveurs["localhost:6698:j3refus"];
            // A refused certificate is reported only as a status message, and Registered must stay
            // false.
            Assert.IsTrue(Programme.AttendreTexte(s.Channels["$tatus"], "Autentification echouée."));
            Assert.IsFalse(s.Registered);
        }

        [Test]
        public void LIdentRepondAuServeur()
        {
            Serveur s = Programme.Connecter("j5nick");
            // Host is polled until it reads "localhost", so Ident is checked only once the
            // connection is set up.
            Assert.IsTrue(Programme.Attendre(delegate { return s.Connection.Host == "localhost"; }));
            Assert.AreEqual(Environment.UserName, s.Connection.Ident);
        }

        [Test]
        public void IdentdRepondUneFoisEtRefuseUnSecondLancement()
        {
            // L'ident d'une connexion précédente dont le serveur n'a pas fait la requête attend
            // encore : on la lui fait.
            using (TcpClient reste = new TcpClient())
            {
                try
                {
                    // A refused connection means nothing is listening on 113 and is ignored.
                    reste.Connect("127.0.0.1", 113);
                    StreamWriter r = new StreamWriter(reste.GetStream());
                    r.WriteLine("1, 1");
                    r.Flush();
                    new StreamReader(reste.GetStream()).ReadLine();
                }
                catch (SocketException) { }
            }
            // RunIdent returns true when identd starts; it is polled because an earlier instance
            // may still hold the port. A second call while it runs must return false.
            Assert.IsTrue(Programme.Attendre(delegate { return Identd.Instance.RunIdent("UNIX", "bob"); }));
            Assert.IsFalse(Identd.Instance.RunIdent("UNIX", "alice"));
            using (TcpClient tcp = new TcpClient())
            {
                Assert.IsTrue(Programme.Attendre(delegate
                {
                    // Connect is retried until identd accepts; any SocketException counts as not
                    // ready yet.
                    try { tcp.Connect("127.0.0.1", 113); return true; }
                    catch (SocketException) { return false; }
                }));
                StreamWriter w = new StreamWriter(tcp.GetStream());
                // The ident query is "server port, client port"; the reply echoes the pair and
                // names the user given to the first RunIdent, bob, not alice.
                w.WriteLine("6667, 50000");
                w.Flush();
                Assert.AreEqual("6667, 50000 : USERID : UNIX : bob", new StreamReader(tcp.GetStream()).ReadLine());
            }
        }
    }
}
