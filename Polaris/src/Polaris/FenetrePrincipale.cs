/*
 * Main window: it registers itself with the window manager, shows the product and login in its
 * title, and builds its menu from the plugin window entries whose rights the current user holds,
 * so Utilisateur.Courant must be set before it is created.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AvForm;
using LoadResources;
using PlugIns;

namespace Polaris
{
	public partial class FenetrePrincipale : Form
	{
		public FenetrePrincipale()
		{
			InitializeComponent();
			WindowsManager.Manager.MainWindow = this;
			Text = LoadPack.StringFormat("{0} - {1}", LoadPack.ProductName, Utilisateur.Courant.Login);
			foreach (PluginEntry entry in Plugin.GetAllEntries())
			{
				VFormPluginEntry entree = entry as VFormPluginEntry;
				if (entree != null && Utilisateur.Courant.ADroits(entree.Droits))
				{
					ToolStripItemCollection items = vMenuPrincipal.Items;
					ToolStripMenuItem item = null;
					// Titre gives the menu path, split on '|': "Stock|Fiches" puts Fiches under a
					// Stock menu, reusing an existing item that has the same text.
					foreach (string nom in entree.Titre.Split('|'))
					{
						item = items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == nom);
						if (item == null)
						{
							item = new ToolStripMenuItem(nom);
							items.Add(item);
						}
						items = item.DropDownItems;
					}
					// Each click creates a new instance of the entry's form, owned by the main
					// window.
					item.Click += (sender, e) => ((Form)Activator.CreateInstance(entree.Form)).Show(this);
				}
			}
		}
	}
}
