/*
 * Adds a Dynamic links menu whose categories and links come from DynamicLink.config next to the
 * executable, and whose link entries fill with RSS feed items. ChargementCategories runs from Load
 * and after OK in the options dialog. It rebuilds the top menu from the file into _cat and
 * restarts the Run thread. Run downloads every feed listed in _cat, publishes the results as
 * _flux, and marshals RunDelegate onto the window's thread. RunDelegate rebuilds each category's
 * submenu from _cat and _flux. Clicking a feed item opens its link when it is an absolute http or
 * https address.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Net;
using System.IO;
using System.Threading;
using System.Resources;
using System.Reflection;
using System.Collections.Specialized;
using System.Security.Permissions;

using IrChat.Common;
using IrChat.Communication;

namespace IrChat.Utilitaires
{
    class DynamicLink : IUtilitaire
    {
        #region SousClassePrivée
        /// <summary>
        /// A menu item that carries the link of the feed item it shows. LoadLinkDelegate reads the
        /// link back on click.
        /// </summary>
        private class ToolStripMenuItemEx : ToolStripMenuItem
        {
            private string _url = string.Empty;

            public ToolStripMenuItemEx() : base() { }

            public string Url
            {
                get { return _url; }
                set { _url = value; }
            }
        }
        #endregion

        #region Constructeur
        public DynamicLink()
            : base()
        {
            try
            {
                // The menu icon is the rss bitmap from the assembly's Images resource. If loading
                // fails, the message is shown before _basetsmi is assigned.
                ResourceManager _rm = new ResourceManager("IrChat.Utilitaires.Images", this.GetType().Assembly);
                _basetsmi = new ToolStripMenuItem("Dynamic links", (Bitmap)_rm.GetObject("rss"));
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        #endregion

        #region Propriétés

        public override string Nom
        {
            get { return "Rss"; }
        }

        public override string Auteur
        {
            get { return "A. Dupont"; }
        }

        public override string Description
        {
            get { return "Permet d'afficher des liens dynamiques."; }
        }

        public override ToolStripMenuItem BaseTsmi
        {
            get { return _basetsmi; }
        }
        #endregion

        #region Fonctions

        private void OuvertureOptions(object sender, EventArgs e)
        {
            // _dlo is non-null while an options dialog is open, which limits it to one at a time.
            if (_dlo != null)
                return;

            // Créée ici, avant le thread : un second clic rapide trouve déjà _dlo.
            _dlo = new DynamicLinkOptions();
            ThreadPool.QueueUserWorkItem(OuvertureOptionsDelegate);
        }

        private void OuvertureOptionsDelegate(Object state)
        {
            // The dialog runs modally on a pool thread, outside the chat client's UI thread.
            // Le menu appartient au thread de la fenêtre : il y est rechargé.
            if (_dlo.ShowDialog() == DialogResult.OK)
                _link.Invoke(new VoidDelegate(ChargementCategories));

            // _dlo is cleared after the dialog closes, so the next Options click can open a new
            // dialog.
            _dlo.Dispose();
            _dlo = null;
        }

        private void ChargementCategories()
        {
            _basetsmi.DropDownItems.Clear();

            // A missing config file is created with an empty root, after checking write permission
            // on its folder. An existing file needs read permission on its folder. If that is
            // refused, the menu keeps only an error entry and the refresh thread is stopped.
            if (!File.Exists(_file))
            {
                try
                {
                    new FileIOPermission(FileIOPermissionAccess.Write, Path.GetDirectoryName(_file)).Demand();
                }
                catch (System.Security.SecurityException)
                {
                    MessageBox.Show("Impossible de créer un fichier de config");
                    return;
                }

                StreamWriter _sw = new StreamWriter(_file);
                _sw.Write("<?xml version=\"1.0\" encoding=\"iso-8859-15\"?><root></root>");
                _sw.Flush();
                _sw.Close();
                _sw.Dispose();
            }
            else
            {
                try
                {
                    new FileIOPermission(FileIOPermissionAccess.Read, Path.GetDirectoryName(_file)).Demand();
                }
                catch (System.Security.SecurityException)
                {
                    _basetsmi.DropDownItems.Add("Impossible de lire le fichier de configuration");
                    if (_th != null && _th.IsAlive)
                        _th.Abort();
                    return;
                }
            }

            // Past the checks above, the refresh thread is replaced. The old thread is aborted,
            // and the new one is created here but started only after _cat has been refilled.
            if (_th != null && _th.IsAlive)
                _th.Abort();

            _th = null;
            _th = new Thread(Run);
            _th.SetApartmentState(ApartmentState.STA);
            _th.IsBackground = true;

            // _cat is cleared and filled under its lock because Run copies its URLs under the same
            // lock from another thread.
            lock (_cat) _cat.Clear();

            // The top menu is Options, then a separator, then one entry per category. RunDelegate
            // skips any entry whose text is not a category key.
            _basetsmi.DropDownItems.AddRange(new ToolStripItem[]{
                new ToolStripMenuItem("Options", null, OuvertureOptions),
                new ToolStripSeparator() });

            XmlDocument _xd = new XmlDocument();
            _xd.Load(_file);

            // Each child of root is a category, and its element name is the menu text. Each of its
            // children must hold nom and url elements, which are mapped from name to URL.
            // StringDictionary keys ignore case, so link names must differ by more than case.
            foreach (XmlNode _xn in _xd.SelectSingleNode("/root").ChildNodes)
            {
                _basetsmi.DropDownItems.Add(_xn.Name);
                StringDictionary _sd = new StringDictionary();
                foreach (XmlNode _xn2 in _xn.ChildNodes)
                    _sd.Add(_xn2.SelectSingleNode("nom").InnerText, _xn2.SelectSingleNode("url").InnerText);

                lock (_cat) _cat.Add(_xn.Name, _sd);
            }

            _th.Start();
            _xd = null;
        }

        /// <summary>
        /// Runs on the window's thread. For each top entry that names a category, it rebuilds the
        /// submenu: one item per link, and under each link one ToolStripMenuItemEx per
        /// /rss/channel/item. StringDictionary stores its keys lowercased, so link names appear
        /// lowercased here. Feed items that lack a title or link are skipped by the empty catch.
        /// </summary>
        private void RunDelegate()
        {
            foreach (ToolStripItem _ts in _basetsmi.DropDownItems)
            {
                if (_ts is ToolStripMenuItem)
                {
                    if (!_cat.ContainsKey(_ts.Text))
                        continue;

                    ToolStripMenuItem _tsmi = _ts as ToolStripMenuItem;
                    _tsmi.DropDownItems.Clear();

                    foreach (DictionaryEntry _ent in _cat[_ts.Text])
                    {
                        ToolStripMenuItem _tsmi2 = _tsmi.DropDownItems.Add(_ent.Key as string) as ToolStripMenuItem;

                        // Un flux que Run n'a pu lire laisse le sous-menu de son lien vide.
                        XmlDocument _xd;
                        if (!_flux.TryGetValue(_ent.Value as string, out _xd))
                            continue;

                        foreach (XmlNode _xn in _xd.SelectNodes("/rss/channel/item"))
                        {
                            try
                            {
                                ToolStripMenuItemEx _tsmiex = new ToolStripMenuItemEx();
                                _tsmiex.Text = _xn.SelectSingleNode("title").InnerText;
                                _tsmiex.Url = _xn.SelectSingleNode("link").InnerText;
                                _tsmiex.Click += LoadLinkDelegate;

                                _tsmi2.DropDownItems.Add(_tsmiex);
                            }
                            catch { }
                        }

                       _xd = null;
                    }
                }
            }
        }

        /// <summary>
        /// Loops until aborted. Each round copies the URLs under the lock, fetches every feed, and
        /// then publishes the results for the window's thread.
        /// </summary>
        private void Run()
        {
            while (true)
            {
                try
                {
                    // Les flux sont lus sur ce thread ; la fenêtre ne fait que refaire les menus.
                    List<string> _urls = new List<string>();
                    lock (_cat)
                        foreach (StringDictionary _sd in _cat.Values)
                            foreach (string _url in _sd.Values)
                                _urls.Add(_url);

                    WebClient _wc = new WebClient();
                    Dictionary<string, XmlDocument> _lus = new Dictionary<string, XmlDocument>();
                    foreach (string _url in _urls)
                    {
                        StreamReader _sr = null;
                        try
                        {
                            // XmlDocument loads the raw base stream and detects the encoding
                            // itself. Setting XmlResolver to null stops it from fetching external
                            // DTDs or entities. A feed that fails to download or parse is left out
                            // of _lus.
                            _sr = new StreamReader(_wc.OpenRead(_url), Encoding.ASCII);
                            XmlDocument _xd = new XmlDocument();
                            _xd.XmlResolver = null;
                            _xd.Load(_sr.BaseStream);
                            _lus[_url] = _xd;
                        }
                        catch { }
                        finally
                        {
                            if (_sr != null)
                                _sr.Close();
                        }
                    }
                    // The map is replaced as a whole rather than edited in place. RunDelegate, on
                    // the window's thread, therefore reads one complete round's results.
                    _flux = _lus;

                    // The menus are rebuilt through _link.Invoke. The loop then waits _timer
                    // milliseconds before the next round.
                    _link.Invoke(new VoidDelegate(RunDelegate));
                    Thread.Sleep(_timer);
                }
                catch (NullReferenceException)
                {
                    // A NullReferenceException in a round is retried after one second instead of
                    // ending the thread.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Only absolute http and https URLs are handed to Process.Start. Relative addresses, file
        /// paths and other schemes such as mailto: are ignored.
        /// </summary>
        private void LoadLinkDelegate(object sender, EventArgs e)
        {
            Uri _uri;
            if (Uri.TryCreate((sender as ToolStripMenuItemEx).Url, UriKind.Absolute, out _uri)
                && (_uri.Scheme == Uri.UriSchemeHttp || _uri.Scheme == Uri.UriSchemeHttps))
                Process.Start(_uri.AbsoluteUri);
        }
        #endregion

        public override void Load(External Link)
        {
            _link = Link;
            ChargementCategories();
        }

        /// <summary>
        /// Stops the refresh thread. The menu items built so far stay in place.
        /// </summary>
        public override void Unload()
        {
            if (_th != null && _th.IsAlive)
                _th.Abort();
        }

        #region Membres
        ToolStripMenuItem _basetsmi;
        DynamicLinkOptions _dlo;
        Thread _th;
        External _link;
        /// <summary>
        /// The path up to and including the last backslash of the executable path, followed by
        /// DynamicLink.config. The options dialog builds the same path.
        /// </summary>
        string _file = Path.GetFullPath(Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf("\\") + 1) + "DynamicLink.config");

        /// <summary>
        /// The delay between feed refreshes, in milliseconds: 60000 is one minute.
        /// </summary>
        int _timer = 60000;
        /// <summary>
        /// Maps a category name to its link names and URLs. ChargementCategories fills it, Run
        /// reads it under its lock, and RunDelegate reads it to build the menus.
        /// </summary>
        Dictionary<string, StringDictionary> _cat = new Dictionary<string, StringDictionary>();
        /// <summary>
        /// Flux lus par Run, par URL, pour RunDelegate.
        /// </summary>
        Dictionary<string, XmlDocument> _flux = new Dictionary<string, XmlDocument>();
        #endregion
    }
}
