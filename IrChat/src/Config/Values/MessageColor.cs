/*
 * Holds one color code for each kind of chat event (text, actions, CTCP, joins, kicks, modes, nick
 * changes, notices, invites, parts, quits, topics, connection messages) and for each channel rank
 * (owner, op, protect, halfop, voice). Codes are digit strings, each behind a plain getter and
 * setter. They are static, so one change applies to every reader in the process, and nothing
 * checks that a value is numeric or within any range.
 */
using System;

namespace IrChat.Config.Values
{
    static class MessageColor
    {
        #region Variables

        /// <summary>
        /// CTCP has its own code, while plain text and actions share "0" and look alike.
        /// </summary>
        private static string _ctcp = "6";
        private static string _text = "0";
        private static string _action = "0";

        /// <summary>
        /// Several events share a code: join, part, quit and topic are all "9", and notice and
        /// invite are both "11", so these lines cannot be told apart by color alone.
        /// </summary>
        private static string _join = "9";
        private static string _kick = "4";
        private static string _mode = "7";
        private static string _nick = "8";
        private static string _notice = "11";
        private static string _invite = "11";
        private static string _part = "9";
        private static string _quit = "9";
        private static string _topic = "9";
        /// <summary>
        /// Connection messages alone use "3".
        /// </summary>
        private static string _connection = "3";
        /// <summary>
        /// Rank codes overlap event codes: owner matches notice, op matches kick, halfop matches
        /// mode and voice matches nick.
        /// </summary>
        private static string _owner = "11";
        private static string _op = "4";
        private static string _protect = "13";
        private static string _halfop = "7";
        private static string _voice = "8";
        #endregion
        #region Propriétés

        /// <summary>
        /// Each property only forwards to its field; replacing a value raises no event.
        /// </summary>
        public static string Ctcp
        {
            get
            {
                return _ctcp;
            }
            // The setter accepts any string, including an empty one or null.
            set
            {
                _ctcp = value;

            }
        }
        public static string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
            }
        }
        public static string Action
        {
            get
            {
                return _action;
            }
            set
            {
                _action = value;
            }
        }
        public static string Join
        {
            get
            {
                return _join;
            }
            set
            {
                _join = value;
            }
        }
        public static string Kick
        {
            get
            {
                return _kick;
            }
            set
            {
                _kick = value;
            }
        }
        public static string Mode
        {
            get
            {
                return _mode;
            }
            set
            {
                _mode = value;
            }
        }
        public static string Nick
        {
            get
            {
                return _nick;
            }
            set
            {
                _nick = value;
            }
        }
        public static string Notice
        {
            get
            {
                return _notice;
            }
            set
            {
                _notice = value;
            }
        }
        public static string Invite
        {
            get
            {
                return _invite;
            }
            set
            {
                _invite = value;
            }
        }
        public static string Part
        {
            get
            {
                return _part;
            }
            set
            {
                _part = value;
            }
        }
        public static string Quit
        {
            get
            {
                return _quit;
            }
            set
            {
                _quit = value;
            }
        }
        public static string Topic
        {
            get
            {
                return _topic;
            }
            set
            {
                _topic = value;
            }
        }
        /// <summary>
        /// Reads and writes _connection, the one code no other entry shares.
        /// </summary>
        public static string Connection
        {
            get
            {
                return _connection;
            }
            set
            {
                _connection = value;
            }
        }
        public static string Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }
        /// <summary>
        /// Same code as Kick by default.
        /// </summary>
        public static string Op
        {
            get
            {
                return _op;
            }
            set
            {
                _op = value;
            }
        }
        public static string Protect
        {
            get
            {
                return _protect;
            }
            set
            {
                _protect = value;
            }
        }
        public static string Halfop
        {
            get
            {
                return _halfop;
            }
            set
            {
                _halfop = value;
            }
        }
        public static string Voice
        {
            get
            {
                return _voice;
            }
            // Stores the value as given, like every other setter here.
            set
            {
                _voice = value;
            }
        }
        #endregion
    }
}
