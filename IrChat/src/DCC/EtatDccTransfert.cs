/*
 * Defines the transfer states, the event signatures and the abstract base shared by DccSend and
 * DccRecieve. A transfer starts in Attente while it waits for the connection, moves to EnCours
 * when bytes flow, and ends in Fini, Erreur or Arret. Each change is announced through
 * ChangementEtat, and progress through ChangementProgression with a percentage.
 */
using System;
using System.ComponentModel;

namespace IrChat.DCC
{
    /// <summary>
	/// Summary description for EtatDCCTransfert.
	/// </summary>
	enum EtatDccTransfert
	{
        Attente,
        EnCours,
        /// <summary>
        /// Set only by Stop in both subclasses.
        /// </summary>
        Arret,
		Erreur,
        Fini
	}

    delegate void ChangementEtatHandler(DccTransfertEventArgs e);
    delegate void ChangementProgressionHandler(DccTransfertEventArgs e);

    abstract class IDccTransfert : Component
    {
        /// <summary>
        /// -1 until the owner assigns a position; nothing in these classes sets it.
        /// </summary>
        private int _index = -1;

        /// <summary>
        /// Written by the subclasses from their worker threads and callbacks and read through State
        /// without locking.
        /// </summary>
        protected EtatDccTransfert etat;
        
        protected string nick = String.Empty;
        protected string file = String.Empty;
        /// <summary>
        /// Byte count, read from the local file when sending and taken from the offer when
        /// receiving; progress percentages divide by it.
        /// </summary>
        protected long size;

        #region Propriétés

        public int Index
        {
            get
            {
                return _index;
            }
            set
            {
                _index = value;
            }
        }
        public IrChat.DCC.EtatDccTransfert State
        {
            get
            {
                return etat;
            }
        }
        public string Nickname
        {
            get
            {
                return nick;
            }
        }
        public string Fichier
        {
            get
            {
                return file;
            }
        }
        public long Taille
        {
            get
            {
                return size;
            }
        }
        #endregion
        #region Events

        public abstract event ChangementEtatHandler ChangementEtat;
        public abstract event ChangementProgressionHandler ChangementProgression;
        #endregion
        #region Méthodes
        /// <summary>
        /// Interruption du transfert
        /// </summary>
        public abstract void Stop();
        /// <summary>
        /// Both subclasses implement it as an empty method.
        /// </summary>
        public abstract void Retry();
        #endregion
    }

    class DccTransfertEventArgs : EventArgs
    {
        #region Variables

        /// <summary>
        /// Public readonly fields set once in the constructor. Message holds either an error text
        /// or a status text; Progression is 0 on state changes and a percentage on progress events.
        /// </summary>
        public readonly IDccTransfert sender;
        public readonly EtatDccTransfert Etat;
        public readonly int Progression;
        public readonly string Message = string.Empty;
     
        #endregion

        public DccTransfertEventArgs(IDccTransfert Sender, string Message, EtatDccTransfert Etat, int Progression)
        {
            sender = Sender;

            this.Message = Message;
            this.Etat = Etat;
            this.Progression = Progression;
        }
    }
}
