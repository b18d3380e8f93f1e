/*
 * Shows one channel as a tab page that wraps a ChannelControl filling the whole page. Nearly every
 * property and method reads from or forwards to that control. The constructor watches the page's
 * text color and passes a highlight up to the outer tab that holds this page's tab control.
 * Quitter moves the close onto the control's owning thread, then disposes the page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using IrChat.Communication;
using IrChat.Common;

namespace IrChat.Interface
{
    class Channel : TabPage
    {
        #region Variables
        /// <summary>
        /// The hosted control holds the channel's state and display. It is created in the
        /// constructor, and every accessor below dereferences it.
        /// </summary>
        private ChannelControl _channel;
        #endregion

        #region Accesseurs
        public CommandesChannel Commandes
        {
            get { return _channel.Commandes; }
        }

        public string Nom
        {
            get { return _channel.Nom; }
            set { _channel.Nom = value; }
        }

        public string ServerName
        {
            get { return _channel.ServerName; }
            set { _channel.ServerName = value; }
        }

        public Dictionary<string, Access> Users
        {
            get { return _channel.Users; }
        }

        public string ServeurId
        {
            get { return _channel.ServeurId; }
            set { _channel.ServeurId = value; }
        }

        /// <summary>
        /// A page whose name is the literal "$tatus" is treated as the status page, not a real
        /// channel.
        /// </summary>
        public bool IsStatus
        {
            get { return _channel.Nom == "$tatus"; }
        }

        public List<string> SelectedNicks
        {
            get { return _channel.SelectedNicks; }
        }

        public List<string> NicksOnChannel
        {
            get { return _channel.NicksOnChannel; }
        }
        #endregion

        #region Constructeurs et destructeurs
        public Channel(string ChannelName, string ServerName, string ServeurId)
        {
            // The control gets a reference back to this page when it is created.
            _channel = new ChannelControl(ChannelName, ServerName, ServeurId, this);
            Controls.Add(_channel);

            ForeColorChanged += new EventHandler(
                delegate(object sender, EventArgs e)
                {
                    // On force aprčs le changement de couleur, le repaint de TabControl pour ne pas avoir de résidus de couleur.
                    this.Parent.Invalidate();

                    // A change back to black is not passed to the outer tab; only other colors
                    // are.
                    if (ForeColor == Color.Black)
                        return;

                    // The handler expects this page to sit inside an outer TabPage, which in turn
                    // sits inside a TabControl. Both casts are used without a null check.
                    TabPage ThisTabPage = Parent.Parent as TabPage;
                    TabControl ParentTabControl = ThisTabPage.Parent as TabControl;

                    // The outer tab takes the color only when it is not selected and does not
                    // already show the configured title color. For example, a tab already showing
                    // TabTitleTextColor keeps that color.
                    if (ParentTabControl.SelectedTab != ThisTabPage && ThisTabPage.ForeColor != Config.Values.Apparence.TabTitleTextColor)
                    {
                        ThisTabPage.ForeColor = ForeColor;
                        ParentTabControl.Invalidate();
                    }
                }
            );

            // The tab caption is the channel name as passed in.
            Text = ChannelName;

            // On dock les enfants pour toujours les avoir au top
            _channel.Dock = DockStyle.Fill;

            // On supprime la bordure
            _channel.BorderStyle = BorderStyle.None;
        }
        #endregion

        #region Methodes deleguees
        /// <summary>
        /// Each method in this region forwards its arguments unchanged to the hosted control.
        /// </summary>
        public Common.ChannelAccess GetAccess(string Nick)
        {
            return _channel.GetAccess(Nick);
        }

        public void ReloadColors()
        {
            _channel.ReloadColors();
        }

        public string DetectionMot(System.Drawing.Point ScreenPt)
        {
            return _channel.DetectionMot(ScreenPt);
        }

        public void WriteLine(string Line)
        {
            _channel.WriteLine(Line);
        }

        public void WriteLine(string Line, Color Couleur)
        {
            _channel.WriteLine(Line, Couleur);
        }

        public void Fermeture()
        {
            _channel.Fermeture();
        }

        public void AddNick(string Nick)
        {
            _channel.AddNick(Nick);
        }

        public void RemoveNick(string Nick)
        {
            _channel.RemoveNick(Nick);
        }

        /// <summary>
        /// Invoke runs the close on the thread that owns the control, so this can be called from
        /// another thread. The call waits until QuitterDelegate has finished.
        /// </summary>
        public void Quitter()
        {
            Invoke(new VoidDelegate(QuitterDelegate));
        }

        void QuitterDelegate()
        {
            _channel.Quitter();
            // The page is disposed only after the control's own Quitter has run.
            Dispose();
        }

        public void ViderNicklist()
        {
            _channel.ViderNicklist();
        }

        public void NickMode(string Nick, string Mode, bool Ajout)
        {
            _channel.NickMode(Nick, Mode, Ajout);
        }

        public void ChangeNick(string Ancien, string Nouveau)
        {
            _channel.ChangeNick(Ancien, Nouveau);
        }

        public void EnvoiEtAfficher(string Message)
        {
            _channel.EnvoiEtAfficher(Message);
        }

        public void Activation()
        {
            _channel.Activation();
        }
        #endregion
    }
}
