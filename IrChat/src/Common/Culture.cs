namespace IrChat.Common
{
    struct Culture
    {
        private string _nom;
        private string _code;

        public Culture(string Nom, string Code)
        {
            _nom = Nom;
            _code = Code;
        }

        #region Propriétés

        /// <summary>
        /// Retourne le nom de la culture
        /// </summary>
        public string Nom
        {
            get
            {
                return _nom;
            }
        }
        /// <summary>
        /// Retourne le code de la culture
        /// </summary>
        public string Code
        {
            get
            {
                return _code;
            }
        }
        #endregion
    }
}
