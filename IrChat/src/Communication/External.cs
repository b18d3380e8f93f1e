/*
 * Exposes the client's state and events to add-ons through one shared instance. Internal code
 * calls the Fire methods to raise the matching public events. Add-ons subscribe to those events
 * and use the nested Channel and Serveur wrappers to read names, reach command objects or send
 * text. Those wrappers are found by server identifier and name in Principal.Serveurs. The helper
 * methods read the same Principal.Serveurs table and forward display and invoke calls to
 * Principal.Instance.
 */
using System;
using System.Collections.Generic;
using IrChat.Interface;

namespace IrChat.Communication
{
    /// <summary>
    /// Classe de commande externe.
    /// </summary>
    public class External
    {
        #region Étiquettes

        /// <summary>
        /// Wraps one channel of the shared server table for add-ons; because the constructor is
        /// internal, add-ons obtain instances only through Find.
        /// </summary>
        public class Channel
        {
            #region Privée

            /// <summary>
            /// The wrapped channel, set once in the constructor and used by Commandes and Send.
            /// </summary>
            private readonly IrChat.Interface.Channel _channel = null;

            #endregion
            #region Publique

            public CommandesChannel Commandes { get { return _channel.Commandes; } }

            /// <summary>
            /// Looks up the server first and then the channel, and returns null if either key is
            /// missing, so callers must test the result. For example, a known server with an
            /// unknown channel name gives null. Each successful call builds a new wrapper around
            /// the existing channel object.
            /// </summary>
            public static Channel Find(string ServerID, string Nom)
            {
                if (!Principal.Serveurs.ContainsKey(ServerID)) return null;
                if (!Principal.Serveurs[ServerID].Channels.ContainsKey(Nom)) return null;
                return new Channel(Principal.Serveurs[ServerID].Channels[Nom]);
            }

            public void Send(string Message) { _channel.EnvoiEtAfficher(Message); }

            /// <summary>
            /// Nom and Serveur are copied from the wrapped channel when the wrapper is built and
            /// keep those values for the wrapper's lifetime.
            /// </summary>
            public readonly string Nom = string.Empty;
            public readonly string Serveur = string.Empty;

            #endregion
            #region Internal

            internal Channel(IrChat.Interface.Channel BaseChannel)
            {
                _channel = BaseChannel;
                Nom = _channel.Nom;
                Serveur = _channel.ServeurId;
            }

            #endregion
        }

        /// <summary>
        /// Same pattern as Channel, for a server: Find returns null for an unknown identifier,
        /// otherwise a new wrapper whose Nom and Identifiant are copied at construction.
        /// </summary>
        public class Serveur
        {
            #region Privée

            private readonly IrChat.Communication.Serveur _serveur = null;

            #endregion
            #region Publique

            public CommandesServeur Commandes { get { return _serveur.Commandes; } }

            public static Serveur Find(string ServerID)
            {
                if (!Principal.Serveurs.ContainsKey(ServerID)) return null;
                return new Serveur(Principal.Serveurs[ServerID]);
            }

            public readonly string Nom = string.Empty;
            public readonly string Identifiant = string.Empty;

            #endregion
            #region Internal

            internal Serveur(IrChat.Communication.Serveur BaseServeur)
            {
                _serveur = BaseServeur;
                Nom = _serveur.Nom;
                Identifiant = _serveur.Identifiant;
            }

            #endregion
        }

        #endregion
        #region Delegates

        public delegate void ConnectedHandler(string Reseau, int Port, string ServerId);
        public delegate void CtcpHandler(string ServerID, string Hostname, string Code, string Message);
        public delegate void DisconnectedHandler(string Reseau, string ServerId);
        public delegate void InviteHandler(string ServerID, string Chan, string Invited, string By);
        public delegate void JoinHandler(string ServerID, string Chan, string Hostname);
        public delegate void KickHandler(string ServerID, string Chan, string Kicked, string By, string Raison);
        public delegate void MessageHandler(string ServerID, string Chan, string Hostname, string Msg);
        public delegate void NickHandler(string ServerID, string Old, string New);
        public delegate void PartHandler(string ServerID, string Chan, string Hostname, string Raison);
        public delegate void PrivmsgHandler(string ServerID, string From, string Message);
        public delegate void QuitHandler(string ServerID, string User, string Raison);
        public delegate void WriteHandler(string ServerID, string Chan, string Message);

        #endregion
        #region Singleton

        public static External Instance { get { return _instance; } }
        /// <summary>
        /// The static constructor creates the single instance before the type is first used, so
        /// Instance never returns null, and the private constructor keeps other code from making a
        /// second one.
        /// </summary>
        static External() { _instance = new External(); }
        private External() { }
        private static External _instance = null;

        #endregion
        #region Events

        public event ConnectedHandler Connected;
        public event DisconnectedHandler Disconnected;
        public event JoinHandler Join;
        public event PartHandler Part;
        public event MessageHandler Message;
        public event MessageHandler Action;
        public event KickHandler Kick;
        public event PrivmsgHandler Privmsg;
        public event InviteHandler Invite;
        public event CtcpHandler Ctcp;
        public event NickHandler Nick;
        public event QuitHandler Quit;
        public event WriteHandler Write;

        #endregion
        #region Internal

        /// <summary>
        /// Each Fire method raises its event only when at least one handler is attached, so firing
        /// with no add-on subscribed does nothing. Handlers run synchronously on the thread that
        /// calls the Fire method.
        /// </summary>
        internal void FireWrite(string ServerID, string Chan, string Message)
        {
            if (Write != null) Write(ServerID, Chan, Message);
        }

        internal void FireConnected(string Reseau, int Port, string ServerId)
        {
            if (Connected != null) Connected(Reseau, Port, ServerId);
        }

        internal void FireDisconnected(string Reseau, string ServerId)
        {
            if (Disconnected != null) Disconnected(Reseau, ServerId);
        }

        internal void FireJoin(string ServerID, string Chan, string Hostname)
        {
            if (Join != null) Join(ServerID, Chan, Hostname);
        }

        internal void FirePart(string ServerID, string Chan, string Hostname, string Raison)
        {
            if (Part != null) Part(ServerID, Chan, Hostname, Raison);
        }

        internal void FireMessage(string ServerID, string Chan, string Hostname, string Msg)
        {
            if (Message != null) Message(ServerID, Chan, Hostname, Msg);
        }

        /// <summary>
        /// Action shares the MessageHandler signature with Message, so handlers receive the same
        /// arguments and tell the two apart only by which event they subscribed to.
        /// </summary>
        internal void FireAction(string ServerID, string Chan, string Hostname, string Msg)
        {
            if (Action != null) Action(ServerID, Chan, Hostname, Msg);
        }

        internal void FireKick(string ServerID, string Chan, string Kicked, string By, string Raison)
        {
            if (Kick != null) Kick(ServerID, Chan, Kicked, By, Raison);
        }

        internal void FirePrivmsg(string ServerID, string From, string Message)
        {
            if (Privmsg != null) Privmsg(ServerID, From, Message);
        }

        internal void FireInvite(string ServerID, string Chan, string Invited, string By)
        {
            if (Invite != null) Invite(ServerID, Chan, Invited, By);
        }

        internal void FireCtcp(string ServerID, string Hostname, string Code, string Message)
        {
            if (Ctcp != null) Ctcp(ServerID, Hostname, Code, Message);
        }

        internal void FireNick(string ServerID, string Old, string New)
        {
            if (Nick != null) Nick(ServerID, Old, New);
        }

        internal void FireQuit(string ServerID, string User, string Raison)
        {
            if (Quit != null) Quit(ServerID, User, Raison);
        }

        #endregion        
        #region Methodes

        /// <summary>
        /// Returns the key of every channel on the server whose Users table contains Nick; a user
        /// present in two of three channels gives a two-item list, and an unknown nick gives an
        /// empty list. ServeurId is indexed directly, without the ContainsKey test that Find
        /// performs.
        /// </summary>
        public List<string> ComChans(string ServeurId, string Nick)
        {
            List<string> Liste = new List<string>();
            foreach (KeyValuePair<string, IrChat.Interface.Channel> Entree in Principal.Serveurs[ServeurId].Channels)
            {
                if (Entree.Value.Users.ContainsKey(Nick)) Liste.Add(Entree.Key);
            }
            return Liste;
        }

        public void ActiveWriteLine(string Message)
        {
            Principal.Instance.ActiveWriteLine(Message);
        }

        /// <summary>
        /// Passes the delegate and its arguments on to Principal.Instance.Invoke, so add-ons reach
        /// that object through this single entry point.
        /// </summary>
        public void Invoke(Delegate method, params object[] args)
        {
            Principal.Instance.Invoke(method, args);
        }

        #endregion
    }
}
