/*
 * Main window that owns every open server and routes user actions to the right channel. A static
 * dictionary keyed by host:port:nick holds each Serveur: Connecter fills it, DeconnecterServeur
 * empties it, and the status callbacks and nicklist actions look servers up in it. The server menu
 * and the plug-ins are both read from IrChat.config beside the executable. The menu is read at
 * construction and again after the options dialog, the plug-ins on Load, and InitOptions copies
 * the same file into Config.Values. Context menus find their target channel through ChannelSource,
 * which falls back on the channel tracked by GetActive. Closing the form unloads plug-ins and
 * disconnects each server that has a connection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using IrChat.Common;
using IrChat.Communication;
using IrChat.Config;
using IrChat.UI;
using IrChat.Utilitaires;
using Values = IrChat.Config.Values;

namespace IrChat.Interface
{
    /// <summary>
    /// Fenêtre principale : menus, onglets des serveurs et onglet des transferts DCC.
    /// </summary>
    internal class Principal : Form
    {
        #region Constantes
        public const string BeforeNick = "(";
        public const string AfterNick = ")";
        #endregion

        #region Variables
        /// <summary>
        /// Single window instance, created on the first read of Instance.
        /// </summary>
        private static Principal _instance;
        /// <summary>
        /// Static, so open servers can be reached through Serveurs without holding the form. Keys
        /// take the host:port:nick form built in Connecter.
        /// </summary>
        private static Dictionary<string, Serveur> _serveurs = new Dictionary<string, Serveur>();
        /// <summary>
        /// The executable's path up to and including its last backslash, followed by IrChat.config.
        /// For X\IrChat.exe this gives X\IrChat.config, and every reader of the options uses this
        /// one path.
        /// </summary>
        private static string _configfile = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf("\\") + 1) + "IrChat.config";

        /// <summary>
        /// Holds only the plug-ins whose Load returned; Fermeture unloads exactly these.
        /// </summary>
        private List<IUtilitaire> _plugins = new List<IUtilitaire>();
        /// <summary>
        /// Last channel seen by GetActive. It is kept so GetActive can still answer while a tab
        /// with no channel, such as the DCC list, is selected.
        /// </summary>
        private Channel _dernieractif;
        private DccTransferts _dcc;

        private MenuStrip msPrincipal;
        private ToolStripMenuItem tsmiFichier;
        private ToolStripMenuItem tsmiServeurs;
        private ToolStripMenuItem tsmiUtilitaires;
        private TabControlEx tcServeurs;
        /// <summary>
        /// Internal, so that other classes and the tests can reach these menus. cmChannel is shared
        /// as the tab menu of every server's inner tab control.
        /// </summary>
        internal ContextMenuStrip cmNicklist;
        internal ContextMenuStrip cmChannel;
        #endregion

        #region Constructeurs
        /// <summary>
        /// Builds the menus and the tab strip. Server entries are read now, but plug-ins are loaded
        /// only once the form's Load event fires.
        /// </summary>
        private Principal()
        {
            tsmiFichier = new ToolStripMenuItem("Fichier");
            tsmiFichier.DropDownItems.Add("Options", null, OuvrirOptions);
            tsmiFichier.DropDownItems.Add("Quitter", null, delegate { Close(); });
            tsmiServeurs = new ToolStripMenuItem("Serveurs");
            tsmiUtilitaires = new ToolStripMenuItem("Utilitaires");

            msPrincipal = new MenuStrip();
            msPrincipal.Items.AddRange(new ToolStripItem[] { tsmiFichier, tsmiServeurs, tsmiUtilitaires });

            cmNicklist = new ContextMenuStrip();
            // Item order matters: MenuNicklist fills items 0 to 3 by index, as Kick, Ban, Slaps
            // and Ctcp.
            cmNicklist.Items.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("Kick"), new ToolStripMenuItem("Ban"),
                new ToolStripMenuItem("Slaps"), new ToolStripMenuItem("Ctcp"),
                new ToolStripSeparator(), new ToolStripMenuItem("DCC Send", null, EnvoiDcc) });
            // The submenus are rebuilt on every opening, so edited messages show up without a
            // restart.
            cmNicklist.Opening += MenuNicklist;

            cmChannel = new ContextMenuStrip();
            // Closes whichever channel ChannelSource resolves, which is not necessarily the
            // selected tab.
            cmChannel.Items.Add("Fermer", null, delegate { ChannelSource(cmChannel).Fermeture(); });
            // Un menu d'onglet fermé sans choix n'en laisse pas l'onglet au menu suivant.
            cmChannel.Closed += delegate(object o, ToolStripDropDownClosedEventArgs e)
            {
                // Any other close reason, such as Escape or a click outside the menu, discards the
                // stored tab.
                if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
                    cmChannel.Tag = null;
            };

            _dcc = new DccTransferts();
            tcServeurs = new TabControlEx();
            tcServeurs.Dock = DockStyle.Fill;
            // The DCC tab is added first, so it stays ahead of every server tab.
            tcServeurs.TabPages.Add(_dcc);

            // The fill control is added before the menu strip. Docking lays out the later-added
            // strip first, at the top, and the tab control then fills the remaining space; in the
            // reverse order the tabs would extend under the menu.
            Controls.Add(tcServeurs);
            Controls.Add(msPrincipal);
            MainMenuStrip = msPrincipal;
            ClientSize = new Size(900, 600);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "IrChat";

            ListeServeurs();
            Load += delegate { ChargerPlugins(); };
            FormClosing += Fermeture;
        }
        #endregion

        #region Propriétés
        /// <summary>
        /// Lazy singleton. The first read constructs the window, which includes reading the server
        /// menu from the config file.
        /// </summary>
        public static Principal Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new Principal();
                return _instance;
            }
        }

        /// <summary>
        /// Serveurs ouverts, par identifiant (IP:PORT:NICK).
        /// </summary>
        public static Dictionary<string, Serveur> Serveurs
        {
            get { return _serveurs; }
        }

        /// <summary>
        /// Couleur du nick dans la nicklist selon son préfixe.
        /// </summary>
        public static Dictionary<string, Color> NicksColors
        {
            // A new dictionary is built on every read, so the colors follow the current
            // Values.MessageColor codes. Prefixes run from ~ for owner down to + for voice.
            get
            {
                Dictionary<string, Color> d = new Dictionary<string, Color>();
                d.Add("~", Couleur(Values.MessageColor.Owner));
                d.Add("&", Couleur(Values.MessageColor.Protect));
                d.Add("@", Couleur(Values.MessageColor.Op));
                d.Add("%", Couleur(Values.MessageColor.Halfop));
                d.Add("+", Couleur(Values.MessageColor.Voice));
                return d;
            }
        }
        #endregion

        #region Options
        /// <summary>
        /// Charge IrChat.config dans Config.Values.
        /// </summary>
        public static void InitOptions()
        {
            // Without a config file, every option keeps its current value.
            if (!System.IO.File.Exists(_configfile))
                return;

            XmlDocument xd = new XmlDocument();
            xd.Load(_configfile);
            // Every child element read under General must exist, because its InnerText is used
            // directly. A parse failure in any of them propagates to the caller.
            XmlNode xn = xd.SelectSingleNode("/Root/Options/General");
            if (xn != null)
            {
                Values.General.Language = new CultureInfo(xn["Langue"].InnerText);
                // Enum.Parse expects a DccMode member name: Refuse, Demande or Accepte.
                Values.General.DccMode = (DccMode)Enum.Parse(typeof(DccMode), xn["DccMode"].InnerText);
                Values.General.DccDirectory = xn["DccDossier"].InnerText;
                Values.General.DccPorts = bool.Parse(xn["DccPorts"].InnerText);
                Values.General.DccPortsStart = int.Parse(xn["DccPortsDebut"].InnerText);
                Values.General.DccPortsEnd = int.Parse(xn["DccPortsFin"].InnerText);
            }
            xn = xd.SelectSingleNode("/Root/Options/Messages");
            if (xn != null)
            {
                LireListe(xn["Kick"], Values.Messages.Kick);
                LireListe(xn["Ban"], Values.Messages.Ban);
                LireListe(xn["Greet"], Values.Messages.Greet);
                LireListe(xn["Slaps"], Values.Messages.Slaps);
                LireListe(xn["Ctcp"], Values.Messages.Ctcp);
                Values.Messages.StatusAndChannelWhois = bool.Parse(xn["StatusAndChannelWhois"].InnerText);
                Values.Messages.StatusAndChannelNotice = bool.Parse(xn["StatusAndChannelNotice"].InnerText);
                Values.Messages.StatusAndChannelCtcp = bool.Parse(xn["StatusAndChannelCtcp"].InnerText);
            }
            // Each public static property of Values.MessageColor is set to the raw text of the
            // element with the same name under Couleurs. A property with no matching element keeps
            // its value.
            foreach (PropertyInfo pi in typeof(Values.MessageColor).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                xn = xd.SelectSingleNode("/Root/Options/Couleurs/" + pi.Name);
                if (xn != null)
                    pi.SetValue(null, xn.InnerText, null);
            }
            // Same pattern for Apparence, except the text is a color name converted with
            // Color.FromName.
            foreach (PropertyInfo pi in typeof(Values.Apparence).GetProperties(BindingFlags.Public | BindingFlags.Static))
            {
                xn = xd.SelectSingleNode("/Root/Options/Apparence/" + pi.Name);
                if (xn != null)
                    pi.SetValue(null, Color.FromName(xn.InnerText), null);
            }
        }

        /// <summary>
        /// Clearing first means a missing list element leaves the dictionary empty rather than
        /// holding old entries. If a Cle appears twice, the last Valeur read is kept.
        /// </summary>
        private static void LireListe(XmlNode Liste, Dictionary<string, string> Valeurs)
        {
            Valeurs.Clear();
            if (Liste == null)
                return;
            foreach (XmlNode xn in Liste.SelectNodes("Entry"))
                Valeurs[xn["Cle"].InnerText] = xn["Valeur"].InnerText;
        }

        private void OuvrirOptions(object sender, EventArgs e)
        {
            // The options dialog is modal and is disposed once closed.
            using (Options o = new Options())
            {
                o.ShowDialog(this);
            }
            // The server menu is rebuilt afterwards, so it matches the config file as the dialog
            // left it.
            ListeServeurs();
        }

        /// <summary>
        /// Couleur System.Drawing d'un code couleur IRC.
        /// </summary>
        internal static Color Couleur(string Code)
        {
            // The numeric code is cast to WriteColors, and that member's name is looked up as a
            // known color: "4" gives Red, which gives Color.Red. A code that is not a number makes
            // int.Parse throw.
            return Color.FromName(((WriteColors)int.Parse(Code)).ToString());
        }
        #endregion

        #region Serveurs
        /// <summary>
        /// Remplit le menu Serveurs avec les serveurs enregistrés dans IrChat.config.
        /// </summary>
        private void ListeServeurs()
        {
            // Cleared first, so repeated calls do not duplicate entries.
            tsmiServeurs.DropDownItems.Clear();
            if (!System.IO.File.Exists(_configfile))
                return;

            XmlDocument xd = new XmlDocument();
            xd.Load(_configfile);
            foreach (XmlNode xn in xd.SelectNodes("/Root/Options/Serveurs/Serveur"))
            {
                // These locals are declared inside the loop, so each menu handler captures its own
                // address and Id. The Id element is passed to Connecter as the nick.
                string adresse = xn["Adresse"].InnerText, id = xn["Id"].InnerText;
                tsmiServeurs.DropDownItems.Add(xn["Nom"].InnerText + " (" + adresse + ")", null,
                    delegate { Connecter(adresse, id); });
            }
        }

        /// <summary>
        /// Ouvre l'onglet d'un serveur et s'y connecte.
        /// </summary>
        /// <param name="Adresse">hote:port, un "+" devant le port pour SSL</param>
        /// <param name="Nick">Pseudonyme</param>
        internal void Connecter(string Adresse, string Nick)
        {
            // Defaults used when the address has no colon: port 6667 over plain TCP.
            string hote = Adresse;
            int port = 6667;
            bool ssl = false;
            if (Adresse.LastIndexOf(':') >= 0)
            {
                // The last colon separates host from port. "host:+6697" gives host "host", SSL on
                // and port 6697. A port text that does not parse leaves port at 0.
                hote = Adresse.Substring(0, Adresse.LastIndexOf(':'));
                string p = Adresse.Substring(Adresse.LastIndexOf(':') + 1);
                ssl = p.StartsWith("+");
                int.TryParse(p.TrimStart('+'), out port);
            }

            string id = hote + ":" + port + ":" + Nick;
            if (_serveurs.ContainsKey(id))
            {
                // An existing server tab is brought forward instead of being duplicated.
                tcServeurs.SelectedTab = _serveurs[id].TabPage;
                // Après un /quit, l'onglet est resté : on s'y reconnecte.
                if (_serveurs[id].Connection == null || !_serveurs[id].Connection.Connected)
                    _serveurs[id].Connect();
                return;
            }

            // The session user name is passed twice, the platform is reported as UNIX or WIN32,
            // and the text encoding is UTF-8.
            Serveur s = new Serveur(id, hote, port, Nick, Environment.UserName, Environment.UserName,
                Environment.OSVersion.Platform == PlatformID.Unix ? "UNIX" : "WIN32", ssl, Encoding.UTF8);

            // Each server gets its own inner tab control for its channels, and all of them share
            // the cmChannel tab menu.
            TabControlEx tc = new TabControlEx();
            tc.Dock = DockStyle.Fill;
            tc.TabContextMenuStrip = cmChannel;
            TabPage tp = new TabPage(hote);
            // The page name is the server-tab prefix followed by the key.
            tp.Name = Commun.SRV_TAB_PREFIX + id;
            tp.Controls.Add(tc);
            tcServeurs.TabPages.Add(tp);
            tcServeurs.SelectedTab = tp;

            s.TabPage = tp;
            s.TabControl = tc;
            // Registered before Connect, because the connect and disconnect callbacks index
            // Serveurs by the connection's ServerID.
            _serveurs.Add(id, s);
            Controls.Add(s);
            s.Connect();
        }

        /// <summary>
        /// Disconnects the server. With Fermer set, it also removes and disposes the tab, the
        /// dictionary entry and the control; otherwise the tab stays so Connecter can reconnect
        /// into it. An unknown id throws KeyNotFoundException.
        /// </summary>
        public void DeconnecterServeur(string ServeurId, bool Fermer)
        {
            Serveur s = _serveurs[ServeurId];
            if (s.Connection != null)
                s.Connection.Disconnect();

            if (Fermer)
            {
                tcServeurs.TabPages.Remove(s.TabPage);
                s.TabPage.Dispose();
                _serveurs.Remove(ServeurId);
                Controls.Remove(s);
                s.Dispose();
            }
        }

        public void ConnectionServeurCallback(object sender, string Message)
        {
            Serveurs[(sender as Connection).ServerID].Channels[Commun.CHANNEL_STATUS_NAME].WriteLine(
                "\u0003" + Values.MessageColor.Connection + Irc.Timestamp() + " Connecté à " + Message);
        }

        public void DeconnectionServeurCallback(object sender, string Message)
        {
            // Same format as the connect line.
            Serveurs[(sender as Connection).ServerID].Channels[Commun.CHANNEL_STATUS_NAME].WriteLine(
                "\u0003" + Values.MessageColor.Connection + Irc.Timestamp() + " Déconnecté de " + Message);
        }
        #endregion

        #region Channels
        private delegate void CreateChannelDelegate(string ServerName, string ServeurId, string ChannelName);

        public void CreateChannel(string ServerName, string ServeurId, string ChannelName)
        {
            // Calls from other threads are marshalled with a blocking Invoke, so the channel
            // exists once the call returns.
            if (InvokeRequired)
            {
                Invoke(new CreateChannelDelegate(CreateChannel), new object[] { ServerName, ServeurId, ChannelName });
                return;
            }

            Serveur s = _serveurs[ServeurId];
            // A channel that is already open is selected instead of being added twice.
            if (s.Channels.ContainsKey(ChannelName))
                s.TabControl.SelectedTab = s.Channels[ChannelName];
            else
                s.AddChannel(new Channel(ChannelName, ServerName, ServeurId));
        }

        /// <summary>
        /// Channel affiché dans l'onglet actif (le dernier affiché si l'onglet actif n'en est pas un).
        /// </summary>
        public Channel GetActive()
        {
            // Looks on the selected top-level tab for an inner TabControl whose selected page is a
            // Channel. The DCC tab has none, so the previous channel is returned. Returns null
            // until some channel has been seen.
            if (tcServeurs.SelectedTab != null)
                foreach (Control c in tcServeurs.SelectedTab.Controls)
                    if (c is TabControl && (c as TabControl).SelectedTab is Channel)
                        _dernieractif = (c as TabControl).SelectedTab as Channel;
            return _dernieractif;
        }

        public void ActiveWriteLine(string Message)
        {
            Channel actif = GetActive();
            // Nothing is written while no channel has been active yet.
            if (actif != null)
                actif.WriteLine(Message);
        }

        /// <summary>
        /// Channel sur lequel un menu contextuel a été ouvert.
        /// </summary>
        private Channel ChannelSource(ContextMenuStrip Menu)
        {
            // A control stored in Tag takes precedence over SourceControl and is cleared, so it
            // serves a single action. The search then climbs the parents to the enclosing Channel
            // and falls back on the active channel when none is found.
            Control c = Menu.Tag as Control;
            Menu.Tag = null;
            if (c == null)
                c = Menu.SourceControl;
            while (c != null && !(c is Channel))
                c = c.Parent;
            return c == null ? GetActive() : (Channel)c;
        }
        #endregion

        #region Nicklist
        private void MenuNicklist(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RemplirMenu((ToolStripMenuItem)cmNicklist.Items[0], Values.Messages.Kick, "Kick");
            RemplirMenu((ToolStripMenuItem)cmNicklist.Items[1], Values.Messages.Ban, "Ban");
            RemplirMenu((ToolStripMenuItem)cmNicklist.Items[2], Values.Messages.Slaps, "Slaps");
            RemplirMenu((ToolStripMenuItem)cmNicklist.Items[3], Values.Messages.Ctcp, "Ctcp");
        }

        private void RemplirMenu(ToolStripMenuItem Menu, Dictionary<string, string> Messages, string Type)
        {
            // Cleared and refilled each time, with one entry per configured message, labelled by
            // its key.
            Menu.DropDownItems.Clear();
            foreach (KeyValuePair<string, string> kv in Messages)
            {
                // A per-iteration copy, so each handler sends its own message rather than the last
                // one enumerated.
                string valeur = kv.Value;
                Menu.DropDownItems.Add(kv.Key, null, delegate { ActionNicklist(Type, valeur); });
            }
        }

        /// <summary>
        /// Applique un message de kick, ban, slaps ou ctcp aux nicks sélectionnés.
        /// </summary>
        internal void ActionNicklist(string Type, string Valeur)
        {
            // Resolved once, so every selected nick gets the same channel and server.
            Channel ch = ChannelSource(cmNicklist);
            Serveur s = _serveurs[ch.ServeurId];
            foreach (string nick in ch.SelectedNicks)
            {
                switch (Type)
                {
                    case "Ban":
                        // Ban uses the host when one is known: a host of "a@b" gives the mask
                        // "*!*@b". With no host, the mask is "nick!*@*". A Ban is always followed
                        // by a Kick with the same message.
                        string host = s.Userlist[nick];
                        // A host containing no @ is used whole, because IndexOf returns -1 and the
                        // substring starts at 0.
                        if (string.IsNullOrEmpty(host))
                            s.Commandes.Ban(ch.Nom, nick + "!*@*");
                        else
                            s.Commandes.Ban(ch.Nom, "*!*@" + host.Substring(host.IndexOf('@') + 1));
                        s.Commandes.Kick(ch.Nom, nick, Valeur);
                        break;
                    case "Kick":
                        s.Commandes.Kick(ch.Nom, nick, Valeur);
                        break;
                    case "Slaps":
                        // Replaces $nick in the message with each target, then sends the result as
                        // an action.
                        ch.EnvoiEtAfficher("/me " + Valeur.Replace("$nick", nick));
                        break;
                    case "Ctcp":
                        s.Commandes.Ctcp(nick, Valeur);
                        break;
                }
            }
        }

        private void EnvoiDcc(object sender, EventArgs e)
        {
            Channel ch = ChannelSource(cmNicklist);
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                // The file dialog is skipped when no nick is selected. Otherwise one send transfer
                // is queued per selected nick, all for the same file.
                if (ch.SelectedNicks.Count == 0 || ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                foreach (string nick in ch.SelectedNicks)
                    _dcc.Ajouter(new DCC.DccSend(nick, ofd.FileName, _serveurs[ch.ServeurId]));
            }
        }
        #endregion

        #region DCC
        public delegate void DccRecieveDelegate(string Nick, string Fichier, Serveur Serveur, string IP, int Port, long Taille);

        /// <summary>
        /// Adds an incoming transfer to the DCC tab. DccRecieveDelegate has the same signature, so
        /// callers can hand this method to Invoke.
        /// </summary>
        public void DccRecieve(string Nick, string Fichier, Serveur Serveur, string IP, int Port, long Taille)
        {
            _dcc.Ajouter(new DCC.DccRecieve(Nick, Fichier, Serveur, IP, Port, Taille));
        }
        #endregion

        #region Plug-ins
        /// <summary>
        /// Crée et charge les plug-ins enregistrés dans IrChat.config.
        /// </summary>
        private void ChargerPlugins()
        {
            if (!System.IO.File.Exists(_configfile))
                return;

            XmlDocument xd = new XmlDocument();
            xd.Load(_configfile);
            // Each Entry names an assembly File and a Class to instantiate, and the instance must
            // derive from IUtilitaire.
            foreach (XmlNode xn in xd.SelectNodes("/Root/Options/Plugins/Entry"))
            {
                try
                {
                    // Any failure is shown in a message box naming the entry, and loading moves on
                    // to the next entry. This includes a missing file or a class that does not
                    // exist, where CreateInstance returns null and the next line throws.
                    IUtilitaire util = (IUtilitaire)Assembly.LoadFile(xn["File"].InnerText).CreateInstance(xn["Class"].InnerText);
                    if (util.BaseTsmi != null)
                        tsmiUtilitaires.DropDownItems.Add(util.BaseTsmi);
                    // The menu item is already in place before Load runs. Only plug-ins whose Load
                    // returns are added to _plugins and later unloaded.
                    util.Load(External.Instance);
                    _plugins.Add(util);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(xn["Nom"].InnerText + " : " + ex.Message);
                }
            }
        }

        private void Fermeture(object sender, FormClosingEventArgs e)
        {
            // Plug-ins are unloaded before the servers disconnect.
            foreach (IUtilitaire util in _plugins)
                util.Unload();
            // Iterates over a copy of the keys, so a change to Serveurs during Disconnect cannot
            // break the enumeration. Servers without a connection are skipped.
            foreach (string id in new List<string>(_serveurs.Keys))
                if (_serveurs[id].Connection != null)
                    _serveurs[id].Connection.Disconnect();
        }
        #endregion
    }
}
