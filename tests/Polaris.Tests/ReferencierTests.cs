using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Listes;
using ralrifen_Referencier.Common;
using ReferencierExemple;
using Xunit;

namespace Polaris.Tests
{
	// 010_Objets's grids as the example hosts them (examples/Referencier)
	public class ReferencierTests
	{
		static ReferencierTests()
		{
			// Only a request for an assembly named "Referencier" gets the assembly holding
			// Utilisateur; any other name returns null, so normal resolution carries on for it.
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => new AssemblyName(e.Name).Name == "Referencier" ? typeof(Utilisateur).Assembly : null;
		}

		static void Fenetre(Action<FenetreReferencier> job)
		{
			using (TestDatabase db = new TestDatabase())
			{
				// The user row and Utilisateur.Courant must both be in place before the window is
				// built, since the constructor runs after them.
				db.Execute("INSERT INTO utilisateur VALUES ('polaris', 7)");
				Utilisateur.Courant = new Utilisateur(db.ConnectionString());
				using (FenetreReferencier fenetre = new FenetreReferencier())
				{
					// MainWindow is set before Show so the window is already the main one when it
					// first opens.
					AvForm.WindowsManager.Manager.MainWindow = fenetre;
					fenetre.Show();
					// Pending messages are handled before the job, so the grids have loaded and
					// laid out their cells when it clicks them.
					Application.DoEvents();
					job(fenetre);
				}
			}
		}

		// A click on a cell, as the user's
		static void Clic<T>(BrowseMem<T> liste, int ligne, int colonne)
		{
			System.Drawing.Rectangle cellule = liste.Cellule(ligne, liste.Columns[colonne]);
			// OnMouseDown is protected, so it is called by reflection. The point sits 5 pixels
			// inside the cell's top-left corner so it lands in the cell and not on its edge.
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(liste, new object[] { new MouseEventArgs(MouseButtons.Left, 1, cellule.X + 5, cellule.Y + 5, 0) });
			Application.DoEvents();
		}

		// Each deletion goes through the template named by type; the last one leaves a blank row
		[Fact]
		public void Delete_RemovesTheRowsObject_TheLastLeavesABlankRow()
		{
			Fenetre(f =>
			{
				InfoFiltre design = f.bFiltres.Liste[1];
				for (int i = 0; i < 3; i++)
				{
					// The first pass deletes row 1 (the design filter), the next two delete row 0.
					// Rows with a ChampBrut go 2, 1, 0.
					f.bFiltres.Selected = i == 0 ? 1 : 0;
					using (new Reponse(DialogResult.Yes))
						f.vButtonSupprimerFiltre.PerformClick();
					Assert.Equal(2 - i, f.bFiltres.Liste.Count(r => r.ChampBrut != null));
					if (i == 0)
						Assert.DoesNotContain(design, f.bFiltres.Liste);
				}
				Assert.Single(f.bFiltres.Liste);
				Assert.Single(f.bFiltres.Items);
				Assert.Null(f.bFiltres.Items[0].data[0].Donnee);
			});
		}

		// A number typed in the editor that the cell's type gives lands in the parameter (a wrong text leaves it), in the field's column
		[Fact]
		public void Edit_TheNumberTyped_LandsInTheObject()
		{
			Fenetre(f =>
			{
				Clic(f.bInfoParam, 0, 1);
				ControlSaisie editeur = f.bInfoParam.ControlSaisies[1];
				Assert.True(editeur.Visible);
				// "x9" is not a number, so committing it leaves the parameter at its 2.
				editeur.Controls.OfType<TextBox>().Single().Text = "x9";
				// A click on another cell commits the open editor.
				Clic(f.bInfoParam, 1, 0);
				Assert.Equal(2, f.bInfoParam.Liste[0].Donnee);
				Clic(f.bInfoParam, 0, 1);
				editeur.Controls.OfType<TextBox>().Single().Text = "5";
				Clic(f.bInfoParam, 1, 0);
				Assert.False(editeur.Visible);
				Assert.Equal(5m, f.bInfoParam.Liste[0].Donnee);

				// Row 2, column 3: the field's column that Fin shows in.
				Clic(f.bInfoChamp, 2, 3);
				f.bInfoChamp.ControlSaisies[1].Controls.OfType<TextBox>().Single().Text = "24";
				Clic(f.bInfoChamp, 0, 0);
				Assert.Equal(24, f.bInfoChamp.Liste[2].Fin);
				Assert.Equal(24, f.bInfoChamp.Items[2].data[3].Donnee);
			});
		}
	}
}
