/*
 * Stores user-defined message tables (kick, greet, slap, ban and CTCP replies) as string-to-string
 * dictionaries, plus three switches for how whois, CTCP and notice output is shown. Everything is
 * static and shared across the process.
 */
using System.Collections.Generic;


namespace IrChat.Config.Values
{
    static class Messages
    {
        #region Kick/greet/slaps/ban/ctcp

        /// <summary>
        /// Each dictionary is created once and the properties return that same instance, so callers
        /// add, remove and clear entries in place and every reader sees the change. The default
        /// comparer makes keys case-sensitive, and adding a key twice throws.
        /// </summary>
        private static Dictionary<string, string> _kick = new Dictionary<string, string>();
        private static Dictionary<string, string> _greet = new Dictionary<string, string>();
        private static Dictionary<string, string> _slaps = new Dictionary<string, string>();
        private static Dictionary<string, string> _ban = new Dictionary<string, string>();
        private static Dictionary<string, string> _ctcp = new Dictionary<string, string>();

        #endregion
        #region Options

        /// <summary>
        /// Static bools not assigned start false, so all three options are off by default.
        /// </summary>
        private static bool _sacwhois;
        private static bool _sacctcp;
        private static bool _sacnotice;
        #endregion

        #region Propriétés

        public static bool StatusAndChannelWhois
        {
            get
            {
                return _sacwhois;
            }
            set
            {
                _sacwhois = value;
            }
        }
        public static bool StatusAndChannelCtcp
        {
            get
            {
                return _sacctcp;
            }
            set
            {
                _sacctcp = value;
            }
        }
        public static bool StatusAndChannelNotice
        {
            get
            {
                return _sacnotice;
            }
            set
            {
                _sacnotice = value;
            }
        }

        /// <summary>
        /// No setter: the dictionary reference cannot be replaced, only its contents.
        /// </summary>
        public static Dictionary<string, string> Kick
        {
            get
            {
                return _kick;
            }
        }
        public static Dictionary<string, string> Greet
        {
            get
            {
                return _greet;
            }
        }
        public static Dictionary<string, string> Slaps
        {
            get
            {
                return _slaps;
            }
        }
        public static Dictionary<string, string> Ban
        {
            get
            {
                return _ban;
            }
        }
        public static Dictionary<string, string> Ctcp
        {
            get
            {
                return _ctcp;
            }
        }
        #endregion
    }
}
