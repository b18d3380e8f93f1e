/*
 * Receives a file offered by another user over a direct TCP connection. The constructor stores the
 * offer, refuses it when a file of the same name already exists in General.DccDirectory, and
 * otherwise starts Start on a background thread. Start resolves the sender's address, begins an
 * asynchronous connect and then waits ten seconds to detect a timeout. BeginConnectCallback does
 * the transfer itself: it writes each received block to disk, acknowledges the running total and
 * raises progress events until the announced size is reached. Stop and the timeout in Start reach
 * the callback only through the shared etat and _stopdmd fields.
 */
using System;
using System.Net.Sockets;
using System.Threading;

using System.Net;

using System.IO;
using IrChat.Communication;
using IrChat.Common;
using IrChat.UI;

using IrChat.Config.Values;

namespace IrChat.DCC
{
    class DccRecieve : IDccTransfert
    {
        #region Events

        public override event ChangementEtatHandler ChangementEtat;
        public override event ChangementProgressionHandler ChangementProgression;
        #endregion
        #region Variables

        private string _erreur = String.Empty;
        /// <summary>
        /// Set by Stop and checked after each received block; the callback clears it when it ends
        /// the transfer.
        /// </summary>
        private bool _stopdmd = false;
        
        private Thread _thstart;

        private Serveur _serveur;
        private string _ip = String.Empty;
        private int _port;
        
        private Socket _sck;
        #endregion

        public DccRecieve(string Nick, string Fichier, Serveur Serveur, string IP, int Port, long Taille)
        {
            nick = Nick;
            file = Fichier;
            _serveur = Serveur;
            _port = Port;
            _ip = IP;

            size = Taille;

            // An existing file is never overwritten: finding one turns the offer into an error.
            if (!File.Exists(Path.Combine(General.DccDirectory, Fichier)))
            {
                _thstart = new Thread(new ThreadStart(Start));
                _thstart.IsBackground = true;
                _thstart.Start();
            }
            else
            {
                etat = EtatDccTransfert.Erreur;
                _erreur = Commun.GetResString("DccTransfert.ErreurFichier");
                // Handlers can only be attached once the constructor returns, so this event
                // reaches none; the error shows afterwards through State.
                OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
            }
        }
        private void Start()
        {
            etat = EtatDccTransfert.Attente;
            OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));

            IPEndPoint clientEP;
            try
            {
                // L'adresse de l'offre est prise telle quelle : elle n'a pas toujours de nom inverse.
                IPAddress[] IPs = Dns.GetHostAddresses(_ip);
                // Only the first address returned is used.
                clientEP = new IPEndPoint(IPs[0], _port);
            }
            catch (SocketException)
            {
                etat = EtatDccTransfert.Erreur;
                _erreur = Commun.GetResString("DccTransfert.ErreurHost");
                OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
                return;
            }

            try
            {
                _sck = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Twenty-second limits for the blocking Receive and Send calls made during the
                // transfer.
                _sck.ReceiveTimeout = 20000;
                _sck.SendTimeout = 20000;
                // Begin connecting to the remote device.
                _sck.BeginConnect(clientEP, new AsyncCallback(BeginConnectCallback), _sck);
            }
            catch (Exception ex)
            {
                etat = EtatDccTransfert.Erreur;
                _erreur = ex.Message;
                OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
                // Fermeture du socket
                _sck.Close();
                _sck = null;
                return;
            }

            // Gives the connect ten seconds; the callback moves etat off Attente on success or
            // failure, and Stop sets it to Arret.
            Thread.Sleep(10000);

            if (etat == EtatDccTransfert.Attente)
            {
                // Erreur is set before Close so that a callback fired by closing the socket sees
                // it and returns at once.
                etat = EtatDccTransfert.Erreur;
                _sck.Close();
                OnChangementEtat(new DccTransfertEventArgs(this, Commun.GetResString("DccTransfert.ErreurConnection"), etat, 0));
            }
        }

        private void BeginConnectCallback(IAsyncResult Result)
        {
            // After a timeout in Start the socket is already closed, so the callback goes no
            // further.
            if (etat == EtatDccTransfert.Erreur)
            {
                return;
            }

            Socket tsck = (Socket)Result.AsyncState;

            try
            {
                // A failed connect is not rethrown; the check below detects it.
                tsck.EndConnect(Result);
            }
            catch (SocketException)
            {
            }

            if (tsck.Handle.ToInt32() == -1 || !tsck.Connected)
            {
                etat = EtatDccTransfert.Erreur;
                OnChangementEtat(new DccTransfertEventArgs(this, Commun.GetResString("DccTransfert.ErreurConnection"), etat, 0));
                _sck.Close();
                _sck = null;
                return;
            }

            etat = EtatDccTransfert.EnCours;
            OnChangementEtat(new DccTransfertEventArgs(this, Commun.GetResString("DccTransfert.ItemEtatEnCours"), etat, 0));

            // FileMode.Create truncates the file if one has appeared since the constructor's
            // check.
            FileStream fs = new FileStream(Path.Combine(General.DccDirectory, file), FileMode.Create);

            Byte[] bytes = new Byte[0x800];
            long receivedbytes = 0;
            int nbbyte;
            SocketError sckerreur;

            // With an announced size of 0 the loop never runs, an empty file is created and the
            // transfer ends as Fini.
            while (receivedbytes < size && _sck.Connected)
            {
                // Une connexion coupée par l'envoyeur (arrêt, erreur) rend 0 au lieu de lever une exception.
                nbbyte = _sck.Receive(bytes, 0, bytes.Length, SocketFlags.None, out sckerreur);
                if (nbbyte == -1)
                {
                    continue;
                }

                receivedbytes += nbbyte;

                // Zero bytes means the sender closed the connection before the announced size
                // arrived.
                if (nbbyte == 0)
                {
                    etat = EtatDccTransfert.Erreur;
                    _erreur = Commun.GetResString("DccTransfert.Inconnue");
                    OnChangementEtat(new DccTransfertEventArgs(this, _erreur, etat, 0));
                    fs.Close();
                    _sck.Close();
                    _sck = null;
                    return;
                }

                fs.Write(bytes, 0, nbbyte);
                fs.Flush();
                // Acknowledges the running total as a four-byte big-endian integer; DccSend waits
                // for such a four-byte reply after each block.
                _sck.Send(BitConverter.GetBytes(IPAddress.HostToNetworkOrder((int)receivedbytes)), 0, 4, SocketFlags.None, out sckerreur);

                // Rounded-up percentage: for a 5000-byte file, 2048 bytes give 40.96, reported as
                // 41; 4096 give 82 and 5000 give 100.
                OnChangementProgression(new DccTransfertEventArgs(this, String.Empty, EtatDccTransfert.EnCours,
                    (int)Math.Ceiling(((double)receivedbytes / (double)size) * 100f)));

                if (_stopdmd)
                {
                    _stopdmd = false;
                    fs.Close();
                    _sck.Close();
                    _sck = null;
                    return;
                }
            }
            // Termine l'envoi
            fs.Close();

            // Cloture le socket et remet a null le socket
            _sck.Close();
            _sck = null;

            if (receivedbytes >= size)
            {
                etat = EtatDccTransfert.Fini;
                _erreur = string.Empty;
                OnChangementEtat(new DccTransfertEventArgs(this, Commun.GetResString("DccTransfert.EndSend"), etat, 0));
            }
        }
        /// <summary>
        /// Aborts the thread still waiting in Start before releasing the component.
        /// </summary>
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
            // The flag is seen only between blocks, so a running transfer stops once its current
            // Receive returns; the Arret state also keeps the timeout check in Start from
            // reporting an error.
            _stopdmd = true;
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
