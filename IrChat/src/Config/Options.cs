/*
 * Options dialog that shows the client's settings and writes them to IrChat.config next to the
 * executable. Chargement copies the static settings classes (General, Messages, MessageColor,
 * Apparence) and the XML server and plugin lists into the controls. SauvegarderOptions copies the
 * controls back into those static classes, rebuilds the matching XML sections from them and tells
 * every open channel to reload its colors. The five message lists are kept as detached TreeNode
 * roots in _listes, and only the one picked by the radio buttons is attached to the tree. Plugin
 * add and delete edit the config file on disk at once, apart from the Save button.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Resources;

using System.Drawing;
using System.Globalization;
using IrChat.Common;
using IrChat.Config.Values;
using IrChat.Utilitaires;

namespace IrChat.Config
{
    internal partial class Options : Form
    {
        #region Variables
        /// <summary>
        /// Keeps everything up to and including the last backslash of the executable path, so
        /// "C:\App\IrChat.exe" gives "C:\App\IrChat.config".
        /// </summary>
        private string _configfile = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf("\\") + 1) + "IrChat.config";
        private ResourceManager _rm = new ResourceManager("IrChat.strings", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Les cinq listes de messages : Kick, Ban, Greet, Slaps, Ctcp.
        /// </summary>
        private TreeNode[] _listes;
        /// <summary>
        /// Propriétés de MessageColor et d'Apparence réglées par les listes de couleurs.
        /// </summary>
        private static readonly string[] _messagecolors = { "Text", "Action", "Ctcp", "Join", "Kick", "Mode", "Nick", "Notice", "Invite", "Part", "Quit", "Topic", "Connection" };
        /// <summary>
        /// Entry i names the static property set by combo box i of CouleursApparence, so the order
        /// of this array and that method must stay aligned; the same holds for _messagecolors and
        /// CouleursMessages.
        /// </summary>
        private static readonly string[] _apparences = { "ChannelBackColor", "ChannelForeColor", "NicklistBackColor", "NicklistForeColor", "TextboxBackColor", "TextboxForeColor" };
        #endregion

        public Options()
        {
            InitializeComponent();
        }

        #region Chargement et sauvegarde
        /// <summary>
        /// Built on each call in the same order as _messagecolors, so index i of both refers to the
        /// same setting.
        /// </summary>
        private ComboBox[] CouleursMessages()
        {
            return new ComboBox[] { cbCtext, cbCaction, cbCctcp, cbCjoin, cbCkick, cbCmode, cbCnick, cbCnotice, cbCinvite, cbCpart, cbCquit, cbCtopic, cbCconn };
        }

        private ComboBox[] CouleursApparence()
        {
            return new ComboBox[] { cbCchanback, cbCchanfore, cbCnickback, cbCnickfore, cbCcdeback, cbCcdefore };
        }

        /// <summary>
        /// When no config file exists yet, starts from a skeleton with /Root/Options/Plugins, so
        /// Section and AjoutPlugin always find the nodes they select.
        /// </summary>
        private XmlDocument ChargerConfig()
        {
            XmlDocument xd = new XmlDocument();
            if (System.IO.File.Exists(_configfile))
                xd.Load(_configfile);
            else
                xd.LoadXml("<Root><Options><Plugins /></Options></Root>");
            return xd;
        }

        /// <summary>
        /// Form load handler; it must run before MessageTypeChange can do anything, because it is
        /// what fills _listes.
        /// </summary>
        private void Chargement(System.Object sender, System.EventArgs e)
        {
            cbLangue.DisplayMember = "Nom";
            cbLangue.Items.Add(new Culture("Français", "fr-FR"));
            cbLangue.Items.Add(new Culture("English", "en-US"));
            // If no entry matches the current culture, nothing is selected and saving leaves
            // General.Language unchanged.
            foreach (Culture c in cbLangue.Items)
                if (c.Code == General.Language.Name)
                    cbLangue.SelectedItem = c;

            rbDcc1.Checked = General.DccMode == DccMode.Refuse;
            rbDcc2.Checked = General.DccMode == DccMode.Demande;
            rbDcc3.Checked = General.DccMode == DccMode.Accepte;
            fsd.SelectedPath = General.DccDirectory;
            cbPorts.Checked = General.DccPorts;
            // Called by hand so the port boxes start enabled or disabled to match the check box.
            ChangementChoixPorts(null, null);
            tbPorts1.Text = General.DccPortsStart.ToString();
            tbPorts2.Text = General.DccPortsEnd.ToString();

            XmlDocument xd = ChargerConfig();
            foreach (XmlNode xn in xd.SelectNodes("/Root/Options/Serveurs/Serveur"))
                lvServeurs.Items.Add(new ListViewItem(new string[] { xn["Nom"].InnerText, xn["Adresse"].InnerText, xn["Id"].InnerText }));
            foreach (XmlNode xn in xd.SelectNodes("/Root/Options/Plugins/Entry"))
                lvPlugin.Items.Add(new ListViewItem(new string[] { xn["Nom"].InnerText, xn["File"].InnerText }));

            // Takes the root nodes the designer put in the tree, in order Kick, Ban, Greet, Slaps,
            // Ctcp, which the index-based calls below rely on.
            _listes = new TreeNode[TV.Nodes.Count];
            TV.Nodes.CopyTo(_listes, 0);
            RemplirListe(_listes[0], Messages.Kick);
            RemplirListe(_listes[1], Messages.Ban);
            RemplirListe(_listes[2], Messages.Greet);
            RemplirListe(_listes[3], Messages.Slaps);
            RemplirListe(_listes[4], Messages.Ctcp);
            // MessageTypeChange is also called directly because checking a button that is already
            // checked raises no change event.
            rbKick.Checked = true;
            MessageTypeChange(null, null);
            rbWhois2.Checked = Messages.StatusAndChannelWhois;
            rbWhois1.Checked = !Messages.StatusAndChannelWhois;
            rbNotice2.Checked = Messages.StatusAndChannelNotice;
            rbNotice1.Checked = !Messages.StatusAndChannelNotice;
            rbCtcp2.Checked = Messages.StatusAndChannelCtcp;
            rbCtcp1.Checked = !Messages.StatusAndChannelCtcp;

            ComboBox[] messages = CouleursMessages(), apparences = CouleursApparence();
            for (int i = 0; i < _messagecolors.Length; i++)
                messages[i].SelectedIndex = int.Parse((string)typeof(MessageColor).GetProperty(_messagecolors[i]).GetValue(null, null));
            for (int i = 0; i < _apparences.Length; i++)
            {
                // Every appearance combo gets its own full list of the non-system named colors.
                foreach (string nom in Enum.GetNames(typeof(KnownColor)))
                    if (!Color.FromName(nom).IsSystemColor)
                        apparences[i].Items.Add(nom);
                // If the stored color's name is not among the items, the combo is left with no
                // selection and saving keeps the old value.
                apparences[i].SelectedItem = ((Color)typeof(Apparence).GetProperty(_apparences[i]).GetValue(null, null)).Name;
            }
        }

        /// <summary>
        /// Order matters: the controls are copied into the static settings first, because the XML
        /// below is written from those statics and not from the controls.
        /// </summary>
        private void SauvegarderOptions(System.Object sender, System.EventArgs e)
        {
            if (cbLangue.SelectedItem != null)
                General.Language = new CultureInfo(((Culture)cbLangue.SelectedItem).Code);
            // The third button wins if more than one is checked; with none checked the mode falls
            // back to Refuse.
            General.DccMode = rbDcc3.Checked ? DccMode.Accepte : (rbDcc2.Checked ? DccMode.Demande : DccMode.Refuse);
            General.DccDirectory = fsd.SelectedPath;
            General.DccPorts = cbPorts.Checked;
            int port;
            // Text that does not parse as an integer keeps the previous port value.
            if (int.TryParse(tbPorts1.Text, out port))
                General.DccPortsStart = port;
            if (int.TryParse(tbPorts2.Text, out port))
                General.DccPortsEnd = port;

            LireListe(_listes[0], Messages.Kick, false);
            LireListe(_listes[1], Messages.Ban, false);
            // Only Greet keys are lowercased when read back.
            LireListe(_listes[2], Messages.Greet, true);
            LireListe(_listes[3], Messages.Slaps, false);
            LireListe(_listes[4], Messages.Ctcp, false);
            Messages.StatusAndChannelWhois = rbWhois2.Checked;
            Messages.StatusAndChannelNotice = rbNotice2.Checked;
            Messages.StatusAndChannelCtcp = rbCtcp2.Checked;

            ComboBox[] messages = CouleursMessages(), apparences = CouleursApparence();
            // A combo with no selection (index -1) leaves its color unchanged.
            for (int i = 0; i < _messagecolors.Length; i++)
                if (messages[i].SelectedIndex >= 0)
                    typeof(MessageColor).GetProperty(_messagecolors[i]).SetValue(null, messages[i].SelectedIndex.ToString(), null);
            for (int i = 0; i < _apparences.Length; i++)
                if (apparences[i].SelectedItem != null)
                    typeof(Apparence).GetProperty(_apparences[i]).SetValue(null, Color.FromName((string)apparences[i].SelectedItem), null);

            // Reloads the file so sections not rebuilt here, such as Plugins written by
            // AjoutPlugin, are kept as they are on disk.
            XmlDocument xd = ChargerConfig();
            XmlNode xn = Section(xd, "General");
            Ajout(xn, "Langue", General.Language.Name);
            Ajout(xn, "DccMode", General.DccMode.ToString());
            Ajout(xn, "DccDossier", General.DccDirectory);
            Ajout(xn, "DccPorts", General.DccPorts.ToString());
            Ajout(xn, "DccPortsDebut", General.DccPortsStart.ToString());
            Ajout(xn, "DccPortsFin", General.DccPortsEnd.ToString());

            xn = Section(xd, "Serveurs");
            foreach (ListViewItem lvi in lvServeurs.Items)
            {
                XmlNode serveur = Ajout(xn, "Serveur", null);
                Ajout(serveur, "Nom", lvi.SubItems[0].Text);
                Ajout(serveur, "Adresse", lvi.SubItems[1].Text);
                Ajout(serveur, "Id", lvi.SubItems[2].Text);
            }

            xn = Section(xd, "Messages");
            EcrireListe(Ajout(xn, "Kick", null), Messages.Kick);
            EcrireListe(Ajout(xn, "Ban", null), Messages.Ban);
            EcrireListe(Ajout(xn, "Greet", null), Messages.Greet);
            EcrireListe(Ajout(xn, "Slaps", null), Messages.Slaps);
            EcrireListe(Ajout(xn, "Ctcp", null), Messages.Ctcp);
            Ajout(xn, "StatusAndChannelWhois", Messages.StatusAndChannelWhois.ToString());
            Ajout(xn, "StatusAndChannelNotice", Messages.StatusAndChannelNotice.ToString());
            Ajout(xn, "StatusAndChannelCtcp", Messages.StatusAndChannelCtcp.ToString());

            xn = Section(xd, "Couleurs");
            // Writes every public static property of MessageColor, not only the ones listed in
            // _messagecolors.
            foreach (PropertyInfo pi in typeof(MessageColor).GetProperties(BindingFlags.Public | BindingFlags.Static))
                Ajout(xn, pi.Name, (string)pi.GetValue(null, null));
            xn = Section(xd, "Apparence");
            foreach (PropertyInfo pi in typeof(Apparence).GetProperties(BindingFlags.Public | BindingFlags.Static))
                Ajout(xn, pi.Name, ((Color)pi.GetValue(null, null)).Name);

            xd.Save(_configfile);

            // Pushes the new colors to each channel of each connected server without a restart.
            foreach (IrChat.Communication.Serveur s in Interface.Principal.Serveurs.Values)
                foreach (Interface.Channel c in s.Channels.Values)
                    c.ReloadColors();

            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void Annulation(System.Object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Remplace la section donnée de /Root/Options par une section vide.
        /// </summary>
        private static XmlNode Section(XmlDocument Document, string Nom)
        {
            XmlNode options = Document.SelectSingleNode("/Root/Options");
            XmlNode ancienne = options.SelectSingleNode(Nom);
            if (ancienne != null)
                options.RemoveChild(ancienne);
            return options.AppendChild(Document.CreateElement(Nom));
        }

        /// <summary>
        /// Appends a child element and returns it so callers can nest further children under it.
        /// </summary>
        private static XmlNode Ajout(XmlNode Parent, string Nom, string Valeur)
        {
            XmlNode xn = Parent.AppendChild(Parent.OwnerDocument.CreateElement(Nom));
            // A null or empty value leaves the element empty, which is how container elements such
            // as Serveur are built.
            if (!string.IsNullOrEmpty(Valeur))
                xn.InnerText = Valeur;
            return xn;
        }
        #endregion

        #region Général
        /// <summary>
        /// The chosen folder stays in fsd.SelectedPath and is only copied to General.DccDirectory
        /// when the options are saved.
        /// </summary>
        private void DefineDccDir(System.Object sender, System.EventArgs e)
        {
            fsd.ShowDialog(this);
        }
        #endregion

        #region Serveurs
        private void AjouterServeur(System.Object sender, System.EventArgs e)
        {
            // The new row is only added if all three prompts were answered.
            string[] valeurs = SaisieServeur(new string[] { string.Empty, string.Empty, string.Empty });
            if (valeurs != null)
                lvServeurs.Items.Add(new ListViewItem(valeurs));
        }

        private void EditerServeur(System.Object sender, System.EventArgs e)
        {
            if (lvServeurs.SelectedItems.Count == 0)
                return;

            ListViewItem lvi = lvServeurs.SelectedItems[0];
            // Only the first selected row is edited; a cancelled prompt leaves the row untouched.
            string[] valeurs = SaisieServeur(new string[] { lvi.SubItems[0].Text, lvi.SubItems[1].Text, lvi.SubItems[2].Text });
            if (valeurs != null)
                for (int i = 0; i < valeurs.Length; i++)
                    lvi.SubItems[i].Text = valeurs[i];
        }

        private void SupprimerServeur(System.Object sender, System.EventArgs e)
        {
            if (lvServeurs.SelectedItems.Count > 0)
                lvServeurs.SelectedItems[0].Remove();
        }

        /// <summary>
        /// Demande le nom, l'adresse (hote:port, "+" devant le port pour SSL) et le pseudonyme.
        /// </summary>
        private string[] SaisieServeur(string[] Valeurs)
        {
            string[] questions = { "Nom du serveur :", "Adresse (hote:port, hote:+port pour SSL) :", "Pseudonyme :" };
            for (int i = 0; i < questions.Length; i++)
            {
                Valeurs[i] = InputBox.Show(questions[i], Valeurs[i]);
                if (Valeurs[i] == null)
                    return null;
            }
            return Valeurs;
        }
        #endregion

        #region Messages
        /// <summary>
        /// Until Chargement has filled _listes there is nothing to show. Afterwards, the tree is
        /// emptied and only the checked list is reattached, so the other lists stay alive, with any
        /// edits, as detached nodes in _listes.
        /// </summary>
        private void MessageTypeChange(System.Object sender, System.EventArgs e)
        {
            if (_listes == null)
                return;

            RadioButton[] types = { rbKick, rbBan, rbGreet, rbSlaps, rbCtcp };
            TV.Nodes.Clear();
            for (int i = 0; i < types.Length; i++)
                if (types[i].Checked)
                {
                    TV.Nodes.Add(_listes[i]);
                    _listes[i].Expand();
                }
        }

        /// <summary>
        /// Une entrée s'écrit "clef=message" ; les titres des listes ne se modifient pas.
        /// </summary>
        private void AfterMessageEdit(System.Object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the text was not changed. IndexOf('=') < 1 rejects both a missing
            // '=' (-1) and an empty key (0): "bob=hi" is accepted, "=hi" and "hi" are cancelled.
            if (e.Node.Parent == null || (e.Label != null && e.Label.IndexOf('=') < 1))
                e.CancelEdit = true;
        }

        private void AddNode(System.Object sender, System.EventArgs e)
        {
            // TV.Nodes[0] is the list currently shown, because MessageTypeChange leaves at most
            // one root.
            if (TV.Nodes.Count == 0)
                return;

            // Adds a placeholder that already holds an '=', then opens it for editing.
            TreeNode tn = TV.Nodes[0].Nodes.Add("nick=message");
            TV.Nodes[0].Expand();
            TV.SelectedNode = tn;
            tn.BeginEdit();
        }

        private void RemoveNode(System.Object sender, System.EventArgs e)
        {
            // Root nodes have no parent, so the list titles cannot be removed.
            if (TV.SelectedNode != null && TV.SelectedNode.Parent != null)
                TV.SelectedNode.Remove();
        }

        /// <summary>
        /// Clears the node first so calling it again does not duplicate entries.
        /// </summary>
        private static void RemplirListe(TreeNode Liste, Dictionary<string, string> Valeurs)
        {
            Liste.Nodes.Clear();
            foreach (KeyValuePair<string, string> kv in Valeurs)
                Liste.Nodes.Add(kv.Key + "=" + kv.Value);
        }

        /// <summary>
        /// Clears the dictionary and refills it from the nodes, splitting each on its first '=':
        /// "a=b=c" gives key "a" and value "b=c". If two nodes share a key, the later one wins.
        /// </summary>
        private static void LireListe(TreeNode Liste, Dictionary<string, string> Valeurs, bool Minuscules)
        {
            Valeurs.Clear();
            foreach (TreeNode tn in Liste.Nodes)
            {
                string clef = tn.Text.Substring(0, tn.Text.IndexOf('='));
                Valeurs[Minuscules ? clef.ToLower() : clef] = tn.Text.Substring(tn.Text.IndexOf('=') + 1);
            }
        }

        /// <summary>
        /// Each pair becomes an Entry element holding a Cle and a Valeur child.
        /// </summary>
        private static void EcrireListe(XmlNode Liste, Dictionary<string, string> Valeurs)
        {
            foreach (KeyValuePair<string, string> kv in Valeurs)
            {
                XmlNode xn = Ajout(Liste, "Entry", null);
                Ajout(xn, "Cle", kv.Key);
                Ajout(xn, "Valeur", kv.Value);
            }
        }
        #endregion

        private void AjoutPlugin(System.Object sender, System.EventArgs e)
        {
            // Nothing happens if the file dialog is not confirmed.
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            Assembly assembly = null;
            try
            {
                assembly = Assembly.LoadFile(ofd.FileName);

                XmlDocument xmldoc = new XmlDocument();
                // Works on a fresh copy of the file on disk, so the plugin entry is saved right
                // away, even if the options dialog is later cancelled.
                xmldoc.Load(_configfile);

                foreach (Type t in assembly.GetTypes())
                {
                    if (t.IsSubclassOf(typeof(IUtilitaire)))
                    {
                        IUtilitaire util = (IUtilitaire)Activator.CreateInstance(t);
                        Boolean exists = false;
                        foreach (XmlNode xn in xmldoc.SelectNodes("/Root/Options/Plugins/Entry"))
                        {
                            // An entry counts as already present if it has the same file and
                            // class, or just the same display name.
                            if (xn.SelectSingleNode("File").InnerText == ofd.FileName
                                && xn.SelectSingleNode("Class").InnerText == t.FullName)
                            {
                                exists = true;
                            }
                            if (xn.SelectSingleNode("Nom").InnerText == util.Nom)
                            {
                                exists = true;
                            }
                        }
                        if (!exists)
                        {
                            XmlNode xn;
                            // Each new entry stores the file path, the full type name and the
                            // display name that DeletePlugin later matches on.
                            xn = xmldoc.SelectSingleNode("/Root/Options/Plugins").AppendChild(xmldoc.CreateNode("element", "Entry", String.Empty));
                            xn.AppendChild(xmldoc.CreateNode("element", "File", String.Empty)).InnerText = ofd.FileName;
                            xn.AppendChild(xmldoc.CreateNode("element", "Class", String.Empty)).InnerText = t.FullName;
                            xn.AppendChild(xmldoc.CreateNode("element", "Nom", String.Empty)).InnerText = util.Nom;

                            ListViewItem lvi = new ListViewItem(util.Nom);
                            lvi.SubItems.Add(ofd.FileName);
                            lvPlugin.Items.Add(lvi);
                        }
                    }
                }

                xmldoc.Save(_configfile);
            }
            catch (BadImageFormatException)
            {
                MessageBox.Show(_rm.GetString("Options.assemblyfailtoload"));
            }
        }

        /// <summary>
        /// Removes from the config file every Plugins entry whose Nom equals the name of the first
        /// selected row, then that row itself.
        /// </summary>
        private void DeletePlugin(System.Object sender, System.EventArgs e)
        {
            if (lvPlugin.SelectedItems.Count == 0)
            {
                return;
            }

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(_configfile);
            XmlNode root = xmldoc.SelectSingleNode("/Root/Options/Plugins");
            foreach (XmlNode xn in root.ChildNodes)
            {
                if (xn.SelectSingleNode("Nom").InnerText == lvPlugin.SelectedItems[0].SubItems[0].Text)
                {
                    root.RemoveChild(xn);
                }
            }
            lvPlugin.SelectedItems[0].Remove();

            xmldoc.Save(_configfile);
        }

        /// <summary>
        /// The port range boxes can only be edited while the custom ports option is checked.
        /// </summary>
        private void ChangementChoixPorts(System.Object sender, System.EventArgs e)
        {
            if (cbPorts.Checked)
            {
                tbPorts1.Enabled = true;
                tbPorts2.Enabled = true;
            }
            else
            {
                tbPorts1.Enabled = false;
                tbPorts2.Enabled = false;
            }
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container along with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
