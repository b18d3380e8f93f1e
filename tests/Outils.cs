/*
 * Sets up and drives the running client for the tests. Demarrer makes a fresh temporary folder and
 * makes it the working directory. It writes an IrChat.config derived from the one beside the test
 * assembly (DCC ports 5100 to 5110, one server at ADRESSE, four plugin entries) and a
 * DynamicLink.config that points at an RSS feed it serves itself, then loads the options and runs
 * the main window on its own STA thread. The static helpers move work onto UI threads with Invoke,
 * poll with Attendre, and answer InputBox, message-box and Mono file dialogs by reflection. Essai
 * restores the working directory before each test, and ClientIrc is a plain TCP client for a
 * second IRC user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Communication;
using IrChat.Interface;

namespace IrChat.Tests
{
    /// <summary>
    /// Démarre le programme comme EntryPoint (InitOptions puis la fenêtre principale), sur son
    /// propre thread, dans un dossier de travail temporaire qui contient IrChat.config.
    /// </summary>
    [SetUpFixture]
    public class Programme
    {
        /// <summary>
        /// Used both for the server entry in the config and by Connecter; a server is keyed in
        /// Principal.Serveurs as this address plus ":" plus the nick.
        /// </summary>
        public const string ADRESSE = "127.0.0.1:6667";
        /// <summary>
        /// Served by ServirFlux, which listens on the same host and port.
        /// </summary>
        public const string FLUX = "http://127.0.0.1:8765/flux.xml";
        /// <summary>
        /// Set by Demarrer and read by Essai to restore the working directory.
        /// </summary>
        public static string Dossier;
        /// <summary>
        /// Folder of the test assembly: source of the template IrChat.config and of
        /// IrChat.Utilitaires.dll.
        /// </summary>
        public static string Bin = Path.GetDirectoryName(typeof(Programme).Assembly.Location);

        [SetUp]
        public void Demarrer()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each run gets a folder of its
            // own.
            Dossier = Path.Combine(Path.GetTempPath(), "irchat-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dossier);
            // Relative names such as "IrChat.config" in the client and in the tests resolve to
            // this folder.
            Environment.CurrentDirectory = Dossier;
            // Le sélecteur de fichiers de Mono part du dernier dossier ou du Bureau : qu'il existe.
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Dossier);
            // Each Replace changes the text only if the template holds that exact marker, for
            // example "<Serveurs />"; otherwise it leaves the text as it is.
            File.WriteAllText("IrChat.config", File.ReadAllText(Path.Combine(Bin, "IrChat.config"))
                .Replace("<DccPorts>False", "<DccPorts>True").Replace("<DccPortsDebut>0", "<DccPortsDebut>5100").Replace("<DccPortsFin>0", "<DccPortsFin>5110")
                .Replace("<Serveurs />", "<Serveurs><Serveur><Nom>Local</Nom><Adresse>" + ADRESSE + "</Adresse><Id>j2nick</Id></Serveur></Serveurs>")
                .Replace("<Plugins />", "<Plugins>" + Plugin("Divers") + Plugin("InfoPc") + Plugin("Crc32") + Plugin("DynamicLink") + "</Plugins>"));
            File.WriteAllText("DynamicLink.config", "<root><Nouvelles><lien><nom>Local</nom><url>" + FLUX + "</url></lien></Nouvelles></root>");
            // The feed is started before the options are loaded and the window runs.
            ServirFlux();

            // Options are read on the test thread from the working directory before the window's
            // thread starts.
            Principal.InitOptions();
            ManualResetEvent pret = new ManualResetEvent(false);
            Thread ui = new Thread(delegate()
            {
                // The handler is attached on the UI thread before Run, so Shown cannot fire before
                // it is subscribed.
                Principal.Instance.Shown += delegate { pret.Set(); };
                Application.Run(Principal.Instance);
            });
            // WinForms dialogs need an STA thread; as a background thread it does not keep the
            // process alive.
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            // Waits up to 30 seconds for the first Shown event.
            Assert.IsTrue(pret.WaitOne(30000), "La fenêtre principale ne s'ouvre pas");
        }

        [TearDown]
        public void Arreter()
        {
            // Closing the main form ends Application.Run on the UI thread.
            Ui(delegate { Principal.Instance.Close(); });
        }

        #region Outils
        /// <summary>
        /// Builds one plugin Entry with the absolute path of the DLL; for example, Plugin("Crc32")
        /// gives the class IrChat.Utilitaires.Crc32 and the name Crc32.
        /// </summary>
        private static string Plugin(string Classe)
        {
            return "<Entry><File>" + Path.Combine(Bin, "IrChat.Utilitaires.dll") + "</File><Class>IrChat.Utilitaires."
                + Classe + "</Class><Nom>" + Classe + "</Nom></Entry>";
        }

        /// <summary>
        /// Flux RSS 2.0 servi depuis cette machine pour DynamicLink.
        /// </summary>
        private static void ServirFlux()
        {
            // Answers every request on port 8765, whatever its path, with the same two-item RSS
            // document; the loop never ends, so the thread is a background one.
            System.Net.HttpListener http = new System.Net.HttpListener();
            http.Prefixes.Add("http://127.0.0.1:8765/");
            http.Start();
            Thread th = new Thread(delegate()
            {
                while (true)
                {
                    System.Net.HttpListenerContext ctx = http.GetContext();
                    byte[] rss = System.Text.Encoding.ASCII.GetBytes("<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Essai</title>"
                        + "<item><title>Premier article</title><link>http://127.0.0.1:8765/1</link></item>"
                        + "<item><title>Second article</title><link>http://127.0.0.1:8765/2</link></item></channel></rss>");
                    ctx.Response.OutputStream.Write(rss, 0, rss.Length);
                    ctx.Response.Close();
                }
            });
            th.IsBackground = true;
            th.Start();
        }

        public static void Ui(MethodInvoker Action)
        {
            // Invoke blocks until the action has run on the main window's thread, so values
            // written by the action can be read afterwards.
            Principal.Instance.Invoke(Action);
        }

        /// <summary>
        /// Fait Avant sur le thread de la fenêtre principale, puis l'y tient jusqu'à Lacher. Sous
        /// Mono, une boîte qui s'ouvre ou se ferme sur un autre thread pendant que la fenêtre
        /// principale se peint fait planter X11 (curseur texte partagé, XDrawLine) ou le bloque.
        /// </summary>
        public static ManualResetEvent Tenir(MethodInvoker Avant)
        {
            // tenu tells the caller that Avant has finished and the UI thread is parked; libre
            // releases it. The finally sets tenu even when Avant throws, so the caller never waits
            // forever, but the caller must then call Lacher or the main window stays blocked.
            ManualResetEvent tenu = new ManualResetEvent(false), libre = new ManualResetEvent(false);
            Principal.Instance.BeginInvoke(new MethodInvoker(delegate
            {
                try
                {
                    if (Avant != null)
                        Avant();
                }
                finally
                {
                    tenu.Set();
                    libre.WaitOne();
                }
            }));
            tenu.WaitOne();
            return libre;
        }

        public static void Lacher(ManualResetEvent Libre)
        {
            // La boîte finit de rendre le curseur texte avant que la fenêtre ne se repeigne.
            Thread.Sleep(500);
            // Waits half a second before releasing the parked thread.
            Libre.Set();
        }

        /// <summary>
        /// Runs Pendant while the main window is held, and the finally releases it even when
        /// Pendant throws.
        /// </summary>
        public static void Tenir(MethodInvoker Avant, MethodInvoker Pendant)
        {
            ManualResetEvent libre = Tenir(Avant);
            try
            {
                Pendant();
            }
            finally
            {
                Lacher(libre);
            }
        }

        /// <summary>
        /// Tape un texte dans la zone de commande d'un channel et appuie sur une touche.
        /// </summary>
        internal static void Taper(Channel Ch, string Texte, Keys Touche)
        {
            // A null Texte keeps what the command box already holds; the private CommandeKeyDown
            // handler is then called as if Touche had been pressed.
            Ui(delegate
            {
                ChannelControl cc = (ChannelControl)Ch.Controls[0];
                if (Texte != null)
                    cc.Controls["ircCmde"].Text = Texte;
                typeof(ChannelControl).GetMethod("CommandeKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(cc, new object[] { cc.Controls["ircCmde"], new KeyEventArgs(Touche) });
            });
        }

        /// <summary>
        /// Attend une boîte de message, rend son texte et clique sur son premier bouton (OK, Oui).
        /// </summary>
        public static string FermerMessageBox()
        {
            // Any form whose type name contains "MessageBox" is taken; if none appears within 20
            // seconds the method returns null without asserting.
            Form f = null;
            Attendre(delegate
            {
                foreach (Form o in Application.OpenForms)
                    if (o.GetType().Name.Contains("MessageBox"))
                        f = o;
                return f != null;
            });
            if (f == null)
                return null;
            string texte = null;
            f.Invoke(new MethodInvoker(delegate
            {
                // The text is read from the private field msgbox_text, then the first Button in
                // Controls order is clicked, and return stops the loop after that single click.
                texte = (string)f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(f);
                foreach (Control c in f.Controls)
                    if (c is Button)
                    {
                        ((Button)c).PerformClick();
                        return;
                    }
            }));
            Attendre(delegate { return !f.Visible; });
            return texte;
        }

        /// <summary>
        /// Each call answers one prompt: it asserts that a visible InputBox appears, fills
        /// Controls[1] and clicks its AcceptButton, then waits for the box to hide, so successive
        /// prompts are answered by successive calls.
        /// </summary>
        public static void RepondreInputBox(string Texte)
        {
            Form ib = null;
            Assert.IsTrue(Attendre(delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f is IrChat.Common.InputBox && f.Visible) ib = f;
                return ib != null;
            }));
            ib.Invoke(new MethodInvoker(delegate
            {
                ib.Controls[1].Text = Texte;
                ((Button)ib.AcceptButton).PerformClick();
            }));
            Attendre(delegate { return !ib.Visible; });
        }

        /// <summary>
        /// Attend la boîte d'ouverture de fichier de Mono, y tape un chemin et clique sur Ouvrir.
        /// </summary>
        public static void ChoisirFichier(string Chemin)
        {
            // Mono shows the file dialog as a form named DialogForm whose private owner field
            // holds the FileDialog; its private name box and open button are then used.
            Form f = AttendreBoite("DialogForm");
            f.Invoke(new MethodInvoker(delegate
            {
                System.Reflection.BindingFlags prive = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                object dialogue = f.GetType().GetField("owner", prive).GetValue(f);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", prive).GetValue(dialogue)).Text = Chemin;
                ((Button)typeof(FileDialog).GetField("openSaveButton", prive).GetValue(dialogue)).PerformClick();
            }));
            Attendre(delegate { return !f.Visible; });
        }

        /// <summary>
        /// A handle must exist so that Invoke can be used on the form; if several match, the last
        /// one in OpenForms wins.
        /// </summary>
        internal static Form AttendreBoite(string Type)
        {
            Form f = null;
            Assert.IsTrue(Attendre(delegate
            {
                foreach (Form o in Application.OpenForms)
                    if (o.GetType().Name == Type && o.Visible && o.IsHandleCreated)
                        f = o;
                return f != null;
            }));
            return f;
        }

        public static bool Attendre(Func<bool> Condition)
        {
            // 20 seconds by default.
            return Attendre(Condition, 20);
        }

        /// <summary>
        /// Checks every 100 ms, so 20 seconds allows about 200 tries; the condition runs on the
        /// calling thread, so it must marshal its own control reads as Texte does, and false means
        /// time ran out.
        /// </summary>
        public static bool Attendre(Func<bool> Condition, int Secondes)
        {
            DateTime fin = DateTime.Now.AddSeconds(Secondes);
            while (DateTime.Now < fin)
            {
                if (Condition())
                    return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>
        /// Texte affiché dans un channel.
        /// </summary>
        internal static string Texte(Channel Ch)
        {
            string s = null;
            // The chat box is read on the UI thread.
            Ui(delegate { s = Ch.Controls[0].Controls["ircChat"].Text; });
            return s;
        }

        internal static bool AttendreTexte(Channel Ch, string Texte)
        {
            return Attendre(delegate { return Programme.Texte(Ch).Contains(Texte); });
        }

        /// <summary>
        /// Connecte la fenêtre principale au serveur IRC local et attend le message de bienvenue.
        /// </summary>
        internal static Serveur Connecter(string Nick)
        {
            Ui(delegate { Principal.Instance.Connecter(ADRESSE, Nick); });
            Serveur s = Principal.Serveurs["127.0.0.1:6667:" + Nick];
            Assert.IsTrue(Attendre(delegate { return s.Registered; }), "Pas de bienvenue pour " + Nick);
            return s;
        }

        internal static Channel Rejoindre(Serveur S, string Chan)
        {
            // Waits until the channel exists and the user's own nick is in its user list.
            S.Commandes.Join(Chan);
            Assert.IsTrue(Attendre(delegate
            {
                Channel ch;
                return S.Channels.TryGetValue(Chan, out ch) && ch.Users.ContainsKey(S.Connection.Nick);
            }));
            return S.Channels[Chan];
        }
        #endregion
    }

    /// <summary>
    /// Base des tests : NUnit remet le dossier de travail à chaque test, on le replace dans le
    /// dossier où IrChat lit et écrit son IrChat.config.
    /// </summary>
    public abstract class Essai
    {
        [SetUp]
        public void DossierDeTravail()
        {
            // Programme.Dossier is static and set once by Demarrer.
            Environment.CurrentDirectory = Programme.Dossier;
        }
    }

    /// <summary>
    /// Second utilisateur IRC, client brut des tests.
    /// </summary>
    public class ClientIrc : IDisposable
    {
        private TcpClient _tcp = new TcpClient();
        private StreamWriter _ecriture;
        /// <summary>
        /// Every line received and not yet taken by Attendre; locked because the reader thread
        /// appends to it.
        /// </summary>
        private List<string> _lignes = new List<string>();
        public readonly string Nick;

        public ClientIrc(string Nick)
        {
            this.Nick = Nick;
            // Connects to the same host and port as ADRESSE.
            _tcp.Connect("127.0.0.1", 6667);
            _ecriture = new StreamWriter(_tcp.GetStream());
            StreamReader lecture = new StreamReader(_tcp.GetStream());
            // Stores each line and answers PING with PONG and the rest of the line, so "PING :x"
            // gets "PONG :x"; an exception, such as one caused by Dispose, ends the thread
            // silently.
            Thread th = new Thread(delegate()
            {
                try
                {
                    string l;
                    while ((l = lecture.ReadLine()) != null)
                    {
                        lock (_lignes) _lignes.Add(l);
                        if (l.StartsWith("PING "))
                            Envoyer("PONG " + l.Substring(5));
                    }
                }
                catch (Exception) { }
            });
            th.IsBackground = true;
            th.Start();
            // Registers with NICK then USER and waits for the welcome numeric 001; the assert
            // fails if it does not arrive within 20 seconds.
            Envoyer("NICK " + Nick);
            Envoyer("USER " + Nick + " 0 * :Client de test");
            Assert.IsNotNull(Attendre(" 001 "));
        }

        public void Envoyer(string Ligne)
        {
            // The lock stops a PONG from the reader thread from interleaving with a line sent by
            // the test.
            lock (_ecriture)
            {
                _ecriture.Write(Ligne + "\r\n");
                _ecriture.Flush();
            }
        }

        /// <summary>
        /// Attend une ligne reçue qui contient le texte donné et la retire.
        /// </summary>
        public string Attendre(string Contenu)
        {
            // Takes the first matching line and removes it, so the same line is never matched
            // twice; returns null on timeout without asserting.
            string trouvee = null;
            Programme.Attendre(delegate
            {
                lock (_lignes)
                    trouvee = _lignes.Find(delegate(string l) { return l.Contains(Contenu); });
                return trouvee != null;
            });
            if (trouvee != null)
                lock (_lignes) _lignes.Remove(trouvee);
            return trouvee;
        }

        public void Dispose()
        {
            // Closing the connection ends the reader thread's ReadLine loop.
            _tcp.Close();
        }
    }
}
