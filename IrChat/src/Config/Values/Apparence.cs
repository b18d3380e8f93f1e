/*
 * Holds the display colors for the channel view, the nick list, the input text box and tab titles
 * as process-wide static settings, each with a default set when the type loads. Any code can read
 * or replace a color through its property; nothing here validates, stores or announces a change,
 * so a new value only shows where code reads the property again.
 */
using System.Drawing;

namespace IrChat.Config.Values
{
    static class Apparence
    {
        #region Variables

        /// <summary>
        /// Background defaults are black for the channel and the nick list and dark magenta for the
        /// input box.
        /// </summary>
        private static System.Drawing.Color _channelBackColor = System.Drawing.Color.Black;
        private static System.Drawing.Color _nicklistBackColor = System.Drawing.Color.Black;
        private static System.Drawing.Color _textboxBackColor = System.Drawing.Color.DarkMagenta;
        /// <summary>
        /// All three foreground defaults are white, so text stays readable on the default
        /// backgrounds.
        /// </summary>
        private static System.Drawing.Color _channelForeColor = System.Drawing.Color.White;
        private static System.Drawing.Color _nicklistForeColor = System.Drawing.Color.White;
        private static System.Drawing.Color _textboxForeColor = System.Drawing.Color.White;

        /// <summary>
        /// Default tab title colors: blue for TabTitleActionColor and red for TabTitleTextColor.
        /// </summary>
        private static System.Drawing.Color _tabtitleactioncolor = Color.Blue;
        private static System.Drawing.Color _tabtitletext = Color.Red;

        #endregion

        #region Propriétés

        /// <summary>
        /// Setters store the value as given, including Color.Empty or transparent colors, with no
        /// check against the matching foreground.
        /// </summary>
        public static Color ChannelBackColor
        {
            get
            {
                return _channelBackColor;
            }
            set
            {
                _channelBackColor = value;
            }
        }
        public static Color NicklistBackColor
        {
            get
            {
                return _nicklistBackColor;
            }
            set
            {
                _nicklistBackColor = value;
            }
        }
        public static Color TextboxBackColor
        {
            get
            {
                return _textboxBackColor;
            }
            set
            {
                _textboxBackColor = value;
            }
        }

        public static Color ChannelForeColor
        {
            get
            {
                return _channelForeColor;
            }
            set
            {
                _channelForeColor = value;
            }
        }
        public static Color NicklistForeColor
        {
            get
            {
                return _nicklistForeColor;
            }
            set
            {
                _nicklistForeColor = value;
            }
        }
        public static Color TextboxForeColor
        {
            get
            {
                return _textboxForeColor;
            }
            set
            {
                _textboxForeColor = value;
            }
        }

        /// <summary>
        /// Uses the fully qualified type name while the others use Color; both refer to
        /// System.Drawing.Color.
        /// </summary>
        public static System.Drawing.Color TabTitleActionColor
        {
            get
            {
                return _tabtitleactioncolor;
            }
            set
            {
                _tabtitleactioncolor = value;
            }
        }
        public static System.Drawing.Color TabTitleTextColor
        {
             get
            {
                return _tabtitletext;
            }
            set
            {
                _tabtitletext = value;
            }
        }
        
        
        #endregion
    }
}
