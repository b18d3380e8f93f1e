using System;
using System.Windows.Forms;

namespace IrChat.Common
{
    #region Delegates

    /// <summary>
    /// Delegate sans paramètre ni retour, utilisé pour les appels Invoke.
    /// </summary>
    public delegate void VoidDelegate();

    /// <summary>
    /// Delegate des erreurs remontées par les clients et la connexion.
    /// </summary>
    /// <param name="Message">Message d'erreur</param>
    /// <param name="Module">Fonction qui a déclenché l'erreur</param>
    /// <param name="BaseException">Exception déclenchée</param>
    public delegate void ClientErrorEventHandler(string Message, string Module, Exception BaseException);
    #endregion

    #region Enumérations

    /// <summary>
    /// Niveaux d'accès d'un utilisateur sur un channel.
    /// </summary>
    enum ChannelAccess
    {
        None,
        Voice,
        Halfop,
        Op,
        Protect,
        Owner
    }

    /// <summary>
    /// Les 16 couleurs IRC (codes 0 à 15), nommées comme les couleurs de System.Drawing.
    /// </summary>
    enum WriteColors
    {
        White,
        Black,
        Navy,
        Green,
        Red,
        Maroon,
        Purple,
        Orange,
        Yellow,
        Lime,
        Teal,
        Cyan,
        Blue,
        Magenta,
        Gray,
        LightGray
    }

    /// <summary>
    /// Comportement face aux demandes de DCC.
    /// </summary>
    enum DccMode
    {
        Refuse,
        Demande,
        Accepte
    }
    #endregion
}
