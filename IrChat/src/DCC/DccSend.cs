/*
 * Offers a local file to another user and sends it over a direct TCP connection on which this side
 * listens. The constructor reads the file size and starts Start on a background thread. Start
 * binds a listening socket on the first local IPv4 address, sends the DCC SEND offer through the
 * server's CTCP command, begins an asynchronous accept and waits ten seconds for a peer.
 * BeginAcceptCallback then streams the file in 2048-byte blocks, waits for a four-byte
 * acknowledgement after each, and reports state and progress through the two events. The sockets
 * _bsck and _tsck, etat and _stopdmd are shared by Start, the callback and Stop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

using System.IO;
using IrChat.Communication;
using IrChat.Common;
using IrChat.UI;

using IrChat.Config.Values;

namespace IrChat.DCC
{
    class DccSend : IDccTransfert
    {
        #region Events

        public override event ChangementEtatHandler ChangementEtat;
        public override event ChangementProgressionHandler ChangementProgression;
        #endregion
        #region Variables

        private string _erreur = string.Empty;


        private Thread _thstart;

        /// <summary>
        /// Set by Stop; BeginAcceptCallback checks it on entry and after each acknowledged block.
        /// </summary>
        private bool _stopdmd = false;
        
        private Serveur _serveur;
        /// <summary>
        /// _bsck listens for the peer; _tsck is the accepted connection and stays null until then,
        /// which Start and Stop use to tell whether anyone has connected.
        /// </summary>
        private Socket _bsck;
        private Socket _tsck;
        #endregion

        public DccSend(string Nick, string Fichier, Serveur Serveur)
        {
            nick = Nick;
            file = Fichier;
            _serveur = Serveur;
            if(File.Exists(Fichier))
            {
                // The size is read once here and announced in the offer; the callback reopens the
                // file for the transfer.
                FileStream fs = File.OpenRead(Fichier);
                size = fs.Length;
                fs.Close();
                _thstart = new Thread(new ThreadStart(Start));
                _thstart.IsBackground = true;
                _thstart.Start();
            }
            else
            {
                etat = EtatDccTransfert.Erreur;
                _erreur = Commun.GetResString("DccTransfert.ErreurFichier");
                // No handler can be attached yet, so this event reaches none; State shows the
                // error.
                OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
            }
        }
        private void Start()
        {
            etat = EtatDccTransfert.Attente;
            OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));

            // Takes the first IPv4 address of the local host; if there is none the result is null,
            // the IPEndPoint constructor below throws, and the error becomes ErreurBindPortLocal.
            IPAddress localadd = Array.Find(Dns.GetHostEntry(Dns.GetHostName()).AddressList,
                delegate(IPAddress a) { return a.AddressFamily == AddressFamily.InterNetwork; });

            // Bind le socket a un port local disponible
            if (General.DccPorts)
            {
                // Tries each port from start to end inclusive and keeps the first that binds; if
                // none binds, _bsck stays null.
                for (int port = General.DccPortsStart; port <= General.DccPortsEnd; port++)
                {
                    try
                    {
                        IPEndPoint lep = new IPEndPoint(localadd, port);

                        _bsck = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                        _bsck.Bind(lep);
                    }
                    catch
                    {
                        _bsck = null;
                        continue;
                    }

                    break;
                }
            }
            else
            {
                try
                {
                    // Port 0 lets the system choose a free port, which is read back from
                    // LocalEndPoint for the offer.
                    IPEndPoint lep = new IPEndPoint(localadd, 0);

                    _bsck = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                    _bsck.Bind(lep);
                }
                catch
                {
                    _bsck = null;
                }
            }

            if (_bsck == null)
            {
                etat = EtatDccTransfert.Erreur;
                _erreur = Commun.GetResString("DccTransfert.ErreurBindPortLocal");
                OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
                return;
            }
            try
            {
                long ip_long = Irc.IPAddressToLongBackwards(localadd.ToString());

                _serveur.Commandes.Ctcp(nick, "DCC SEND " + Path.GetFileName(file).Replace(' ', '_') 
                    + " " + ip_long.ToString() + " " + ((IPEndPoint)_bsck.LocalEndPoint).Port + " " + size);

                // Démarrage du listener
                _bsck.Listen(1);

                // Attend une connection
                _bsck.BeginAccept(new AsyncCallback(BeginAcceptCallback), _bsck);
            }
            catch (Exception ex)
            {
                etat = EtatDccTransfert.Erreur;
                _erreur = ex.Message;
                OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
                // Fermeture du socket et affecte la valeure NULL aux sockets
                _bsck.Close();
                _bsck = null;
                _tsck = null;
                return;
            }

            // The peer has ten seconds to connect before the offer is dropped.
            Thread.Sleep(10000);

            if (_tsck == null 
                && etat == EtatDccTransfert.Attente)
            {
                // Erreur is set before closing so the accept callback fired by Close returns
                // without touching the sockets.
                etat = EtatDccTransfert.Erreur;
                _bsck.Close();
                OnChangementEtat(new DccTransfertEventArgs(this, Commun.GetResString("DccTransfert.ErreurConnection"), etat, 0));
            }
        }
        private void BeginAcceptCallback(IAsyncResult Result)
        {
            // Also covers a listener closed by the timeout or by Stop, whose pending accept
            // completes and lands here.
            if (etat == EtatDccTransfert.Erreur || _stopdmd)
            {
                return;
            }

            Socket bsck2 = (Socket)Result.AsyncState;

            if (bsck2.Handle.ToInt32() == -1)
            {
                etat = EtatDccTransfert.Erreur;
                OnChangementEtat(new DccTransfertEventArgs(this, Commun.GetResString("DccTransfert.ErreurConnection"), etat, 0));
                _tsck = null;
                _bsck.Close();
                _bsck = null;
                return;
            }

            int bytesread = 0;
            byte[] bytes = new byte[2048];
            byte[] acknowledgeBuffer = new byte[4];

            FileStream fs = File.OpenRead(file);

            // The transfer socket; the listener stays open until the transfer ends.
            _tsck = bsck2.EndAccept(Result);

            etat = EtatDccTransfert.EnCours;
            OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));

            long sentbytes = 0;
            try
            {
                etat = EtatDccTransfert.EnCours;
                OnChangementEtat(new DccTransfertEventArgs(this, Commun.GetResString("DccTransfert.ItemEtatEnCours"), etat, 0));
                // A 5000-byte file goes out as 2048, 2048 and 904 bytes; the next Read returns 0
                // and ends the loop with sentbytes equal to size.
                while ((bytesread = fs.Read(bytes, 0, bytes.Length)) != 0)
                {
                    if (!_tsck.Connected)
                    {
                        break;
                    }

                    _tsck.Send(bytes, 0, bytesread, SocketFlags.None);

                    sentbytes += bytesread;

                    // Blocks until the receiver replies. The value is not examined: the reply only
                    // paces sending to one block per acknowledgement.
                    _tsck.Receive(acknowledgeBuffer);
                    // The same rounded-up percentage as on the receiving side.
                    OnChangementProgression(new DccTransfertEventArgs(this, string.Empty, EtatDccTransfert.EnCours, 
                        (int)Math.Ceiling(((double)sentbytes / (double)size) * 100f)));

                    if (_stopdmd)
                    {
                        _stopdmd = false;
                        fs.Close();
                        _tsck.Close();
                        _bsck.Close();
                        _bsck = null;
                        return;
                    }
                }
                _tsck.Close();
            }
            catch (Exception ex)
            {
                // Any failure while reading, sending or waiting for an acknowledgement ends the
                // transfer with the exception's message.
                etat = EtatDccTransfert.Erreur;
                _erreur = ex.Message;
                OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
                fs.Close();
                _tsck.Close();
                _bsck.Close();
                _bsck = null;
                return;
            }

            // Cloture le listener
            _bsck.Close();
            _bsck = null;
            // fermeture du fichier
            fs.Close();


            // Fewer bytes than the size means the loop left because the connection was gone; an
            // empty file gives 0 >= 0 and ends as Fini.
            if (sentbytes >= size)
            {
                etat = EtatDccTransfert.Fini;
                _erreur = string.Empty;
                OnChangementEtat(new DccTransfertEventArgs(this, Commun.GetResString("DccTransfert.EndSend"), etat, 0));
            }
            else
            {
                etat = EtatDccTransfert.Erreur;
                _erreur = Commun.GetResString("DccTransfert.Inconnue");
                OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
            }

        }
        public void Dispose()
        {
            if (_thstart != null && _thstart.IsAlive)
            {
                _thstart.Abort();
            }
            base.Dispose();
        }

        #region Méthodes

        private void OnChangementEtat(DccTransfertEventArgs e)
        {
            if (ChangementEtat != null)
            {
                ChangementEtat(e);
            }
        }
        private void OnChangementProgression(DccTransfertEventArgs e)
        {
            if (ChangementProgression != null)
            {
                ChangementProgression(e);
            }
        }

        public override void Stop()
        {
            // The flag stops a running transfer after its current block and makes a later accept
            // callback return at once.
            _stopdmd = true;
            // Une offre encore en attente ferme son port : personne ne peut plus s'y connecter.
            if (_tsck == null && _bsck != null)
                _bsck.Close();
            // Arret also keeps the timeout check in Start from firing.
            etat = EtatDccTransfert.Arret;
            _erreur = Commun.GetResString("DccTransfert.ErreurUserCancel");
            OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));

        }
        /// <summary>
        /// Does nothing.
        /// </summary>
        public override void Retry()
        {
        }
        #endregion

    }
}
