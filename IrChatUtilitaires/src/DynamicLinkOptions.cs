/*
 * A modal dialog that edits DynamicLink.config as a tree: top nodes are categories, and child
 * nodes are links with their URL as a tooltip. The constructor creates or checks the file and
 * loads it into _xd. Each edit changes both _xd and the TreeView so the two stay in step. Nothing
 * is written to disk until OK, when Valider saves _xd. Node context menus act on TV.SelectedNode,
 * which a right click sets first. DynamicLink reloads its menus from the file only when the dialog
 * returns OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Resources;
using System.Reflection;
using IrChat.Common;
using System.Security.Permissions;

namespace IrChat.Utilitaires
{
    class DynamicLinkOptions : Form
    {
        #region Constructeur
        public DynamicLinkOptions()
        {
            InitializeComponent();

            ResourceManager _rm = new ResourceManager("IrChat.Utilitaires.Images", this.GetType().Assembly);
            // The window icon is made from the rss bitmap in the assembly's Images resource.
            Icon = Icon.FromHandle(((Bitmap)_rm.GetObject("rss")).GetHicon());

            // A missing file is created with an empty root after checking write permission on its
            // folder, and an existing file must be writable. On refusal, the constructor returns
            // with DialogResult set to Cancel, leaving _xd and the tree empty.
            if (!File.Exists(_file))
            {
                try
                {
                    new FileIOPermission(FileIOPermissionAccess.Write, Path.GetDirectoryName(_file)).Demand();
                }
                catch (System.Security.SecurityException)
                {
                    MessageBox.Show("Impossible de créer un fichier de config");
                    DialogResult = DialogResult.Cancel;
                    return;
                }

                StreamWriter _sw = new StreamWriter(_file);
                _sw.Write("<?xml version=\"1.0\" encoding=\"iso-8859-15\"?><root></root>");
                _sw.Flush();
                _sw.Close();
                _sw.Dispose();
            }
            else
            {
                try
                {
                    new FileIOPermission(FileIOPermissionAccess.Write, _file).Demand();
                }
                catch (System.Security.SecurityException)
                {
                    MessageBox.Show("Impossible de modifier le fichier de config");
                    DialogResult = DialogResult.Cancel;
                    return;
                }
            }

            _xd.Load(_file);

            // Each child of root is a category named by its element, holding lien elements with
            // nom and url children. Category nodes get cmCat and link nodes get cmLien.
            foreach (XmlNode _xn in _xd.SelectSingleNode("/root").ChildNodes)
            {
                TreeNode _tn = TV.Nodes.Add(_xn.Name);
                _tn.ContextMenuStrip = cmCat;


                foreach (XmlNode _xn2 in _xn.ChildNodes)
                {
                    TreeNode _tn2 = _tn.Nodes.Add(_xn2.SelectSingleNode("nom").InnerText);
                    _tn2.ToolTipText = _xn2.SelectSingleNode("url").InnerText;
                    _tn2.ContextMenuStrip = cmLien;
                }
            }
        }
        #endregion

        #region Fonctions

        /// <summary>
        /// Spaces are removed from the typed name, so "Mes Flux" becomes MesFlux. The name is
        /// rejected if the input is cancelled or empty, if it is Options, if it matches an existing
        /// category exactly (case-sensitive), or if it is not a valid XML name.
        /// </summary>
        private void AjouterCategorie(object sender, EventArgs e)
        {
            string _result = InputBox.Show("Nom de la catégorie.");
            if (_result == null)
                return;

            _result = _result.Replace(" ", string.Empty);
            if (_result.Length == 0)
                return;

            // Options is the first entry of the dynamic menu, so a category may not share its
            // text.
            if (_result == "Options")
            {
                MessageBox.Show("Impossible de donner ce nom à une catégorie.");
                return;
            }

            foreach (TreeNode _tn in TV.Nodes)
            {
                if (_tn.Text == _result)
                {
                    MessageBox.Show("Cette catégorie existe déjà.");
                    return;
                }
            }

            // Le nom doit pouvoir être celui d'un élément XML (pas de chiffre en tête, pas de ponctuation).
            try
            {
                XmlConvert.VerifyNCName(_result);
            }
            catch (XmlException)
            {
                MessageBox.Show("Impossible de donner ce nom à une catégorie.");
                return;
            }

            // The new category goes into the document and the tree with no links. The file changes
            // only on OK.
            _xd.SelectSingleNode("/root").AppendChild(_xd.CreateNode(XmlNodeType.Element, _result, string.Empty));

            TV.Nodes.Add(_result).ContextMenuStrip = cmCat;
        }

        /// <summary>
        /// Runs from the category context menu, so SelectedNode is a category. Its name is already
        /// a valid XML name and builds the XPath /root/name.
        /// </summary>
        private void AddLink(object sender, EventArgs e)
        {
            XmlNode _xn = _xd.SelectSingleNode("/root/" + TV.SelectedNode.Text);

            string _nom = InputBox.Show("Nom du lien.");
            if (_nom == null)
                return;

            // Spaces are removed from the name too, as for a category.
            _nom = _nom.Replace(" ", string.Empty);
            if (_nom.Length == 0)
                return;

            // Duplicate names must be refused because the menu loader adds names to a
            // StringDictionary, which throws on duplicates.
            // Comparés un à un sans tenir compte de la casse, comme le dictionnaire ; une
            // apostrophe dans le nom casserait une expression XPath.
            foreach (XmlNode _x in _xn.ChildNodes)
            {
                if (_x.SelectSingleNode("nom").InnerText.ToLower() == _nom.ToLower())
                {
                    MessageBox.Show("Ce nom existe déjà.");
                    return;
                }
            }

            string _url = InputBox.Show("URL du lien.");
            if (_url == null)
                return;

            _url = _url.Replace(" ", "%20");
            if (_url.Length == 0)
                return;

            // The link is stored as lien with nom and url children, the shape that both the
            // constructor and DynamicLink read back.
            XmlNode _xn2 = _xn.AppendChild(_xd.CreateNode(XmlNodeType.Element, "lien", string.Empty));
            _xn2.AppendChild(_xd.CreateNode(XmlNodeType.Element, "nom", string.Empty)).InnerText = _nom;
            _xn2.AppendChild(_xd.CreateNode(XmlNodeType.Element, "url", string.Empty)).InnerText = _url;

            TreeNode _tn = TV.SelectedNode.Nodes.Add(_nom);
            _tn.ToolTipText = _url;
            _tn.ContextMenuStrip = cmLien;
        }

        /// <summary>
        /// After a Yes, removes the selected category and all its links from the document and the
        /// tree. The bare name as XPath selects the root's child of that name.
        /// </summary>
        private void DeleteCategorie(object sender, EventArgs e)
        {
            if (MessageBox.Show("Etes vous sur de vouloir supprimer cette catégorie ?",
                "Suppression",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) == DialogResult.No)
                return;

            string _cat = TV.SelectedNode.Text;

            XmlNode _xn = _xd.SelectSingleNode("/root");
            _xn.RemoveChild(_xn.SelectSingleNode(_cat));

            TV.Nodes.Remove(TV.SelectedNode);
        }

        /// <summary>
        /// Runs from a link's context menu. The tree node is removed first, then the first lien
        /// under the parent category whose nom matches exactly.
        /// </summary>
        private void DeleteLink(object sender, EventArgs e)
        {

            if (MessageBox.Show("Etes vous sur de vouloir supprimer ce lien ?",
                "Suppression",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Warning) == DialogResult.No)
                return;

            string _link = TV.SelectedNode.Text;
            string _cat = TV.SelectedNode.Parent.Text;

            TV.SelectedNode.Remove();

            XmlNode _xn = _xd.SelectSingleNode("/root/" + _cat);
            foreach (XmlNode _xn2 in _xn.ChildNodes)
            {
                if (_xn2.SelectSingleNode("nom").InnerText == _link)
                {
                    _xn.RemoveChild(_xn2);
                    break;
                }
            }
        }

        private void SelectionClicDroit(object sender, MouseEventArgs e)
        {
            // Les menus des nœuds agissent sur le nœud sélectionné : le clic droit sélectionne
            // d'abord celui qui est sous le curseur.
            if (e.Button == MouseButtons.Right)
                TV.SelectedNode = TV.GetNodeAt(e.X, e.Y);
        }

        /// <summary>
        /// Drops the edited document. Nothing has been saved, so the config file is unchanged.
        /// </summary>
        private void Annuler(object sender, EventArgs e)
        {
            _xd = null;
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Writes the whole edited document over the config file and returns OK, which makes
        /// DynamicLink reload its menus.
        /// </summary>
        private void Valider(object sender, EventArgs e)
        {
            _xd.Save(Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf("\\") + 1) + "DynamicLink.config");
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Only category labels can be edited, and link edits are cancelled. A rename passes the
        /// same checks as a new category. An XmlElement's name cannot be changed in place, so a new
        /// element gets deep copies of the old element's links and the old element is removed.
        /// </summary>
        private void AfterMessageEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Node.Level == 0)
            {
                // A null label means the edit ended without new text, so the node keeps its name.
                if (e.Label == null)
                    return;

                string _result = e.Label.Replace(" ", string.Empty);
                if (_result.Length == 0)
                {
                    e.CancelEdit = true;
                    return;
                }

                if (_result == "Options")
                {
                    e.CancelEdit = true;
                    MessageBox.Show("Impossible de donner ce nom à une catégorie.");
                    return;
                }

                foreach (TreeNode _tn in TV.Nodes)
                {
                    if (_tn.Text == _result)
                    {
                        e.CancelEdit = true;
                        MessageBox.Show("Cette catégorie existe déjà.");
                        return;
                    }
                }

                try
                {
                    XmlConvert.VerifyNCName(_result);
                }
                catch (XmlException)
                {
                    e.CancelEdit = true;
                    MessageBox.Show("Impossible de donner ce nom à une catégorie.");
                    return;
                }

                // The renamed category is appended after the others, so it moves to the end of the
                // file and of the rebuilt menu, although the tree keeps its position.
                XmlNode _xn = _xd.SelectSingleNode("/root").AppendChild(_xd.CreateNode(XmlNodeType.Element, _result, string.Empty));
                XmlNode _xn2 = _xd.SelectSingleNode("/root/" + e.Node.Text);
                foreach (XmlNode _x in _xn2.ChildNodes)
                    _xn.AppendChild(_x.CloneNode(true));
                _xd.SelectSingleNode("/root").RemoveChild(_xn2);

                // Le nœud prend le nom sans espaces de l'élément, pas le texte saisi.
                e.CancelEdit = true;
                e.Node.Text = _result;
            }
            else
                e.CancelEdit = true;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. The refresh-time box is disabled and shows 15. The tree allows
        /// label editing and sends edits to AfterMessageEdit and mouse presses to
        /// SelectionClicDroit. The OK and Annuler buttons call Valider and Annuler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.nud = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.TV = new System.Windows.Forms.TreeView();
            this.button1 = new System.Windows.Forms.Button();
            this.cmCat = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ajouterUnLienDynamiqueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supprimerCetteCatégorieToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmLien = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.supprimerCeLienToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.nud)).BeginInit();
            this.cmCat.SuspendLayout();
            this.cmLien.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(147, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Temps de rafraichissement :";
            // 
            // nud
            // 
            this.nud.Enabled = false;
            this.nud.Location = new System.Drawing.Point(156, 6);
            this.nud.Name = "nud";
            this.nud.Size = new System.Drawing.Size(81, 20);
            this.nud.TabIndex = 1;
            this.nud.Value = new decimal(new int[] {
            15,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(243, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "minutes";
            // 
            // TV
            // 
            this.TV.LabelEdit = true;
            this.TV.Location = new System.Drawing.Point(12, 72);
            this.TV.Name = "TV";
            this.TV.ShowLines = false;
            this.TV.ShowRootLines = false;
            this.TV.Size = new System.Drawing.Size(308, 377);
            this.TV.TabIndex = 3;
            this.TV.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.AfterMessageEdit);
            this.TV.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SelectionClicDroit);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 35);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(124, 25);
            this.button1.TabIndex = 4;
            this.button1.Text = "Ajouter une catégorie";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.AjouterCategorie);
            // 
            // cmCat
            // 
            this.cmCat.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ajouterUnLienDynamiqueToolStripMenuItem,
            this.supprimerCetteCatégorieToolStripMenuItem});
            this.cmCat.Name = "cmCat";
            this.cmCat.Size = new System.Drawing.Size(200, 48);
            // 
            // ajouterUnLienDynamiqueToolStripMenuItem
            // 
            this.ajouterUnLienDynamiqueToolStripMenuItem.Name = "ajouterUnLienDynamiqueToolStripMenuItem";
            this.ajouterUnLienDynamiqueToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.ajouterUnLienDynamiqueToolStripMenuItem.Text = "Ajouter un lien dynamique";
            this.ajouterUnLienDynamiqueToolStripMenuItem.Click += new System.EventHandler(this.AddLink);
            // 
            // supprimerCetteCatégorieToolStripMenuItem
            // 
            this.supprimerCetteCatégorieToolStripMenuItem.Name = "supprimerCetteCatégorieToolStripMenuItem";
            this.supprimerCetteCatégorieToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
            this.supprimerCetteCatégorieToolStripMenuItem.Text = "Supprimer cette catégorie";
            this.supprimerCetteCatégorieToolStripMenuItem.Click += new System.EventHandler(this.DeleteCategorie);
            // 
            // cmLien
            // 
            this.cmLien.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.supprimerCeLienToolStripMenuItem});
            this.cmLien.Name = "cmLien";
            this.cmLien.Size = new System.Drawing.Size(156, 26);
            // 
            // supprimerCeLienToolStripMenuItem
            // 
            this.supprimerCeLienToolStripMenuItem.Name = "supprimerCeLienToolStripMenuItem";
            this.supprimerCeLienToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.supprimerCeLienToolStripMenuItem.Text = "Supprimer ce lien";
            this.supprimerCeLienToolStripMenuItem.Click += new System.EventHandler(this.DeleteLink);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(258, 462);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(62, 23);
            this.button2.TabIndex = 5;
            this.button2.Text = "OK";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.Valider);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(190, 462);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(62, 23);
            this.button3.TabIndex = 6;
            this.button3.Text = "Annuler";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.Annuler);
            // 
            // DynamicLinkOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(332, 497);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.TV);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.nud);
            this.Controls.Add(this.label1);
            this.Name = "DynamicLinkOptions";
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this.nud)).EndInit();
            this.cmCat.ResumeLayout(false);
            this.cmLien.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Membres
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The config document being edited. Changes stay in memory until Valider saves it.
        /// </summary>
        private XmlDocument _xd = new XmlDocument();
        /// <summary>
        /// Same path rule as in DynamicLink: the executable's folder plus DynamicLink.config.
        /// </summary>
        string _file = Path.GetFullPath(Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf("\\") + 1) + "DynamicLink.config");

        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ToolStripMenuItem supprimerCeLienToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmLien;
        private System.Windows.Forms.ToolStripMenuItem supprimerCetteCatégorieToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ajouterUnLienDynamiqueToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip cmCat;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TreeView TV;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nud;
        private System.Windows.Forms.Label label1;
        #endregion
    }
}
