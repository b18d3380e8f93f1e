using System;

namespace IrChat.Communication
{
  #region CommandesServeur
  /// <summary>
  /// Contient les méthodes de commandes serveurs.
  /// </summary>  
  public class CommandesServeur
  {
    Connection _connection;

    #region Constructeurs
    /// <summary>
    /// Constructeur avec paramètres
    /// </summary>
    /// <param name="Conn">Instance de Connection a utiliser</param>
    /// <returns>void</returns>
    internal CommandesServeur(Connection Conn)
    {
      _connection = Conn;
    }
    #endregion

    #region Methodes
    /// <summary>
    /// Permet d'envoyer une commande au serveur IRC.
    /// </summary>
    /// <param name="Message">Commande a envoyer</param>
    /// <returns>void</returns>
    public void Raw(string Message)
    {
      _connection.Send(Message);
    }

    /// <summary>
    /// Permet d'envoyer la commande MODE a un channel.
    /// </summary>
    /// <param name="Cible">Channel concerné par le MODE</param>
    /// <returns>void</returns>
    public void Mode(string Cible)
    {
      _connection.Send("MODE " + Cible);
    }

    /// <summary>
    /// Permet de passer les modes sur un canal.
    /// </summary>
    /// <param name="Cible">Channel concerné par le mode</param>
    /// <param name="Modes">MODE a placer sur le channel</param>
    /// <returns>void</returns>
    public void Mode(string Cible, string Modes)
    {
      _connection.Send("MODE " + Cible + " " + Modes);
    }

    /// <summary>
    /// Permet de passer les modes sur un canal accompagné de paramètres.
    /// </summary>
    /// <param name="Cible">Channel concerné par le mode</param>
    /// <param name="Modes">MODE a placer sur le channel</param>
    /// <param name="Add">Paramètres a ajouter a l'envoi du Mode</param>
    /// <returns>void</returns>
    public void Mode(string Cible, string Modes, string Add)
    {
      _connection.Send("MODE " + Cible + " " + Modes + " " + Add);
    }

    /// <summary>
    /// Permet de ajouter a un utilisateur le mode Operateur a un user
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Channel">Channel correspondant</param>
    /// <param name="Nick">Nick a passer en mode Operateur</param>
    /// <returns>void</returns>
    public void Op(string Channel, string Nick)
    {
      Mode(Channel, "+o", Nick);
    }

    /// <summary>
    /// Permet de retirer a un utilisateur le mode Operateur
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Channel">Channel concerné par le deop</param>
    /// <param name="Nick">Nick a dé-passer opérateur</param>
    /// <returns>void</returns>
    public void Deop(string Channel, string Nick)
    {
      Mode(Channel, "-o", Nick);
    }

    /// <summary>
    /// Permet de passer en mode Mi-Op a un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Channel">Channel concerné par le halfop</param>
    /// <param name="Nick">Nick a passer en mode Mi-Op (Halfop)</param>
    /// <returns>void</returns>    
    public void Halfop(string Channel, string Nick)
    {
      Mode(Channel, "+h", Nick);
    }

    /// <summary>
    /// Permet de retirer le mode Mi-Operateur (Halfop) d'un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Channel">Channel concerné par le dehalfop</param>
    /// <param name="Nick">Nick a dé-passer Mi-Operateur</param>
    /// <returns>void</returns>  
    public void Dehalfop(string Channel, string Nick)
    {
      Mode(Channel, "-h", Nick);
    }

    /// <summary>
    /// Permet d'attribuer le mode Voice a un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Channel">Channel concerné par le voice</param>
    /// <param name="Nick">Nick a passer en Voice</param>
    /// <returns>void</returns>      
    public void Voice(string Channel, string Nick)
    {
      Mode(Channel, "+v", Nick);
    }

    /// <summary>
    /// Permet de retirer le mode Voice a a un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Channel">Channel concerné par le devoice</param>
    /// <param name="Nick">Nick a dé-passer en Voice</param>
    /// <returns>void</returns> 
    public void Devoice(string Channel, string Nick)
    {
      Mode(Channel, "-v", Nick);
    }

    /// <summary>
    /// Permet de passer en mode Protect (Admin) a un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Channel">Channel concerné par le protect </param>
    /// <param name="Nick">Nick a passer Protect</param>
    /// <returns>void</returns> 
    public void Protect(string Channel, string Nick)
    {
      Mode(Channel, "+a", Nick);
    }

    /// <summary>
    /// Permet de retirer le mode Protect (Admin) d'un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see>
    /// <param name="Channel">Channel concerné par le deprotect</param>
    /// <param name="Nick">Nick a dé-passer Protect</param>
    /// <returns>void</returns>
    public void Deprotect(string Channel, string Nick)
    {
      Mode(Channel, "-a", Nick);
    }

    /// <summary>
    /// Permet de passer en mode Owner a un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see> 
    /// <param name="Channel">Channel concerné par le Owner</param>
    /// <param name="Nick">Nick a passer en mode owner</param>
    /// <returns>void</returns>
    public void Owner(string Channel, string Nick)
    {
      Mode(Channel, "+q", Nick);
    }

    /// <summary>
    /// Permet de retirer le mode Owner a un utilisateur
    /// </summary>
    /// <see>Mode(string,string)</see> 
    /// <param name="Channel">Channel concerné Deowner</param>
    /// <param name="Nick">nick a dé-passer mode owner</param>
    /// <returns>void</returns>
    public void Deowner(string Channel, string Nick)
    {
      Mode(Channel, "-q", Nick);
    }

    /// <summary>
    /// Permet d'expulser (kick) un utilisateur d'un channel
    /// </summary>
    /// <param name="Channel">Channel concerné par l'éxpulsion</param>
    /// <param name="Nick">Nick a éxpulser</param>
    /// <returns>void</returns>
    public void Kick(string Channel, string Nick)
    {
      _connection.Send("KICK " + Channel + " " + Nick);
    }

    /// <summary>
    /// Permet d'expulser (kick) un utilisateur d'un channel accompagné d'une raison
    /// </summary>
    /// <param name="Channel">Channel concerné par l'éxpulsion</param>
    /// <param name="Nick">Nick a éxpulser</param>
    /// <param name="Raison">Raison a donner lors de l'éxpulsion comme message</param>
    /// <returns>void</returns>
    public void Kick(string Channel, string Nick, string Raison)
    {
      _connection.Send("KICK " + Channel + " " + Nick + " :" + Raison);
    }

    /// <summary>
    /// Permet d'éxpulser un ou plusieurs utilisateurs d'un channel
    /// </summary>
    /// <param name="Channel">Channel concerné par l'éxpulsion</param>
    /// <param name="Nicks">Tableau de nicks a éxpulser</param>
    /// <returns>void</returns>
    public void Kick(string Channel, string[] Nicks)
    {
      _connection.Send("KICK " + Channel + " " + String.Join(",", Nicks));
    }

    /// <summary>
    /// Permet d'éxpulser un ou plusieurs utilisateurs d'un channel accompagné d'une
    /// Raison
    /// </summary>
    /// <param name="Channel">Channel concerné par l'éxpulsion</param>
    /// <param name="Nicks">Tableau de nicks a éxpulser</param>
    /// <param name="Raison">Raison a placer a l'éxpulsion comme message</param>
    /// <returns>void</returns>
    public void Kick(string Channel, string[] Nicks, string Raison)
    {
      _connection.Send("KICK " + Channel + " " + String.Join(",", Nicks) + " :" + Raison);
    }

    /// <summary>
    /// Permet d'attribuer un mode de Ban a un channel
    /// </summary>
    /// <param name="Channel">Channel concerné par le ban</param>
    /// <param name="HostMask">Masque a mettre en mode BAN</param>
    /// <returns>void</returns>
    public void Ban(string Channel, string HostMask)
    {
      Mode(Channel, "+b", HostMask);
    }

    /// <summary>
    /// Permet d'attribuer un mode de Ban a un channel (la durée n'est pas prise en compte)
    /// </summary>
    /// <param name="Channel">Channel concerné par le mode de ban</param>
    /// <param name="HostMask">Masque a attribuer au mode de ban</param>
    /// <param name="Secondes">Temps en seconde (non utilisé)</param>
    /// <returns>void</returns>
    public void Ban(string Channel, string HostMask, int Secondes)
    {
      Mode(Channel, "+b", HostMask);
    }

    /// <summary>
    /// Permet de récupérer le sujet d'un Channel
    /// </summary>
    /// <param name="Channel">Channel concerné par le sujet a récupéré</param>
    /// <returns>void</returns>
    public void Topic(string Channel)
    {
      _connection.Send("TOPIC " + Channel);
    }

    /// <summary>
    /// Permet de placer un sujet a un channel
    /// </summary>
    /// <param name="Channel">Channel concerné par le sujet a placer</param>
    /// <param name="Sujet">Sujet a attribuer au channel</param>
    /// <returns>void</returns>
    public void Topic(string Channel, string Sujet)
    {
      _connection.Send("TOPIC " + Channel + " :" + Sujet);
    }

    /// <summary>
    /// Permet de quitter un channel
    /// </summary>
    /// <param name="Channel">Channel a quitter</param>
    /// <returns>void</returns>
    public void Part(string Channel)
    {
      _connection.Send("PART " + Channel);
    }

    /// <summary>
    /// Permet de quitter plusieurs channels
    /// </summary>
    /// <param name="Channels">Tableau de Channels a quitter</param>
    /// <returns>void</returns>
    public void Part(string[] Channels)
    {
      _connection.Send("PART " + String.Join(",", Channels));
    }

    /// <summary>
    /// Permet de joindre un channel
    /// </summary>
    /// <param name="Channel">Channel a joindre</param>
    /// <returns>void</returns>
    public void Join(string Channel)
    {
      _connection.Send("JOIN " + Channel);
    }

    /// <summary>
    /// Permet de joindre un channel avec une clé
    /// </summary>
    /// <param name="Channel">Channel a joindre</param>
    /// <param name="Key">Clé du channel</param>
    /// <returns>void</returns>
    public void Join(string Channel, string Key)
    {
      _connection.Send("JOIN " + Channel + " " + Key);
    }

    /// <summary>
    /// Permet de joindre plusieurs canaux a la suite
    /// </summary>
    /// <param name="Channels">Tableau de canals a joindre</param>
    /// <returns>void</returns>
    public void Join(string[] Channels)
    {
      _connection.Send("JOIN " + String.Join(",", Channels));
    }

    /// <summary>
    /// Permet d'énummérer les pseudos présents sur un channel
    /// </summary>
    /// <param name="Channel">Channel ou il faut récupérer les pseudos</param>
    /// <returns>void</returns>
    public void Who(string Channel)
    {
      _connection.Send("WHO " + Channel);
    }

    /// <summary>
    /// Permet de récupérer des informations sur un pseudo
    /// </summary>
    /// <param name="Nick">Nick dont il faut récupérer les infos</param>
    /// <returns>void</returns>
    public void Whois(string Nick)
    {
      _connection.Send("WHOIS " + Nick);
    }

    /// <summary>
    /// Permet de changer de pseudo
    /// </summary>
    /// <param name="Nick">Nouveau nick a mettre</param>
    /// <returns>void</returns>
    public void ChangeNick(string Nick)
    {
      _connection.Send("NICK " + Nick);
    }

    /// <summary>
    /// Permet d'envoyer un mot de passe au serveur avant de se connecter
    /// </summary>
    /// <param name="Password">Mot de passe a indiquer serveur</param>
    /// <returns>void</returns>
    public void Pass(string Password)
    {
      _connection.Send("PASS " + Password);
    }

    /// <summary>
    /// Permet de récupérer la liste des utilisateurs d'un channel
    /// </summary>
    /// <param name="Channel">Channel ou il faut récupérer les users</param>
    /// <returns>void</returns>
    public void Names(string Channel)
    {
      _connection.Send("NAMES " + Channel);
    }

    /// <summary>
    /// Permet de passer away (absent) 
    /// </summary>
    /// <returns>void</returns>
    public void Away()
    {
      _connection.Send("AWAY");
    }

    /// <summary>
    /// Permet de passer away (absent) accompagner d'une raison 
    /// </summary>
    /// <param name="Raison">Raison du passage en mode absent</param>
    /// <returns>void</returns>
    public void Away(string Raison)
    {
      _connection.Send("AWAY :" + Raison);
    }

    /// <summary>
    /// Permet de vérifier la présence de nicks
    /// </summary>
    /// <param name="Nick">Nick a vérifier</param>
    /// <returns>void</returns>
    public void Ison(string Nick)
    {
      _connection.Send("ISON " + Nick);
    }

    /// <summary>
    /// Permet de récupérer le host d'un nick
    /// </summary>
    /// <param name="Nick">Nick dont il faut récupérer le host</param>
    /// <returns>void</returns>
    public void Userhost(string Nick)
    {
      _connection.Send("USERHOST " + Nick);
    }

    /// <summary>
    /// Permet de récupérer le host de plusieurs nicks
    /// </summary>
    /// <param name="Nicks">Tableau de nicks dont il faut récupérer leur host</param>
    /// <returns>void</returns>
    public void Userhost(string[] Nicks)
    {
      _connection.Send("USERHOST " + String.Join(" ", Nicks));
    }

    /// <summary>
    /// Permet d'envoyer un message a une cible
    /// </summary>
    /// <param name="Destination">Destination ou envoyer le message</param>
    /// <param name="Message">Message a envoyer</param>
    /// <returns>void</returns>
    public void Privmsg(string Destination, string Message)
    {
      _connection.Send("PRIVMSG " + Destination + " :" + Message);
    }

    /// <summary>
    /// Permet d'envoyer un notice a une cible
    /// </summary>
    /// <param name="Destination">Destination ou envoyer le notice</param>
    /// <param name="Message">Notice a envoyer</param>
    /// <returns>void</returns>
    public void Notice(string Destination, string Message)
    {
      _connection.Send("NOTICE " + Destination + " :" + Message);
    }

    /// <summary>
    /// Permet d'envoyer un action(/me) a une destination
    /// </summary>
    /// <param name="Destination">Destination ou envoyer un action</param>
    /// <param name="Message">Action a envoyer</param>
    /// <returns>void</returns>
    public void Action(string Destination, string Message)
    {
      Privmsg(Destination, "\x0001ACTION " + Message + "\x0001");
    }

    /// <summary>
    /// Permet d'envoyer une commande Ctcp a une cible
    /// </summary>
    /// <param name="Destination">Destination ou envoyer une commande Ctcp</param>
    /// <param name="Message">Commande Ctcp a envoyer</param>
    /// <returns>void</returns>
    public void Ctcp(string Destination, string Message)
    {
      Privmsg(Destination, "\x0001" + Message + "\x0001");
    }

    /// <summary>
    /// Permet d'envoyer une commande CTCP Finger a un nick
    /// </summary>
    /// <param name="Nick">Nick ou envoyer le Finger</param>
    /// <returns>void</returns>
    public void Finger(string Nick)
    {
      Ctcp(Nick, "finger");
    }

    /// <summary>
    /// Permet d'envoyer un ping a un nick
    /// </summary>
    /// <param name="Nick">Nick ou envoyer un ping</param>
    /// <returns>void</returns>
    public void Ping(string Nick)
    {
      Ctcp(Nick, "PING " + DateTime.Now.Ticks);
    }
    #endregion
  }
  #endregion
}
