/*
 * Holds one user's standing on a channel as five independent flags (owner, protect, op, halfop,
 * voice). Clone gives a separate copy that callers can change without touching the original.
 */
namespace IrChat.Interface
{
    class Access
    {
        #region Variables
        private bool _owner;
        private bool _protect;
        private bool _op;
        private bool _halfop;
        private bool _voice;
        #endregion

        #region Accesseurs
        public bool Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        public bool Protect
        {
            get { return _protect; }
            set { _protect = value; }
        }

        public bool Op
        {
            get { return _op; }
            set { _op = value; }
        }

        public bool Halfop
        {
            get { return _halfop; }
            set { _halfop = value; }
        }

        public bool Voice
        {
            get { return _voice; }
            set { _voice = value; }
        }
        #endregion

        #region Methodes
        /// <summary>
        /// Copies each of the five flags into a new instance. All the fields are bools, so setting
        /// a flag on the copy never changes the source.
        /// </summary>
        public Access Clone()
        {
            Access Clone = new Access();
            Clone.Owner = _owner;
            Clone.Protect = _protect;
            Clone.Op = _op;
            Clone.Halfop = _halfop;
            Clone.Voice = _voice;

            return Clone;
        }
        #endregion
    }
}
