/*
 * Drives the Options dialog of the running client through its controls and checks what each change
 * leaves behind: the static values in IrChat.Config.Values, the IrChat.config file in the working
 * directory, and the open windows. Each test opens the dialog from the main menu with Ouvrir,
 * changes controls on the dialog's own thread through Dans, then either validates with Valider or
 * cancels. The TearDown closes any Options or InputBox still open, so a failed test does not leave
 * a dialog behind for the next one. Private handlers that no control in the test can reach are
 * called by reflection.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;
using IrChat.Common;
using IrChat.Config;
using IrChat.Interface;
using Values = IrChat.Config.Values;

namespace IrChat.Tests
{
    /// <summary>
    /// Derives from Essai so each test starts in the folder whose IrChat.config the asserts read.
    /// </summary>
    [TestFixture]
    public class OptionsTests : Essai
    {
        /// <summary>
        /// Ouvre Options par le menu Fichier de la fenêtre principale.
        /// </summary>
        private static Options Ouvrir()
        {
            // BeginInvoke returns at once, so the test thread is not held if the click shows the
            // dialog modally; the polling below then finds the form.
            Principal.Instance.BeginInvoke(new MethodInvoker(delegate
            {
                ((ToolStripMenuItem)Principal.Instance.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();
            }));
            Options o = null;
            // Polls every open form for a visible Options and also waits until cbCcdefore has a
            // selection, taken here as the sign that the dialog has loaded its values; the assert
            // fails after Attendre's 20 seconds.
            Assert.IsTrue(Programme.Attendre(delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f is Options && f.Visible) o = (Options)f;
                return o != null && Controle<ComboBox>(o, "cbCcdefore").SelectedIndex >= 0;
            }));
            return o;
        }

        [TearDown]
        public void FermerDialogues()
        {
            // OpenForms is copied into an ArrayList first because closing a form removes it from
            // the collection being enumerated; Invoke runs each Close on that form's thread.
            foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                if (f is Options || f is InputBox)
                    ((Form)f).Invoke(new MethodInvoker(((Form)f).Close));
        }

        private static T Controle<T>(Options O, string Nom) where T : Control
        {
            // Find searches nested containers and the first match is taken; no match throws
            // IndexOutOfRangeException, and a control of another type throws InvalidCastException.
            return (T)O.Controls.Find(Nom, true)[0];
        }

        private static void Dans(Options O, MethodInvoker Action)
        {
            // Invoke blocks until the action has run on the dialog's thread, and an exception
            // thrown there, such as a failed assert, comes back to the test.
            O.Invoke(Action);
        }

        private static void Valider(Options O)
        {
            Dans(O, delegate { Controle<Button>(O, "btnValider").PerformClick(); });
            // Being disposed is the sign used here that validation finished and the dialog closed.
            Assert.IsTrue(Programme.Attendre(delegate { return O.IsDisposed; }));
        }

        [Test]
        public void ValiderEnregistreEtAppliqueAnnulerAbandonne()
        {
            Channel ch = Programme.Rejoindre(Programme.Connecter("j23nick"), "#j23");
            Programme.Taper(ch, "en blanc", Keys.Return);
            Assert.IsTrue(Programme.AttendreTexte(ch, "en blanc"));
            Options o = Ouvrir();
            Dans(o, delegate
            {
                // Message colours are stored as numeric strings equal to the combo index; for
                // example "12" selects index 12, as CouleursParIndex shows.
                Assert.AreEqual(int.Parse(Values.MessageColor.Kick), Controle<ComboBox>(o, "cbCkick").SelectedIndex);
                Controle<ComboBox>(o, "cbCchanback").SelectedItem = "Navy";
                Controle<ComboBox>(o, "cbCchanfore").SelectedItem = "Yellow";
            });
            Valider(o);
            // Three effects of Valider are checked in turn: the in-memory value, the saved file,
            // and the chat box of the channel that is already open.
            Assert.AreEqual(Color.Navy, Values.Apparence.ChannelBackColor);
            StringAssert.Contains("<ChannelBackColor>Navy</ChannelBackColor>", File.ReadAllText("IrChat.config"));
            Assert.IsTrue(Programme.Attendre(delegate { return ch.Controls[0].Controls["ircChat"].BackColor == Color.Navy; }));
            // Les nouvelles lignes du channel déjà ouvert prennent la nouvelle couleur du texte.
            Programme.Taper(ch, "en jaune", Keys.Return);
            Assert.IsTrue(Programme.AttendreTexte(ch, "en jaune"));
            RichTextBox rtb = (RichTextBox)ch.Controls[0].Controls["ircChat"];
            Color c = Color.Empty;
            // Selection and SelectionColor are read on the UI thread; 8 is the length of "en
            // jaune", and LastIndexOf picks the newest copy.
            Programme.Ui(delegate { rtb.Select(rtb.Text.LastIndexOf("en jaune"), 8); c = rtb.SelectionColor; });
            // ToArgb is compared because Color equality also compares the name, and a colour read
            // back from the RichTextBox is not the named Color.Yellow.
            Assert.AreEqual(Color.Yellow.ToArgb(), c.ToArgb());
            // Les lignes écrites avant prennent aussi la nouvelle couleur.
            Programme.Ui(delegate { rtb.Select(rtb.Text.LastIndexOf("en blanc"), 8); c = rtb.SelectionColor; });
            Assert.AreEqual(Color.Yellow.ToArgb(), c.ToArgb());

            // Snapshot of the file, so the test can show that Annuler writes nothing.
            string avant = File.ReadAllText("IrChat.config");
            o = Ouvrir();
            Dans(o, delegate
            {
                Controle<ComboBox>(o, "cbCchanback").SelectedItem = "Black";
                Controle<Button>(o, "btnAnnuler").PerformClick();
            });
            Assert.IsTrue(Programme.Attendre(delegate { return o.IsDisposed; }));
            Assert.AreEqual(avant, File.ReadAllText("IrChat.config"));
            Assert.AreEqual(Color.Navy, Values.Apparence.ChannelBackColor);

            // Overwriting the value in memory and then reloading with InitOptions shows that Navy
            // comes from the saved file.
            Values.Apparence.ChannelBackColor = Color.Black;
            Principal.InitOptions();
            Assert.AreEqual(Color.Navy, Values.Apparence.ChannelBackColor);
        }

        [Test]
        public void General()
        {
            Options o = Ouvrir();
            Dans(o, delegate
            {
                ComboBox langue = Controle<ComboBox>(o, "cbLangue");
                // Exactly two languages are offered: index 1 gives en-US and index 0 gives fr-FR,
                // as the asserts below check.
                Assert.AreEqual(2, langue.Items.Count);
                langue.SelectedIndex = 1;
                // rbDcc2 corresponds to DccMode.Demande.
                Controle<RadioButton>(o, "rbDcc2").Checked = true;
                // Unchecking cbPorts must disable the port boxes and checking it must enable them
                // again, before the range 6000 to 6010 is typed.
                Controle<CheckBox>(o, "cbPorts").Checked = false;
                Assert.IsFalse(Controle<TextBox>(o, "tbPorts1").Enabled);
                Controle<CheckBox>(o, "cbPorts").Checked = true;
                Assert.IsTrue(Controle<TextBox>(o, "tbPorts1").Enabled);
                Controle<TextBox>(o, "tbPorts1").Text = "6000";
                Controle<TextBox>(o, "tbPorts2").Text = "6010";
            });
            Valider(o);
            Assert.AreEqual("en-US", Values.General.Language.Name);
            Assert.AreEqual(DccMode.Demande, Values.General.DccMode);
            Assert.IsTrue(Values.General.DccPorts);
            Assert.AreEqual(6000, Values.General.DccPortsStart);
            Assert.AreEqual(6010, Values.General.DccPortsEnd);

            // A second pass sets the language back to index 0, rbDcc1 and no port range, and
            // checks fr-FR.
            o = Ouvrir();
            Dans(o, delegate
            {
                Controle<ComboBox>(o, "cbLangue").SelectedIndex = 0;
                Controle<RadioButton>(o, "rbDcc1").Checked = true;
                Controle<CheckBox>(o, "cbPorts").Checked = false;
            });
            Valider(o);
            Assert.AreEqual("fr-FR", Values.General.Language.Name);
        }

        [Test]
        public void ServeursAjouterModifierSupprimer()
        {
            Options o = Ouvrir();
            ListView lv = Controle<ListView>(o, "lvServeurs");
            int avant = lv.Items.Count;
            // AjouterServeur is private and is called with null sender and arguments; it goes
            // through BeginInvoke because it waits on InputBox prompts, which are then answered
            // one by one.
            o.BeginInvoke(new MethodInvoker(delegate { typeof(Options).GetMethod("AjouterServeur", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, null }); }));
            Programme.RepondreInputBox("Essai");
            Programme.RepondreInputBox("127.0.0.1:6667");
            Programme.RepondreInputBox("j25nick");
            Assert.IsTrue(Programme.Attendre(delegate { return lv.Items.Count == avant + 1; }));
            // Switches to tab 1 and selects the row just added before EditerServeur is invoked the
            // same way.
            Dans(o, delegate { Controle<TabControl>(o, "tabctrl").SelectedIndex = 1; lv.Items[avant].Selected = true; });
            o.BeginInvoke(new MethodInvoker(delegate { typeof(Options).GetMethod("EditerServeur", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, null }); }));
            Programme.RepondreInputBox("Essai2");
            Programme.RepondreInputBox("127.0.0.1:6667");
            Programme.RepondreInputBox("j25nick");
            Valider(o);
            // The second main-menu entry lists the servers as "Name (address)"; with avant
            // existing rows, the edited server appears at index avant.
            ToolStripMenuItem menu = (ToolStripMenuItem)Principal.Instance.MainMenuStrip.Items[1];
            Assert.IsTrue(Programme.Attendre(delegate { return menu.DropDownItems.Count == avant + 1; }));
            Assert.AreEqual("Essai2 (127.0.0.1:6667)", menu.DropDownItems[avant].Text);

            o = Ouvrir();
            lv = Controle<ListView>(o, "lvServeurs");
            // Context item 1 of the server list removes the selected row; once validated, the menu
            // count drops back to avant.
            Dans(o, delegate { Controle<TabControl>(o, "tabctrl").SelectedIndex = 1; lv.Items[avant].Selected = true; lv.ContextMenuStrip.Items[1].PerformClick(); });
            Valider(o);
            Assert.IsTrue(Programme.Attendre(delegate { return menu.DropDownItems.Count == avant; }));
        }

        [Test]
        public void MessagesListesEtAffichage()
        {
            Options o = Ouvrir();
            TreeView tv = Controle<TreeView>(o, "TV");
            Dans(o, delegate
            {
                // Choosing rbGreet shows a single Greet root; context item 0 adds a child with the
                // default text "nick=message".
                Controle<RadioButton>(o, "rbGreet").Checked = true;
                Assert.AreEqual("Greet", tv.Nodes[0].Text);
                Controle<TreeView>(o, "TV").ContextMenuStrip.Items[0].PerformClick();
                TreeNode nouveau = tv.Nodes[0].LastNode;
                Assert.AreEqual("nick=message", nouveau.Text);
                // The node text is set directly; the label-edit handler is then given a label
                // without '=', and it must cancel that edit, so the node keeps "Bob=Salut Bob".
                nouveau.Text = "Bob=Salut Bob";
                NodeLabelEditEventArgs e = new NodeLabelEditEventArgs(nouveau, "sans egal");
                typeof(Options).GetMethod("AfterMessageEdit", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { tv, e });
                Assert.IsTrue(e.CancelEdit);
                // Switching to Kick replaces the tree with a single Kick root.
                Controle<RadioButton>(o, "rbKick").Checked = true;
                Assert.AreEqual("Kick", tv.Nodes[0].Text);
                Assert.AreEqual(1, tv.Nodes.Count);
                Controle<RadioButton>(o, "rbWhois2").Checked = true;
            });
            Valider(o);
            // The nick is stored lower-cased: "Bob=Salut Bob" becomes the key "bob" with the value
            // "Salut Bob".
            Assert.AreEqual("Salut Bob", Values.Messages.Greet["bob"]);
            Assert.IsTrue(Values.Messages.StatusAndChannelWhois);

            o = Ouvrir();
            tv = Controle<TreeView>(o, "TV");
            // The Greet tree is shown in its own call first; the last node, the Bob entry added
            // above, is then selected and removed with context item 1.
            Dans(o, delegate { Controle<RadioButton>(o, "rbGreet").Checked = true; });
            Dans(o, delegate
            {
                tv.SelectedNode = tv.Nodes[0].LastNode;
                Controle<TreeView>(o, "TV").ContextMenuStrip.Items[1].PerformClick();
                Controle<RadioButton>(o, "rbWhois1").Checked = true;
            });
            Valider(o);
            Assert.IsFalse(Values.Messages.Greet.ContainsKey("bob"));
            Assert.IsFalse(Values.Messages.StatusAndChannelWhois);
        }

        [Test]
        public void PluginsAjouterRefuserSupprimer()
        {
            Options o = Ouvrir();
            ListView lv = Controle<ListView>(o, "lvPlugin");
            Dans(o, delegate
            {
                // With the four plugins that Programme writes, index 2 is Crc32; deleting it
                // leaves 3 rows and rewrites IrChat.config at once, without Valider.
                Controle<TabControl>(o, "tabctrl").SelectedIndex = 3;
                lv.Items[2].Selected = true;
                Controle<Button>(o, "btnPdelete").PerformClick();
            });
            Assert.AreEqual(3, lv.Items.Count);
            StringAssert.DoesNotContain("Utilitaires.Crc32", File.ReadAllText("IrChat.config"));

            // BeginInvoke is used because btnPadd opens a file dialog, which ChoisirFichier then
            // answers.
            o.BeginInvoke(new MethodInvoker(Controle<Button>(o, "btnPadd").PerformClick));
            Programme.ChoisirFichier(Path.Combine(Programme.Bin, "IrChat.Utilitaires.dll"));
            Assert.IsTrue(Programme.Attendre(delegate { return lv.Items.Count == 4; }));
            // L'ajout se termine sur le thread de la boîte avant la lecture d'IrChat.config.
            Dans(o, delegate { });
            StringAssert.Contains("<Class>IrChat.Utilitaires.Crc32</Class>", File.ReadAllText("IrChat.config"));

            // The same DLL is offered again, then a file that is not an assembly; the error text
            // is checked and the count must stay 4.
            o.BeginInvoke(new MethodInvoker(Controle<Button>(o, "btnPadd").PerformClick));
            Programme.ChoisirFichier(Path.Combine(Programme.Bin, "IrChat.Utilitaires.dll"));
            o.BeginInvoke(new MethodInvoker(Controle<Button>(o, "btnPadd").PerformClick));
            Programme.ChoisirFichier(Path.Combine(Programme.Dossier, "DynamicLink.config"));
            Assert.AreEqual("Le fichier choisi n'est pas un assembly .NET valide.", Programme.FermerMessageBox());
            // Les boîtes modales de Mono traitent encore un message après leur fermeture.
            System.Threading.Thread.Sleep(1000);
            Dans(o, delegate { Assert.AreEqual(4, lv.Items.Count); });
        }

        [Test]
        public void CouleursParIndex()
        {
            Options o = Ouvrir();
            Dans(o, delegate
            {
                // Index 12 is saved as the string "12", while the nick-list colour is chosen by
                // name and maps to Color.Yellow.
                Controle<ComboBox>(o, "cbCtopic").SelectedIndex = 12;
                Controle<ComboBox>(o, "cbCnickfore").SelectedItem = "Yellow";
            });
            Valider(o);
            Assert.AreEqual("12", Values.MessageColor.Topic);
            Assert.AreEqual(Color.Yellow, Values.Apparence.NicklistForeColor);
            StringAssert.Contains("<Topic>12</Topic>", File.ReadAllText("IrChat.config"));
        }

        [Test]
        public void InitOptionsGardeLesValeursParDefautSansSection()
        {
            // The real config is kept and written back in the finally block, so later tests find
            // it unchanged.
            string config = File.ReadAllText("IrChat.config");
            try
            {
                // Options holds only Plugins, so InitOptions must keep the in-memory values of the
                // missing sections: Join stays "9" and DccPortsStart stays 5100.
                File.WriteAllText("IrChat.config", "<Root><Options><Plugins /></Options></Root>");
                Values.MessageColor.Join = "9";
                Values.General.DccPortsStart = 5100;
                Principal.InitOptions();
                Assert.AreEqual("9", Values.MessageColor.Join);
                Assert.AreEqual(5100, Values.General.DccPortsStart);
            }
            finally
            {
                File.WriteAllText("IrChat.config", config);
            }
        }
    }
}
