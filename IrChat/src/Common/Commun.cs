using System;
using System.Text;

using System.Resources;
using System.Reflection;
using System.Diagnostics;

namespace IrChat.Common
{
    static class Commun
    {
        #region Constantes

        public const bool DEBUG_MODE = false;

        public const string CHANNEL_STATUS_NAME = "$tatus";

        public const string DCC_TABNAME = "@Dcc";

        public const string SRV_TAB_PREFIX = "SVRTAB_";
        public const string CHN_CTRL_PREFIX = "CHNCTRL_";
        public const string CHN_TAB_PREFIX = "CHNTAB_";
        #endregion
        #region Ressources

        private static ResourceManager rms;

        /// <summary>
        /// Chargement de la ressource correspondant à la culture de travail
        /// </summary>
        static Commun()
        {
            rms = new ResourceManager("IrChat.strings", Assembly.GetExecutingAssembly());
        }

        /// <summary>
        /// Renvoi l'enregistrement correspondant à la clef donnée
        /// </summary>
        /// <param name="String">Clef dont on recherche la valeur</param>
        /// <returns>Enregistrement correspondant à la clef</returns>
        public static string GetResString(string String)
        {
            return rms.GetString(String);
        }
        #endregion
        #region Debug

        /// <summary>
        /// Renvoi true si l'assembly actuel est en mode debug
        /// </summary>
        /// <returns>true si l'assembly actuel est en mode debug, false dans le cas contraire</returns>
        public static bool Debug()
        {
            bool isDebugBuild = false;

            try
            {
                foreach (Attribute attribute
                    in Assembly.GetExecutingAssembly().GetCustomAttributes(false))
                {
                    if (attribute.GetType() ==
                        typeof(DebuggableAttribute))
                    {
                        isDebugBuild =
                            ((DebuggableAttribute)attribute).
                            IsJITTrackingEnabled;
                        break;
                    }
                }
            }
            catch
            {
                isDebugBuild = false;
            }

            return isDebugBuild;
        }
        #endregion
    }
}
