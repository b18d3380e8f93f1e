/*
 * Answers two chat commands that convert between Unix seconds and dates. Load subscribes Run to
 * the link's Write event and Unload removes it. In each message, the first word selects the
 * command. Replies go back to the same server and channel through External.Channel.Find.
 */
using System;
using System.Net.Sockets;
using IrChat.Common;
using IrChat.Communication;
using System.Windows.Forms;
using System.Security.Permissions;

namespace IrChat.Utilitaires
{
    class Divers : IUtilitaire
    {
        #region Propriétés
        public override string Nom
        {
            get { return "Divers"; }
        }

        public override string Auteur
        {
            get { return "A. Dupont"; }
        }

        public override string Description
        {
            get { return "Commandes basiques diverses."; }
        }

        public override ToolStripMenuItem BaseTsmi
        {
            get { return _basetsmi; }
        }
        #endregion

        /// <summary>
        /// The Unix epoch as an unzoned DateTime. Both commands count seconds from it without any
        /// time-zone conversion.
        /// </summary>
        static readonly DateTime Udate = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        public void Run(string ServerID, string Chan, string Message)
        {
            // The message is lowercased and split on single spaces, so command words match in any
            // case. Two spaces in a row produce an empty argument, which then fails to parse.
            string _message = Message.ToLower();
            string[] _args = _message.Split(' ');
            // Any first word other than clock or uclock gets no reply.
            switch (_args[0])
            {
                case ("clock"):
                    if (_args.Length < 2)
                    {
                        External.Channel.Find(ServerID, Chan).Send("[clock] command error : missing argument");
                        return;
                    }

                    long _l = 0;
                    if (!long.TryParse(_args[1], out _l))
                    {
                        External.Channel.Find(ServerID, Chan).Send("[clock] command error : argument is not integer");
                        return;
                    }

                    // Example: "clock 86400" gives 2 January 1970 at midnight. Seconds outside the
                    // DateTime range are answered with an error.
                    try
                    {
                        External.Channel.Find(ServerID, Chan).Send(Udate.AddSeconds(_l).ToLongDateString() + " " + Udate.AddSeconds(_l).ToLongTimeString());
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        External.Channel.Find(ServerID, Chan).Send("[clock] command error : argument is out of range");
                    }
                    break;

                // uclock takes a date and a time as two words and joins them again for parsing.
                // For example, "uclock 1970-01-02 00:00:00" answers 86400. Words after the third
                // are ignored.
                case ("uclock"):
                    if (_args.Length < 3)
                    {
                        External.Channel.Find(ServerID, Chan).Send("[uclock] command error : missing argument");
                        return;
                    }

                    DateTime _t = new DateTime();
                    if (!DateTime.TryParse(_args[1] + " " + _args[2], out _t))
                    {
                        External.Channel.Find(ServerID, Chan).Send("[uclock] command error : argument is not valid format");
                        return;
                    }

                    // TotalSeconds is a double, so a time with fractions of a second prints a
                    // fractional count, and dates before 1970 give a negative one.
                    TimeSpan _ts = _t - Udate;
                    External.Channel.Find(ServerID, Chan).Send(_ts.TotalSeconds.ToString());
                    break;
            }
        }

        public override void Load(External Link)
        {
            _link = Link;
            _link.Write += Run;
        }

        public override void Unload()
        {
            _link.Write -= Run;
        }
        #region Membres
        ToolStripMenuItem _basetsmi;
        External _link;
        #endregion
    }
}
