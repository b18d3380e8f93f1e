using System.Windows.Forms;
using IrChat.Communication;

namespace IrChat.Utilitaires
{
    /// <summary>
    /// Classe de base des plug-ins chargés par IrChat.
    /// </summary>
    public abstract class IUtilitaire
    {
        #region Propriétés
        public abstract string Nom { get; }
        public abstract string Auteur { get; }
        public abstract string Description { get; }

        /// <summary>
        /// Entrée de menu du plug-in, null s'il n'en a pas.
        /// </summary>
        public abstract ToolStripMenuItem BaseTsmi { get; }
        #endregion

        #region Méthodes
        public abstract void Load(External Link);
        public abstract void Unload();
        #endregion
    }
}
