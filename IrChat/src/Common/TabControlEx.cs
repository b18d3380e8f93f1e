using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace IrChat.Common
{
  class TabControlEx : TabControl
  {
    #region Contructeurs
    public TabControlEx()
    {
      SelectedIndexChanged += delegate(object e, EventArgs p)
      {
        if (SelectedTab is Interface.Channel)
          (SelectedTab as Interface.Channel).Activation();
      };

      DrawMode = TabDrawMode.OwnerDrawFixed;
      DrawItem += new DrawItemEventHandler(OngletColore);

      SelectedIndexChanged += delegate(object e, EventArgs p)
      {
        try
        {
          if (!(SelectedTab is Interface.Channel))
          {
            SelectedTab.ForeColor = Color.Black;

            foreach (Control c in SelectedTab.Controls)
              if (c is TabControl)
                (c as TabControl).SelectedTab.ForeColor = Color.Black;
          }
        }
        catch { }
      };
    }
    #endregion

    #region Propriétés
    /// <summary>
    /// Permet d'assigner un menu contextuel aux onglets
    /// </summary>
    [Description("Menu contextuel s'affichant lorsque l'utilisateur clic que le bouton droit de la souris au dessus de l'onglet"),
    Category("Behavior")]
    public ContextMenuStrip TabContextMenuStrip { get; set; }
    #endregion

    #region Evenements
    /// <summary>
    /// Gestion de l'affichage des menus contextuels
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      int tabIndex = GetTabIndexFromPoint(e.Location);

      if (tabIndex != -1)
      {
        // On affiche le menu associé si c'est définit
        if (e.Button == MouseButtons.Right && TabContextMenuStrip != null)
        {
          // Sous Mono, Show ne renseigne pas SourceControl : l'onglet cliqué est gardé dans Tag.
          TabContextMenuStrip.Tag = TabPages[tabIndex];
          TabContextMenuStrip.Show(this, e.Location);
        }
      }
      else base.OnMouseUp(e);
    }
    #endregion

    #region Fonctions
    protected override Control.ControlCollection CreateControlsInstance()
    {
      return new ControlCollectionEx(this);
    }

    /// <summary>
    /// Sous Mono, retirer l'onglet sélectionné laisse un index d'onglet périmé :
    /// on sélectionne d'abord un autre onglet.
    /// </summary>
    class ControlCollectionEx : TabControl.ControlCollection
    {
      public ControlCollectionEx(TabControl Owner) : base(Owner) { }

      public override void Remove(Control value)
      {
        TabControl tabc = (TabControl)Owner;
        if (value == tabc.SelectedTab && tabc.TabCount > 1)
          tabc.SelectedIndex = tabc.SelectedIndex == 0 ? 1 : 0;
        base.Remove(value);
      }
    }

    /// <summary>
    /// Fonction récupérant l'index de l'onglet en fonction de la position
    /// du point du curseur au moment du clic
    /// </summary> 
    /// <param name="p">Point au moment du clic souris</param> 
    /// <returns>Index de l'onglet concerné en fonction du point du curseur, -1 si 
    /// pas d'onglet correspondant trouvé</returns> 
    protected int GetTabIndexFromPoint(Point p)
    {
      for (int i = 0; i < TabCount; i++)
        if (GetTabRect(i).Contains(p))
          return i;

      return -1;
    }

    /// <summary>
    /// Permet de colorer les onglets selon les couleurs de chaque TabPage
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public static void OngletColore(object sender, DrawItemEventArgs e)
    {
      TabControl tabc = (TabControl)sender;
      Brush bsh, bshtxt;

      if (e.Index == tabc.SelectedIndex)
      {
        bsh = new SolidBrush(tabc.TabPages[e.Index].BackColor);
        bshtxt = new SolidBrush(tabc.TabPages[e.Index].ForeColor);
      }
      else
      {
        bsh = new SolidBrush(Color.FromKnownColor(KnownColor.Control));
        bshtxt = new SolidBrush(tabc.TabPages[e.Index].ForeColor);
      }

      int persot = 0;

      // Support d'icônes dans les onglets
      if (tabc.ImageList != null && tabc.ImageList.Images.ContainsKey(tabc.TabPages[e.Index].ImageKey))
      {
        e.Graphics.DrawImage(tabc.ImageList.Images[tabc.TabPages[e.Index].ImageKey], e.Bounds.X + 2, e.Bounds.Y, 16, 16);

        persot = 18;
      }

      e.Graphics.FillRectangle(bsh, e.Bounds.X + 2 + persot, e.Bounds.Y, e.Bounds.Width - 2 - persot, e.Bounds.Height);
      e.Graphics.DrawString(tabc.TabPages[e.Index].Text, tabc.TabPages[e.Index].Font, bshtxt, e.Bounds.X + 3 + persot, e.Bounds.Y + 3);

      bsh.Dispose();
      bshtxt.Dispose();
    }
    #endregion
  }
}
