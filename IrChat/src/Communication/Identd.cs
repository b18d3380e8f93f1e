/*
 * Answers a single ident query on port 113 from a background thread. RunIdent stores the system
 * and user names and starts the thread, refusing while one is already running. The thread accepts
 * one connection, reads one request line and replies with the stored names. It then closes
 * everything and clears the busy flag so a later call can start again.
 */
using System;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace IrChat.Communication
{
    /// <summary>
    /// Serveur Ident, répond à un serveur ident.
    /// </summary>
    internal sealed class Identd
    {
        #region Singleton
        public static Identd Instance { get { return _instance; } }
        private static Identd _instance = new Identd();
        #endregion

        #region Private
        private bool _inuse = false;
        private Thread _ith = null;
        /// <summary>
        /// Evaluated once, when the singleton is created, so the listener binds to the first
        /// address the local host name resolves to rather than to every interface.
        /// </summary>
        private IPAddress _ipaddress = Dns.GetHostEntry(Dns.GetHostName()).AddressList[0];
        private string _ident = string.Empty, _systeme = string.Empty;
        #endregion
             
        private Identd() { }

        public bool RunIdent(string Systeme, string Ident)
        {
            // _inuse is set here and cleared only at the end of IdentThread, so at most one
            // listener runs at a time and a refused call returns false.
            if (_inuse) return false;
            _inuse = true;
            _ident = Ident;
            _systeme = Systeme;
            _ith = new Thread(new ThreadStart(IdentThread));
            _ith.IsBackground = true;
            _ith.Start();
            return true;
        }

        private void IdentThread()
        {
            TcpListener Listerner = null;
            TcpClient ClientSock = null;
            StreamWriter Ecrittureur = null;
            StreamReader Lecteur = null;

            try
            {
                Listerner = new TcpListener(_ipaddress, 113);
                Listerner.Start();
                // Blocks until one client connects; no further connection is accepted on this
                // listener.
                ClientSock = Listerner.AcceptTcpClient();
                Lecteur = new StreamReader(ClientSock.GetStream());
                string Requete = Lecteur.ReadLine();
                if (Requete != null)
                {
                    Ecrittureur = new StreamWriter(ClientSock.GetStream());
                    // The reply echoes the trimmed request, so a request of "6667, 50000" with
                    // system UNIX and ident bob gives "6667, 50000 : USERID : UNIX : bob".
                    Ecrittureur.WriteLine(Requete.Trim() + " : USERID : " + _systeme + " : " + _ident);
                    Ecrittureur.Flush();
                }
            }
            catch (SocketException) { } //Connexion abandonnée.
            catch (IOException) { } //Connexion coupée pendant la lecture de la requête.
            finally
            {
                if (ClientSock != null) ClientSock.Close();
                if (Ecrittureur != null) { Ecrittureur.Close(); Ecrittureur.Dispose(); }
                if (Lecteur != null) { Lecteur.Close(); Lecteur.Dispose(); }
                Listerner.Stop();
                Listerner = null;
            }
            _inuse = false;
        }
    }
}
