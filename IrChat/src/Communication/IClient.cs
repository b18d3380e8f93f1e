using System;
using System.Net;
using IrChat.Common;

namespace IrChat.Communication
{
    /// <summary>
    /// Delegate de réception des données lues sur la connexion.
    /// </summary>
    /// <param name="Data">Texte reçu</param>
    public delegate void IncomingDataEventHandler(string Data);

    /// <summary>
    /// Client de connexion au serveur IRC (TCP simple ou sécurisé).
    /// </summary>
    internal interface IClient
    {
        event IncomingDataEventHandler OnReadLine;
        event ClientErrorEventHandler OnError;

        void Connect(string Host, int Port);
        void Disconnect();
        void Send(string Message);

        IPEndPoint EndPoint { get; }
        bool Connected { get; }
    }
}
