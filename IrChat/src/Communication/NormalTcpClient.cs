/*
 * Plain TCP connection to a server that sends text lines and reports received text and failures
 * through events. Connect opens the socket and starts a background reader thread, while Send
 * writes from the caller's thread. Disconnect clears the shared _connected flag, which stops the
 * reader loop and also silences errors caused by closing the stream. Socket errors go to OnError,
 * and I/O and disposed-object failures carry a CloseConnection entry in the exception's Data.
 */
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IrChat.Common;

namespace IrChat.Communication
{
    /// <summary>
    /// Client Tcp non sécurisé.
    /// </summary>
    internal class NormalTcpClient : IClient
    {
        #region Events

        public event IncomingDataEventHandler OnReadLine;
        public event ClientErrorEventHandler OnError;
        #endregion

        #region Privée

        private Encoding _encoding;
        private TcpClient _client = null;
        private NetworkStream _stream = null;
        private Thread _rth = null;
        /// <summary>
        /// Read by both the reader thread and Send; it becomes true only after the stream exists
        /// and is the first thing Disconnect clears.
        /// </summary>
        private bool _connected = false;
        #endregion

        #region Publique

        public NormalTcpClient(Encoding Encode)
        {
            _encoding = Encode;
        }

        public void Connect(string Host, int Port)
        {
            try
            {
                _client = new TcpClient();
                _client.NoDelay = true;
                // KeepAlive makes the socket probe an idle connection, so a dead peer eventually
                // surfaces as a read error; NoDelay above sends short lines at once instead of
                // batching them.
                _client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, 1);
                _client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Debug, 1);
                _client.Connect(Host, Port);
                _stream = _client.GetStream();
                _connected = true;
                _rth = new Thread(new ThreadStart(ReadThread));
                _rth.IsBackground = true;
                _rth.Start();
            }
            catch (Exception e)
            {
                // Connection failures are not thrown to the caller; they reach OnError tagged with
                // CloseConnection, and _connected stays false, so Send does nothing afterwards.
                e.Data.Add("CloseConnection", true);
                if (OnError != null) OnError("Impossible de se connecter.", "NormalTcpClient::Connect", e);
            }
        }

        public void Disconnect()
        {
            if (!_connected) return;
            // The flag is cleared before closing, so the exception that a blocked Read then raises
            // on the reader thread is not reported, because its handlers check _connected.
            _connected = false;
            _client.Client.Close();
            _stream.Close();
            _client.Close();
        }

        public void Send(string Message)
        {
            if (!Connected || !_stream.CanWrite) return;
            // Each message is terminated with CRLF, the IRC line ending, and encoded with the
            // encoding given at construction.
            byte[] bMessage = _encoding.GetBytes(Message + "\r\n");
            try //Ne pas enlever le Thread.Sleep(0) pur ne pas faire freezer Irchat
            {
                _stream.Write(bMessage, 0, bMessage.Length);
                _stream.Flush();
            }
            catch (IOException ioe)
            {
                // Failures that happen after Disconnect are dropped; only errors on a live
                // connection are reported.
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
        public bool Connected { get { return _connected; } }
        #endregion

        #region Methodes

        private void ReadThread()
        {
            // One decoder is kept for the whole connection, so a multi-byte character split across
            // two reads is completed by the next read instead of being garbled.
            Decoder decoder = _encoding.GetDecoder();
            while (Connected)
            {
                try
                {
                    byte[] buf = new byte[4096];
                    // The outer loop restarts reading after a caught exception for as long as the
                    // connection is still marked open; only Disconnect ends both loops.
                    while (Connected)
                    {
                        if (_stream.CanRead)
                        {
                            int nRead = _stream.Read(buf, 0, buf.Length);
                            // Zéro octet : le serveur a fermé la connexion, signalée comme une erreur de lecture.
                            if (nRead == 0) throw new IOException("Connexion fermée par le serveur.");
                            char[] chars = new char[decoder.GetCharCount(buf, 0, nRead)];
                            decoder.GetChars(buf, 0, nRead, chars, 0);                        
                            // The text passed on is whatever one Read returned, which may hold
                            // several lines or part of one, so the handler must split on line ends
                            // itself. A read whose bytes yield no whole character raises nothing.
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
        #endregion
    }
}
