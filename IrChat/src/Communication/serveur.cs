/*
 * Runs one IRC server session as a Windows Forms control. Connect checks the nick, server name,
 * user name and port, then builds a Connection and a CommandesServeur, subscribes to the
 * connection's events, and starts Connection.Connect on the thread pool. Each incoming line is
 * matched against the Common.Irc.Regexp patterns in IncomingMessage. Numeric replies are raised
 * through OnRawMessage to TraitementRaw, and named commands through OnMessage to
 * TraitementMessage. Both handlers write formatted lines into channel tabs kept in _channels, with
 * "$tatus" as the fallback tab, and pass events on to External.Instance. The static ChanInfo
 * fields and their AutoResetEvent let a caller collect mode, topic and ban replies instead of
 * having them printed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using IrChat.Common;

namespace IrChat.Communication
{
    /// <summary>
    /// Classe de gestion d'un serveur IRC
    /// </summary>
    internal class Serveur : System.Windows.Forms.Control
    {
        #region "Déclarations"

        /// <summary>
        /// Evénement sur la réception d'un message
        /// </summary>
        public delegate void CommandeIrcHandler(object sender, EventArgs e, string Commande, string Sender, string Parametre, string ParamPlus);
        /// <summary>
        /// Backing delegates for the two public events. IncomingMessage invokes them directly. Each
        /// stays null until a handler is added, and the constructor adds one to each.
        /// </summary>
        private event CommandeIrcHandler OnMessageEvent;
        private event CommandeIrcHandler OnRawMessageEvent;

        /// <summary>
        /// Evénement
        /// </summary>
        public event CommandeIrcHandler OnMessage
        {
            // Synchronized on an instance accessor locks the instance itself while the delegate is
            // combined, so concurrent subscribers cannot lose each other's handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OnMessageEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OnMessageEvent -= value;
            }
        }

        /// <summary>
        /// Evénement
        /// </summary>
        public event CommandeIrcHandler OnRawMessage
        {
            // Same locking as OnMessage, applied to the raw-reply delegate.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                OnRawMessageEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                OnRawMessageEvent -= value;
            }
        }

        /// <summary>
        /// Informations globales de connexion et de l'utilisateur
        /// </summary>
        private string _nick = String.Empty;
        private string _user = String.Empty;
        private string _ident = String.Empty;
        private string _systeme = String.Empty;
        /// <summary>
        /// Checked in Connect against the range 1 to 65535 before any connection is built.
        /// </summary>
        private int _port;
        private bool _secure;
        private Encoding _encoding;
        /// <summary>
        /// Set back to false at each Connect and set to true only when the 001 welcome reply is
        /// handled.
        /// </summary>
        private bool _registered;

        /// <summary>
        /// Classe de gestion des commandes IRC pour ce serveur
        /// </summary>
        private CommandesServeur _commandes;

        /// <summary>
        /// Connexion au serveur IRC
        /// </summary>
        protected Connection _connection;

        /// <summary>
        /// Identifiant unique du serveur (IP:PORT:NICK)
        /// </summary>
        private string _identifiant;

        /// <summary>
        /// Liste des canaux de ce serveur
        /// </summary>
        private Dictionary<string, Interface.Channel> _channels = new Dictionary<string, Interface.Channel>();

        /// <summary>
        /// Page associé à ce serveur IRC
        /// </summary>
        private TabPage _tabpage;

        /// <summary>
        /// Control des onglet
        /// </summary>
        private TabControl _tabcontrol;

        /// <summary>
        /// Nom du serveur
        /// </summary>
        private string _nom = String.Empty;
        /// <summary>
        /// Static, so the flag is shared by every Serveur instance. While it is true, replies 324,
        /// 331, 332, 367 and 368 are stored in the fields below and signal ChanInfoEvt instead of
        /// being printed.
        /// </summary>
        internal static bool ChanInfoDmd;
        /// <summary>
        /// Each entry holds three tokens taken from a 367 reply: Args[2], Args[3] and Args[4].
        /// TraitementRaw only appends to this list and never clears it.
        /// </summary>
        internal static List<string[]> ChanInfoBans;
        internal static string ChanInfoModes;
        internal static string ChanInfoTopic;
        /// <summary>
        /// Replies 324, 331, 332 and 368 call Set. An AutoResetEvent releases one waiting thread
        /// per signal and then resets. Several Set calls made before anyone waits collapse into a
        /// single signal.
        /// </summary>
        internal static System.Threading.AutoResetEvent ChanInfoEvt;

        /// <summary>
        /// Liste des utilisateurs visibles sur ce serveur
        /// </summary>
        private NameValueCollection _userlist = new NameValueCollection();

        /// <summary>
        /// Liste des couleurs des niveaux d'accès
        /// </summary>
        internal static Dictionary<ChannelAccess, string> AccessColors = new Dictionary<ChannelAccess, string>();

        #endregion

        #region "Constructeur"

        /// <summary>
        /// Initialise une nouvelle instance du serveur
        /// </summary>
        /// <param name="Reseau">Nom du réseau</param>
        /// <param name="Port">Port de connexion du serveur</param>
        /// <param name="Nick">Pseudo de l'utilisateur</param>
        /// <param name="User">Nom de l'utilisateur</param>
        /// <param name="Ident">Nom du login pour le serveur ident</param>
        /// <param name="Systeme">Système d'exploitation sur lequel tourne le client</param>
        /// <param name="Encode">Encodage du texte</param>
        public Serveur(string Identifiant, string Reseau, int Port, string Nick, string User, string Ident, string Systeme, bool Secure, Encoding Encode)
        {
            // The constructor only stores the settings. All validation happens later, in Connect.
            _nom = Reseau;
            _identifiant = Identifiant;
            _port = Port;
            _user = User;
            _ident = Ident;
            _systeme = Systeme;
            _secure = Secure;
            _nick = Nick;
            _encoding = Encode;

            // The instance subscribes its own handlers first, so multicast order puts
            // TraitementMessage and TraitementRaw ahead of any subscriber added later.
            this.OnMessage += new CommandeIrcHandler(TraitementMessage);
            this.OnRawMessage += new CommandeIrcHandler(TraitementRaw);
        }
        /// <summary>
        /// Runs once, before the first use of Serveur. The access colors are string values read
        /// from Config at that moment and stored in the dictionary.
        /// </summary>
        static Serveur()
        {    
            ChanInfoDmd = false;
            ChanInfoBans = new List<string[]>();
            ChanInfoModes = string.Empty;
            ChanInfoTopic = string.Empty;
            ChanInfoEvt = new AutoResetEvent(false);

            // Only these five levels are keys. The PRIVMSG handler tests for ChannelAccess.None
            // before indexing AccessColors, because None has no entry here.
            AccessColors.Add(ChannelAccess.Owner, Config.Values.MessageColor.Owner);
            AccessColors.Add(ChannelAccess.Protect, Config.Values.MessageColor.Protect);
            AccessColors.Add(ChannelAccess.Op, Config.Values.MessageColor.Op);
            AccessColors.Add(ChannelAccess.Halfop, Config.Values.MessageColor.Halfop);
            AccessColors.Add(ChannelAccess.Voice, Config.Values.MessageColor.Voice);
        }

        #endregion

        /// <summary>
        /// Methode de connexion du serveur IRC
        /// </summary>
        public void Connect()
        {
            // Each failed check reports the error, disposes the tab page, removes this server from
            // Principal.Serveurs by its identifier, disposes the control and returns without
            // connecting. _tabpage must therefore be set before Connect is called.
            if (!Common.Irc.Regexp.NickName.IsMatch(_nick))
            {
                TraitementErreurs("Le nick entr\u00e9 n'est pas valide.", "Server::Connect", new Exception());
                _tabpage.Dispose();
                _tabpage = null;
                Interface.Principal.Serveurs.Remove(_identifiant);
                this.Dispose();
                return;
            }
            else if (!Common.Irc.Regexp.ServerName.IsMatch(_nom))
            {
                // A server name rejected by Common.Irc.Regexp.ServerName takes the same teardown
                // path as an invalid nick.
                TraitementErreurs("L\'adresse du serveur est invalide.", "Server::Connect", new Exception());
                _tabpage.Dispose();
                _tabpage = null;
                Interface.Principal.Serveurs.Remove(_identifiant);
                this.Dispose();
                return;
            }
            else if (!Common.Irc.Regexp.UserName.IsMatch(_user))
            {
                // An invalid user name is torn down the same way, so the server is never left
                // half-registered in Principal.Serveurs.
                TraitementErreurs("Le nom entr\u00e9 n'est pas valide.", "Server::Connect", new Exception());
                _tabpage.Dispose();
                _tabpage = null;
                Interface.Principal.Serveurs.Remove(_identifiant);
                this.Dispose();
                return;
            }
            else if (_port < 1 | _port > 65535)
            {
                // Example: port 0 or 70000 ends up here, while 1 and 65535 both pass.
                TraitementErreurs("Le port sp\u00e9cifi\u00e9 n'est pas valide.", "Server::Connect", new Exception());
                _tabpage.Dispose();
                _tabpage = null;
                Interface.Principal.Serveurs.Remove(_identifiant);
                this.Dispose();
                return;
            }

            // Unlike the validation failures above, a second Connect on a live connection throws
            // to the caller instead of being reported. A connection that exists but is no longer
            // connected may be replaced.
            if (_connection != null && _connection.Connected)
            {
                throw new ProtocolViolationException("Connection d\u00e9j\u00e0 effectu\u00e9e");
            }

            // Reset so that Registered stays false until this new connection receives 001.
            this._registered = false;
            // Each Connect creates a fresh Connection, with this server as owner, and a fresh
            // CommandesServeur. Handlers attached to an earlier Connection object stay on that
            // object.
            _connection = new Connection(_nom, _port, _nick, _user, _ident, _systeme, _secure, _encoding, this);
            _connection.OnReadLine += new Connection.IrcEventHandler(IncomingMessage);
            _connection.OnError += new Common.ClientErrorEventHandler(TraitementErreurs);
            // Commandes is null until this point, and JoinChannel and the 001 handler both call
            // through it.
            _commandes = new CommandesServeur(_connection);

            // Sert de channel de status du serveur
            if (!this._channels.ContainsKey("$tatus"))
            {
                (this.Parent as Interface.Principal).CreateChannel(_nom, _identifiant, "$tatus");
            }
            
            // The status tab is created before the connection starts because the handlers index
            // _channels["$tatus"] directly. Parent must be an Interface.Principal for that
            // creation to work. The connect and disconnect callbacks go to the main window
            // instance.
            _connection.OnConnected += new Connection.IrcEventHandler(Interface.Principal.Instance.ConnectionServeurCallback);
            _connection.OnDisconnected += new Connection.IrcEventHandler(Interface.Principal.Instance.DeconnectionServeurCallback); 

            // Every event is subscribed before the work item is queued, so no line or connect
            // notification can arrive without a handler. Connect returns immediately.
            ThreadPool.QueueUserWorkItem(_connection.Connect); 
        }
        #region "Accesseurs"

        /// <summary>
        /// Commandes accessible aux serveur IRC
        /// </summary>
        public CommandesServeur Commandes
        {
            // Null until Connect has run at least once.
            get { return _commandes; }
        }

        /// <summary>
        /// Liste des canaux actifs du serveur IRC
        /// </summary>
        internal Dictionary<string, Interface.Channel> Channels
        {
            // Exposes the live dictionary. Keys are channel names, sender nicks for private query
            // tabs, and "$tatus".
            get { return _channels; }
        }

        /// <summary>
        /// Classe de gestion de la conncetion
        /// </summary>
        public Connection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// Nom du réseau
        /// </summary>
        public string Nom
        {
            get{return _nom;}
        }

        /// <summary>
        /// Liste des utilisateur du serveur IRC (ADMIN)
        /// </summary>
        public NameValueCollection Userlist
        {
            get { return _userlist; }
        }

        /// <summary>
        /// Ident unique du serveur
        /// </summary>
        public string Identifiant
        {
            get { return _identifiant; }
            // Connect uses this value as the key to remove the server from Principal.Serveurs when
            // validation fails.
            set { _identifiant = value; }
        }

        /// <summary>
        /// Page associée au serveur
        /// </summary>
        public TabPage TabPage
        {
            get { return _tabpage; }
            // Must be set before Connect, which disposes this page when validation fails.
            set { _tabpage = value; }
        }

        /// <summary>
        /// Control des onglets
        /// </summary>
        public TabControl TabControl
        {
            get { return _tabcontrol; }
            // AddChannel adds and selects pages on this control, so it must be set before any
            // channel is added.
            set { _tabcontrol = value; }
        }

        /// <summary>
        /// Permet de savoir si l'utilisateur est connecté au serveur
        /// </summary>
        public bool Registered
        {
            // Becomes true when the 001 welcome reply is handled.
            get { return _registered; }
        }
        #endregion

        #region "Méthodes"
        /// <summary>
        /// Ajoute un onglet serveur.
        /// </summary>
        /// <param name="Channel">Titre du serveur</param>
        public void AddChannel(Interface.Channel Channel)
        {
            // The page is added and selected before it is registered. Dictionary.Add throws on a
            // duplicate Channel.Nom, and by then the page is already in the tab control.
            _tabcontrol.TabPages.Add(Channel);
            _tabcontrol.SelectedTab = Channel;
            _channels.Add(Channel.Nom, Channel);
            Channel.BorderStyle = BorderStyle.None;
            Channel.Margin = new Padding(0);
            Channel.Visible = true;

            // Activation is called last, after the tab is registered, borderless and visible.
            Channel.Activation();
        }

        /// <summary>
        /// Rejoindre un canal
        /// Charge un channel s'il existe. 
        /// </summary>
        /// <param name="Channel">Nom du canal à rejoindre</param>
        public void JoinChannel(string Channel)
        {
            // An open channel sends nothing. Otherwise only a JOIN is sent, and the tab appears
            // when the server echoes our own JOIN in TraitementMessage. Keys are compared
            // case-sensitively, so "#Chan" and "#chan" differ.
            if (_channels.ContainsKey(Channel))
            {
                return;
            }
            else
            {
                this.Commandes.Join(Channel);
            }
        }
        #endregion
        #region "Interception"
        /// <summary>
        /// Fonction d'interception des messages sauvage du serveur
        /// </summary>
        /// <param name="Message">Message</param>
        private void IncomingMessage(object s, string Message)
        {
            // The chain stops at the first pattern that matches, so the order matters. Numeric
            // replies are tested first, Ctcp2 before Action, and Action before Ctcp. Each pattern
            // runs twice, once to test and once to capture. For raw replies, group 2 becomes
            // Commande, group 1 Sender and group 3 Parametre.
            if (Common.Irc.Regexp.Raw.Match(Message).Success)
            {
                // réponse suite à une commande directe
                Match m = Common.Irc.Regexp.Raw.Match(Message);
                if (OnMessageEvent != null)
                {
                    OnRawMessageEvent(this, new EventArgs(), m.Groups[2].Value, m.Groups[1].Value, m.Groups[3].Value, String.Empty);
                }
            }
            else if (Common.Irc.Regexp.Ctcp2.Match(Message).Success)
            {
                // Lines matching Ctcp2 are dropped without raising any event.
                return;
            }
            else if (Common.Irc.Regexp.Action.Match(Message).Success)
            {
                // For named commands, group 1 is the sender prefix, group 2 the target or
                // parameter, and group 3 the trailing text passed as ParamPlus.
                Match m = Common.Irc.Regexp.Action.Match(Message);
                if (OnMessageEvent != null)
                {
                    // Because Action is tested before Ctcp, a line matching both is reported as
                    // ACTION, never as CTCP.
                    OnMessageEvent(this, new EventArgs(), "ACTION", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Ctcp.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Ctcp.Match(Message);
                if (OnMessageEvent != null)
                {
                    OnMessageEvent(this, new EventArgs(), "CTCP", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Join.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Join.Match(Message);
                if (OnMessageEvent != null)
                {
                    // JOIN carries no trailing text, so ParamPlus is empty.
                    OnMessageEvent(this, new EventArgs(), "JOIN", m.Groups[1].Value, m.Groups[2].Value, string.Empty);
                }
            }
            else if (Common.Irc.Regexp.Part.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Part.Match(Message);
                if (OnMessageEvent != null)
                {
                    OnMessageEvent(this, new EventArgs(), "PART", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Part_.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Part_.Match(Message);
                if (OnMessageEvent != null)
                {
                    // Part_ is the second PART form and is raised with an empty ParamPlus.
                    // TraitementMessage handles both forms in the same case.
                    OnMessageEvent(this, new EventArgs(), "PART", m.Groups[1].Value, m.Groups[2].Value, string.Empty);
                }
            }
            else if (Common.Irc.Regexp.Message.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Message.Match(Message);
                if (OnMessageEvent != null)
                {
                    OnMessageEvent(this, new EventArgs(), "PRIVMSG", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Notice.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Notice.Match(Message);
                if (OnMessageEvent != null)
                {
                    OnMessageEvent(this, new EventArgs(), "NOTICE", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Quit.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Quit.Match(Message);
                if (OnMessageEvent != null)
                {
                    // The quit reason is passed in Parametre, not ParamPlus, and the QUIT handler
                    // reads it from there.
                    OnMessageEvent(this, new EventArgs(), "QUIT", m.Groups[1].Value, m.Groups[2].Value, string.Empty);
                }
            }
            else if (Common.Irc.Regexp.Mode.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Mode.Match(Message);
                if (OnMessageEvent != null)
                {
                    OnMessageEvent(this, new EventArgs(), "MODE", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Kick.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Kick.Match(Message);
                if (OnMessageEvent != null)
                {
                    // Group 2 holds "channel nick" together, and the KICK handler splits it on the
                    // space.
                    OnMessageEvent(this, new EventArgs(), "KICK", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Topic.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Topic.Match(Message);
                if (OnMessageEvent != null)
                {
                    OnMessageEvent(this, new EventArgs(), "TOPIC", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Invite.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Invite.Match(Message);
                if (OnMessageEvent != null)
                {
                    OnMessageEvent(this, new EventArgs(), "INVITE", m.Groups[1].Value, m.Groups[2].Value, m.Groups[3].Value);
                }
            }
            else if (Common.Irc.Regexp.Nick.Match(Message).Success)
            {
                Match m = Common.Irc.Regexp.Nick.Match(Message);
                if (OnMessageEvent != null)
                {
                    // The new nick arrives in Parametre.
                    OnMessageEvent(this, new EventArgs(), "NICK", m.Groups[1].Value, m.Groups[2].Value, string.Empty);
                }
            }
            else if (Common.Irc.Regexp.Erreur.Match(Message).Success)
            {
                // Lines matching Erreur are dropped without any event.
                return;
            }
            else if (Common.Irc.Regexp.Ping.Match(Message).Success)
            {

            }
        }

        private void TraitementRaw(object source, EventArgs e, string Commande, string Sender, string Parametre, string ParamPlus)
        {
            // Args splits on single spaces, so consecutive spaces produce empty entries. Index 0
            // is normally our own nick, the first token after the numeric.
            string[] Args = Parametre.Split(" ".ToCharArray());
            string Texte = string.Empty;
            try
            {
                // Texte is everything after the first token, with one leading colon removed.
                // Example: "me :Welcome home" gives "Welcome home". With no space, Split returns a
                // single element, index 1 throws, and the catch leaves Texte empty.
                Texte = Parametre.Split(" ".ToCharArray(), 2)[1];
                if (Texte.StartsWith(":"))
                {
                    Texte = Texte.Substring(1);
                }
            }
            catch (IndexOutOfRangeException) { }

            // Any numeric not listed below falls to default and prints Texte in the status tab.
            switch (Commande)
            {
                // 001 := Bienvenue sur le réseau
                case "001":
                    Parametre.Split("@".ToCharArray());
                    // Asks WHOIS for our own nick. The resulting 311 reply fills the connection's
                    // Host, Ident and User.
                    this.Commandes.Whois(_connection.Nick);
                    this._channels["$tatus"].WriteLine(Texte);
                    _registered = true;
                    break;
                // 301 := En AFK
                case "301":
                    // The WHOIS-style numerics (301, 307, 310, 312, 313, 315, 317, 318, 319, 379)
                    // share this pattern. Each line always goes to the status tab. A copy goes to
                    // the active tab only when StatusAndChannelWhois is on and that tab is not the
                    // status tab, which avoids printing it twice.
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 307 := A demandé le mot de passe
                case "307":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 310 := Est un helper
                case "310":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 311 := Résultat WHOIS
                case "311":
                    // Whois sur l'utilisateur
                    if (Args[1] == this._connection.Nick)
                    {
                        // Example: Parametre "me bob bid bhost * :Bob R" gives Args[1] "bob",
                        // Args[2] "bid" and Args[3] "bhost", and the real name is taken after "
                        // :". If " :" is absent, IndexOf returns -1 and the substring starts at
                        // index 1.
                        this._connection.Host = Args[3];
                        this._connection.Ident = Args[2];
                        this._connection.User = Parametre.Substring(Parametre.IndexOf(" :") + 2).Trim();
                    }
                    else
                    {
                        // Another user's WHOIS records their host in Userlist.
                        this.AddUser(Args[1], Args[3]);
                    }
                    // The status line rebuilds the reply as "nick est ident@host (real name)".
                    this._channels["$tatus"].WriteLine(Args[1] + " est " + Args[2] + "@" + Args[3] + " (" + Parametre.Substring(Parametre.IndexOf(" :") + 2) + ")");
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Args[1] + " est " + Args[2] + "@" + Args[3] + " (" + Parametre.Substring(Parametre.IndexOf(" :") + 2) + ")");
                        }
                    }
                    break;
                // 312 := Serveur dans lequel est l'utilisateur
                case "312":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 313 := Est un administrateur
                case "313":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 315 := Fin du WHO
                case "315":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 317 := IDLE
                case "317":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 318 := Fin du WHOIS
                case "318":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 319 := Channels de l'utilisateur
                case "319":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 324 := Modes du canal
                case "324":
                    if (ChanInfoDmd)
                    {
                        // Keeps the third field onward. Example: "me #c +nt" stores "+nt", then
                        // wakes the waiting caller.
                        ChanInfoModes = Parametre.Split(" ".ToCharArray(), 3)[2];
                        ChanInfoEvt.Set();
                    }
                    else
                    {
                        // The printed form drops only the first token, our own nick.
                        this._channels["$tatus"].WriteLine("Modes " + Parametre.Split(" ".ToCharArray(), 2)[1]);
                    }
                    break;
                // 331 := Pas de topic
                case "331":
                    if (ChanInfoDmd)
                    {
                        // No topic is reported to the waiting caller as an empty string.
                        ChanInfoTopic = string.Empty;
                        ChanInfoEvt.Set();
                    }
                    break;
                // 332 := Topic du Channel
                case "332":
                    // Example: "me #c :hi there" gives Topic "hi there" once the leading colon is
                    // removed.
                    string Topic = Parametre.Split(" ".ToCharArray(), 3)[2];
                    if (Topic.StartsWith(":"))
                    {
                        Topic = Topic.Substring(1);
                    }
                    if (ChanInfoDmd)
                    {
                        ChanInfoTopic = Topic;
                        ChanInfoEvt.Set();
                    }
                    else
                    {
                        // Args[1] is the channel. An open tab shows the topic; otherwise the
                        // status tab shows it together with the channel name.
                        if (_channels.ContainsKey(Args[1]))
                        {
                            _channels[Args[1]].WriteLine("\u0003" + Config.Values.MessageColor.Topic + "Topic : " + Topic);
                        }
                        else
                        {
                            this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Topic + "Topic [" + Args[1] + "] : " + Topic);
                        }
                    }
                    break;

                // 340 := Vhost d'un utilisateur
                case "340":
                    // Texte is split on '=' and the first part is compared with our nick. The IP
                    // is the trimmed text after '@'. Example: "me=+u@X" sets Ip to "X".
                    string[] cut1 = Texte.Split('=');
                    if (cut1[0] == _connection.Nick)
                    {
                        _connection.Ip = Texte.Split('@')[1].Trim(); // Récupère l'ip du nick
                    }
                    this._channels["$tatus"].WriteLine(Texte);
                    break;

                // 352 := WHO
                case "352":
                    // WHO entries are printed raw, without parsing.
                    this._channels["$tatus"].WriteLine("WHO : " + Parametre);
                    break;
                // 353 := NAMES / JOIN
                case "353":
                    try
                    {
                        // Names[2] is the channel, Names[3] the first nick with its colon removed,
                        // and later tokens are added when not blank. Example: "me = #c :@op +v
                        // plain" adds "@op", "+v" and "plain", keeping their prefix characters.
                        string[] Names = Parametre.Split(" ".ToCharArray());
                        this._channels[Names[2]].AddNick(Names[3].Substring(1));
                        // GetUpperBound(0) is Length - 1, so the loop runs only when there are
                        // more than four tokens.
                        if (Names.GetUpperBound(0) > 3)
                        {
                            for (int i = 4; i <= Names.GetUpperBound(0); i++)
                            {
                                if (!string.IsNullOrEmpty(Names[i].Trim()))
                                {
                                    this._channels[Names[2]].AddNick(Names[i]);
                                }
                            }
                        }
                    }
                    catch 
                    {; }
                    // Any failure above, such as a channel not in _channels, is swallowed. The
                    // reply is still printed to the status tab.
                    this._channels["$tatus"].WriteLine("NAMES : " + Parametre);
                    break;

                // 367 := Ban d'un channel        
                case "367":
                    if (ChanInfoDmd)
                    {
                        // Collects bans until 368 signals the end of the list.
                        ChanInfoBans.Add(new string[] { Args[2], Args[3], Args[4] });
                    }
                    else
                    {
                        // Outside a ChanInfo request, each ban is printed to the status tab as
                        // channel, mask, the token in parentheses, then the last token.
                        this._channels["$tatus"].WriteLine("Ban " + Args[1] + " : " + Args[2] + " (" + Args[3] + ") " + Args[4]);
                    }
                    break;
                // 368 := Fin des bans
                case "368":
                    if (ChanInfoDmd)
                    {
                        // Only wakes the waiter. By then the bans gathered from 367 are complete.
                        ChanInfoEvt.Set();
                    }
                    break;

                // 374 := Fin MOTD
                case "374":
                    // Marks the end of the message of the day in the status tab.
                    this._channels["$tatus"].WriteLine("Fin du MOTD");
                    break;
                // 375 := MOTD
                case "375":
                    // The numeric code is appended in parentheses after the text.
                    this._channels["$tatus"].WriteLine("Message of the day : " + Texte + "(" + Commande + ")");
                    break;

                // 378 := WHOIS SIRCNET (ip / host)
                case "378":
                    try
                    {
                        // Here the first token is compared with our nick and the seventh token is
                        // taken as the IP. Any index failure is swallowed, and the status line is
                        // skipped with it.
                        if (Args[0] == _connection.Nick)
                        {
                            _connection.Ip = Args[6];
                        }
                        this._channels["$tatus"].WriteLine(Texte);
                    }
                    catch {; }
                    break;
                // 379 := Utilisateur dans les channels
                case "379":
                    this._channels["$tatus"].WriteLine(Texte);
                    if (Config.Values.Messages.StatusAndChannelWhois)
                    {
                        if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + "[WHOIS] " + Texte);
                        }
                    }
                    break;
                // 404 := Messages externes interdits
                case "404":
                    // Args[1] is the channel. An open tab gets the notice, and the status tab
                    // always gets it with the channel name.
                    if (_channels.ContainsKey(Args[1]))
                    {
                        _channels[Args[1]].WriteLine("\u0003" + Config.Values.MessageColor.Connection + "Les messages externes sont interdits pour ce channel.");
                    }
                    this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Connection + "Les messages externes sont interdits pour le channel " + Args[1]);
                    break;
                // 421 := Commande non reconnue
                case "421":
                    // Goes to whichever tab is active, with no check of which server it belongs
                    // to.
                    Interface.Principal.Instance.GetActive().WriteLine("Commande inconnue.");
                    break;
                // 474 := Ban (k)
                case "474":
                    // The ban notice goes to the channel tab if it is open, and always to the
                    // status tab.
                    if (_channels.ContainsKey(Args[1]))
                    {
                        _channels[Args[1]].WriteLine("\u0003" + Config.Values.MessageColor.Kick + "Vous avez été banni de ce channel.");
                    }
                    this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Kick + "Vous avez été banni du channel " + Args[1]);
                    break;
                // default:
                default:
                    // Prints Texte, which drops the first token, usually our own nick.
                    this._channels["$tatus"].WriteLine(Texte);
                    break;
            }
        }

        private void TraitementMessage(object source, EventArgs e, string Commande, string Sender, string Parametre, string ParamPlus)
        {
            string MotAction = string.Empty;
            try
            {
                MotAction = Parametre.Split(" ".ToCharArray(), 2)[1];
                if (MotAction.StartsWith(":"))
                {
                    MotAction = MotAction.Substring(1);
                }
            }
            catch (IndexOutOfRangeException) { }

            // Commande is one of the names set by IncomingMessage. Parametre is the target and
            // ParamPlus the trailing text.
            switch (Commande)
            {
                // :Command := INVITE
                case "INVITE":
                    // The invite shows in the active tab only when that tab belongs to this server
                    // (ServeurId matches); otherwise it goes to the status tab. It is always
                    // forwarded to External with the inviter's nick.
                    if (Interface.Principal.Instance.GetActive().ServeurId == this._identifiant)
                    {
                        Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Invite + Irc.Timestamp() + " <Invite [" + Common.Irc.NickFromUser(Sender) + "]> " + ParamPlus);
                    }
                    else
                    {
                        this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Invite + " <Invite [" + Common.Irc.NickFromUser(Sender) + "]> " + ParamPlus);
                    }
                    External.Instance.FireInvite(_identifiant, ParamPlus, Parametre, Common.Irc.NickFromUser(Sender));
                    break;
                // :Command := NOTICE
                case "NOTICE":
                    // A notice sent to our nick goes to the status tab, with a copy in the active
                    // tab when StatusAndChannelNotice is on. Notices to other targets go to this
                    // server's active tab, or to the status tab, where the line has no timestamp.
                    if (Parametre == this.Connection.Nick)
                    {
                        this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Notice + Irc.Timestamp() + " <Notice [" + Common.Irc.NickFromUser(Sender) + "]> " + ParamPlus);
                        if (Config.Values.Messages.StatusAndChannelNotice && Interface.Principal.Instance.GetActive().Nom != "$tatus")
                        {
                            Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + Irc.Timestamp() + " <Notice [" + Common.Irc.NickFromUser(Sender) + "]> " + ParamPlus);
                        }
                    }
                    else if (Interface.Principal.Instance.GetActive().ServeurId == this._identifiant)
                    {
                        Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Notice + Irc.Timestamp() + " <Notice [" + Common.Irc.NickFromUser(Sender) + "]> " + ParamPlus);
                    }
                    else
                    {
                        this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Notice + "<Notice [" + Common.Irc.NickFromUser(Sender) + "]> " + ParamPlus);
                    }
                    break;
                // :Command := JOIN
                case "JOIN":
                    // Our own JOIN creates the tab if it is missing. The next line indexes
                    // _channels[Parametre], so CreateChannel must leave it registered under
                    // exactly that name.
                    if (Common.Irc.NickFromUser(Sender) == _connection.Nick)
                    {
                        if (!_channels.ContainsKey(Parametre))
                        {
                            (this.Parent as Interface.Principal).CreateChannel(_nom, _identifiant, Parametre);
                        }
                        _channels[Parametre].WriteLine("\u0003" + Config.Values.MessageColor.Join + Irc.Timestamp() + " Vous venez de rejoindre le channel " + Parametre);
                    }
                    else
                    {
                        // Another user's JOIN assumes the channel tab is already open. It adds the
                        // nick, records the host in Userlist, prints and forwards the event.
                        _channels[Parametre].AddNick(Common.Irc.NickFromUser(Sender));
                        this.AddUser(Common.Irc.NickFromUser(Sender), Common.Irc.HostFromUser(Sender));
                        _channels[Parametre].WriteLine("\u0003" + Config.Values.MessageColor.Join + Irc.Timestamp() + " " + Common.Irc.NickFromUser(Sender) + " vient de rejoindre le channel (" + Common.Irc.HostFromUser(Sender) + ")");
                        External.Instance.FireJoin(_identifiant, Parametre, Sender);
                        // Greet keys are lowercase nicks. "Bob" joining matches the key "bob", and
                        // the greeting is sent and displayed in the channel.
                        if (Config.Values.Messages.Greet.ContainsKey(Common.Irc.NickFromUser(Sender).ToLower()))
                        {
                            _channels[Parametre].EnvoiEtAfficher(Config.Values.Messages.Greet[Common.Irc.NickFromUser(Sender).ToLower()]);
                        }
                    }
                    break;
                // :Command := PART
                case "PART":
                    if (Common.Irc.NickFromUser(Sender) == _connection.Nick)
                    {
                        // Quitter runs while the tab can still be reached by its key. The entry is
                        // removed afterwards.
                        this._channels[Parametre].Quitter();
                        this._channels.Remove(Parametre);
                    }
                    else
                    {
                        // The part reason is in ParamPlus. The nick is removed before the line is
                        // written.
                        this._channels[Parametre].RemoveNick(Common.Irc.NickFromUser(Sender));
                        this._channels[Parametre].WriteLine("\u0003" + Config.Values.MessageColor.Part + Irc.Timestamp() + " " + Common.Irc.NickFromUser(Sender) + " vient de quitter le channel (" + ParamPlus + ")");
                        External.Instance.FirePart(_identifiant, Parametre, Sender, ParamPlus);
                    }
                    break;
                // :Command := PRIVMSG
                case "PRIVMSG":
                    // Only '#' counts as a channel prefix. Any other target is taken as a private
                    // message, and a query tab named after the sender is created if missing.
                    if (Parametre.StartsWith("#") || this._channels.ContainsKey(Common.Irc.NickFromUser(Sender)))
                    { }
                    else
                    {
                        (this.Parent as Interface.Principal).CreateChannel(_nom, _identifiant, Common.Irc.NickFromUser(Sender));
                    }

                    string Target = string.Empty;
                    string title = string.Empty; ;
                    if (Parametre.StartsWith("#"))
                    {
                        Target = Parametre;
                        // Channel messages are forwarded to External before they are displayed.
                        External.Instance.FireMessage(_identifiant, Parametre, Sender, ParamPlus);
                        ChannelAccess NickAccess = _channels[Target].GetAccess(Common.Irc.NickFromUser(Sender));
                        if (NickAccess == ChannelAccess.None)
                        {
                            title = "\u0003" + Config.Values.MessageColor.Text + Irc.Timestamp() + " " + Interface.Principal.BeforeNick + Common.Irc.NickFromUser(Sender) + Interface.Principal.AfterNick + " " + ParamPlus;
                        }
                        else
                        {
                            title = "\u0003" + Config.Values.MessageColor.Text + Irc.Timestamp() + " \u0003" + AccessColors[NickAccess] + Interface.Principal.BeforeNick + "\u0003" + Common.Irc.NickFromUser(Sender) + "\u0003" + AccessColors[NickAccess] + Interface.Principal.AfterNick + "\u0003 " + ParamPlus;
                        }
                    }
                    else
                    {
                        // A private message is displayed in the query tab keyed by the sender's
                        // nick.
                        Target = Common.Irc.NickFromUser(Sender);
                        External.Instance.FirePrivmsg(_identifiant, Sender, ParamPlus);
                        title = "\u0003" + Config.Values.MessageColor.Text + Irc.Timestamp() + " " + Interface.Principal.BeforeNick + Common.Irc.NickFromUser(Sender) + Interface.Principal.AfterNick + " " + ParamPlus;
                    }
                    // The second argument passes the configured tab-title text color with the
                    // line.
                    _channels[Target].WriteLine(title, Config.Values.Apparence.TabTitleTextColor);
                    break;
                // :Command := ACTION
                case "ACTION":
                    // Same routing as PRIVMSG: '#' targets are channels, and anything else opens
                    // or reuses the sender's query tab.
                    if (Parametre.StartsWith("#") || this._channels.ContainsKey(Common.Irc.NickFromUser(Sender)))
                    { }
                    else
                    {
                        (this.Parent as Interface.Principal).CreateChannel(_nom, _identifiant, Common.Irc.NickFromUser(Sender));
                    }
                    string Chan4Action = string.Empty;
                    if (Parametre.StartsWith("#"))
                    {
                        Chan4Action = Parametre;
                    }
                    else
                    {
                        Chan4Action = Common.Irc.NickFromUser(Sender);
                    }

                    _channels[Chan4Action].WriteLine("\u0003" + Config.Values.MessageColor.Action + Irc.Timestamp() + " *" + Common.Irc.NickFromUser(Sender) + " " + ParamPlus, Config.Values.Apparence.TabTitleTextColor);
                    // External receives the channel name or the sender's nick as the target.
                    External.Instance.FireAction(_identifiant, Chan4Action, Sender, ParamPlus);
                    break;
                // :Command := NICK
                case "NICK":
                    if (Common.Irc.NickFromUser(Sender) == _connection.Nick)
                    {
                        // Connection.Nick is updated first, so later comparisons with our nick use
                        // the new one. Every tab, including the status tab, announces the change.
                        this._connection.Nick = Parametre;
                        // The loop body only reads and writes to tabs and never adds or removes
                        // keys, so enumerating Keys stays valid.
                        foreach (string Channel in _channels.Keys)
                        {
                            this._channels[Channel].WriteLine("\u0003" + Config.Values.MessageColor.Nick + Irc.Timestamp() + " Vous avez changé de nick en " + Parametre);
                            if (!_channels[Channel].IsStatus && _channels[Channel].Users.ContainsKey(Common.Irc.NickFromUser(Sender)))
                            {
                                // AddUser records the host under the old nick, and the channel's
                                // list is then renamed.
                                this.AddUser(Common.Irc.NickFromUser(Sender), Common.Irc.HostFromUser(Sender));
                                _channels[Channel].ChangeNick(Common.Irc.NickFromUser(Sender), Parametre);
                            }
                        }
                    }
                    else
                    {
                        // Another user's rename is announced only in tabs whose user list contains
                        // the old nick, and it is forwarded to External.
                        foreach (string Channel in _channels.Keys)
                        {
                            if (!_channels[Channel].IsStatus && _channels[Channel].Users.ContainsKey(Common.Irc.NickFromUser(Sender)))
                            {
                                this.AddUser(Common.Irc.NickFromUser(Sender), Common.Irc.HostFromUser(Sender));
                                _channels[Channel].ChangeNick(Common.Irc.NickFromUser(Sender), Parametre);
                                _channels[Channel].WriteLine("\u0003" + Config.Values.MessageColor.Nick + Irc.Timestamp() + " " + Common.Irc.NickFromUser(Sender) + " viens de changer de nick en " + Parametre);
                            }
                        }
                        External.Instance.FireNick(_identifiant, Common.Irc.NickFromUser(Sender), Parametre);
                    }
                    break;
                // :Command := QUIT
                case "QUIT":
                    // Every tab whose Users contains the nick loses it and shows the reason, which
                    // is read from Parametre.
                    foreach (string Channel in _channels.Keys)
                    {
                        if (_channels[Channel].Users.ContainsKey(Common.Irc.NickFromUser(Sender)))
                        {
                            _channels[Channel].RemoveNick(Common.Irc.NickFromUser(Sender));
                            _channels[Channel].WriteLine("\u0003" + Config.Values.MessageColor.Quit + Irc.Timestamp() + " "
                                                        + Common.Irc.NickFromUser(Sender) + " a quitté IRC : " + Parametre);
                        }
                    }
                    // Forwarded once per QUIT, whatever the number of tabs affected.
                    External.Instance.FireQuit(_identifiant, Sender, Parametre);
                    break;
                // :Command := TOPIC
                case "TOPIC":
                    // Assumes the channel tab is open. The new topic is in ParamPlus.
                    this._channels[Parametre].WriteLine("\u0003" + Config.Values.MessageColor.Topic + Irc.Timestamp() + " " + Common.Irc.NickFromUser(Sender)
                                                        + " a changé le topic de " + Parametre + " : " + ParamPlus);
                    break;
                // :Command := MODE
                case "MODE":
                    if (Parametre == this._connection.Nick)
                    {
                        // User modes on our own nick go to the status tab. Substring(1) drops the
                        // first character, such as the colon in ":+i".
                        this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Mode + " " + _connection.Nick + " a pris les modes " + ParamPlus.Substring(1));
                    }
                    else
                    {
                        // Example: "+ov a b" splits into ["+ov","a","b"]. There are two letters
                        // and two arguments, so 'o' applies to "a" and 'v' to "b". With "+ntk key"
                        // (three letters, one argument) or "+o-v a b" (the '-' counts as a
                        // letter), no nick modes are updated.
                        string[] Modes = ParamPlus.Split(" ".ToCharArray()[0]);
                        if (Modes.Length > 1)
                        {
                            if (Modes[0].Length - 1 == Modes.Length - 1)
                            {
                                for (int i = 1; i <= Modes[0].Length - 1; i++)
                                {
                                    // The sign comes only from the first character of the mode
                                    // string.
                                    bool Adding = Modes[0][0] == "+".ToCharArray()[0];
                                    if (Modes[0][i] == "a".ToCharArray()[0]
                                        || Modes[0][i] == "q".ToCharArray()[0]
                                        || Modes[0][i] == "o".ToCharArray()[0]
                                        || Modes[0][i] == "h".ToCharArray()[0]
                                        || Modes[0][i] == "v".ToCharArray()[0])
                                    {
                                        // Only the prefix modes a, q, o, h and v change the nick
                                        // list.
                                        _channels[Parametre].NickMode(Modes[i], Modes[0][i].ToString(), Adding);
                                    }
                                }
                            }
                        }
                        // The mode line is always written to the channel, whether or not nick
                        // modes were applied.
                        this._channels[Parametre].WriteLine("\u0003"
                                                            + Config.Values.MessageColor.Mode
                                                            + Irc.Timestamp() + " "
                                                            + Common.Irc.NickFromUser(Sender)
                                                            + " a mis les modes " + ParamPlus);
                    }
                    break;
                // :Command := KICK
                case "KICK":
                    // Parametre "#chan nick" splits into the channel at [0] and the kicked nick at
                    // [1]. If we are kicked, the tab stays open and its nick list is emptied.
                    if (Parametre.Split(" ".ToCharArray())[1] == this._connection.Nick)
                    {
                        _channels[Parametre.Split(" ".ToCharArray())[0]].WriteLine("\u0003" + Config.Values.MessageColor.Kick + Irc.Timestamp()
                                                                                   + " Vous avez été kické par " + Common.Irc.NickFromUser(Sender)
                                                                                   + (string.IsNullOrEmpty(ParamPlus) ? "" : " (" + ParamPlus + ")"));
                        _channels[Parametre.Split(" ".ToCharArray())[0]].ViderNicklist();
                    }
                    else
                    {
                        // Another user's kick removes them from the list and prints the reason if
                        // one was given.
                        _channels[Parametre.Split(" ".ToCharArray())[0]].RemoveNick(Parametre.Split(" ".ToCharArray())[1]);
                        _channels[Parametre.Split(" ".ToCharArray())[0]].WriteLine("\u0003" + Config.Values.MessageColor.Kick + Irc.Timestamp() + " " + Parametre.Split(" ".ToCharArray())[1] + " a été kické par " + Common.Irc.NickFromUser(Sender) + (string.IsNullOrEmpty(ParamPlus) ? "" : " (" + ParamPlus + ")"));
                    }
                    // Every kick is forwarded to External, including our own.
                    External.Instance.FireKick(_identifiant, Parametre.Split(" ".ToCharArray())[0], Parametre.Split(" ".ToCharArray())[1], Common.Irc.NickFromUser(Sender), ParamPlus);
                    break;
                // :Command := CTCP
                case "CTCP":
                    // cmd is the first word and ctcpmsg the rest after the first space. Example:
                    // "PING 123" gives cmd "PING" and ctcpmsg "123"; "VERSION" leaves ctcpmsg
                    // empty.
                    string cmd = ParamPlus.Split(new char[] { ' ' })[0];
                    string ctcpmsg = string.Empty;
                    if (ParamPlus.Split(new char[] { ' ' }).Length > 1)
                    {
                        ctcpmsg = ParamPlus.Substring(cmd.Length + 1);
                    }
                    // The match is case-insensitive. The tokens follow the DCC form "DCC SEND file
                    // address port size", which sets the indexes 2 to 5 used below.
                    if (ParamPlus.ToLower().StartsWith("dcc send"))
                    {
                        string[] Params = ParamPlus.Split(new char[] { ' ' });
                        bool Accepte = false;
                        try
                        {
                            // DccMode.Accepte accepts without asking, and Demande asks with a
                            // Yes/No box. Any other mode refuses silently.
                            if (Config.Values.General.DccMode == DccMode.Accepte
                                || (Config.Values.General.DccMode == DccMode.Demande && System.Windows.Forms.MessageBox.Show(Common.Irc.NickFromUser(Sender) + " vous DCC SEND " + Params[2] + ". Acceptez vous ?", "DCC SEND", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes))
                            {
                                // Invoke runs DccRecieve on the main window's UI thread.
                                // Int32.Parse and Int64.Parse failures, or missing tokens, land in
                                // the catch below.
                                Interface.Principal.Instance.Invoke(new Interface.Principal.DccRecieveDelegate(Interface.Principal.Instance.DccRecieve), new object[] { Common.Irc.NickFromUser(Sender), Params[2], this, Params[3], Int32.Parse(Params[4]), Int64.Parse(Params[5]) });
                                Accepte = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // On failure the error is shown, Accepte stays false, and nothing is
                            // logged.
                            System.Windows.Forms.MessageBox.Show(ex.Message);
                        }
                        if (Accepte)
                        {
                            // Only an accepted DCC SEND is logged. No External event is raised for
                            // DCC.
                            this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Ctcp + Irc.Timestamp() + " " + Common.Irc.NickFromUser(Sender) + " -> [" + cmd + "] " + ctcpmsg);
                        }
                    }
                    else
                    {
                        // Other CTCP requests always go to the status tab.
                        this._channels["$tatus"].WriteLine("\u0003" + Config.Values.MessageColor.Ctcp + Irc.Timestamp() + " " + Common.Irc.NickFromUser(Sender) + " -> [" + cmd + "] " + ctcpmsg);
                        // If the request was sent to our nick, a copy goes to the active tab under
                        // StatusAndChannelCtcp. Otherwise it is written into the target's tab,
                        // which must be open.
                        if (Parametre == this.Connection.Nick)
                        {
                            if (Config.Values.Messages.StatusAndChannelCtcp)
                            {
                                if (Interface.Principal.Instance.GetActive().Nom != "$tatus")
                                {
                                    Interface.Principal.Instance.GetActive().WriteLine("\u0003" + Config.Values.MessageColor.Ctcp + Irc.Timestamp() + " " + Common.Irc.NickFromUser(Sender) + " -> [" + cmd + "] " + ctcpmsg);
                                }
                            }
                        }
                        else
                        {
                            _channels[Parametre].WriteLine("\u0003" + Config.Values.MessageColor.Ctcp + Irc.Timestamp() + " " + Common.Irc.NickFromUser(Sender) + " -> [" + cmd + "] " + ctcpmsg);
                        }
                        // Forwarded once per non-DCC request, whatever the routing.
                        External.Instance.FireCtcp(_identifiant, Sender, cmd, ctcpmsg);
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Records a nick with no known host.
        /// </summary>
        internal void AddUser(string Nick)
        {
            this.AddUser(Nick, string.Empty);
        }

        /// <summary>
        /// NameValueCollection keys ignore case by default, and Get returns null for a missing key.
        /// An empty host adds the nick only when it is absent, so it never erases a known host. A
        /// non-empty host adds the nick or replaces the stored value through Set.
        /// </summary>
        internal void AddUser(string Nick, string Host)
        {
            if (string.IsNullOrEmpty(Host))
            {
                if (this._userlist.Get(Nick) == null)
                {
                    this._userlist.Add(Nick, string.Empty);
                }
            }
            else
            {
                if (this._userlist.Get(Nick) == null)
                {
                    this._userlist.Add(Nick, Host);
                }
                else
                {
                    this._userlist.Set(Nick, Host);
                }
            }
        }

        #region "Methodes erreurs"

        /// <summary>
        /// Fonction de traitement et d'affichage des erreurs
        /// </summary>
        /// <param name="Message">Message d'erreur</param>
        /// <param name="Module">Module</param>
        /// <param name="Ex">Exception</param>
        private void TraitementErreurs(string Message, string Module, Exception Ex)
        {
            // Falls back to a message box when no status tab exists. On a first Connect that fails
            // validation, the status tab has not been created yet, so the box is used.
            if (!this._channels.ContainsKey("$tatus"))
            {
                // The text reads "[ERREUR] [module] exception type" followed by the message on a
                // new line.
                System.Windows.Forms.MessageBox.Show("[ERREUR] [" + Module + "] " + Ex.GetType().FullName + "\r\n" + Message);
            }
            else
            {
                this._channels["$tatus"].WriteLine("[ERREUR] [" + Module + "] " + Ex.GetType().FullName + "\r\n" + Message);
            }
            // In debug mode the exception message and stack trace are also shown. An exception
            // created in Connect was never thrown, so its StackTrace is null.
            if (Common.Commun.Debug())
            {
                if (!this._channels.ContainsKey("$tatus"))
                {
                    System.Windows.Forms.MessageBox.Show(Ex.Message);
                    System.Windows.Forms.MessageBox.Show(Ex.StackTrace);
                }
                else
                {
                    this._channels["$tatus"].WriteLine(Ex.Message);
                    this._channels["$tatus"].WriteLine(Ex.StackTrace);
                }
            }
        }
        #endregion
    }
}
