/*
 * Encrypted variant of the same client contract, wrapping the TCP stream in an SslStream. Connect
 * opens the socket and performs the TLS handshake against the host name. Only after the handshake
 * succeeds does it mark the connection open and start the background reader. Send, Disconnect and
 * the reader loop follow the plain client and share the _connected flag between the caller and the
 * reader thread. Server certificates are accepted only when the platform reports no policy errors.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using IrChat.Common;

namespace IrChat.Communication
{
    /// <summary>
    /// Client Tcp sécurisé.
    /// </summary>
    internal class SecureTcpClient : IClient
    {
        #region Events

        public event IncomingDataEventHandler OnReadLine;
        public event ClientErrorEventHandler OnError;
        #endregion

        #region Privée

        private Encoding _encoding;
        private TcpClient _client = null;
        private SslStream _stream;
        private Thread _rth = null;
        private bool _connected = false;
        #endregion

        public bool Connected { get { return _connected; } }

        #region Publique

        public SecureTcpClient(Encoding Encode)
        {
            _encoding = Encode;
        }

        public void Connect(string Host, int Port)
        {
            // The TcpClient constructor resolves the host and connects at once, so this line
            // blocks until connected or throws straight to the caller, outside the try below.
            _client = new TcpClient(Host, Port);
            // Passing false means closing the SslStream also closes the inner network stream; the
            // callback decides whether the server certificate is accepted.
            _stream = new SslStream(_client.GetStream(), false, new RemoteCertificateValidationCallback(ValidateServerCertificate), null);
            try
            {
                // The host name given here is matched against the server certificate during the
                // handshake.
                _stream.AuthenticateAsClient(Host);
            }
            catch (Exception e)
            {
                // Every handshake failure is reported to OnError; the method returns with
                // _connected still false, so Send and the reader do nothing.
                e.Data.Add("CloseConnection", true);
                if (OnError != null) OnError("Autentification echouée.", "NormalTcpClient::Connect", e);
                return;
            }
            _connected = true;
            _rth = new Thread(new ThreadStart(ReadThread));
            _rth.IsBackground = true;
            _rth.Start();
        }

        public void Disconnect()
        {
            if (!_connected) return;
            _connected = false;
            // The flag is cleared before closing, so the exception this causes on the reader
            // thread is not reported. _client is then set to null, so EndPoint cannot be read
            // after disconnecting.
            _stream.Close();
            _client.Close();
            _client = null;
        }

        public void Send(string Message)
        {
            if (!Connected || !_stream.CanWrite) return;
 
            try
            {
                // Messages are terminated with CRLF and encoded with the construction-time
                // encoding, as in the plain client.
                _stream.Write(_encoding.GetBytes(Message + "\r\n"));
                _stream.Flush();
            }
            catch (IOException ioe)
            {
                if (OnError != null && _connected)
                {
                    ioe.Data.Add("CloseConnection", true);
                    OnError("Erreur envoi", "NormalTcpClient::Send", ioe);
                }
                Thread.Sleep(0);
            }
            catch (ObjectDisposedException ode)
            {
                if (OnError != null && _connected)
                {
                    ode.Data.Add("CloseConnection", true);
                    OnError("Erreur envoi", "NormalTcpClient::Send", ode);
                }
                Thread.Sleep(0);
            }
            catch (Exception e)
            {
                if (OnError != null && _connected) OnError("Erreur envoi", "NormalTcpClient::Send", e);
                Thread.Sleep(0);
            }
        }
        public IPEndPoint EndPoint { get { return (IPEndPoint)_client.Client.LocalEndPoint; } }
        #endregion

        #region Methodes

        private void ReadThread()
        {
            // A single decoder keeps partial multi-byte sequences between reads, so a character
            // whose bytes are split across two reads still decodes correctly.
            Decoder decoder = _encoding.GetDecoder();
            while (Connected)
            {
                try
                {
                    byte[] buf = new byte[4096];
                    while (Connected)
                    {
                        if (_stream.CanRead)
                        {
                            int nRead = _stream.Read(buf, 0, buf.Length);
                            // Zéro octet : le serveur a fermé la connexion, signalée comme une erreur de lecture.
                            if (nRead == 0) throw new IOException("Connexion fermée par le serveur.");
                            char[] chars = new char[decoder.GetCharCount(buf, 0, nRead)];
                            decoder.GetChars(buf, 0, nRead, chars, 0);                        
                            // Each raised string holds one read's worth of decrypted text, which
                            // is not necessarily one whole line.
                            if (OnReadLine != null && chars.Length > 0) OnReadLine(new string(chars, 0, chars.Length));
                        }
                        Thread.Sleep(0);
                    }
                }
                catch (IOException ioe)
                {
                    if (OnError != null && _connected)
                    {
                        ioe.Data.Add("CloseConnection", true);
                        OnError("Erreur réception", "NormalTcpClient::Recieve", ioe);
                    }
                    Thread.Sleep(0);                  
                }
                catch (ObjectDisposedException ode)
                {
                    if (OnError != null && _connected)
                    {
                        ode.Data.Add("CloseConnection", true);
                        OnError("Erreur réception", "NormalTcpClient::Recieve", ode);
                    }
                    Thread.Sleep(0);
                }
                catch (Exception e)
                {
                    if (OnError != null && _connected) OnError("Erreur réception", "NormalTcpClient::Recieve", e);
                    Thread.Sleep(0);
                }
            }
        }
  
        /// <summary>
        /// Accepts the certificate only when there are no policy errors at all. A name mismatch, an
        /// untrusted chain or a missing certificate therefore makes AuthenticateAsClient fail.
        /// </summary>
        public static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
   
        #endregion
    }
}
