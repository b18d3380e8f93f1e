/*
 * Parses and formats IRC protocol text. The Regexp patterns split raw server lines into prefix,
 * target and payload groups, and NickFromUser and HostFromUser split a "nick!user@host" prefix
 * captured by those patterns. Timestamp formats the local time for display, and
 * IPAddressToLongBackwards turns a dotted IPv4 address into the integer form that DccSend puts in
 * its DCC SEND offer. Every member is static and no state is kept apart from the compiled
 * patterns.
 */
using System;
using System.Text.RegularExpressions;
using System.Net;

namespace IrChat.Common
{
    static class Irc
    {
        #region Constantes

        /// <summary>
        /// Control character 3, the IRC color code; "\x0003" is one character because \x reads up
        /// to four hex digits.
        /// </summary>
        public const string COLOR_MARK = "\x0003";
        #endregion

        #region Méthodes

        /// <summary>
        /// Retourne le Nickname extrait depuis un string de la forme Nickname!user@host
        /// </summary>
        /// <param name="User">Première partie du préfix</param>
        /// <returns>Nickname extrait</returns>
        public static string NickFromUser(string User)
        {
            // With no "!" IndexOf returns -1 and Substring(0, -1) throws, so the catch returns a
            // prefix without "!", such as a server prefix, unchanged.
            try
            {
                return User.Substring(0, User.IndexOf("!"));
            }
            catch (ArgumentOutOfRangeException)
            {
                return User;
            }
        }
        /// <summary>
        /// Retourne l'Host extrait depuis un string de la forme Nickname!user@host
        /// </summary>
        /// <param name="User">Première partie du préfix</param>
        /// <returns>Hote extrait</returns>
        public static string HostFromUser(string User)
        {
            // With no "!" IndexOf gives -1, the start index becomes 0 and the whole string comes
            // back; "nick!user@host" gives "user@host".
            return User.Substring(User.IndexOf("!") + 1);
        }

        public static string Timestamp()
        {
            DateTime maintenant = DateTime.Now;
            // Each part below 10 gets a leading zero, so 9:05:07 gives "[09:05:07]".
            return "[" + (maintenant.Hour < 10 ? "0" : "") + maintenant.Hour +
                ":" + (maintenant.Minute < 10 ? "0" : "") + maintenant.Minute +
                ":" + (maintenant.Second < 10 ? "0" : "") + maintenant.Second +
                "]";
        }

        internal static long IPAddressToLongBackwards(string IPAddr)
        {
            IPAddress oIPAddr;
            if (IPAddress.TryParse(IPAddr, out oIPAddr))
            {
                return ((long)oIPAddr.GetAddressBytes()[0] << 24) | ((long)oIPAddr.GetAddressBytes()[1] << 16) |
                    ((long)oIPAddr.GetAddressBytes()[2] << 8) | ((long)oIPAddr.GetAddressBytes()[3]);
            }
            else
            {
                // Text that does not parse as an address yields 0.
                return 0;
            }
        }
        #endregion

        #region Regexp

        internal static class Regexp
        {
            /// <summary>
            /// Numeric server replies: group 1 is the prefix without its colon, group 2 the
            /// three-digit code, group 3 the rest of the line.
            /// </summary>
            public static Regex Raw = new Regex("^:(\\S*) ([0-9]{3}) (.*)$", RegexOptions.Compiled);

            public static Regex Ping = new Regex("^PING :(.*)", RegexOptions.Compiled);
            public static Regex Erreur = new Regex("^ERROR :(.*)", RegexOptions.Compiled);

            /// <summary>
            /// An ACTION line also matches Ctcp and Message, and any CTCP line matches Message, so
            /// a caller must try Action, then Ctcp, then Message to get the narrowest reading;
            /// \x0001 is the CTCP delimiter.
            /// </summary>
            public static Regex Action = new Regex("^:(\\S*) PRIVMSG ([^:]*) :\x0001ACTION (.*)\x0001$", RegexOptions.Compiled);
            public static Regex Ctcp = new Regex("^:(\\S*) PRIVMSG ([^:]*) :\x0001(.*)\x0001$", RegexOptions.Compiled);
            public static Regex Message = new Regex("^:(\\S*) PRIVMSG ([^:]*) :(.*)$", RegexOptions.Compiled);

            /// <summary>
            /// A CTCP reply also matches Notice, so Ctcp2 has to be tried before Notice.
            /// </summary>
            public static Regex Ctcp2 = new Regex("^:(\\S*) NOTICE ([^:]*) :\x0001(.*)\x0001$", RegexOptions.Compiled);
            public static Regex Notice = new Regex("^:(\\S*) NOTICE ([^:]*) :(.*)$", RegexOptions.Compiled);

            public static Regex Invite = new Regex("^:(\\S*) INVITE ([^:]*) :?(.*)$", RegexOptions.Compiled);
            public static Regex Join = new Regex("^:(\\S*) JOIN :(.*)$", RegexOptions.Compiled);
            public static Regex Topic = new Regex("^:(\\S*) TOPIC ([^:]*) :(.*)$", RegexOptions.Compiled);

            public static Regex Nick = new Regex("^:(\\S*) NICK :(.*)$", RegexOptions.Compiled);
            public static Regex Kick = new Regex("^:(\\S*) KICK ([^:]*) :(.*)$", RegexOptions.Compiled);
            public static Regex Part = new Regex("^:(\\S*) PART ([^:]*) :(.*)$", RegexOptions.Compiled);
            /// <summary>
            /// Matches a PART with no ":" reason; it also matches lines Part accepts, so Part must
            /// be tried first to get the reason in its own group.
            /// </summary>
            public static Regex Part_ = new Regex("^:(\\S*) PART (.*)$", RegexOptions.Compiled);
            /// <summary>
            /// The target runs up to the first space; group 3 holds the mode string and any
            /// arguments together.
            /// </summary>
            public static Regex Mode = new Regex("^:(\\S*) MODE ([^ ]*) (.*)$", RegexOptions.Compiled);

            public static Regex Quit = new Regex("^:(\\S*) QUIT :(.*)$", RegexOptions.Compiled);

            /// <summary>
            /// One or more letters, digits, underscores, hyphens or dots and nothing else, so an
            /// empty name fails.
            /// </summary>
            public static Regex ServerName = new Regex("^[A-Za-z0-9_\\-\\.]+$", RegexOptions.Compiled);
            /// <summary>
            /// Expression régulière afin de vérifier qu'un pseudonyme a une forme valide
            /// </summary>
            public static Regex NickName = new Regex("^[A-Za-z\\[\\]\\\\`_^{|}][A-Za-z0-9\\[\\]\\\\`_\\-^{|}]*$", RegexOptions.Compiled);
            /// <summary>
            /// The + needs at least one character after the leading letter, so a username has two
            /// characters or more; spaces, apostrophes and backticks are allowed.
            /// </summary>
            public static Regex UserName = new Regex("^[a-zA-Z][a-zA-Z0-9 '`_]+$", RegexOptions.Compiled);
        }
        #endregion

    }
}
