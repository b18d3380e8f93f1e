/*
 * Keeps general settings, the interface language and the DCC options, as static values. DccRecieve
 * writes received files under DccDirectory, and DccSend uses DccPorts, DccPortsStart and
 * DccPortsEnd to pick its listening port.
 */
using System;

using System.Globalization;
using IrChat.Common;

namespace IrChat.Config.Values
{
    static class General
    {
        #region Variables

        /// <summary>
        /// The default interface culture is fr-FR.
        /// </summary>
        private static CultureInfo _language = new CultureInfo("fr-FR");
        private static DccMode _dccmode = DccMode.Refuse;
        /// <summary>
        /// Empty by default, in which case Path.Combine returns the bare file name and received
        /// files land in the process's current directory.
        /// </summary>
        private static string _dccdirectory = String.Empty;
        /// <summary>
        /// When false, DccSend binds port 0 and lets the system choose.
        /// </summary>
        private static bool _dccports = false;
        /// <summary>
        /// Inclusive bounds, both 0 by default; if the start exceeds the end, DccSend's port loop
        /// runs no iteration and binding fails.
        /// </summary>
        private static int _dccportsstart = 0;
        private static int _dccportsend = 0;

        #endregion
        #region Propriétés

        public static CultureInfo Language
        {
            get
            {
                return _language;
            }
            set
            {
                _language = value;
            }
        }
        public static DccMode DccMode
        {
            get
            {
                return _dccmode;
            }
            set
            {
                _dccmode = value;
            }
        }
        public static string DccDirectory
        {
            get
            {
                return _dccdirectory;
            }
            set
            {
                _dccdirectory = value;
            }
        }
        public static bool DccPorts
        {
            get
            {
                return _dccports;
            }
            set
            {
                _dccports = value;
            }
        }
        public static int DccPortsStart
        {
            get
            {
                return _dccportsstart;
            }
            set
            {
                _dccportsstart = value;
            }
        }
        public static int DccPortsEnd
        {
            get
            {
                return _dccportsend;
            }
            set
            {
                _dccportsend = value;
            }
        }
        #endregion
    }
}
