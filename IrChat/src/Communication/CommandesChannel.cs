using System;

namespace IrChat.Communication
{
  #region CommandesChannel
  /// <summary>
  /// Contient les commandes spécifiques du channel
  /// </summary>
  public class CommandesChannel
  {
    Serveur _serveur;
    string _channel = String.Empty;
    #region Constructeurs
    /// <summary>
    /// Constructeur avec paramêtres
    /// </summary>
    /// <param name="Server">Server en cours d'utilisation</param>
    /// <param name="Channel">Channel associé aux commandes</param>
    /// <returns>void</returns>
    internal CommandesChannel(Serveur Server, string Channel)
    {
      _serveur = Server;
      _channel = Channel;
    }
    #endregion

    #region Methodes
    /// <summary>
    /// Permet de passer un MODE sur le Channel courant
    /// </summary>
    /// <param name="Modes">Mode a placer sur le channel</param>
    /// <return>void</return>
    public void Mode(string Modes)
    {
      _serveur.Commandes.Mode(_channel, Modes);
    }

    /// <summary>
    /// Permet de passer un MODE sur le Channel courant attribuer a une cible
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Modes">Mode a placer sur le channel</param>
    /// <param name="Add">Cible du mode</param>
    /// <return>void</return>
    public void Mode(string Modes, string Add)
    {
      _serveur.Commandes.Mode(_channel, Modes, Add);
    }

    /// <summary>
    /// Permet de placer un mode Operateur a un utilisateur
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a passer en Operateur (Op)</param>
    /// <return>void</return>
    public void Op(string Nick)
    {
      Mode("+o", Nick);
    }

    /// <summary>
    /// Permet de retirer le mode Op a un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Nick">Nick a dé-passer op</param>
    /// <return>void</return>
    public void Deop(string Nick)
    {
      Mode("-o", Nick);
    }

    /// <summary>
    /// Permet de passer en mode Mi-Opérateur a un utilisateur
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a passer en Mi-Opérateur (Halfop)</param>
    /// <return>void</return>
    public void Halfop(string Nick)
    {
      Mode("+h", Nick);
    }

    /// <summary>
    /// Permet de retirer le mode Mi-Opérateur d'un utilisateur
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a dé-passer Mi-Opérateur (Halfop)</param>
    /// <return>void</return>
    public void Dehalfop(string Nick)
    {
      Mode("-h", Nick);
    }

    /// <summary>
    /// Permet de passer le mode Voice a un utilisateur
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a passer voice</param>
    /// <return>void</return>
    public void Voice(string Nick)
    {
      Mode("+v", Nick);
    }

    /// <summary>
    /// Permet de retirer le mode Voice a a un utilisateur
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a dé-passer voice</param>
    /// <return>void</return>
    public void Devoice(string Nick)
    {
      Mode("-v", Nick);
    }

    /// <summary>
    /// Permet de passer le mode Protect a un Nick
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a passer protég (protect)</param>
    /// <return>void</return>
    public void Protect(string Nick)
    {
      Mode("+a", Nick);
    }

    /// <summary>
    /// Permet de retirer le mode Protect d'un utilisateur
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a dé-passer Protect</param>
    /// <return>void</return>
    public void Deprotect(string Nick)
    {
      Mode("-a", Nick);
    }

    /// <summary>
    /// Permet de placer le mode Owner a un utilisateur
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a passer (Owner)Propriétaire</param>
    /// <return>void</return>
    public void Owner(string Nick)
    {
      Mode("+q", Nick);
    }

    /// <summary>
    /// Permet de dé-passer Owner a un utilisateur
    /// </summary>
    /// <see>Mode(string)</see>
    /// <param name="Nick">Nick a dé-passer Owner</param>
    /// <return>void</return>
    public void Deowner(string Nick)
    {
      Mode("-q", Nick);
    }

    /// <summary>
    /// Permet d'éxpulser un utilisateur d'un channel
    /// </summary>
    /// <param name="Nick">Nick a kicker</param>
    /// <return>void</return>
    public void Kick(string Nick)
    {
      _serveur.Commandes.Kick(_channel, Nick);
    }

    /// <summary>
    /// Permet d'éxpulser un utilisateur d'un channel accompagné d'une raison
    /// </summary>
    /// <param name="Nick">Nick a kicker</param>
    /// <param name="Raison">Raison du kick</param>
    /// <return>void</return>
    public void Kick(string Nick, string Raison)
    {
      _serveur.Commandes.Kick(_channel, Nick, Raison);
    }

    /// <summary>
    /// Permet d'éxpulser plusieurs utilisateurs d'un channel
    /// </summary>
    /// <param name="Nicks">Tableau de nicks a kicker</param>
    /// <return>void</return>
    public void Kick(string[] Nicks)
    {
      _serveur.Commandes.Kick(_channel, Nicks);
    }

    /// <summary>
    /// Permet d'éxpulser plusieurs utilisateurs d'un channel accompagné d'une raison
    /// </summary>
    /// <param name="Nicks">Tableau de nicks a kicker</param>
    /// <param name="Raison">Raison du kick</param>
    /// <return>void</return>
    public void Kick(string[] Nicks, string Raison)
    {
      _serveur.Commandes.Kick(_channel, Nicks, Raison);
    }

    /// <summary>
    /// Permet de bannir un utilisateur d'un channel
    /// </summary>
    /// <param name="HostMask">Masque a utiliser pour bannir</param>
    /// <return>void</return>
    public void Ban(string HostMask)
    {
      Mode("+b", HostMask);
    }

    /// <summary>
    /// Permet de bannir un utilisateur d'un channel (la durée n'est pas prise en compte)
    /// </summary>
    /// <param name="HostMask">Masque a utiliser pour bannir</param>  
    /// <param name="Secondes">Temps en secondes (non utilisé)</param>
    /// <return>void</return>
    public void Ban(string HostMask, int Secondes)
    {
      Mode("+b", HostMask);
    }

    /// <summary>
    /// Permet de récupérer le sujet du Channel courant
    /// </summary>
    /// <return>void</return>
    public void Topic()
    {
      _serveur.Commandes.Topic(_channel);
    }

    /// <summary>
    /// Permet de passer le sujet du Channel courant
    /// </summary>
    /// <param name="Sujet">Nouveau sujet du channel</param>
    /// <return>void</return>
    public void Topic(string Sujet)
    {
      _serveur.Commandes.Topic(_channel, Sujet);
    }

    /// <summary>
    /// Permet de quitter le Channel en cours
    /// </summary>
    /// <return>void</return>
    public void Part()
    {
      _serveur.Commandes.Part(_channel);
    }

    /// <summary>
    /// Permet de récupérer la liste des utilisateurs du channel courant
    /// </summary>
    /// <return>void</return>
    public void Names(string Channel)
    {
      _serveur.Commandes.Names(_channel);
    }

    /// <summary>
    /// Permet d'envoyer un Action (/me) dans le channel courant
    /// </summary>
    /// <param name="Message">Action a envoyer au channel</param>
    /// <return>void</return>
    public void Action(string Message)
    {
      _serveur.Commandes.Action(_channel, Message);
    }

    /// <summary>
    /// Permet d'envoyer un message au channel courant
    /// </summary>
    /// <param name="Message">Message a envoyer</param>
    /// <return>void</return>
    public void Send(string Message)
    {
      _serveur.Commandes.Privmsg(_channel, Message);
    }
    #endregion
  }
  #endregion
}
