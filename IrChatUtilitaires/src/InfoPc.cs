/*
 * When its menu item is clicked, prints the free and total space of each ready drive to the chat
 * client. The click queues Run on the thread pool. Run writes one line per drive through the
 * External link that Load stores, so Load must run first.
 */
using System;
using System.IO;

using System.Threading;
using System.Windows.Forms;

using IrChat.Communication;


namespace IrChat.Utilitaires
{
    class InfoPc : IUtilitaire
    {
        #region Constructeur
        public InfoPc()
        {
            _basetsmi = new ToolStripMenuItem("Info PC");
            _basetsmi.Click += (sender, e) => ThreadPool.QueueUserWorkItem(Run);
        }
        #endregion

        #region Propriétés
        public override string Nom
        {
            get { return "InfoPc"; }
        }

        public override string Auteur
        {
            get { return "A. Dupont"; }
        }

        public override string Description
        {
            get { return "Récupère les informations de votre PC."; }
        }

        public override ToolStripMenuItem BaseTsmi
        {
            get { return _basetsmi; }
        }
        #endregion

        #region Fonctions

        public void Run(object state)
        {
            _link.ActiveWriteLine("[Espace Disque] ");
            foreach (DriveInfo _di in DriveInfo.GetDrives())
            {
                // Drives that are not ready, such as an empty optical drive, are skipped because
                // their sizes cannot be read.
                if (_di.IsReady)
                {
                    // Sizes are bytes divided by 1024 twice and rounded to one decimal. For
                    // example, 5368709120 free out of 21474836480 prints 5120MB / 20480MB (25 %).
                    _link.ActiveWriteLine(_di.Name + " : "
                        + Math.Round(_di.AvailableFreeSpace / 1024.0 / 1024.0, 1)
                        + "MB / " + Math.Round(_di.TotalSize / 1024.0 / 1024.0, 1)
                        + "MB (" + Math.Round((double)_di.AvailableFreeSpace / (double)_di.TotalSize * 100.0, 1) + " %)  ");
                }
            }
        }
        #endregion

        public override void Load(External Link)
        {
            _link = Link;
        }

        public override void Unload(){}

        #region Membres
        ToolStripMenuItem _basetsmi;
        External _link;
        #endregion
    }
}
