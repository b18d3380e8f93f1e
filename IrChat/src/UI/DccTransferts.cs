/*
 * Tab page listing DCC transfers in a five-column list. Ajouter adds a row per transfer, keeps the
 * transfer in the row's Tag and the row number in the transfer's Index, and subscribes to its
 * state and progress events. The handlers use that Index to update the Etat and Progression cells.
 * The list's context menu stops each selected transfer.
 */
using System;
using System.Windows.Forms;
using IrChat.Common;
using IrChat.DCC;

namespace IrChat.UI
{
    /// <summary>
    /// Onglet "@Dcc" : liste des transferts DCC avec leur état et leur progression.
    /// </summary>
    internal class DccTransferts : TabPage
    {
        #region Variables
        private ListView lvTransferts;
        private ContextMenuStrip cmTransferts;
        #endregion

        #region Constructeurs
        public DccTransferts()
        {
            lvTransferts = new ListView();
            lvTransferts.Dock = DockStyle.Fill;
            lvTransferts.FullRowSelect = true;
            lvTransferts.View = View.Details;
            lvTransferts.Columns.Add("Fichier", 200);
            lvTransferts.Columns.Add("Nick", 100);
            lvTransferts.Columns.Add("Taille", 80);
            lvTransferts.Columns.Add("Etat", 200);
            // Column order fixes the sub-item indexes used by the handlers: 3 for Etat and 4 for
            // Progression.
            lvTransferts.Columns.Add("Progression", 80);

            cmTransferts = new ContextMenuStrip();
            cmTransferts.Items.Add("Arrêter", null, Arreter);
            lvTransferts.ContextMenuStrip = cmTransferts;

            Controls.Add(lvTransferts);
            // Name and Text both take the DCC tab name.
            Name = Text = Commun.DCC_TABNAME;
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Ajoute un transfert à la liste et suit ses changements.
        /// </summary>
        public void Ajouter(IDccTransfert Transfert)
        {
            // Abonné avant de lire l'état : un changement fait entre-temps n'est pas perdu.
            Transfert.ChangementEtat += ChangementEtat;
            Transfert.ChangementProgression += ChangementProgression;
            ListViewItem lvi = new ListViewItem(System.IO.Path.GetFileName(Transfert.Fichier));
            lvi.SubItems.Add(Transfert.Nickname);
            lvi.SubItems.Add(Transfert.Taille.ToString());
            lvi.SubItems.Add(Transfert.State.ToString());
            lvi.SubItems.Add("0 %");
            lvi.Tag = Transfert;

            // Rows are only added within this class, so the index stored here keeps pointing at
            // this transfer's row.
            Transfert.Index = lvTransferts.Items.Add(lvi).Index;
        }

        private void ChangementEtat(DccTransfertEventArgs e)
        {
            // Invoke runs the update on the thread that owns the list and waits for it, so the
            // event may be raised from a transfer's own thread.
            Invoke(new VoidDelegate(delegate
            {
                // When a message is present, it follows the state after " : ".
                lvTransferts.Items[e.sender.Index].SubItems[3].Text = e.Etat.ToString()
                    + (string.IsNullOrEmpty(e.Message) ? string.Empty : " : " + e.Message);
            }));
        }

        private void ChangementProgression(DccTransfertEventArgs e)
        {
            Invoke(new VoidDelegate(delegate
            {
                lvTransferts.Items[e.sender.Index].SubItems[4].Text = e.Progression + " %";
            }));
        }

        private void Arreter(object sender, EventArgs e)
        {
            // Stop is called on every selected transfer through the object kept in the row's Tag.
            foreach (ListViewItem lvi in lvTransferts.SelectedItems)
            {
                ((IDccTransfert)lvi.Tag).Stop();
            }
        }
        #endregion
    }
}
