using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Reflection;
using System.Resources;

using IrChat.Utilitaires;

namespace IrChat.Config
{
    internal partial class Options : Form
    {
        private void AjoutPlugin(System.Object sender, System.EventArgs e)
        {
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            Assembly assembly = null;
            try
            {
                assembly = Assembly.LoadFile(ofd.FileName);

                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(_configfile);

                foreach (Type t in assembly.GetTypes())
                {
                    if (t.IsSubclassOf(typeof(IUtilitaire)))
                    {
                        IUtilitaire util = (IUtilitaire)Activator.CreateInstance(t);
                        Boolean exists = false;
                        foreach (XmlNode xn in xmldoc.SelectNodes("/Root/Options/Plugins/Entry"))
                        {
                            if (xn.SelectSingleNode("File").InnerText == ofd.FileName
                                && xn.SelectSingleNode("Class").InnerText == t.FullName)
                            {
                                exists = true;
                            }
                            if (xn.SelectSingleNode("Nom").InnerText == util.Nom)
                            {
                                exists = true;
                            }
                        }
                        if (!exists)
                        {
                            XmlNode xn;
                            xn = xmldoc.SelectSingleNode("/Root/Options/Plugins").AppendChild(xmldoc.CreateNode("element", "Entry", String.Empty));
                            xn.AppendChild(xmldoc.CreateNode("element", "File", String.Empty)).InnerText = ofd.FileName;
                            xn.AppendChild(xmldoc.CreateNode("element", "Class", String.Empty)).InnerText = t.FullName;
                            xn.AppendChild(xmldoc.CreateNode("element", "Nom", String.Empty)).InnerText = util.Nom;

                            ListViewItem lvi = new ListViewItem(util.Nom);
                            lvi.SubItems.Add(ofd.FileName);
                            lvPlugin.Items.Add(lvi);
                        }
                    }
                }

                xmldoc.Save(_configfile);
            }
            catch (BadImageFormatException)
            {
                MessageBox.Show(_rm.GetString("Options.assemblyfailtoload"));
            }
        }

        private void DeletePlugin(System.Object sender, System.EventArgs e)
        {
            if (lvPlugin.SelectedItems.Count == 0)
            {
                return;
            }

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.Load(_configfile);
            XmlNode root = xmldoc.SelectSingleNode("/Root/Options/Plugins");
            foreach (XmlNode xn in root.ChildNodes)
            {
                if (xn.SelectSingleNode("Nom").InnerText == lvPlugin.SelectedItems[0].SubItems[0].Text)
                {
                    root.RemoveChild(xn);
                }
            }
            lvPlugin.SelectedItems[0].Remove();

            xmldoc.Save(_configfile);
        }

        private void ChangementChoixPorts(System.Object sender, System.EventArgs e)
        {
            if (cbPorts.Checked)
            {
                tbPorts1.Enabled = true;
                tbPorts2.Enabled = true;
            }
            else
            {
                tbPorts1.Enabled = false;
                tbPorts2.Enabled = false;
            }
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
