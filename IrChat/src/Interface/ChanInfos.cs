/*
 * Shows a channel's topic, mode flags and ban list in a dialog and sends the user's edits back to
 * the server. The constructor picks the server by id and builds the controls. The Load handler
 * fills them from the static snapshot fields ChanInfoModes, ChanInfoBans and ChanInfoTopic on
 * Serveur. The Appliquer button handler sends the changes through the server's Commandes. Those
 * static fields must already hold this channel's data when the form loads, since nothing here
 * requests them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IrChat.Interface
{
	internal class ChanInfos : Form
	{
		/// <summary>
		/// Server whose Commandes object receives the Topic and Mode calls made in Valider.
		/// </summary>
		private IrChat.Communication.Serveur _serveur;
		private IContainer components;
		private Button btnTopic;
		private ListView LV;
		private TextBox tbk;
		private TextBox tbl;
		private CheckBox cbl;
		private CheckBox cbc;
		private CheckBox cbr2;
		private CheckBox cbn2;
		private CheckBox cbs2;
		private CheckBox cbz;
		private CheckBox cbq2;
		private CheckBox cbk;
		private CheckBox cbs;
		private CheckBox cbp;
		private CheckBox cbn;
		private CheckBox cbi;
		private CheckBox cbm;
		private Label label3;
		private CheckBox cbt;
		private Label label2;
		private ColumnHeader columnHeader3;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader1;
		private Label label1;
		private TextBox tbTopic;
		
		public ChanInfos(string Channel, string ServeurId)
		{
			_chan = Channel;
			_serveur = Principal.Serveurs[ServeurId];
			this.InitializeComponent();
			this.Text = ("Channel : " + _chan);
		}
		private void Chargement(object sender, EventArgs e)
		{
			// The first space-separated token holds the flag letters and any later tokens are
			// their parameters, e.g. "+ntlk 50 pw" gives ast "+ntlk".
			string ast = IrChat.Communication.Serveur.ChanInfoModes.Split(" ".ToCharArray())[0];
			if (ast.Contains("t") == true)
			{
				this.cbt.Checked = true;
			}
			if (ast.Contains("n") == true)
			{
				this.cbn.Checked = true;
			}
			if (ast.Contains("i") == true)
			{
				this.cbi.Checked = true;
			}
			if (ast.Contains("c") == true)
			{
				this.cbc.Checked = true;
			}
			if (ast.Contains("m") == true)
			{
				this.cbm.Checked = true;
			}
			if (ast.Contains("p") == true)
			{
				this.cbp.Checked = true;
			}
			if (ast.Contains("s") == true)
			{
				this.cbs.Checked = true;
			}
			if (ast.Contains("z") == true)
			{
				this.cbz.Checked = true;
			}
			if (ast.Contains("S") == true)
			{
				this.cbs2.Checked = true;
			}
			if (ast.Contains("N") == true)
			{
				this.cbn2.Checked = true;
			}
			if (ast.Contains("R") == true)
			{
				this.cbr2.Checked = true;
			}
			if (ast.Contains("Q") == true)
			{
				this.cbq2.Checked = true;
			}
			if ((ast.Contains("l") == true) && (ast.Contains("k") == true))
			{
				this.cbl.Checked = true;
				this.cbk.Checked = true;
				// The parameters follow the order of their letters, so the letter order decides
				// which token goes to which box. For "+kl pw 50", k comes first, so tbk gets "pw"
				// and tbl gets "50".
				if (IrChat.Communication.Serveur.ChanInfoModes.IndexOf('l') < IrChat.Communication.Serveur.ChanInfoModes.IndexOf('k'))
				{
					this.tbl.Text = IrChat.Communication.Serveur.ChanInfoModes.Split(" ".ToCharArray())[1];
					this.tbk.Text = IrChat.Communication.Serveur.ChanInfoModes.Split(" ".ToCharArray())[2];
				}
				else
				{
					this.tbk.Text = IrChat.Communication.Serveur.ChanInfoModes.Split(" ".ToCharArray())[1];
					this.tbl.Text = IrChat.Communication.Serveur.ChanInfoModes.Split(" ".ToCharArray())[2];
				}
			}
			else if (ast.Contains("l") == true)
			{
				this.cbl.Checked = true;
				this.tbl.Text = IrChat.Communication.Serveur.ChanInfoModes.Split(" ".ToCharArray())[1];
			}
			else if (ast.Contains("k") == true)
			{
				this.cbk.Checked = true;
				this.tbk.Text = IrChat.Communication.Serveur.ChanInfoModes.Split(" ".ToCharArray())[1];
			}
			// Each ban entry supplies at least three strings that fill the Host, Nick and Date
			// columns in that order.
			foreach (string[] line in IrChat.Communication.Serveur.ChanInfoBans)
			{
				ListViewItem tmp = new ListViewItem(line[0]);
				tmp.SubItems.Add(line[1]);
				tmp.SubItems.Add(line[2]);
				this.LV.Items.Add(tmp);
			}
			this.tbTopic.Text = IrChat.Communication.Serveur.ChanInfoTopic;
		}
		/// <summary>
		/// Suppressing Return keeps line breaks out of the multiline topic box, so the topic stays
		/// on one line.
		/// </summary>
		private void VerificationTouchesTopic(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				e.SuppressKeyPress = true;
			}
		}
		private void Valider(object sender, EventArgs e)
		{
			// The topic is sent only when it differs from the loaded snapshot.
			if (this.tbTopic.Text != IrChat.Communication.Serveur.ChanInfoTopic)
			{
				this._serveur.Commandes.Topic(this._chan, this.tbTopic.Text);
			}
			// Every flag goes into either the plus or the minus list, so the command restates the
			// whole mode state rather than only what changed.
			string newminus = "-";
			string newplus = "+";
			if (this.cbt.Checked == true)
			{
				newplus += "t";
			}
			else
			{
				newminus += "t";
			}
			if (this.cbn.Checked == true)
			{
				newplus += "n";
			}
			else
			{
				newminus += "n";
			}
			if (this.cbi.Checked == true)
			{
				newplus += "i";
			}
			else
			{
				newminus += "i";
			}
			if (this.cbc.Checked == true)
			{
				newplus += "c";
			}
			else
			{
				newminus += "c";
			}
			if (this.cbm.Checked == true)
			{
				newplus += "m";
			}
			else
			{
				newminus += "m";
			}
			if (this.cbp.Checked == true)
			{
				newplus += "p";
			}
			else
			{
				newminus += "p";
			}
			if (this.cbs.Checked == true)
			{
				newplus += "s";
			}
			else
			{
				newminus += "s";
			}
			if (this.cbz.Checked == true)
			{
				newplus += "z";
			}
			else
			{
				newminus += "z";
			}
			if (this.cbs2.Checked == true)
			{
				newplus += "S";
			}
			else
			{
				newminus += "S";
			}
			if (this.cbn2.Checked == true)
			{
				newplus += "N";
			}
			else
			{
				newminus += "N";
			}
			if (this.cbr2.Checked == true)
			{
				newplus += "R";
			}
			else
			{
				newminus += "R";
			}
			if (this.cbq2.Checked == true)
			{
				newplus += "Q";
			}
			else
			{
				newminus += "Q";
			}
			int l = 0;
			string parametres = string.Empty;
			// Empty or non-numeric limit text leaves l at 0, which sends -l even when the box is
			// checked.
			try
			{
				l = int.Parse(this.tbl.Text);
			}
			catch { }
			if ((this.cbl.Checked == true) && (l > 0))
			{
				newplus += "l";
				parametres += " " + l;
			}
			else
			{
				newminus += "l";
			}
			// With an empty key box neither +k nor -k is sent, so the channel's key is left as it
			// was.
			if (this.tbk.Text.Length > 0)
			{
				if (this.cbk.Checked == true)
				{
					newplus += "k";
					parametres += " " + this.tbk.Text;
				}
				else
				{
					newminus += "k";
				}
			}
			// With only t checked, a limit of 50 and the key "pw", this sends "+tlk-nicmpszSNRQ 50
			// pw". The parameters appear in the same order as l and k.
			this._serveur.Commandes.Mode(_chan, (newplus + newminus) + parametres);
			// Setting DialogResult closes the form when it is shown modally.
			this.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Releases the designer's component container along with the form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Lays out the controls and wires the KeyDown, Click and Load handlers that drive the
		/// dialog.
		/// </summary>
		private void InitializeComponent()
		{
			this.tbTopic = new TextBox();
			this.label1 = new Label();
			this.LV = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.columnHeader3 = new ColumnHeader();
			this.label2 = new Label();
			this.cbt = new CheckBox();
			this.label3 = new Label();
			this.cbm = new CheckBox();
			this.cbi = new CheckBox();
			this.cbn = new CheckBox();
			this.cbp = new CheckBox();
			this.cbs = new CheckBox();
			this.cbk = new CheckBox();
			this.cbl = new CheckBox();
			this.tbk = new TextBox();
			this.tbl = new TextBox();
			this.cbq2 = new CheckBox();
			this.cbz = new CheckBox();
			this.cbs2 = new CheckBox();
			this.cbn2 = new CheckBox();
			this.cbr2 = new CheckBox();
			this.cbc = new CheckBox();
			this.btnTopic = new Button();
			base.SuspendLayout();
			//
			//tbTopic
			//
			this.tbTopic.Location = new Point(12, 28);
			this.tbTopic.Multiline = true;
			this.tbTopic.Name = "tbTopic";
			this.tbTopic.Size = new Size(0x269, 0x3d);
			this.tbTopic.TabIndex = 0;
			this.tbTopic.KeyDown += this.VerificationTouchesTopic;
			//
			//label1
			//
			this.label1.Location = new Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new Size(0x59, 0x10);
			this.label1.TabIndex = 1;
			this.label1.Text = "Topic";
			//
			//LV
			//
			this.LV.Columns.AddRange(new ColumnHeader[] { this.columnHeader1, this.columnHeader2, this.columnHeader3 });
			this.LV.Location = new Point(0xf2, 130);
			this.LV.Name = "LV";
			this.LV.Size = new Size(0x183, 0xfd);
			this.LV.TabIndex = 2;
			this.LV.UseCompatibleStateImageBehavior = false;
			this.LV.View = View.Details;
			//
			//columnHeader1
			//
			this.columnHeader1.Text = "Host";
			this.columnHeader1.Width = 0xb0;
			//
			//columnHeader2
			//
			this.columnHeader2.Text = "Nick";
			this.columnHeader2.Width = 0x69;
			//
			//columnHeader3
			//
			this.columnHeader3.Text = "Date";
			this.columnHeader3.Width = 0x58;
			//
			//label2
			//
			this.label2.Location = new Point(0xf2, 0x71);
			this.label2.Name = "label2";
			this.label2.Size = new Size(0x52, 14);
			this.label2.TabIndex = 3;
			this.label2.Text = "Ban";
			//
			//cbt
			//
			this.cbt.Location = new Point(12, 130);
			this.cbt.Name = "cbt";
			this.cbt.Size = new Size(0x61, 20);
			this.cbt.TabIndex = 4;
			this.cbt.Text = "Mode t";
			this.cbt.UseVisualStyleBackColor = true;
			//
			//label3
			//
			this.label3.Location = new Point(12, 0x71);
			this.label3.Name = "label3";
			this.label3.Size = new Size(0x52, 14);
			this.label3.TabIndex = 5;
			this.label3.Text = "Modes";
			//
			//cbm
			//
			this.cbm.Location = new Point(12, 0xd0);
			this.cbm.Name = "cbm";
			this.cbm.Size = new Size(0x61, 20);
			this.cbm.TabIndex = 6;
			this.cbm.Text = "Mode m";
			this.cbm.UseVisualStyleBackColor = true;
			//
			//cbi
			//
			this.cbi.Location = new Point(12, 0xb6);
			this.cbi.Name = "cbi";
			this.cbi.Size = new Size(0x61, 20);
			this.cbi.TabIndex = 7;
			this.cbi.Text = "Mode i";
			this.cbi.UseVisualStyleBackColor = true;
			//
			//cbn
			//
			this.cbn.Location = new Point(12, 0x9c);
			this.cbn.Name = "cbn";
			this.cbn.Size = new Size(0x61, 20);
			this.cbn.TabIndex = 8;
			this.cbn.Text = "Mode n";
			this.cbn.UseVisualStyleBackColor = true;
			//
			//cbp
			//
			this.cbp.Location = new Point(12, 0xea);
			this.cbp.Name = "cbp";
			this.cbp.Size = new Size(0x61, 20);
			this.cbp.TabIndex = 10;
			this.cbp.Text = "Mode p";
			this.cbp.UseVisualStyleBackColor = true;
			//
			//cbs
			//
			this.cbs.Location = new Point(12, 0x104);
			this.cbs.Name = "cbs";
			this.cbs.Size = new Size(0x61, 20);
			this.cbs.TabIndex = 9;
			this.cbs.Text = "Mode s";
			this.cbs.UseVisualStyleBackColor = true;
			//
			//cbk
			//
			this.cbk.Location = new Point(12, 0x11e);
			this.cbk.Name = "cbk";
			this.cbk.Size = new Size(0x6a, 20);
			this.cbk.TabIndex = 12;
			this.cbk.Text = "Mode k";
			this.cbk.UseVisualStyleBackColor = true;
			//
			//cbl
			//
			this.cbl.Location = new Point(12, 0x138);
			this.cbl.Name = "cbl";
			this.cbl.Size = new Size(0x87, 20);
			this.cbl.TabIndex = 11;
			this.cbl.Text = "Mode l";
			this.cbl.UseVisualStyleBackColor = true;
			//
			//tbk
			//
			this.tbk.Location = new Point(0x7c, 0x11e);
			this.tbk.Name = "tbk";
			this.tbk.Size = new Size(0x61, 20);
			this.tbk.TabIndex = 13;
			//
			//tbl
			//
			this.tbl.Location = new Point(0x99, 0x137);
			this.tbl.Name = "tbl";
			this.tbl.Size = new Size(0x44, 20);
			this.tbl.TabIndex = 14;
			//
			//cbq2
			//
			this.cbq2.Location = new Point(0x7c, 0xea);
			this.cbq2.Name = "cbq2";
			this.cbq2.Size = new Size(0x61, 20);
			this.cbq2.TabIndex = 20;
			this.cbq2.Text = "Mode Q";
			this.cbq2.UseVisualStyleBackColor = true;
			//
			//cbz
			//
			this.cbz.Location = new Point(0x7c, 0x104);
			this.cbz.Name = "cbz";
			this.cbz.Size = new Size(0x61, 20);
			this.cbz.TabIndex = 19;
			this.cbz.Text = "Mode z";
			this.cbz.UseVisualStyleBackColor = true;
			//
			//cbs2
			//
			this.cbs2.Location = new Point(0x7c, 0x9c);
			this.cbs2.Name = "cbs2";
			this.cbs2.Size = new Size(0x61, 20);
			this.cbs2.TabIndex = 18;
			this.cbs2.Text = "Mode S";
			this.cbs2.UseVisualStyleBackColor = true;
			//
			//cbn2
			//
			this.cbn2.Location = new Point(0x7c, 0xb6);
			this.cbn2.Name = "cbn2";
			this.cbn2.Size = new Size(0x61, 20);
			this.cbn2.TabIndex = 17;
			this.cbn2.Text = "Mode N";
			this.cbn2.UseVisualStyleBackColor = true;
			//
			//cbr2
			//
			this.cbr2.Location = new Point(0x7c, 0xd0);
			this.cbr2.Name = "cbr2";
			this.cbr2.Size = new Size(0x61, 20);
			this.cbr2.TabIndex = 16;
			this.cbr2.Text = "Mode R";
			this.cbr2.UseVisualStyleBackColor = true;
			//
			//cbc
			//
			this.cbc.Location = new Point(0x7c, 0x82);
			this.cbc.Name = "cbc";
			this.cbc.Size = new Size(0x61, 20);
			this.cbc.TabIndex = 15;
			this.cbc.Text = "Mode c";
			this.cbc.UseVisualStyleBackColor = true;
			//
			//btnTopic
			//
			this.btnTopic.Location = new Point(0x22f, 392);
			this.btnTopic.Name = "btnTopic";
			this.btnTopic.Size = new Size(0x46, 0x17);
			this.btnTopic.TabIndex = 21;
			this.btnTopic.Text = "Appliquer";
			this.btnTopic.UseVisualStyleBackColor = true;
			this.btnTopic.Click += this.Valider;
			//
			//ChanInfos
			//
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(0x284, 0x1a8);
			base.Controls.Add(this.btnTopic);
			base.Controls.Add(this.cbq2);
			base.Controls.Add(this.cbz);
			base.Controls.Add(this.cbs2);
			base.Controls.Add(this.cbn2);
			base.Controls.Add(this.cbr2);
			base.Controls.Add(this.cbc);
			base.Controls.Add(this.tbl);
			base.Controls.Add(this.tbk);
			base.Controls.Add(this.cbk);
			base.Controls.Add(this.cbl);
			base.Controls.Add(this.cbp);
			base.Controls.Add(this.cbs);
			base.Controls.Add(this.cbn);
			base.Controls.Add(this.cbi);
			base.Controls.Add(this.cbm);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.cbt);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.LV);
			base.Controls.Add(this.label1);
			base.Controls.Add(this.tbTopic);
			base.Name = "ChanInfos";
			this.Text = "Informations";
			this.Load += this.Chargement;
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		
		/// <summary>
		/// Set by the constructor before InitializeComponent, and used as the target of every Topic
		/// and Mode call.
		/// </summary>
		private string _chan = string.Empty;
	}
}
