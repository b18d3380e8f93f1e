using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using IrChat.Common;

namespace IrChat.Communication
{
    internal class Connection : IDisposable
    {
        #region variables
        Serveur _server;
        string _servername = string.Empty,
              _reseau = string.Empty,
              _ip = string.Empty,
              _nick = string.Empty,
              _user = string.Empty,
              _host = string.Empty,
              _rhost = string.Empty,
              _ident = string.Empty,
              _systeme = string.Empty;
        List<string> _channels = new List<string>();
        int _port;
        bool _firstrcv = true, _secure, _disconnecting;
        Encoding _encoding;
        Queue _sendbuff = Queue.Synchronized(new Queue());
        Thread _wth, _pth;
        IClient _client;
        #endregion

        #region Constructeurs
        public Connection(string Reseau, int Port, string Nick, string User, string Ident,
                          string Systeme, bool Secure, Encoding Encode, Serveur Server)
        {
            _reseau = Reseau;
            _port = Port;
            _nick = Nick;
            _user = User;
            _systeme = Systeme;
            _ident = Ident;
            _secure = Secure;
            _server = Server;
            _encoding = Encode;
        }
        #endregion

        #region DestructeurIDisposable
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(true);
        }
        #endregion

        #region Evenements
        /// <summary>
        /// Delegate pour les evenements du serveur
        /// </summary>
        public delegate void IrcEventHandler(object sender, string Message);

        /// <summary>
        /// Evenement correspondant a la reception d'un message.
        /// Ne se servir de cette evenement que quand un code previen l'utilisateur d'un
        /// message. Pour le niveau du script, préferez l'utilisation des ID du script.
        /// </summary>
        public event IrcEventHandler OnReadLine;

        /// <summary>
        /// Déclenche après l'envoi du message.
        /// Ne se servir de cette evenement que quand un code previen l'utilisateur d'un
        /// message. Pour le niveau du script, préferez l'utilisation des ID du script.
        /// </summary>
        public event IrcEventHandler OnWriteLine;

        /// <summary>
        /// Déclenche lors de la connection.
        /// Ne se servir de cette evenement que quand un code previen l'utilisateur d'un
        /// message. Pour le niveau du script, préferez l'utilisation des ID du script.
        /// </summary>
        public event IrcEventHandler OnConnecting;

        /// <summary>
        /// Déclenche juste après la connection.
        /// Ne se servir de cette evenement que quand un code previen l'utilisateur d'un
        /// message. Pour le niveau du script, préferez l'utilisation des ID du script.
        /// </summary>
        public event IrcEventHandler OnConnected;

        /// <summary>
        /// Déclenche lors de la déconnection.
        /// Ne se servir de cette evenement que quand un code previen l'utilisateur d'un
        /// message. Pour le niveau du script, préferez l'utilisation des ID du script.
        /// </summary>
        public event IrcEventHandler OnDisconnecting;

        /// <summary>
        /// Déclenche juste après la déconnection.
        /// Ne se servir de cette evenement que quand un code previen l'utilisateur d'un
        /// message. Pour le niveau du script, préferez l'utilisation des ID du script.
        /// </summary>
        public event IrcEventHandler OnDisconnected;

        /// <summary>
        /// Evenement déclenché lors d'une erreur.
        /// </summary>
        public event ClientErrorEventHandler OnError;
        #endregion

        #region Propriétés
        /// <summary>
        /// Obtient le nick, ident et host de l'utilisateur.
        /// </summary>
        public string Me
        {
            get { return _nick + "!" + _ident + "@" + _host; }
        }

        /// <summary>
        /// Obtient / Définit votre IP.
        /// </summary>
        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        /// <summary>
        /// Obtient votre système.
        /// </summary>
        public string Systeme
        {
            get { return _systeme; }
        }

        /// <summary>
        /// Obtient / Définit votre Encoding.
        /// </summary>
        public Encoding Encoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }

        /// <summary>
        /// Obtient / Définit votre ident.
        /// </summary>
        public string Ident
        {
            get { return _ident; }
            set { _ident = value; }
        }

        /// <summary>
        /// Obtient / Définit votre host.
        /// </summary>
        public string Host
        {
            get { return _host; }
            set { _host = value; }
        }

        /// <summary>
        /// Obtient / Définit votre realhost donnée par le serveur.
        /// </summary>
        public string RealHost
        {
            get { return _rhost; }
            set { _rhost = value; }
        }

        /// <summary>
        /// Obtient / Définit votre nom d'utilisateur.
        /// </summary>
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        /// <summary>
        /// Obtient / Définit votre nick.
        /// </summary>
        public string Nick
        {
            get { return _nick; }
            set { _nick = value; }
        }

        /// <summary>
        /// Obtient le ServerName.
        /// </summary>
        public string ServerName
        {
            get { return _servername; }
        }

        /// <summary>
        /// Obtient le nom du réseau.
        /// </summary>
        public string Reseau
        {
            get { return _reseau; }
        }

        /// <summary>
        /// Obtient le port de connection.
        /// </summary>
        public int Port
        {
            get { return _port; }
        }

        /// <summary>
        /// Si on est connecté ou pas.
        /// </summary>
        public bool Connected
        {
            get { return (_client != null && _client.Connected); }
        }

        /// <summary>
        /// Obtient le server id
        /// </summary> 
        public string ServerID
        {
            get { return _server.Identifiant; }
        }
        #endregion

        #region Fonctions
        #region Fonctions de comm
        private void ReadLine(string Message)
        {
            try
            {
                if (_firstrcv)
                {
                    _servername = Message.Split(" ".ToCharArray(), 4)[0].Replace(":", "").Trim();
                    Send("NICK " + _nick);
                    Send("USER " + _ident + " \"" + _host + "\" \"" + _reseau + "\" : " + _user);
                    _firstrcv = false;
                }

                foreach (string l in Message.Split("\n".ToCharArray()))
                {
                    if (l.Replace("\r", String.Empty).StartsWith("PING :"))
                        _sendbuff.Enqueue("PONG :" + l.Replace("\r", String.Empty).Substring(6));
                    else
                        if (OnReadLine != null) OnReadLine(this, l.Replace("\r", String.Empty));
                }
            }
            catch (System.IO.IOException exp)
            {
                if (OnError != null) OnError("Erreur de lecture de la connection.",
                                             "Connection::ReadLine",
                                             exp);
            }
        }

        private void SendThread()
        {
            string currentmessage = string.Empty;
            Thread.Sleep(100);

            while (Connected)
            {
                try
                {
                    while (_sendbuff.Count == 0)
                        Thread.Sleep(10);

                    // Le message ne quitte la file qu'une fois écrit : Disconnect attend qu'elle soit vide.
                    currentmessage = (string)_sendbuff.Peek();
                    _client.Send(currentmessage);
                    _sendbuff.Dequeue();

                    if (OnWriteLine != null) OnWriteLine(this, currentmessage + "\r\n");
                }
                catch (System.IO.IOException exp)
                {
                    if (OnError != null) OnError("Erreur d'envoi de la connection.", "Connection::Send",
                                                 exp);
                    Thread.Sleep(0);
                }
            }
        }

        /// <summary>
        /// Fonction d'enregistrement des evenements d'erreurs.
        /// </summary>
        /// <param name="Message">Message d'erreur.</param>
        /// <param name="Module">Fonction qui a lancé l'evenement.</param>
        /// <param name="BaseException">Exception déclenchée.</param>
        public void GestionErreur(string Message, string Module, Exception BaseException)
        {
            // Après un QUIT, le serveur ferme la connexion : ce n'est pas une erreur.
            if (_disconnecting) return;

            if (BaseException.Data.Contains("CloseConnection"))
                Disconnect();

            if (OnError != null) OnError(Message, Module, BaseException);
        }

        /// <summary>
        /// Méthode appellée pour se connecter.
        /// </summary>
        public void Connect(object State)
        {
            if (Connected)
                throw new InvalidOperationException("La connection a déjà été ouverte.");

            if (OnConnecting != null) OnConnecting(this, _reseau);
            _disconnecting = false;
            _firstrcv = true;

            try
            {
                Identd.Instance.RunIdent(_systeme, _ident);

                if (_secure)
                    _client = new SecureTcpClient(_encoding);
                else
                    _client = new NormalTcpClient(_encoding);

                _client.OnReadLine += new IncomingDataEventHandler(ReadLine);
                _client.OnError += new ClientErrorEventHandler(GestionErreur);
                _client.Connect(_reseau, _port);
                string ip = _client.EndPoint.Address.ToString();
                // Une adresse sans nom inverse garde son IP comme host.
                try { _host = System.Net.Dns.GetHostEntry(ip).HostName; }
                catch (SocketException) { _host = ip; }
                Thread.Sleep(50);

                _wth = new Thread(new ThreadStart(SendThread));
                _wth.IsBackground = true;
                _wth.Start();

                _pth = new Thread(new ThreadStart(Pingeur));
                _pth.IsBackground = true;
                _pth.Start();

                if (OnConnected != null) OnConnected(this, _reseau);

                External.Instance.FireConnected(_reseau, _port, _server.Identifiant);
            }
            catch (ThreadStateException e)
            {
                if (OnError != null) OnError("Thread déjà démarré.", "Connection::Connect", e);
                Disconnect();
            }

            catch (System.Security.SecurityException e)
            {
                if (OnError != null) OnError("Problèlme de sécurité.", "Connection::Connect", e);
                Disconnect();
            }

            catch (OutOfMemoryException e)
            {
                if (OnError != null) OnError("Mémoire insuffisante.", "Connection::Connect", e);
                Disconnect();
            }

            catch (SocketException e)
            {
                if (OnError != null) OnError("Erreur de socket.", "Connection::Connect", e);
                Disconnect();
            }

            catch (ArgumentOutOfRangeException e)
            {
                if (OnError != null) OnError("IP invalide.", "Connection::Connect", e);
                Disconnect();
            }

            catch (ObjectDisposedException e)
            {
                if (OnError != null) OnError("TcpClient déjà fermé.", "Connection::Connect", e);
                Disconnect();
            }

            catch (NullReferenceException e)
            {
                if (OnError != null) OnError("Impossible de trouver le réseau.", "Connection::Connect", e);
                Disconnect();
            }
        }

        /// <summary>
        /// Se déconnecter avec le quit message d'IrChat.
        /// </summary>
        public void Disconnect()
        {
            Disconnect("IrChat - seulement pour les chats !");
        }

        /// <summary>
        /// Se déconnecter avec un quit message.
        /// </summary>
        public void Disconnect(string QuitMessage)
        {
            try
            {
                if (!Connected) return;
                _disconnecting = true;

                if (OnDisconnecting != null) OnDisconnecting(this, _reseau);

                // Le QUIT part après les lignes en attente ; on lui laisse une seconde pour être écrit.
                _sendbuff.Enqueue("QUIT :" + QuitMessage);
                for (int i = 0; i < 100 && _sendbuff.Count > 0 && Thread.CurrentThread != _wth; i++)
                    Thread.Sleep(10);

                _client.Disconnect();
                if (_wth.IsAlive) _wth.Abort();
                if (_pth.IsAlive) _pth.Abort();

                _client = null;

                if (OnDisconnected != null) OnDisconnected(this, _reseau);
                External.Instance.FireDisconnected(_reseau, _server.Identifiant);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Envoyer un message au serveur.
        /// </summary>
        public void Send(string Message)
        {
            if (_disconnecting) return;
            _sendbuff.Enqueue(Message);
        }

        private void Pingeur()
        {
            Thread.Sleep(100);

            while (Connected)
            {
                Thread.Sleep(6 * 10000);
                Send("PING :" + _reseau);
            }
        }
        #endregion
        #endregion
    }
}
