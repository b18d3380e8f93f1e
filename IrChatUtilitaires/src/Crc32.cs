/*
 * Computes the CRC-32 of a file the user picks and prints it to the chat client as eight hex
 * digits, through the External link that Load stores. A menu click starts Run on a background STA
 * thread, which the file dialog needs. Run reads the whole file into memory and passes the bytes
 * to Calculate. Calculate builds the reflected 0xEDB88320 lookup table and folds each byte through
 * it. Load must run before the first click, because Run writes through _link.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using System.Threading;

using IrChat.Communication;

namespace IrChat.Utilitaires
{
    class Crc32 : IUtilitaire
    {
        #region Constructeur
        public Crc32()
            : base()
        {
            _basetsmi = new ToolStripMenuItem("Crc32");
            _basetsmi.Click += (sender, e) =>
                {
                    // Only one computation runs at a time. While the previous thread is still
                    // alive, a second click only prints a notice.
                    if (_th != null && _th.IsAlive)
                    {
                        _link.ActiveWriteLine("Calcul de Crc32 déjà en cours.");
                        return;
                    }
                    _th = new Thread(Run);
                    _th.SetApartmentState(ApartmentState.STA);
                    _th.IsBackground = true;
                    _th.Start();
                };
        }
        #endregion

        #region Propriétés
        public override string Nom
        {
            get { return "Cr32"; }
        }

        public override string Auteur
        {
            get { return "A. Dupont"; }
        }

        public override string Description
        {
            get { return "Calcule le Crc32 d'un fichier."; }
        }

        public override ToolStripMenuItem BaseTsmi
        {
            get { return _basetsmi; }
        }
        #endregion

        #region Fonctions

        private void Run()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                if (!File.Exists(ofd.FileName))
                    return;

                FileIOPermission fp = new FileIOPermission(FileIOPermissionAccess.Read, ofd.FileName);

                byte[] _buffer = null;
                StreamReader _reader = null;
                try
                {
                    // Demand throws SecurityException when the code lacks read permission on the
                    // chosen path. That case gets its own message and returns, so the finally
                    // block still closes the reader but the cleanup after the try is skipped.
                    fp.Demand();
                    _reader = new StreamReader(ofd.FileName);
                    // The buffer is sized to the whole file, so the file must fit in memory and be
                    // no larger than int.MaxValue bytes for the cast below.
                    _buffer = new byte[_reader.BaseStream.Length];
                    _reader.BaseStream.Read(_buffer, 0, (int)_reader.BaseStream.Length);

                    _link.ActiveWriteLine("Le Crc32 du fichier est : " + Calculate(_buffer));
                }
                catch (System.Security.SecurityException)
                {
                    _link.ActiveWriteLine("Impossible d'accéder au fichier séléctionné.");
                    return;
                }
                catch
                {
                    _link.ActiveWriteLine("Erreur lors du traitement du Crc32");
                }
                finally
                {
                    if (_reader != null)
                        _reader.Close();
                }

                _buffer = null;
                _reader = null;
                GC.Collect();
            }
        }

        static string Calculate(byte[] Data)
        {
            // Table entry n is the CRC of the single byte n. It takes eight shift steps and XORs
            // in the reflected polynomial whenever the bit shifted out is 1. For example, n = 0
            // stays 0 and n = 1 ends as 0x77073096.
            UInt32[] table = new UInt32[256];

            UInt32 value = 0;
            for (UInt32 n = 0; n < 256; n++)
            {
                value = n;
                for (UInt32 k = 8; k > 0; k--)
                {
                    if ((value & 1) != 0)
                        value = (value >> 1) ^ 0xEDB88320;
                    else
                        value >>= 1;
                }
                table[n] = value;
            }

            // This is standard CRC-32. The register starts at all ones, each byte indexes the
            // table by its XOR with the register's low byte, and the result is inverted and
            // printed as eight uppercase hex digits. An empty file gives 00000000, and the ASCII
            // bytes 123456789 give CBF43926.
            UInt32 crc = 0xFFFFFFFF;

            for (UInt32 i = 0; i < Data.Length; i++)
                crc = (crc >> 8) ^ table[(byte)Data[i] ^ (crc & 0xFF)];

            return (crc ^ 0xFFFFFFFF).ToString("X8");
        }
        #endregion

        public override void Load(External Link)
        {
            _link = Link;
        }

        public override void Unload(){}

        #region Membres
        ToolStripMenuItem _basetsmi;
        Thread _th;
        External _link;
        #endregion
    }
}
