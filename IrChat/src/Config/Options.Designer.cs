namespace IrChat.Config {
    partial class Options {

        #region Code généré par le Concepteur Windows Form

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Options));
            this.tabctrl = new System.Windows.Forms.TabControl();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbPorts2 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbPorts1 = new System.Windows.Forms.TextBox();
            this.cbPorts = new System.Windows.Forms.CheckBox();
            this.btnDccChemin = new System.Windows.Forms.Button();
            this.rbDcc3 = new System.Windows.Forms.RadioButton();
            this.rbDcc2 = new System.Windows.Forms.RadioButton();
            this.rbDcc1 = new System.Windows.Forms.RadioButton();
            this.cbLangue = new System.Windows.Forms.ComboBox();
            this.lblLangue = new System.Windows.Forms.Label();
            this.tpServeurs = new System.Windows.Forms.TabPage();
            this.lvServeurs = new System.Windows.Forms.ListView();
            this.chNom = new System.Windows.Forms.ColumnHeader();
            this.chAdresse = new System.Windows.Forms.ColumnHeader();
            this.chId = new System.Windows.Forms.ColumnHeader();
            this.lvServeursContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiAjouter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiSupprimer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiModifier = new System.Windows.Forms.ToolStripMenuItem();
            this.tbMessages = new System.Windows.Forms.TabPage();
            this.rbCtcp = new System.Windows.Forms.RadioButton();
            this.rbSlaps = new System.Windows.Forms.RadioButton();
            this.rbGreet = new System.Windows.Forms.RadioButton();
            this.rbBan = new System.Windows.Forms.RadioButton();
            this.rbKick = new System.Windows.Forms.RadioButton();
            this.TV = new System.Windows.Forms.TreeView();
            this.cmMessageList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiMlAjouter = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMlSupprimer = new System.Windows.Forms.ToolStripMenuItem();
            this.gbCtcp = new System.Windows.Forms.GroupBox();
            this.rbCtcp2 = new System.Windows.Forms.RadioButton();
            this.rbCtcp1 = new System.Windows.Forms.RadioButton();
            this.gbNotice = new System.Windows.Forms.GroupBox();
            this.rbNotice2 = new System.Windows.Forms.RadioButton();
            this.rbNotice1 = new System.Windows.Forms.RadioButton();
            this.gbWhois = new System.Windows.Forms.GroupBox();
            this.rbWhois2 = new System.Windows.Forms.RadioButton();
            this.rbWhois1 = new System.Windows.Forms.RadioButton();
            this.tbPlugins = new System.Windows.Forms.TabPage();
            this.label2 = new System.Windows.Forms.Label();
            this.btnPadd = new System.Windows.Forms.Button();
            this.btnPdelete = new System.Windows.Forms.Button();
            this.lvPlugin = new System.Windows.Forms.ListView();
            this.colNom = new System.Windows.Forms.ColumnHeader();
            this.colFichier = new System.Windows.Forms.ColumnHeader();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cbCconn = new System.Windows.Forms.ComboBox();
            this.cbCquit = new System.Windows.Forms.ComboBox();
            this.cbCnick = new System.Windows.Forms.ComboBox();
            this.cbCpart = new System.Windows.Forms.ComboBox();
            this.cbCjoin = new System.Windows.Forms.ComboBox();
            this.cbCinvite = new System.Windows.Forms.ComboBox();
            this.cbCtopic = new System.Windows.Forms.ComboBox();
            this.cbCctcp = new System.Windows.Forms.ComboBox();
            this.cbCnotice = new System.Windows.Forms.ComboBox();
            this.cbCmode = new System.Windows.Forms.ComboBox();
            this.cbCaction = new System.Windows.Forms.ComboBox();
            this.cbCkick = new System.Windows.Forms.ComboBox();
            this.cbCtext = new System.Windows.Forms.ComboBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbCcdefore = new System.Windows.Forms.ComboBox();
            this.cbCcdeback = new System.Windows.Forms.ComboBox();
            this.cbCnickfore = new System.Windows.Forms.ComboBox();
            this.cbCnickback = new System.Windows.Forms.ComboBox();
            this.cbCchanfore = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cbCchanback = new System.Windows.Forms.ComboBox();
            this.btnValider = new System.Windows.Forms.Button();
            this.btnAnnuler = new System.Windows.Forms.Button();
            this.fsd = new System.Windows.Forms.FolderBrowserDialog();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.tabctrl.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tpServeurs.SuspendLayout();
            this.lvServeursContextMenu.SuspendLayout();
            this.tbMessages.SuspendLayout();
            this.cmMessageList.SuspendLayout();
            this.gbCtcp.SuspendLayout();
            this.gbNotice.SuspendLayout();
            this.gbWhois.SuspendLayout();
            this.tbPlugins.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabctrl
            // 
            resources.ApplyResources(this.tabctrl, "tabctrl");
            this.tabctrl.Controls.Add(this.tpGeneral);
            this.tabctrl.Controls.Add(this.tpServeurs);
            this.tabctrl.Controls.Add(this.tbMessages);
            this.tabctrl.Controls.Add(this.tbPlugins);
            this.tabctrl.Controls.Add(this.tabPage1);
            this.tabctrl.Multiline = true;
            this.tabctrl.Name = "tabctrl";
            this.tabctrl.SelectedIndex = 0;
            // 
            // tpGeneral
            // 
            resources.ApplyResources(this.tpGeneral, "tpGeneral");
            this.tpGeneral.Controls.Add(this.groupBox1);
            this.tpGeneral.Controls.Add(this.cbLangue);
            this.tpGeneral.Controls.Add(this.lblLangue);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tbPorts2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.tbPorts1);
            this.groupBox1.Controls.Add(this.cbPorts);
            this.groupBox1.Controls.Add(this.btnDccChemin);
            this.groupBox1.Controls.Add(this.rbDcc3);
            this.groupBox1.Controls.Add(this.rbDcc2);
            this.groupBox1.Controls.Add(this.rbDcc1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbPorts2
            // 
            resources.ApplyResources(this.tbPorts2, "tbPorts2");
            this.tbPorts2.Name = "tbPorts2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbPorts1
            // 
            resources.ApplyResources(this.tbPorts1, "tbPorts1");
            this.tbPorts1.Name = "tbPorts1";
            // 
            // cbPorts
            // 
            resources.ApplyResources(this.cbPorts, "cbPorts");
            this.cbPorts.Name = "cbPorts";
            this.cbPorts.UseVisualStyleBackColor = true;
            this.cbPorts.CheckedChanged += new System.EventHandler(this.ChangementChoixPorts);
            // 
            // btnDccChemin
            // 
            resources.ApplyResources(this.btnDccChemin, "btnDccChemin");
            this.btnDccChemin.Name = "btnDccChemin";
            this.btnDccChemin.UseVisualStyleBackColor = true;
            this.btnDccChemin.Click += new System.EventHandler(this.DefineDccDir);
            // 
            // rbDcc3
            // 
            resources.ApplyResources(this.rbDcc3, "rbDcc3");
            this.rbDcc3.Name = "rbDcc3";
            this.rbDcc3.UseVisualStyleBackColor = true;
            // 
            // rbDcc2
            // 
            resources.ApplyResources(this.rbDcc2, "rbDcc2");
            this.rbDcc2.Name = "rbDcc2";
            this.rbDcc2.UseVisualStyleBackColor = true;
            // 
            // rbDcc1
            // 
            resources.ApplyResources(this.rbDcc1, "rbDcc1");
            this.rbDcc1.Checked = true;
            this.rbDcc1.Name = "rbDcc1";
            this.rbDcc1.TabStop = true;
            this.rbDcc1.UseVisualStyleBackColor = true;
            // 
            // cbLangue
            // 
            resources.ApplyResources(this.cbLangue, "cbLangue");
            this.cbLangue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLangue.FormattingEnabled = true;
            this.cbLangue.Name = "cbLangue";
            // 
            // lblLangue
            // 
            resources.ApplyResources(this.lblLangue, "lblLangue");
            this.lblLangue.Name = "lblLangue";
            // 
            // tpServeurs
            // 
            resources.ApplyResources(this.tpServeurs, "tpServeurs");
            this.tpServeurs.Controls.Add(this.lvServeurs);
            this.tpServeurs.Name = "tpServeurs";
            this.tpServeurs.UseVisualStyleBackColor = true;
            // 
            // lvServeurs
            // 
            resources.ApplyResources(this.lvServeurs, "lvServeurs");
            this.lvServeurs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chNom,
            this.chAdresse,
            this.chId});
            this.lvServeurs.ContextMenuStrip = this.lvServeursContextMenu;
            this.lvServeurs.FullRowSelect = true;
            this.lvServeurs.GridLines = true;
            this.lvServeurs.MultiSelect = false;
            this.lvServeurs.Name = "lvServeurs";
            this.lvServeurs.UseCompatibleStateImageBehavior = false;
            this.lvServeurs.View = System.Windows.Forms.View.Details;
            this.lvServeurs.DoubleClick += new System.EventHandler(this.EditerServeur);
            // 
            // chNom
            // 
            resources.ApplyResources(this.chNom, "chNom");
            // 
            // chAdresse
            // 
            resources.ApplyResources(this.chAdresse, "chAdresse");
            // 
            // chId
            // 
            resources.ApplyResources(this.chId, "chId");
            // 
            // lvServeursContextMenu
            // 
            resources.ApplyResources(this.lvServeursContextMenu, "lvServeursContextMenu");
            this.lvServeursContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAjouter,
            this.tsmiSupprimer,
            this.tsmiModifier});
            this.lvServeursContextMenu.Name = "lvServeursContextMenu";
            // 
            // tsmiAjouter
            // 
            resources.ApplyResources(this.tsmiAjouter, "tsmiAjouter");
            this.tsmiAjouter.Name = "tsmiAjouter";
            this.tsmiAjouter.Click += new System.EventHandler(this.AjouterServeur);
            // 
            // tsmiSupprimer
            // 
            resources.ApplyResources(this.tsmiSupprimer, "tsmiSupprimer");
            this.tsmiSupprimer.Name = "tsmiSupprimer";
            this.tsmiSupprimer.Click += new System.EventHandler(this.SupprimerServeur);
            // 
            // tsmiModifier
            // 
            resources.ApplyResources(this.tsmiModifier, "tsmiModifier");
            this.tsmiModifier.Name = "tsmiModifier";
            this.tsmiModifier.Click += new System.EventHandler(this.EditerServeur);
            // 
            // tbMessages
            // 
            resources.ApplyResources(this.tbMessages, "tbMessages");
            this.tbMessages.Controls.Add(this.rbCtcp);
            this.tbMessages.Controls.Add(this.rbSlaps);
            this.tbMessages.Controls.Add(this.rbGreet);
            this.tbMessages.Controls.Add(this.rbBan);
            this.tbMessages.Controls.Add(this.rbKick);
            this.tbMessages.Controls.Add(this.TV);
            this.tbMessages.Controls.Add(this.gbCtcp);
            this.tbMessages.Controls.Add(this.gbNotice);
            this.tbMessages.Controls.Add(this.gbWhois);
            this.tbMessages.Name = "tbMessages";
            this.tbMessages.UseVisualStyleBackColor = true;
            // 
            // rbCtcp
            // 
            resources.ApplyResources(this.rbCtcp, "rbCtcp");
            this.rbCtcp.Name = "rbCtcp";
            this.rbCtcp.UseVisualStyleBackColor = true;
            this.rbCtcp.CheckedChanged += new System.EventHandler(this.MessageTypeChange);
            // 
            // rbSlaps
            // 
            resources.ApplyResources(this.rbSlaps, "rbSlaps");
            this.rbSlaps.Name = "rbSlaps";
            this.rbSlaps.UseVisualStyleBackColor = true;
            this.rbSlaps.CheckedChanged += new System.EventHandler(this.MessageTypeChange);
            // 
            // rbGreet
            // 
            resources.ApplyResources(this.rbGreet, "rbGreet");
            this.rbGreet.Name = "rbGreet";
            this.rbGreet.UseVisualStyleBackColor = true;
            this.rbGreet.CheckedChanged += new System.EventHandler(this.MessageTypeChange);
            // 
            // rbBan
            // 
            resources.ApplyResources(this.rbBan, "rbBan");
            this.rbBan.Name = "rbBan";
            this.rbBan.UseVisualStyleBackColor = true;
            this.rbBan.CheckedChanged += new System.EventHandler(this.MessageTypeChange);
            // 
            // rbKick
            // 
            resources.ApplyResources(this.rbKick, "rbKick");
            this.rbKick.Name = "rbKick";
            this.rbKick.UseVisualStyleBackColor = true;
            this.rbKick.CheckedChanged += new System.EventHandler(this.MessageTypeChange);
            // 
            // TV
            // 
            resources.ApplyResources(this.TV, "TV");
            this.TV.ContextMenuStrip = this.cmMessageList;
            this.TV.LabelEdit = true;
            this.TV.Name = "TV";
            this.TV.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("TV.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("TV.Nodes1"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("TV.Nodes2"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("TV.Nodes3"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("TV.Nodes4")))});
            this.TV.ShowLines = false;
            this.TV.ShowRootLines = false;
            this.TV.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.AfterMessageEdit);
            // 
            // cmMessageList
            // 
            resources.ApplyResources(this.cmMessageList, "cmMessageList");
            this.cmMessageList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMlAjouter,
            this.tsmiMlSupprimer});
            this.cmMessageList.Name = "cmMessageList";
            // 
            // tsmiMlAjouter
            // 
            resources.ApplyResources(this.tsmiMlAjouter, "tsmiMlAjouter");
            this.tsmiMlAjouter.Name = "tsmiMlAjouter";
            this.tsmiMlAjouter.Click += new System.EventHandler(this.AddNode);
            // 
            // tsmiMlSupprimer
            // 
            resources.ApplyResources(this.tsmiMlSupprimer, "tsmiMlSupprimer");
            this.tsmiMlSupprimer.Name = "tsmiMlSupprimer";
            this.tsmiMlSupprimer.Click += new System.EventHandler(this.RemoveNode);
            // 
            // gbCtcp
            // 
            resources.ApplyResources(this.gbCtcp, "gbCtcp");
            this.gbCtcp.BackColor = System.Drawing.Color.Transparent;
            this.gbCtcp.Controls.Add(this.rbCtcp2);
            this.gbCtcp.Controls.Add(this.rbCtcp1);
            this.gbCtcp.Name = "gbCtcp";
            this.gbCtcp.TabStop = false;
            // 
            // rbCtcp2
            // 
            resources.ApplyResources(this.rbCtcp2, "rbCtcp2");
            this.rbCtcp2.Name = "rbCtcp2";
            this.rbCtcp2.TabStop = true;
            this.rbCtcp2.UseVisualStyleBackColor = true;
            // 
            // rbCtcp1
            // 
            resources.ApplyResources(this.rbCtcp1, "rbCtcp1");
            this.rbCtcp1.Name = "rbCtcp1";
            this.rbCtcp1.TabStop = true;
            this.rbCtcp1.UseVisualStyleBackColor = true;
            // 
            // gbNotice
            // 
            resources.ApplyResources(this.gbNotice, "gbNotice");
            this.gbNotice.BackColor = System.Drawing.Color.Transparent;
            this.gbNotice.Controls.Add(this.rbNotice2);
            this.gbNotice.Controls.Add(this.rbNotice1);
            this.gbNotice.Name = "gbNotice";
            this.gbNotice.TabStop = false;
            // 
            // rbNotice2
            // 
            resources.ApplyResources(this.rbNotice2, "rbNotice2");
            this.rbNotice2.Name = "rbNotice2";
            this.rbNotice2.TabStop = true;
            this.rbNotice2.UseVisualStyleBackColor = true;
            // 
            // rbNotice1
            // 
            resources.ApplyResources(this.rbNotice1, "rbNotice1");
            this.rbNotice1.Name = "rbNotice1";
            this.rbNotice1.TabStop = true;
            this.rbNotice1.UseVisualStyleBackColor = true;
            // 
            // gbWhois
            // 
            resources.ApplyResources(this.gbWhois, "gbWhois");
            this.gbWhois.BackColor = System.Drawing.Color.Transparent;
            this.gbWhois.Controls.Add(this.rbWhois2);
            this.gbWhois.Controls.Add(this.rbWhois1);
            this.gbWhois.Name = "gbWhois";
            this.gbWhois.TabStop = false;
            // 
            // rbWhois2
            // 
            resources.ApplyResources(this.rbWhois2, "rbWhois2");
            this.rbWhois2.Name = "rbWhois2";
            this.rbWhois2.TabStop = true;
            this.rbWhois2.UseVisualStyleBackColor = true;
            // 
            // rbWhois1
            // 
            resources.ApplyResources(this.rbWhois1, "rbWhois1");
            this.rbWhois1.Name = "rbWhois1";
            this.rbWhois1.TabStop = true;
            this.rbWhois1.UseVisualStyleBackColor = true;
            // 
            // tbPlugins
            // 
            resources.ApplyResources(this.tbPlugins, "tbPlugins");
            this.tbPlugins.Controls.Add(this.label2);
            this.tbPlugins.Controls.Add(this.btnPadd);
            this.tbPlugins.Controls.Add(this.btnPdelete);
            this.tbPlugins.Controls.Add(this.lvPlugin);
            this.tbPlugins.Name = "tbPlugins";
            this.tbPlugins.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnPadd
            // 
            resources.ApplyResources(this.btnPadd, "btnPadd");
            this.btnPadd.Name = "btnPadd";
            this.btnPadd.UseVisualStyleBackColor = true;
            this.btnPadd.Click += new System.EventHandler(this.AjoutPlugin);
            // 
            // btnPdelete
            // 
            resources.ApplyResources(this.btnPdelete, "btnPdelete");
            this.btnPdelete.Name = "btnPdelete";
            this.btnPdelete.UseVisualStyleBackColor = true;
            this.btnPdelete.Click += new System.EventHandler(this.DeletePlugin);
            // 
            // lvPlugin
            // 
            resources.ApplyResources(this.lvPlugin, "lvPlugin");
            this.lvPlugin.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNom,
            this.colFichier});
            this.lvPlugin.FullRowSelect = true;
            this.lvPlugin.MultiSelect = false;
            this.lvPlugin.Name = "lvPlugin";
            this.lvPlugin.UseCompatibleStateImageBehavior = false;
            this.lvPlugin.View = System.Windows.Forms.View.Details;
            // 
            // colNom
            // 
            resources.ApplyResources(this.colNom, "colNom");
            // 
            // colFichier
            // 
            resources.ApplyResources(this.colFichier, "colFichier");
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.cbCconn);
            this.tabPage1.Controls.Add(this.cbCquit);
            this.tabPage1.Controls.Add(this.cbCnick);
            this.tabPage1.Controls.Add(this.cbCpart);
            this.tabPage1.Controls.Add(this.cbCjoin);
            this.tabPage1.Controls.Add(this.cbCinvite);
            this.tabPage1.Controls.Add(this.cbCtopic);
            this.tabPage1.Controls.Add(this.cbCctcp);
            this.tabPage1.Controls.Add(this.cbCnotice);
            this.tabPage1.Controls.Add(this.cbCmode);
            this.tabPage1.Controls.Add(this.cbCaction);
            this.tabPage1.Controls.Add(this.cbCkick);
            this.tabPage1.Controls.Add(this.cbCtext);
            this.tabPage1.Controls.Add(this.label21);
            this.tabPage1.Controls.Add(this.label20);
            this.tabPage1.Controls.Add(this.label18);
            this.tabPage1.Controls.Add(this.label17);
            this.tabPage1.Controls.Add(this.label16);
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.label11);
            this.tabPage1.Controls.Add(this.label10);
            this.tabPage1.Controls.Add(this.label9);
            this.tabPage1.Controls.Add(this.label8);
            this.tabPage1.Controls.Add(this.cbCcdefore);
            this.tabPage1.Controls.Add(this.cbCcdeback);
            this.tabPage1.Controls.Add(this.cbCnickfore);
            this.tabPage1.Controls.Add(this.cbCnickback);
            this.tabPage1.Controls.Add(this.cbCchanfore);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.label4);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.cbCchanback);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // cbCconn
            // 
            resources.ApplyResources(this.cbCconn, "cbCconn");
            this.cbCconn.FormattingEnabled = true;
            this.cbCconn.Items.AddRange(new object[] {
            resources.GetString("cbCconn.Items"),
            resources.GetString("cbCconn.Items1"),
            resources.GetString("cbCconn.Items2"),
            resources.GetString("cbCconn.Items3"),
            resources.GetString("cbCconn.Items4"),
            resources.GetString("cbCconn.Items5"),
            resources.GetString("cbCconn.Items6"),
            resources.GetString("cbCconn.Items7"),
            resources.GetString("cbCconn.Items8"),
            resources.GetString("cbCconn.Items9"),
            resources.GetString("cbCconn.Items10"),
            resources.GetString("cbCconn.Items11"),
            resources.GetString("cbCconn.Items12"),
            resources.GetString("cbCconn.Items13"),
            resources.GetString("cbCconn.Items14"),
            resources.GetString("cbCconn.Items15")});
            this.cbCconn.Name = "cbCconn";
            // 
            // cbCquit
            // 
            resources.ApplyResources(this.cbCquit, "cbCquit");
            this.cbCquit.FormattingEnabled = true;
            this.cbCquit.Items.AddRange(new object[] {
            resources.GetString("cbCquit.Items"),
            resources.GetString("cbCquit.Items1"),
            resources.GetString("cbCquit.Items2"),
            resources.GetString("cbCquit.Items3"),
            resources.GetString("cbCquit.Items4"),
            resources.GetString("cbCquit.Items5"),
            resources.GetString("cbCquit.Items6"),
            resources.GetString("cbCquit.Items7"),
            resources.GetString("cbCquit.Items8"),
            resources.GetString("cbCquit.Items9"),
            resources.GetString("cbCquit.Items10"),
            resources.GetString("cbCquit.Items11"),
            resources.GetString("cbCquit.Items12"),
            resources.GetString("cbCquit.Items13"),
            resources.GetString("cbCquit.Items14"),
            resources.GetString("cbCquit.Items15")});
            this.cbCquit.Name = "cbCquit";
            // 
            // cbCnick
            // 
            resources.ApplyResources(this.cbCnick, "cbCnick");
            this.cbCnick.FormattingEnabled = true;
            this.cbCnick.Items.AddRange(new object[] {
            resources.GetString("cbCnick.Items"),
            resources.GetString("cbCnick.Items1"),
            resources.GetString("cbCnick.Items2"),
            resources.GetString("cbCnick.Items3"),
            resources.GetString("cbCnick.Items4"),
            resources.GetString("cbCnick.Items5"),
            resources.GetString("cbCnick.Items6"),
            resources.GetString("cbCnick.Items7"),
            resources.GetString("cbCnick.Items8"),
            resources.GetString("cbCnick.Items9"),
            resources.GetString("cbCnick.Items10"),
            resources.GetString("cbCnick.Items11"),
            resources.GetString("cbCnick.Items12"),
            resources.GetString("cbCnick.Items13"),
            resources.GetString("cbCnick.Items14"),
            resources.GetString("cbCnick.Items15")});
            this.cbCnick.Name = "cbCnick";
            // 
            // cbCpart
            // 
            resources.ApplyResources(this.cbCpart, "cbCpart");
            this.cbCpart.FormattingEnabled = true;
            this.cbCpart.Items.AddRange(new object[] {
            resources.GetString("cbCpart.Items"),
            resources.GetString("cbCpart.Items1"),
            resources.GetString("cbCpart.Items2"),
            resources.GetString("cbCpart.Items3"),
            resources.GetString("cbCpart.Items4"),
            resources.GetString("cbCpart.Items5"),
            resources.GetString("cbCpart.Items6"),
            resources.GetString("cbCpart.Items7"),
            resources.GetString("cbCpart.Items8"),
            resources.GetString("cbCpart.Items9"),
            resources.GetString("cbCpart.Items10"),
            resources.GetString("cbCpart.Items11"),
            resources.GetString("cbCpart.Items12"),
            resources.GetString("cbCpart.Items13"),
            resources.GetString("cbCpart.Items14"),
            resources.GetString("cbCpart.Items15")});
            this.cbCpart.Name = "cbCpart";
            // 
            // cbCjoin
            // 
            resources.ApplyResources(this.cbCjoin, "cbCjoin");
            this.cbCjoin.FormattingEnabled = true;
            this.cbCjoin.Items.AddRange(new object[] {
            resources.GetString("cbCjoin.Items"),
            resources.GetString("cbCjoin.Items1"),
            resources.GetString("cbCjoin.Items2"),
            resources.GetString("cbCjoin.Items3"),
            resources.GetString("cbCjoin.Items4"),
            resources.GetString("cbCjoin.Items5"),
            resources.GetString("cbCjoin.Items6"),
            resources.GetString("cbCjoin.Items7"),
            resources.GetString("cbCjoin.Items8"),
            resources.GetString("cbCjoin.Items9"),
            resources.GetString("cbCjoin.Items10"),
            resources.GetString("cbCjoin.Items11"),
            resources.GetString("cbCjoin.Items12"),
            resources.GetString("cbCjoin.Items13"),
            resources.GetString("cbCjoin.Items14"),
            resources.GetString("cbCjoin.Items15")});
            this.cbCjoin.Name = "cbCjoin";
            // 
            // cbCinvite
            // 
            resources.ApplyResources(this.cbCinvite, "cbCinvite");
            this.cbCinvite.FormattingEnabled = true;
            this.cbCinvite.Items.AddRange(new object[] {
            resources.GetString("cbCinvite.Items"),
            resources.GetString("cbCinvite.Items1"),
            resources.GetString("cbCinvite.Items2"),
            resources.GetString("cbCinvite.Items3"),
            resources.GetString("cbCinvite.Items4"),
            resources.GetString("cbCinvite.Items5"),
            resources.GetString("cbCinvite.Items6"),
            resources.GetString("cbCinvite.Items7"),
            resources.GetString("cbCinvite.Items8"),
            resources.GetString("cbCinvite.Items9"),
            resources.GetString("cbCinvite.Items10"),
            resources.GetString("cbCinvite.Items11"),
            resources.GetString("cbCinvite.Items12"),
            resources.GetString("cbCinvite.Items13"),
            resources.GetString("cbCinvite.Items14"),
            resources.GetString("cbCinvite.Items15")});
            this.cbCinvite.Name = "cbCinvite";
            // 
            // cbCtopic
            // 
            resources.ApplyResources(this.cbCtopic, "cbCtopic");
            this.cbCtopic.FormattingEnabled = true;
            this.cbCtopic.Items.AddRange(new object[] {
            resources.GetString("cbCtopic.Items"),
            resources.GetString("cbCtopic.Items1"),
            resources.GetString("cbCtopic.Items2"),
            resources.GetString("cbCtopic.Items3"),
            resources.GetString("cbCtopic.Items4"),
            resources.GetString("cbCtopic.Items5"),
            resources.GetString("cbCtopic.Items6"),
            resources.GetString("cbCtopic.Items7"),
            resources.GetString("cbCtopic.Items8"),
            resources.GetString("cbCtopic.Items9"),
            resources.GetString("cbCtopic.Items10"),
            resources.GetString("cbCtopic.Items11"),
            resources.GetString("cbCtopic.Items12"),
            resources.GetString("cbCtopic.Items13"),
            resources.GetString("cbCtopic.Items14"),
            resources.GetString("cbCtopic.Items15")});
            this.cbCtopic.Name = "cbCtopic";
            // 
            // cbCctcp
            // 
            resources.ApplyResources(this.cbCctcp, "cbCctcp");
            this.cbCctcp.FormattingEnabled = true;
            this.cbCctcp.Items.AddRange(new object[] {
            resources.GetString("cbCctcp.Items"),
            resources.GetString("cbCctcp.Items1"),
            resources.GetString("cbCctcp.Items2"),
            resources.GetString("cbCctcp.Items3"),
            resources.GetString("cbCctcp.Items4"),
            resources.GetString("cbCctcp.Items5"),
            resources.GetString("cbCctcp.Items6"),
            resources.GetString("cbCctcp.Items7"),
            resources.GetString("cbCctcp.Items8"),
            resources.GetString("cbCctcp.Items9"),
            resources.GetString("cbCctcp.Items10"),
            resources.GetString("cbCctcp.Items11"),
            resources.GetString("cbCctcp.Items12"),
            resources.GetString("cbCctcp.Items13"),
            resources.GetString("cbCctcp.Items14"),
            resources.GetString("cbCctcp.Items15")});
            this.cbCctcp.Name = "cbCctcp";
            // 
            // cbCnotice
            // 
            resources.ApplyResources(this.cbCnotice, "cbCnotice");
            this.cbCnotice.FormattingEnabled = true;
            this.cbCnotice.Items.AddRange(new object[] {
            resources.GetString("cbCnotice.Items"),
            resources.GetString("cbCnotice.Items1"),
            resources.GetString("cbCnotice.Items2"),
            resources.GetString("cbCnotice.Items3"),
            resources.GetString("cbCnotice.Items4"),
            resources.GetString("cbCnotice.Items5"),
            resources.GetString("cbCnotice.Items6"),
            resources.GetString("cbCnotice.Items7"),
            resources.GetString("cbCnotice.Items8"),
            resources.GetString("cbCnotice.Items9"),
            resources.GetString("cbCnotice.Items10"),
            resources.GetString("cbCnotice.Items11"),
            resources.GetString("cbCnotice.Items12"),
            resources.GetString("cbCnotice.Items13"),
            resources.GetString("cbCnotice.Items14"),
            resources.GetString("cbCnotice.Items15")});
            this.cbCnotice.Name = "cbCnotice";
            // 
            // cbCmode
            // 
            resources.ApplyResources(this.cbCmode, "cbCmode");
            this.cbCmode.FormattingEnabled = true;
            this.cbCmode.Items.AddRange(new object[] {
            resources.GetString("cbCmode.Items"),
            resources.GetString("cbCmode.Items1"),
            resources.GetString("cbCmode.Items2"),
            resources.GetString("cbCmode.Items3"),
            resources.GetString("cbCmode.Items4"),
            resources.GetString("cbCmode.Items5"),
            resources.GetString("cbCmode.Items6"),
            resources.GetString("cbCmode.Items7"),
            resources.GetString("cbCmode.Items8"),
            resources.GetString("cbCmode.Items9"),
            resources.GetString("cbCmode.Items10"),
            resources.GetString("cbCmode.Items11"),
            resources.GetString("cbCmode.Items12"),
            resources.GetString("cbCmode.Items13"),
            resources.GetString("cbCmode.Items14"),
            resources.GetString("cbCmode.Items15")});
            this.cbCmode.Name = "cbCmode";
            // 
            // cbCaction
            // 
            resources.ApplyResources(this.cbCaction, "cbCaction");
            this.cbCaction.FormattingEnabled = true;
            this.cbCaction.Items.AddRange(new object[] {
            resources.GetString("cbCaction.Items"),
            resources.GetString("cbCaction.Items1"),
            resources.GetString("cbCaction.Items2"),
            resources.GetString("cbCaction.Items3"),
            resources.GetString("cbCaction.Items4"),
            resources.GetString("cbCaction.Items5"),
            resources.GetString("cbCaction.Items6"),
            resources.GetString("cbCaction.Items7"),
            resources.GetString("cbCaction.Items8"),
            resources.GetString("cbCaction.Items9"),
            resources.GetString("cbCaction.Items10"),
            resources.GetString("cbCaction.Items11"),
            resources.GetString("cbCaction.Items12"),
            resources.GetString("cbCaction.Items13"),
            resources.GetString("cbCaction.Items14"),
            resources.GetString("cbCaction.Items15")});
            this.cbCaction.Name = "cbCaction";
            // 
            // cbCkick
            // 
            resources.ApplyResources(this.cbCkick, "cbCkick");
            this.cbCkick.FormattingEnabled = true;
            this.cbCkick.Items.AddRange(new object[] {
            resources.GetString("cbCkick.Items"),
            resources.GetString("cbCkick.Items1"),
            resources.GetString("cbCkick.Items2"),
            resources.GetString("cbCkick.Items3"),
            resources.GetString("cbCkick.Items4"),
            resources.GetString("cbCkick.Items5"),
            resources.GetString("cbCkick.Items6"),
            resources.GetString("cbCkick.Items7"),
            resources.GetString("cbCkick.Items8"),
            resources.GetString("cbCkick.Items9"),
            resources.GetString("cbCkick.Items10"),
            resources.GetString("cbCkick.Items11"),
            resources.GetString("cbCkick.Items12"),
            resources.GetString("cbCkick.Items13"),
            resources.GetString("cbCkick.Items14"),
            resources.GetString("cbCkick.Items15")});
            this.cbCkick.Name = "cbCkick";
            // 
            // cbCtext
            // 
            resources.ApplyResources(this.cbCtext, "cbCtext");
            this.cbCtext.FormattingEnabled = true;
            this.cbCtext.Items.AddRange(new object[] {
            resources.GetString("cbCtext.Items"),
            resources.GetString("cbCtext.Items1"),
            resources.GetString("cbCtext.Items2"),
            resources.GetString("cbCtext.Items3"),
            resources.GetString("cbCtext.Items4"),
            resources.GetString("cbCtext.Items5"),
            resources.GetString("cbCtext.Items6"),
            resources.GetString("cbCtext.Items7"),
            resources.GetString("cbCtext.Items8"),
            resources.GetString("cbCtext.Items9"),
            resources.GetString("cbCtext.Items10"),
            resources.GetString("cbCtext.Items11"),
            resources.GetString("cbCtext.Items12"),
            resources.GetString("cbCtext.Items13"),
            resources.GetString("cbCtext.Items14"),
            resources.GetString("cbCtext.Items15")});
            this.cbCtext.Name = "cbCtext";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // cbCcdefore
            // 
            resources.ApplyResources(this.cbCcdefore, "cbCcdefore");
            this.cbCcdefore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCcdefore.FormattingEnabled = true;
            this.cbCcdefore.Name = "cbCcdefore";
            // 
            // cbCcdeback
            // 
            resources.ApplyResources(this.cbCcdeback, "cbCcdeback");
            this.cbCcdeback.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCcdeback.FormattingEnabled = true;
            this.cbCcdeback.Name = "cbCcdeback";
            // 
            // cbCnickfore
            // 
            resources.ApplyResources(this.cbCnickfore, "cbCnickfore");
            this.cbCnickfore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCnickfore.FormattingEnabled = true;
            this.cbCnickfore.Name = "cbCnickfore";
            // 
            // cbCnickback
            // 
            resources.ApplyResources(this.cbCnickback, "cbCnickback");
            this.cbCnickback.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCnickback.FormattingEnabled = true;
            this.cbCnickback.Name = "cbCnickback";
            // 
            // cbCchanfore
            // 
            resources.ApplyResources(this.cbCchanfore, "cbCchanfore");
            this.cbCchanfore.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCchanfore.FormattingEnabled = true;
            this.cbCchanfore.Name = "cbCchanfore";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbCchanback
            // 
            resources.ApplyResources(this.cbCchanback, "cbCchanback");
            this.cbCchanback.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCchanback.FormattingEnabled = true;
            this.cbCchanback.Name = "cbCchanback";
            // 
            // btnValider
            // 
            resources.ApplyResources(this.btnValider, "btnValider");
            this.btnValider.Name = "btnValider";
            this.btnValider.UseVisualStyleBackColor = true;
            this.btnValider.Click += new System.EventHandler(this.SauvegarderOptions);
            // 
            // btnAnnuler
            // 
            resources.ApplyResources(this.btnAnnuler, "btnAnnuler");
            this.btnAnnuler.Name = "btnAnnuler";
            this.btnAnnuler.UseVisualStyleBackColor = true;
            this.btnAnnuler.Click += new System.EventHandler(this.Annulation);
            // 
            // fsd
            // 
            resources.ApplyResources(this.fsd, "fsd");
            // 
            // ofd
            // 
            resources.ApplyResources(this.ofd, "ofd");
            // 
            // Options
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnAnnuler);
            this.Controls.Add(this.btnValider);
            this.Controls.Add(this.tabctrl);
            this.MaximizeBox = false;
            this.Name = "Options";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.Chargement);
            this.tabctrl.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tpServeurs.ResumeLayout(false);
            this.lvServeursContextMenu.ResumeLayout(false);
            this.tbMessages.ResumeLayout(false);
            this.cmMessageList.ResumeLayout(false);
            this.gbCtcp.ResumeLayout(false);
            this.gbNotice.ResumeLayout(false);
            this.gbWhois.ResumeLayout(false);
            this.tbPlugins.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabctrl;
        private System.Windows.Forms.TabPage tpGeneral;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbPorts2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbPorts1;
        private System.Windows.Forms.CheckBox cbPorts;
        private System.Windows.Forms.Button btnDccChemin;
        private System.Windows.Forms.RadioButton rbDcc3;
        private System.Windows.Forms.RadioButton rbDcc2;
        private System.Windows.Forms.RadioButton rbDcc1;
        private System.Windows.Forms.ComboBox cbLangue;
        private System.Windows.Forms.Label lblLangue;
        private System.Windows.Forms.TabPage tpServeurs;
        private System.Windows.Forms.ListView lvServeurs;
        private System.Windows.Forms.ColumnHeader chNom;
        private System.Windows.Forms.ColumnHeader chAdresse;
        private System.Windows.Forms.ColumnHeader chId;
        private System.Windows.Forms.ContextMenuStrip lvServeursContextMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmiAjouter;
        private System.Windows.Forms.ToolStripMenuItem tsmiSupprimer;
        private System.Windows.Forms.ToolStripMenuItem tsmiModifier;
        private System.Windows.Forms.TabPage tbMessages;
        private System.Windows.Forms.RadioButton rbCtcp;
        private System.Windows.Forms.RadioButton rbSlaps;
        private System.Windows.Forms.RadioButton rbGreet;
        private System.Windows.Forms.RadioButton rbBan;
        private System.Windows.Forms.RadioButton rbKick;
        private System.Windows.Forms.TreeView TV;
        private System.Windows.Forms.ContextMenuStrip cmMessageList;
        private System.Windows.Forms.ToolStripMenuItem tsmiMlAjouter;
        private System.Windows.Forms.ToolStripMenuItem tsmiMlSupprimer;
        private System.Windows.Forms.GroupBox gbCtcp;
        private System.Windows.Forms.RadioButton rbCtcp2;
        private System.Windows.Forms.RadioButton rbCtcp1;
        private System.Windows.Forms.GroupBox gbNotice;
        private System.Windows.Forms.RadioButton rbNotice2;
        private System.Windows.Forms.RadioButton rbNotice1;
        private System.Windows.Forms.GroupBox gbWhois;
        private System.Windows.Forms.RadioButton rbWhois2;
        private System.Windows.Forms.RadioButton rbWhois1;
        private System.Windows.Forms.TabPage tbPlugins;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnPadd;
        private System.Windows.Forms.Button btnPdelete;
        private System.Windows.Forms.ListView lvPlugin;
        private System.Windows.Forms.ColumnHeader colNom;
        private System.Windows.Forms.ColumnHeader colFichier;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.ComboBox cbCconn;
        private System.Windows.Forms.ComboBox cbCquit;
        private System.Windows.Forms.ComboBox cbCnick;
        private System.Windows.Forms.ComboBox cbCpart;
        private System.Windows.Forms.ComboBox cbCjoin;
        private System.Windows.Forms.ComboBox cbCinvite;
        private System.Windows.Forms.ComboBox cbCtopic;
        private System.Windows.Forms.ComboBox cbCctcp;
        private System.Windows.Forms.ComboBox cbCnotice;
        private System.Windows.Forms.ComboBox cbCmode;
        private System.Windows.Forms.ComboBox cbCaction;
        private System.Windows.Forms.ComboBox cbCkick;
        private System.Windows.Forms.ComboBox cbCtext;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbCcdefore;
        private System.Windows.Forms.ComboBox cbCcdeback;
        private System.Windows.Forms.ComboBox cbCnickfore;
        private System.Windows.Forms.ComboBox cbCnickback;
        private System.Windows.Forms.ComboBox cbCchanfore;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbCchanback;
        private System.Windows.Forms.Button btnValider;
        private System.Windows.Forms.Button btnAnnuler;
        private System.Windows.Forms.FolderBrowserDialog fsd;
        private System.Windows.Forms.OpenFileDialog ofd;
    }
}
