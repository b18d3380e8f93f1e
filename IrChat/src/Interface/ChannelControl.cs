/*
 * Provides the Windows Forms view of one IRC tab: a chat RichTextBox, a nick list and a command
 * box, all bound to one server and one channel or nick name. Lines to display enter through
 * WriteLine, which uses Invoke to run AddLine on the UI thread. AddLine strips the U+0003 colour
 * codes into Coloration runs and rebuilds the chat RTF in one static hidden RichTextBox that every
 * instance shares under a static lock. The nick list methods keep the _users dictionary and the
 * ListView rows in step, using the prefixes ~ & @ % + both for access flags and for NickComparer's
 * ordering. Text typed in ircCmde goes to EnvoiEtAfficher on Return, which handles a few slash
 * commands itself and sends the rest raw.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Media;
using System.Windows.Forms;
using IrChat.Common;
using IrChat.Communication;
using IrChat.Config;
using Values = IrChat.Config.Values;

namespace IrChat.Interface
{
	internal class ChannelControl : UserControl
	{
		#region Déclarations

		/// <summary>
		/// One colour run in a displayed line: start is the run's offset in the text once all codes
		/// are stripped, len its length, col1 the foreground index and col2 the background index,
		/// with -1 meaning the chat's own background.
		/// </summary>
		struct Coloration
		{
			public int start;
			public int len;
			public int col1;
			public int col2;

			public Coloration(int Start, int Len, int Col1, int Col2)
			{
				start = Start;
				len = Len;
				col1 = Col1;
				col2 = Col2;
			}
		}

		/// <summary>
		/// Win32 scroll message and its "scroll to bottom" code, sent after each write so the
		/// newest line stays visible.
		/// </summary>
		private const uint WM_VSCROLL = 0x115;
		private const int SB_BOTTOM = 7;

		/// <summary>
		/// WM_R1 needs two U+0003 characters: a code, its text, then everything from the next
		/// U+0003 on. WM_R2 takes the last code and runs its text to the end of the line.
		/// </summary>
		private const string WM_R1 = "^([^\u0003]*)\u0003([0-9]{1,2},[0-9]{1,2}|[0-9]{1,2})([^\u0003]*)\u0003(.*)$";
		private const string WM_R2 = "^([^\u0003]*)\u0003([0-9]{1,2},[0-9]{1,2}|[0-9]{1,2})([^\u0003]*)$";

		private Serveur _serveur;
		/// <summary>
		/// Scratch box shared by every instance for building RTF; AddLine guards it with _lock.
		/// </summary>
		static private RichTextBox _rtb = new RichTextBox();
		private bool _partparform;
		static private object _lock = new object();
		private NickComparer _nicksorter = new NickComparer();
		/// <summary>
		/// Static, so only one channel-info request thread runs at a time across all tabs.
		/// </summary>
		static Thread _thinfos;
		private readonly Channel _parent;
		/// <summary>
		/// Sent-line history, capped at CDE_HIST_MAX. _cdeind ranges from 0 to Count, and Count
		/// means the box is past the newest entry and empty.
		/// </summary>
		private List<string> _cdehist = new List<string>();
		private const int CDE_HIST_MAX = 20;
		private int _cdeind;
		static private Regex r1 = new Regex(WM_R1, RegexOptions.Compiled);
		static private Regex r2 = new Regex(WM_R2, RegexOptions.Compiled);
		private string _configfile = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf("\\") + 1) + "IrChat.config";
		private string _nom = string.Empty;
		private string _serveurname = string.Empty;
		private Dictionary<string, Access> _users = new Dictionary<string, Access>();
		private CommandesChannel _commandes;
		private string _serveurid;
		#endregion
		#region Constructeurs

		/// <summary>
		/// Builds the child controls only; no server, parent, name or command object is set.
		/// </summary>
		public ChannelControl()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Constructeur paramétré du channel.
        /// </summary>
        /// <param name="ChannelName">Nom du channel</param>
        /// <param name="ServerName">Nom du serveur</param>
        /// <param name="ServeurId">ID du serveur</param>
        /// <param name="Parent">Channel dont le control est le parent</param>
		public ChannelControl(string ChannelName, string ServerName, string ServeurId, Channel Parent)
		{
			InitializeComponent();

            // Reading Handle creates the window handle, which Invoke in WriteLine and the nick
            // list methods requires; the handle string also gives each instance a distinct Name.
            this.Text = this._nom = ChannelName;
            this._serveurname = ServerName;
            this._serveurid = ServeurId;
            this._parent = Parent;
            this.Name = this.Handle.ToString();

            this._commandes = new CommandesChannel(Principal.Serveurs[ServeurId], this._nom);

			this.ircNicklist.ListViewItemSorter = this._nicksorter;
			this.ircNicklist.Sort();

            this._serveur = Principal.Serveurs[ServeurId];

			#region Gestion de la Config graphique

            this.ircChat.BackColor = Values.Apparence.ChannelBackColor;
            this.ircChat.ForeColor = Values.Apparence.ChannelForeColor;

            this.ircCmde.BackColor = Values.Apparence.TextboxBackColor;
            this.ircCmde.ForeColor = Values.Apparence.TextboxForeColor;

            this.ircNicklist.BackColor = Values.Apparence.NicklistBackColor;
            this.ircNicklist.ForeColor = Values.Apparence.NicklistForeColor;

            this.ircNicklist.ContextMenuStrip = Principal.Instance.cmNicklist;
            this.ircChat.ContextMenuStrip = Principal.Instance.cmChannel;
			#endregion
            // These settings apply to the shared _rtb, so the most recently built instance sets
            // its colours. The large width keeps long lines from wrapping, and AddLine's offsets
            // count from the start of a visual line.
            _rtb.Hide();
            _rtb.Width = (int)Math.Round(3.5 * 1000.0);
            _rtb.Multiline = true;
            _rtb.BackColor = ircChat.BackColor;
            _rtb.ForeColor = ircChat.ForeColor;
		}
		#endregion
		#region Propriétées

		public CommandesChannel Commandes { get { return this._commandes; } }

		public string Nom
		{
			get
			{
				return this._nom;
			}
			set
			{
				this._nom = value;
			}
		}

		public string ServerName
		{
			get
			{
				return this._serveurname;
			}
			set
			{
				this._serveurname = value;
			}
		}

		public Dictionary<string, Access> Users { get { return this._users; } }

		public string ServeurId
		{
			get
			{
				return this._serveurid;
			}
			set
			{
				_serveurid = value;
			}
		}

		/// <summary>
		/// The server status tab uses the reserved name "$tatus".
		/// </summary>
		public bool IsStatus { get { return this._nom == "$tatus"; } }

		/// <summary>
		/// SubItems[1] holds the bare nick; the item's own Text holds the nick with its access
		/// prefix.
		/// </summary>
		public List<string> SelectedNicks
		{
			get
			{
				List<string> sl = new List<string>();
				foreach (ListViewItem lvi in this.ircNicklist.SelectedItems)
				{
					sl.Add(lvi.SubItems[1].Text);
				}
				return sl;
			}
		}

		public List<string> NicksOnChannel
		{
			get
			{
				List<string> sl = new List<string>();
				foreach (ListViewItem lvi in this.ircNicklist.Items)
				{
					sl.Add(lvi.SubItems[1].Text);
				}
				return sl;
			}
		}
		#endregion
		#region Ajout de Texte

		static private bool IsNumeric(char ch)
		{
			if (ch >= '0' && ch <= '9')
				return true;
			return false;
		}

		private delegate void AddLineDelegate(string Line, Color Couleur);

		/// <summary>
		/// Works on the UI thread only, reached through WriteLine. It strips colour codes from Line
		/// into a list of runs, then appends the plain text and applies the runs inside _rtb. Any
		/// exception falls back to appending the raw line with an "ERREUR : " prefix.
		/// </summary>
		private void AddLine(string Line, Color Couleur)
		{
            // Tints the tab title with the line's colour when the tab is not active, unless the
            // title already shows TabTitleTextColor.
            if (Principal.Instance.GetActive() != this._parent && this._parent.ForeColor != Values.Apparence.TabTitleTextColor)
			{
				this._parent.ForeColor = Couleur;
			}

			try
			{
                this.ircChat.AppendText("\r\n");

                this.ircChat.SelectionStart = ircChat.GetFirstCharIndexOfCurrentLine();
                this.ircChat.SelectionBackColor = ircChat.BackColor;
                this.ircChat.SelectionColor = ircChat.ForeColor;

				List<Coloration> l = new List<Coloration>();

				string str = Line;

				string work = str;
				int after = -1;
				while (r1.Matches(work).Count > 0)
				{
					Match m = r1.Matches(work)[0];
					string before = m.Groups[1].Value;
					string colors = m.Groups[2].Value;
					string text = m.Groups[3].Value;
					string after2 = m.Groups[4].Value;

					int start = work.IndexOf("\u0003");
					int len = text.Length;
					int col1 = 0; int col2 = after;

					if (colors.Contains(","))
					{
						col1 = int.Parse(colors.Split(",".ToCharArray())[0]);
						col2 = int.Parse(colors.Split(",".ToCharArray())[1]);
					}
					else
					{
						col1 = int.Parse(colors);
					}
					l.Add(new Coloration(start, len, col1, col2));

					if (after2.Length > 0 && IsNumeric(after2[0]))
					{
						after = col2;
						work = (before + text + "\u0003" + after2);
					}
					else
					{
						after = -1;
						work = (before + text + after2);
					}
				}
				while (r2.Matches(work).Count > 0)
				{
					Match m = r2.Matches(work)[0];
					string before = m.Groups[1].Value;
					string colors = m.Groups[2].Value;
					string text = m.Groups[3].Value;

					int start = work.IndexOf("\u0003");
					int len = text.Length;
					int col1 = 0; int col2 = after;

					if (colors.Contains(","))
					{
						col1 = int.Parse(colors.Split(",".ToCharArray())[0]);
						col2 = int.Parse(colors.Split(",".ToCharArray())[1]);
					}
					else
					{
						col1 = int.Parse(colors);
					}
					l.Add(new Coloration(start, len, col1, col2));

					work = (before + text);
				}

				lock (_lock)
				{
					// Sous Mono, la sélection laissée par la ligne précédente fait perdre AppendText
					// quand le texte du channel est plus court : on la retire d'abord.
					_rtb.Select(0, 0);
                    _rtb.Rtf = (ircChat.Rtf);
					_rtb.AppendText(work);
					if (this._nom != "$tatus")
					{
						foreach (Coloration c in l)
						{
							// Both indexes must fall inside WriteColors, whose value names are
							// turned into Color through Color.FromName. A col2 of -1 passes this
							// check and maps to the box background. Out-of-range runs stay
							// uncoloured, and the status tab gets stripped text with no colours.
							if (c.col1 < Enum.GetValues(typeof(WriteColors)).Length && c.col2 < Enum.GetValues(typeof(WriteColors)).Length)
							{
								Color cp1 = Color.FromName(Enum.GetValues(typeof(WriteColors)).GetValue(c.col1).ToString());
								Color cp2;
								if (c.col2 == -1)
								{
									cp2 = _rtb.BackColor;
								}
								else
								{
									cp2 = Color.FromName(Enum.GetValues(typeof(WriteColors)).GetValue(c.col2).ToString());
								}
								int start = _rtb.GetFirstCharIndexOfCurrentLine();

								_rtb.SelectionStart = (start + c.start);
								_rtb.SelectionLength = (c.len);
								_rtb.SelectionColor = (cp1);
								_rtb.SelectionBackColor = (cp2);
							}
						}
					}
					// Copying the RTF back replaces the whole chat content, so ircChat never holds
					// a partial edit.
					ircChat.Rtf = (_rtb.Rtf);
				}

				this.ircChat.DeselectAll();

				NativeMethods.SendMessage(this.ircChat.Handle, WM_VSCROLL, SB_BOTTOM, 0);

				this.ircChat.Invalidate();
			}
			catch (Exception)
			{
				this.ircChat.AppendText("ERREUR : " + Line);

				this.ircChat.DeselectAll();

				NativeMethods.SendMessage(this.ircChat.Handle, WM_VSCROLL, SB_BOTTOM, 0);

				this.ircChat.Invalidate();
			}
		}

		/// <summary>
		/// Invoke blocks until AddLine has finished on the UI thread, so network threads can call
		/// this directly.
		/// </summary>
		public void WriteLine(string Line, Color Couleur)
		{
			Invoke(new AddLineDelegate(AddLine), new object[] { Line, Couleur });
		}

		public void WriteLine(string Line)
		{
            Invoke(new AddLineDelegate(AddLine), new object[] { Line, Values.Apparence.TabTitleActionColor });
		}
		#endregion
		#region Methodes pour le Nicklist

		/// <summary>
		/// Returns the highest flag held, in the order Owner, Protect, Op, Halfop, Voice. An
		/// unknown nick gives None.
		/// </summary>
		public ChannelAccess GetAccess(string Nick)
		{
			if (_users.ContainsKey(Nick))
			{
				if (_users[Nick].Owner)
					return ChannelAccess.Owner;

				if (_users[Nick].Protect)
					return ChannelAccess.Protect;

				if (_users[Nick].Op)
					return ChannelAccess.Op;

				if (_users[Nick].Halfop)
					return ChannelAccess.Halfop;

				if (_users[Nick].Voice)
					return ChannelAccess.Voice;

				return ChannelAccess.None;
			}

			return ChannelAccess.None;
		}

		private delegate void AddItemDelegate(ListViewItem Item);

		private void AddItem(ListViewItem Item)
		{
            ircNicklist.Items.Add(Item);
		}

		public void AddNick(string Nick)
		{
			Access user;
			if (!_users.ContainsKey(Nick))
			{
				user = new Access();
				user.Owner = Nick.StartsWith("~");
				user.Protect = Nick.StartsWith("&");
				user.Op = Nick.StartsWith("@");
				user.Halfop = Nick.StartsWith("%");
				user.Voice = Nick.StartsWith("+");

				if (Nick.StartsWith("~") || Nick.StartsWith("&") || Nick.StartsWith("@") || Nick.StartsWith("%") || Nick.StartsWith("+"))
				{
					this._users.Add(Nick.Substring(1), user);
				}
				else
				{
					this._users.Add(Nick, user);
				}
			}
			else
			{
				throw new ArgumentException("Nick deja present dans la liste");
			}

			ListViewItem lvi = new ListViewItem(Nick);
			if (Nick.StartsWith("~") || Nick.StartsWith("&") || Nick.StartsWith("@") || Nick.StartsWith("%") || Nick.StartsWith("+"))
			{
				lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, Nick.Substring(1)));
			}
			else
			{
				lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, Nick));
			}

			
			// The colour is looked up by the first character, so a nick with no prefix is looked
			// up by its first letter.
			if (Principal.NicksColors.ContainsKey(Nick.Substring(0, 1)))
			{
				lvi.ForeColor = Principal.NicksColors[Nick.Substring(0, 1)];
			}

			Invoke(new AddItemDelegate(AddItem), new object[] { lvi });
		}

		private delegate void DelItemDelegate(string Item);

		/// <summary>
		/// FindItemWithText matches the item Text exactly, so the bare name and each prefixed form
		/// are tried in turn.
		/// </summary>
		private void DelItem(string Item)
		{
            ircNicklist.Items.Remove(ircNicklist.FindItemWithText(Item, false, 0, false));
            ircNicklist.Items.Remove(ircNicklist.FindItemWithText("~" + Item, false, 0, false));
            ircNicklist.Items.Remove(ircNicklist.FindItemWithText("@" + Item, false, 0, false));
            ircNicklist.Items.Remove(ircNicklist.FindItemWithText("&" + Item, false, 0, false));
            ircNicklist.Items.Remove(ircNicklist.FindItemWithText("%" + Item, false, 0, false));
            ircNicklist.Items.Remove(ircNicklist.FindItemWithText("+" + Item, false, 0, false));
		}

		/// <summary>
		/// Nick must be the bare name, because that is the _users key.
		/// </summary>
		public void RemoveNick(string Nick)
		{
			Invoke(new DelItemDelegate(DelItem), new object[] { Nick });
			this._users.Remove(Nick);
		}

		private delegate void ChangeItemDelegate(string Ancien, string Nouveau);

		/// <summary>
		/// Ancien is a full user string reduced to the nick by Irc.NickFromUser. The Access is
		/// cloned under the new key; the indexer throws if the old nick is unknown, and Add throws
		/// if Nouveau already exists. The list is re-sorted because the display text changed.
		/// </summary>
		private void ChangeItem(string Ancien, string Nouveau)
		{
			string nick = Irc.NickFromUser(Ancien);
			this._users.Add(Nouveau, this._users[nick].Clone());
			this._users.Remove(nick);
			foreach (ListViewItem lvi in this.ircNicklist.Items)
			{
				if (lvi.SubItems[1].Text == nick)
				{
					lvi.SubItems[1].Text = (Nouveau);
					lvi.SubItems[0].Text = (lvi.SubItems[0].Text.Replace(nick, Nouveau));
					break;
				}
			}
			this.ircNicklist.Sort();
		}

		public void ChangeNick(string Ancien, string Nouveau)
		{
			Invoke(new ChangeItemDelegate(ChangeItem), new object[] { Ancien, Nouveau });
		}

		private delegate void ClearItemsDelegate();

		private void ClearItems()
		{
            ircNicklist.Items.Clear();
		}

		public void ViderNicklist()
		{
			Invoke(new ClearItemsDelegate(ClearItems));
			this._users.Clear();
		}

		private delegate void QuitDelegate();

		private void Quit()
		{
			base.Dispose();
		}

		/// <summary>
		/// Disposes only after Fermeture has set _partparform. A part that this tab did not request
		/// leaves the control alive.
		/// </summary>
		public void Quitter()
		{
			if (this._partparform)
				Invoke(new QuitDelegate(Quit));
		}
		#endregion
		#region Ecrire

		/// <summary>
		/// Drops the oldest entry past 20. The Return handler then moves _cdeind to Count, so the
		/// first Up shows the newest line.
		/// </summary>
		private void CdeHistAdd(string Commande)
		{
			this._cdehist.Add(Commande);
			if (this._cdehist.Count > CDE_HIST_MAX)
				this._cdehist.RemoveAt(0);
			this._cdeind = this._cdehist.Count - 1;
		}

		private void CommandeKeyDown(object sender, KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				// Ctrl+K puts U+0003 at the caret or in place of the selection. Setting Text
				// resets the caret, so it is moved back to just after the inserted code.
				case (Keys.K):
					int pos = this.ircCmde.SelectionStart;
					if (e.Control)
					{
						if (this.ircCmde.SelectionLength == 0)
						{
							this.ircCmde.Text = this.ircCmde.Text.Insert(this.ircCmde.SelectionStart, "\u0003");
						}
						else
						{
							this.ircCmde.Text = this.ircCmde.Text.Substring(0, this.ircCmde.SelectionStart) + "\u0003" + this.ircCmde.Text.Substring(this.ircCmde.SelectionStart + this.ircCmde.SelectionLength);
						}
						e.SuppressKeyPress = true;
						this.ircCmde.SelectionStart = pos + 1;
					}
					break;
				case (Keys.Return):
					this.EnvoiEtAfficher(this.ircCmde.Text);
					this._cdeind = _cdehist.Count;
					e.SuppressKeyPress = true;
					this.ircCmde.Text = string.Empty;
					break;
				// With history [a,b,c] and _cdeind at 3: Up shows c (2), then b (1). Down goes
				// back to c (2), then to 3 with an empty box. A further Down only beeps.
				case (Keys.Up):
					if (_cdeind <= 0)
						System.Media.SystemSounds.Beep.Play();
					else
					{
						_cdeind--;
						this.ircCmde.Text = this._cdehist[this._cdeind];
					}
					e.SuppressKeyPress = true;
					break;
				case (Keys.Down):
					if (_cdeind == this._cdehist.Count - 1)
					{
						this._cdeind++;
						this.ircCmde.Text = string.Empty;
					}
					else if (_cdeind == this._cdehist.Count)
						System.Media.SystemSounds.Beep.Play();
					else
					{
						_cdeind++;
						this.ircCmde.Text = this._cdehist[this._cdeind];
					}
					e.SuppressKeyPress = true;
					break;
				case (Keys.Tab):
					e.SuppressKeyPress = true;
					break;
			}
		}

		/// <summary>
		/// Every line, empty ones included, goes into the history. Slash lines are split on spaces
		/// into at most four parts; the last part keeps any remaining spaces.
		/// </summary>
		internal void EnvoiEtAfficher(string Message)
		{
			this.CdeHistAdd(Message);
			if (Message.StartsWith("/"))
			{
				string[] sl = Message.Substring(1).Split(" ".ToCharArray(), 4);
				switch (sl[0])
				{
					case "echo":
						switch (sl.Length > 1 ? sl[1] : string.Empty)
						{
							case "ip":
                                WriteLine(Commun.GetResString("EchoMessage.IP") + _serveur.Connection.Ip);
								break;
							case "host":
                                WriteLine(Commun.GetResString("EchoMessage.Host") + _serveur.Connection.Host);
								break;
						}
						break;
					case "nick":
						if (sl.Length < 2)
						{
							WriteLine("/nick : Pas assez de parametres.");
							break;
						}
						// Before registration, a valid nick also updates the local
						// Connection.Nick; the NICK command is sent in every case.
						if (!this._serveur.Registered)
						{
							if (Irc.Regexp.NickName.IsMatch(sl[1]))
							{
								_serveur.Connection.Nick = sl[1];
							}
						}
						this._serveur.Commandes.Raw("nick " + sl[1]);
						break;
					case "kick":
						string chan = string.Empty;
						string nick = string.Empty;
						string reason = string.Empty;
						// A missing argument raises IndexOutOfRangeException on sl, which is
						// reported as a usage message. Without a channel, the reason is all text
						// after the second space: "/kick bob go away" gives the reason "go away".
						try
						{
							if (sl[1].StartsWith("#"))
							{
								chan = sl[1];
								nick = sl[2];
								if (sl.Length > 3) reason = sl[3];
							}
							else
							{
								chan = this._nom;
								nick = sl[1];
								if (sl.Length > 2) reason = Message.Split(" ".ToCharArray(), 3)[2];
							}
							this._serveur.Commandes.Kick(chan, nick, reason);
						}
						catch (IndexOutOfRangeException)
						{
                            WriteLine("/kick : Pas assez de parametres.");
						}
						break;
					case "ban":
						try
						{
							if (sl[1].StartsWith("#"))
							{
								this._serveur.Commandes.Ban(sl[1], sl[2]);
							}
							else
							{
								this._serveur.Commandes.Ban(this._nom, sl[1]);
							}
						}
						catch (IndexOutOfRangeException)
						{
                            WriteLine("/ban : Pas assez de parametres.");
						}
						break;
                    case "me":
                        if (sl.Length < 2)
                        {
                            WriteLine("/me : Pas assez de parametres.");
                            break;
                        }
                        // Splitting with an empty separator array splits on whitespace, so element
                        // [1] is everything after "/me ". The action is echoed locally with the
                        // Action colour code.
                        this._serveur.Commandes.Action(this._nom, Message.Split("".ToCharArray(), 2)[1]);
                        WriteLine(
                            "\u0003" + Values.MessageColor.Action +
                            Irc.Timestamp() + " *" +
                            this._serveur.Connection.Nick + " " +
                            Message.Split("".ToCharArray(), 2)[1]);
                        break;
					case "quit":
						// Substring(6) skips "/quit ", which leaves the quit message.
						if (sl.Length > 1)
							this._serveur.Connection.Disconnect(Message.Substring(6));
						break;
					default:
						// Unknown commands are sent as raw lines without the leading slash.
						this._serveur.Commandes.Raw(Message.Substring(1));
						break;
				}
			}
			else
			{
				// Plain text goes as PRIVMSG to this tab's name, a channel or a nick, and is
				// echoed with the configured marks around our nick.
				this._serveur.Commandes.Privmsg(this._nom, Message);
                WriteLine(
                    Irc.Timestamp() + " " +
                    Principal.BeforeNick + this._serveur.Connection.Nick + Principal.AfterNick +
                    " " + Message);
            }

            External.Instance.FireWrite(this._serveurid, this._nom, Message);

            // This reads the textbox rather than Message. The Return handler clears the box only
            // after this call returns, so a typed /quit, with or without a reason, still
            // disconnects the server here.
            if (this.ircCmde.Text.StartsWith("/quit ") || this.ircCmde.Text == "/quit")
				Principal.Instance.DeconnecterServeur(this._serveurid, false);
		}
		#endregion

        /// <summary>
        /// Copies any chat selection to the clipboard, clears it, and sends focus back to the
        /// command box for both the chat and the nick list.
        /// </summary>
        private void MouseUpGeneral(object sender, MouseEventArgs e)
        {
            if (sender == ircChat)
            {
                if (this.ircChat.SelectedText.Length > 0)
                    Clipboard.SetData(DataFormats.Text, this.ircChat.SelectedText);
                this.ircChat.DeselectAll();
            }
            this.ircCmde.Focus();
        }

		public void Activation()
		{
			// Black marks the tab title as read, undoing the tint that AddLine applies to inactive
			// tabs.
			this._parent.ForeColor = Color.Black;
			this.ircChat.Invalidate();
			this.ircCmde.Focus();
		}

		/// <summary>
		/// A channel gets a PART, and disposal waits for Quitter. The status tab disconnects the
		/// server. A private conversation is removed from the server's Channels and its parent
		/// closes at once.
		/// </summary>
		public void Fermeture()
		{
			_partparform = true;
			if (this._nom.StartsWith("#"))
			{
				_serveur.Commandes.Part(this._nom);
			}
			else if (this._nom == "$tatus")
			{
				Principal.Instance.DeconnecterServeur(this._serveurid, true);
			}
			else
			{
				this._serveur.Channels.Remove(this._nom);
				this._parent.Quitter();
			}
		}

		private void DblClick(object sender, MouseEventArgs e)
		{
			string nick = ircNicklist.SelectedItems[0].Text;
			int sparam = nick[0];
			// These are the character codes of ~ & @ % +, the same access prefixes used across the
			// nick list.
			if (sparam == 126 || sparam == 38 || sparam == 64 || sparam == 37 || sparam == 43)
			{
				nick = nick.Substring(1);
			}

			if (this._serveur.Channels.ContainsKey(nick))
			{
				foreach (Form f in Principal.Instance.MdiChildren)
				{
					if (f.Text == nick + "@" + this._serveur)
					{
						f.Activate();
					}
				}
			}
			else
			{
				Principal.Instance.CreateChannel(this._serveurname, this._serveurid, nick);
			}
		}

		#region Extraction, Detection

		/// <summary>
		/// Returns the word under a screen point. It takes the last separator before the caret
		/// index as firstchar, and the first separator after it, or the text end, as lastchar. For
		/// "hi bob!" with the point on the 'o' at index 4, the space at 2 and the '!' at 6 give
		/// "bob". With no separator before the point, the result is empty.
		/// </summary>
		public string DetectionMot(Point ScreenPt)
		{
            char[] sep = new char[] { ' ', '-', '+', '*', '/', '=', '(', ')', '[', ']', '{', '}', '&', '$', '%', ',', ';', '?', '.', ':', '/', '!', '§', '\0', '\0', '\0', '\0' };
            // The last four slots are filled here with the double quote, the apostrophe, CR and
            // LF.
            sep[23] = "\"".ToCharArray()[0]; sep[24] = "'".ToCharArray()[0]; sep[25] = "\r".ToCharArray()[0]; sep[26] = "\n".ToCharArray()[0];

			int cindex = this.ircChat.GetCharIndexFromPosition(this.ircChat.PointToClient(ScreenPt));

			int firstchar = -1;
			int lastchar = this.ircChat.Text.Length;

			foreach (char c in sep)
			{
				int lastindex = this.ircChat.Find(c.ToString(), 0, cindex, RichTextBoxFinds.Reverse);
				if (lastindex > firstchar)
					firstchar = lastindex;
			}

			if (firstchar < 0)
				return string.Empty;

			if (cindex + 1 == this.ircChat.Text.Length)
				lastchar = this.ircChat.Text.Length;
			else
				lastchar = this.ircChat.Find(sep, cindex + 1);
			// Le dernier mot du texte n'est suivi d'aucun séparateur.
			if (lastchar < 0)
				lastchar = this.ircChat.Text.Length;

			if (lastchar - firstchar + 1 < 0)
			{
				return string.Empty;
			}

			return this.ircChat.Text.Substring(firstchar + 1, lastchar - firstchar - 1);
		}
		#endregion

		#region changem odes en nicklist

		private delegate void ChangeNickModeDelegate(string Nick, string Mode, bool Ajout);

		/// <summary>
		/// Mode letters q, a, o, h and v set or clear the matching flag; other letters change no
		/// flag, and unknown nicks are ignored. The displayed prefix is then recomputed for the
		/// first row whose bare nick matches.
		/// </summary>
		void ChangeNickMode(string Nick, string Mode, bool Ajout)
		{
			if (!_users.ContainsKey(Nick))
				return;

			switch (Mode)
			{
				case "q":
                    this._users[Nick].Owner = Ajout;
					break;
				case "a":
                    this._users[Nick].Protect = Ajout;
					break;
				case "o":
                    this._users[Nick].Op = Ajout;
					break;
				case "h":
                    this._users[Nick].Halfop = Ajout;
					break;
				case "v":
                    this._users[Nick].Voice = Ajout;
					break;
			}

			int ancienacces;
			string newstatus;

			foreach (ListViewItem l in ircNicklist.Items)
			{
				if (l.SubItems[1].Text == Nick)
				{
					ancienacces = 0;
					if (l.SubItems[0].Text.StartsWith("~"))
					{
						ancienacces = 5;
					}
					if (l.SubItems[0].Text.StartsWith("&"))
					{
						ancienacces = 4;
					}
					if (l.SubItems[0].Text.StartsWith("@"))
					{
						ancienacces = 3;
					}
					if (l.SubItems[0].Text.StartsWith("%"))
					{
						ancienacces = 2;
					}
					if (l.SubItems[0].Text.StartsWith("+"))
					{
						ancienacces = 1;
					}

					int acces = ancienacces;

					// The cascade lands on the highest flag held: 5 for Owner down to 1 for Voice,
					// or 0 for none. With only Op set, 4 drops to 3 because Protect is clear, then
					// stays at 3 because Op is set, which gives "@".
					if (this._users[Nick].Owner)
						acces = 5;
					else
						acces = 4;

					if (!this._users[Nick].Protect && acces < 5)
						acces = 3;
					if (!this._users[Nick].Op && acces < 4)
						acces = 2;
					if (!this._users[Nick].Halfop && acces < 3)
						acces = 1;
					if (!this._users[Nick].Voice && acces < 2)
						acces = 0;

					if (acces != ancienacces)
					{
						newstatus = l.SubItems[0].Text;
						if (acces == 0)
						{
							l.SubItems[0].Text = (newstatus.Substring(1));
						}
						else
						{
							// A bare nick gets a "-" placeholder, so Substring(1) always removes
							// one character: "bob" with +v becomes "-bob", then "+bob".
							if (ancienacces == 0)
								newstatus = "-" + newstatus;
							if (acces == 1)
								l.SubItems[0].Text = ("+" + newstatus.Substring(1));
							else if (acces == 2)
								l.SubItems[0].Text = ("%" + newstatus.Substring(1));
							else if (acces == 3)
								l.SubItems[0].Text = ("@" + newstatus.Substring(1));
							else if (acces == 4)
								l.SubItems[0].Text = ("&" + newstatus.Substring(1));
							else if (acces == 5)
								l.SubItems[0].Text = ("~" + newstatus.Substring(1));
						}

						if (Principal.NicksColors.ContainsKey(l.SubItems[0].Text.Substring(0, 1)))
						{
							l.ForeColor = Principal.NicksColors[l.SubItems[0].Text.Substring(0, 1)];
						}
						else
						{
							l.ForeColor = Color.White;
						}
						ircNicklist.Sort();
					}
					return;
				}
			}
		}

		public void NickMode(string Nick, string Mode, bool Ajout)
		{
			Invoke(new ChangeNickModeDelegate(ChangeNickMode), new object[] { Nick, Mode, Ajout });
		}
		#endregion

		/// <summary>
		/// A nick on the channel, matched without regard to case, opens a private tab. A word
		/// starting with # joins that channel. Anything else opens the channel info.
		/// </summary>
		private void ChannelDblClick(object sender, EventArgs e)
		{
			string s = DetectionMot(Cursor.Position);

			if (this.NicksOnChannel.Contains(s, StringComparer.OrdinalIgnoreCase))
			{
				Principal.Instance.CreateChannel(this._serveurname, this._serveurid, s);
			}
			else if (s.StartsWith("#"))
			{
				Principal.Serveurs[this._serveurid].JoinChannel(s);
			}
			else
			{
				this.ChannelInfos();
			}
		}

		/// <summary>
		/// A live info thread makes this call a no-op.
		/// </summary>
		private void ChannelInfos()
		{
			if (_thinfos != null)
				if (_thinfos.IsAlive)
					return;

			_thinfos = new Thread(new ThreadStart(this.ChannelInfosThread));
			_thinfos.IsBackground = true;
			_thinfos.Start();
		}

		/// <summary>
		/// The static ChanInfoDmd flag blocks overlapping requests. MODE, the +b list and TOPIC are
		/// requested in turn, each waiting up to 5000 ms on ChanInfoEvt; any timeout reports
		/// failure, clears the flag and stops. ShowDialog runs on this background thread and blocks
		/// it until closed, so _thinfos stays alive and further requests are ignored meanwhile.
		/// </summary>
		private void ChannelInfosThread()
		{
			if (Serveur.ChanInfoDmd)
				return;

			Serveur.ChanInfoDmd = true;

			Serveur.ChanInfoBans.Clear();

			this._serveur.Commandes.Mode(this._nom);
			if (!Serveur.ChanInfoEvt.WaitOne(5000, false))
			{
				this.WriteLine("\u0003" + Values.MessageColor.Connection + Commun.GetResString("Commun.InfoChannelImpossible"));
				Serveur.ChanInfoDmd = false;
				return;
			}
			this._serveur.Commandes.Mode(this._nom, "+b");
			if (!Serveur.ChanInfoEvt.WaitOne(5000, false))
			{
				this.WriteLine("\u0003" + Values.MessageColor.Connection + Commun.GetResString("Commun.InfoChannelImpossible"));
				Serveur.ChanInfoDmd = false;
				return;
			}

			this._serveur.Commandes.Topic(this._nom);
			if (!Serveur.ChanInfoEvt.WaitOne(5000, false))
			{
				this.WriteLine("\u0003" + Values.MessageColor.Connection + Commun.GetResString("Commun.InfoChannelImpossible"));
				Serveur.ChanInfoDmd = false;
				return;
			}

			Serveur.ChanInfoDmd = false;

			ChanInfos Infos = new ChanInfos(this._nom, _serveurid);
			Infos.ShowDialog();
			Infos.Dispose();
		}

		public void ReloadColors()
		{
			Invoke(new VoidDelegate(this.ReloadColorsDelegate));
		}

		/// <summary>
		/// Applies the new configured colours. Inside the copied text, only characters still
		/// showing the old default foreground or background are recoloured, so explicit IRC colours
		/// survive.
		/// </summary>
		private void ReloadColorsDelegate()
		{
			_rtb.Rtf = (ircChat.Rtf);

			Color oldbg = ircChat.BackColor;
			Color oldfg = ircChat.ForeColor;

            ircChat.BackColor = Values.Apparence.ChannelBackColor;
            ircChat.ForeColor = Values.Apparence.ChannelForeColor;

            ircNicklist.BackColor = Values.Apparence.NicklistBackColor;
            ircNicklist.ForeColor = Values.Apparence.NicklistForeColor;

            ircCmde.BackColor = Values.Apparence.TextboxBackColor;
            ircCmde.ForeColor = Values.Apparence.TextboxForeColor;

			for (int i = 1; i < _rtb.Text.Length; i++)
			{
				_rtb.SelectionStart = i;
				_rtb.SelectionLength = 1;
				if (_rtb.SelectionBackColor.ToArgb() == oldbg.ToArgb())
					_rtb.SelectionBackColor = ircChat.BackColor;
				if (_rtb.SelectionColor.ToArgb() == oldfg.ToArgb())
					_rtb.SelectionColor = ircChat.ForeColor;
			}

			ircChat.Rtf = (_rtb.Rtf);
			// Les lignes suivantes sont construites dans _rtb : il prend les nouvelles couleurs.
			_rtb.BackColor = ircChat.BackColor;
			_rtb.ForeColor = ircChat.ForeColor;
		}

		public class NickComparer : IComparer
		{
			public NickComparer()
			{
			}

			public int Compare(object x, object y)
			{
				string s1 = (x as ListViewItem).Text;
				string s2 = (y as ListViewItem).Text;
				string s1b = s1.Substring(0, 1);
				string s2b = s2.Substring(0, 1);

				switch (s1b)
				{
					case "~":
						switch (s2b)
						{
							case "~":
								return string.Compare(s1, s2);
							default:
								return -1;
						}
					case "&":
						switch (s2b)
						{
							case "~":
								return 1;
							case "&":
								return string.Compare(s1, s2);
							default:
								return -1;
						}
					case "@":
						switch (s2b)
						{
							case "~":
								return 1;
							case "&":
								return 1;
							case "@":
								return string.Compare(s1, s2);
							default:
								return -1;
						}
					case "%":
						switch (s2b)
						{
							case "~":
								return 1;
							case "&":
								return 1;
							case "@":
								return 1;
							case "%":
								return string.Compare(s1, s2);
							default:
								return -1;
						}
					case "+":
						switch (s2b)
						{
							case "~":
								return 1;
							case "&":
								return 1;
							case "@":
								return 1;
							case "%":
								return 1;
							case "+":
								return string.Compare(s1, s2);
							default:
								return -1;
						}
					default:
						switch (s2b)
						{
							case "~":
								return 1;
							case "&":
								return 1;
							case "@":
								return 1;
							case "%":
								return 1;
							case "+":
								return 1;
							default:
								return string.Compare(s1, s2);
						}
				}
			}
		}

		#region Composants

		private System.ComponentModel.IContainer components = null;
		private ColumnHeader clmVo;
		private ColumnHeader clmHop;
		private ColumnHeader clmOp;
		private ColumnHeader clmProt;
		private ColumnHeader clmOwn;
		private ColumnHeader clmRnick;
		private ColumnHeader clmNick;
		private TextBox ircCmde;
		/// <summary>
		/// Column 0 shows the prefixed nick and column 1 the bare nick that the nick methods match
		/// on.
		/// </summary>
		internal ListView ircNicklist;
		private RichTextBox ircChat;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the three child controls from resources and wires the chat's MouseUp and
		/// DoubleClick, the nick list's MouseDoubleClick and MouseUp, and the command box's KeyDown
		/// to the handlers above.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelControl));
			this.ircChat = new RichTextBox();
			this.ircNicklist = new ListView();
			this.clmNick = new ColumnHeader();
			this.clmRnick = new ColumnHeader();
			this.clmOwn = new ColumnHeader();
			this.clmProt = new ColumnHeader();
			this.clmOp = new ColumnHeader();
			this.clmHop = new ColumnHeader();
			this.clmVo = new ColumnHeader();
			this.ircCmde = new TextBox();
			this.SuspendLayout();
			// 
			// ircChat
			// 
			this.ircChat.AccessibleDescription = null;
			this.ircChat.AccessibleName = null;
			this.ircChat.Anchor = ((AnchorStyles)(resources.GetObject("ircChat.Anchor")));
			this.ircChat.AutoSize = ((bool)(resources.GetObject("ircChat.AutoSize")));
			this.ircChat.BackColor = Color.Black;
			this.ircChat.BackgroundImage = null;
			this.ircChat.BackgroundImageLayout = ((ImageLayout)(resources.GetObject("ircChat.BackgroundImageLayout")));
			this.ircChat.BorderStyle = BorderStyle.None;
			this.ircChat.BulletIndent = ((int)(resources.GetObject("ircChat.BulletIndent")));
			this.ircChat.Cursor = Cursors.Arrow;
			this.ircChat.Dock = ((DockStyle)(resources.GetObject("ircChat.Dock")));
			this.ircChat.Font = ((Font)(resources.GetObject("ircChat.Font")));
			this.ircChat.ForeColor = Color.White;
			this.ircChat.ImeMode = ((ImeMode)(resources.GetObject("ircChat.ImeMode")));
			this.ircChat.Location = ((Point)(resources.GetObject("ircChat.Location")));
			this.ircChat.MaxLength = ((int)(resources.GetObject("ircChat.MaxLength")));
			this.ircChat.Multiline = ((bool)(resources.GetObject("ircChat.Multiline")));
			this.ircChat.Name = "ircChat";
			this.ircChat.RightMargin = ((int)(resources.GetObject("ircChat.RightMargin")));
			this.ircChat.RightToLeft = ((RightToLeft)(resources.GetObject("ircChat.RightToLeft")));
			this.ircChat.ScrollBars = ((RichTextBoxScrollBars)(resources.GetObject("ircChat.ScrollBars")));
			this.ircChat.ShowSelectionMargin = true;
			this.ircChat.Size = ((Size)(resources.GetObject("ircChat.Size")));
			this.ircChat.TabIndex = ((int)(resources.GetObject("ircChat.TabIndex")));
			this.ircChat.Text = resources.GetString("ircChat.Text");
			this.ircChat.WordWrap = ((bool)(resources.GetObject("ircChat.WordWrap")));
			this.ircChat.ZoomFactor = ((float)(resources.GetObject("ircChat.ZoomFactor")));
			this.ircChat.MouseUp += new MouseEventHandler(this.MouseUpGeneral);
			this.ircChat.DoubleClick += new EventHandler(this.ChannelDblClick);
			// 
			// ircNicklist
			// 
			this.ircNicklist.AccessibleDescription = null;
			this.ircNicklist.AccessibleName = null;
			this.ircNicklist.Alignment = ((ListViewAlignment)(resources.GetObject("ircNicklist.Alignment")));
			this.ircNicklist.Anchor = ((AnchorStyles)(resources.GetObject("ircNicklist.Anchor")));
			this.ircNicklist.AutoArrange = false;
			this.ircNicklist.BackColor = Color.Black;
			this.ircNicklist.BackgroundImage = null;
			this.ircNicklist.BackgroundImageLayout = ((ImageLayout)(resources.GetObject("ircNicklist.BackgroundImageLayout")));
			this.ircNicklist.BorderStyle = BorderStyle.None;
			this.ircNicklist.Columns.AddRange(new ColumnHeader[] {
				this.clmNick,
				this.clmRnick,
				this.clmOwn,
				this.clmProt,
				this.clmOp,
				this.clmHop,
				this.clmVo});
			this.ircNicklist.Dock = ((DockStyle)(resources.GetObject("ircNicklist.Dock")));
			this.ircNicklist.Font = ((Font)(resources.GetObject("ircNicklist.Font")));
			this.ircNicklist.ForeColor = Color.White;
			this.ircNicklist.FullRowSelect = true;
			this.ircNicklist.HeaderStyle = ColumnHeaderStyle.None;
			this.ircNicklist.HideSelection = false;
			this.ircNicklist.ImeMode = ((ImeMode)(resources.GetObject("ircNicklist.ImeMode")));
			this.ircNicklist.LabelWrap = ((bool)(resources.GetObject("ircNicklist.LabelWrap")));
			this.ircNicklist.Location = ((Point)(resources.GetObject("ircNicklist.Location")));
			this.ircNicklist.Name = "ircNicklist";
			this.ircNicklist.RightToLeft = ((RightToLeft)(resources.GetObject("ircNicklist.RightToLeft")));
			this.ircNicklist.RightToLeftLayout = ((bool)(resources.GetObject("ircNicklist.RightToLeftLayout")));
			this.ircNicklist.Size = ((Size)(resources.GetObject("ircNicklist.Size")));
			this.ircNicklist.Sorting = SortOrder.Descending;
			this.ircNicklist.TabIndex = ((int)(resources.GetObject("ircNicklist.TabIndex")));
			this.ircNicklist.UseCompatibleStateImageBehavior = false;
			this.ircNicklist.View = View.Details;
			this.ircNicklist.MouseDoubleClick += new MouseEventHandler(this.DblClick);
			this.ircNicklist.MouseUp += new MouseEventHandler(this.MouseUpGeneral);
			// 
			// clmNick
			// 
			this.clmNick.Text = resources.GetString("clmNick.Text");
			this.clmNick.TextAlign = ((HorizontalAlignment)(resources.GetObject("clmNick.TextAlign")));
			this.clmNick.Width = ((int)(resources.GetObject("clmNick.Width")));
			// 
			// clmRnick
			// 
			this.clmRnick.Text = resources.GetString("clmRnick.Text");
			this.clmRnick.TextAlign = ((HorizontalAlignment)(resources.GetObject("clmRnick.TextAlign")));
			this.clmRnick.Width = ((int)(resources.GetObject("clmRnick.Width")));
			// 
			// clmOwn
			// 
			this.clmOwn.TextAlign = ((HorizontalAlignment)(resources.GetObject("clmOwn.TextAlign")));
			this.clmOwn.Width = ((int)(resources.GetObject("clmOwn.Width")));
			// 
			// clmProt
			// 
			this.clmProt.TextAlign = ((HorizontalAlignment)(resources.GetObject("clmProt.TextAlign")));
			this.clmProt.Width = ((int)(resources.GetObject("clmProt.Width")));
			// 
			// clmOp
			// 
			this.clmOp.TextAlign = ((HorizontalAlignment)(resources.GetObject("clmOp.TextAlign")));
			this.clmOp.Width = ((int)(resources.GetObject("clmOp.Width")));
			// 
			// clmHop
			// 
			this.clmHop.TextAlign = ((HorizontalAlignment)(resources.GetObject("clmHop.TextAlign")));
			this.clmHop.Width = ((int)(resources.GetObject("clmHop.Width")));
			// 
			// clmVo
			// 
			this.clmVo.TextAlign = ((HorizontalAlignment)(resources.GetObject("clmVo.TextAlign")));
			this.clmVo.Width = ((int)(resources.GetObject("clmVo.Width")));
			// 
			// ircCmde
			// 
			this.ircCmde.AccessibleDescription = null;
			this.ircCmde.AccessibleName = null;
			this.ircCmde.Anchor = ((AnchorStyles)(resources.GetObject("ircCmde.Anchor")));
			this.ircCmde.BackColor = Color.DarkMagenta;
			this.ircCmde.BackgroundImage = null;
			this.ircCmde.BackgroundImageLayout = ((ImageLayout)(resources.GetObject("ircCmde.BackgroundImageLayout")));
			this.ircCmde.Dock = ((DockStyle)(resources.GetObject("ircCmde.Dock")));
			this.ircCmde.Font = ((Font)(resources.GetObject("ircCmde.Font")));
			this.ircCmde.ForeColor = Color.White;
			this.ircCmde.ImeMode = ((ImeMode)(resources.GetObject("ircCmde.ImeMode")));
			this.ircCmde.Location = ((Point)(resources.GetObject("ircCmde.Location")));
			this.ircCmde.MaxLength = ((int)(resources.GetObject("ircCmde.MaxLength")));
			this.ircCmde.Multiline = ((bool)(resources.GetObject("ircCmde.Multiline")));
			this.ircCmde.Name = "ircCmde";
			this.ircCmde.PasswordChar = ((char)(resources.GetObject("ircCmde.PasswordChar")));
			this.ircCmde.RightToLeft = ((RightToLeft)(resources.GetObject("ircCmde.RightToLeft")));
			this.ircCmde.ScrollBars = ((ScrollBars)(resources.GetObject("ircCmde.ScrollBars")));
			this.ircCmde.Size = ((Size)(resources.GetObject("ircCmde.Size")));
			this.ircCmde.TabIndex = ((int)(resources.GetObject("ircCmde.TabIndex")));
			this.ircCmde.TextAlign = ((HorizontalAlignment)(resources.GetObject("ircCmde.TextAlign")));
			this.ircCmde.WordWrap = ((bool)(resources.GetObject("ircCmde.WordWrap")));
			this.ircCmde.KeyDown += new KeyEventHandler(this.CommandeKeyDown);
			// 
			// ChannelControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoSize = ((bool)(resources.GetObject("$this.AutoSize")));
			this.AutoSizeMode = ((AutoSizeMode)(resources.GetObject("$this.AutoSizeMode")));
			this.BackgroundImage = null;
			this.BackgroundImageLayout = ((ImageLayout)(resources.GetObject("$this.BackgroundImageLayout")));
			this.Controls.Add(this.ircChat);
			this.Controls.Add(this.ircNicklist);
			this.Controls.Add(this.ircCmde);
			this.Cursor = Cursors.Arrow;
			this.Font = null;
			this.ImeMode = ((ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((Point)(resources.GetObject("$this.Location")));
			this.Name = "ChannelControl";
			this.RightToLeft = ((RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.Size = ((Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
