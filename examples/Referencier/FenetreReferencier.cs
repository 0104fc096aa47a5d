/*
 * Fills the window's four lists with sample rows and chooses the editor for each cell as editing
 * starts. Parameter rows look up their import option in _Types to pick an editor, and Valeur turns
 * a parameter's data into display text.
 */
using System;
using System.Collections.Generic;
using Listes;
using ralrifen_Referencier.Common;
using Referencier.Objects;

namespace ReferencierExemple
{
	// Les quatre listes du référencier avec quelques lignes ; la fenêtre choisit l'éditeur de chaque cellule (AvantEdit)
	public partial class FenetreReferencier : AvForm.VForm
	{
		// Le type de chaque paramètre de l'importation, que le référencier connaît
		private static readonly Dictionary<OptionImportion, TypeParam> _Types = new Dictionary<OptionImportion, TypeParam>
		{
			{ OptionImportion.LigneDebut, TypeParam.TexteLibre },
			{ OptionImportion.ChampNiveau1, TypeParam.ChampBrut },
			{ OptionImportion.Separateur, TypeParam.Separateur }
		};

		public FenetreReferencier()
		{
			InitializeComponent();
			bFiltres.Liste = new List<InfoFiltre>
			{
				new InfoFiltre { ChampBrut = "REF", ChampFiltrer = "Référence" },
				new InfoFiltre { ChampBrut = "DESIGN", ChampFiltrer = "Libellé" },
				new InfoFiltre { ChampBrut = "PVTTC", ChampFiltrer = "Prix de vente" }
			};
			bSuppFiltre.Liste = new List<InfoFiltreSupp> { new InfoFiltreSupp { Filtre = "SOLDE" }, new InfoFiltreSupp { Filtre = "DESTOCK" } };
			bInfoParam.Liste = new List<InfoParam>
			{
				new InfoParam { OptionImportion = OptionImportion.LigneDebut, Donnee = 2 },
				new InfoParam { OptionImportion = OptionImportion.ChampNiveau1, Donnee = "RAYON" },
				new InfoParam { OptionImportion = OptionImportion.Separateur, Donnee = TSeparateur.PointVirgule },
				new InfoParam { OptionImportion = OptionImportion.Arrondi, Donnee = new Arrondi() },
				new InfoParam { OptionImportion = OptionImportion.Categorie1 },
				new InfoParam { OptionImportion = OptionImportion.EDI, Imp = NormeEDI.EANCOM, Donnee = "<EANCOM />" },
				new InfoParam { OptionImportion = OptionImportion.EDI, Imp = NormeEDI.Aucune }
			};
			bInfoChamp.Liste = new List<InfoChamp>
			{
				new InfoChamp { TypeChamp = TypeChamp.Categorie1, Colonne = 1 },
				new InfoChamp { TypeChamp = TypeChamp.Niveau1, Colonne = 2 },
				new InfoChamp { TypeChamp = TypeChamp.Categorie2, Debut = 10, Fin = 19 }
			};
			bFiltres.GeneListeNonThread();
			bSuppFiltre.GeneListeNonThread();
		}

		private void bInfoParam_AvantEdit(object sender, EventArgsEdit e)
		{
			// The row's InfoParam is held in the cell just past the last column, at index
			// Columns.Count.
			InfoParam parametre = (InfoParam)bInfoParam.Items[e.Ligne].data[bInfoParam.Columns.Count].donnee;
			TypeParam type;
			// Only column 1 gets a chosen editor: LigneDebut gives TexteLibre, while an option
			// missing from _Types, such as Arrondi or EDI, falls back to Bouton.
			if (e.Column.Index == 1)
				e.Saisisseur = bInfoParam.ReturnSaisisseur(_Types.TryGetValue(parametre.OptionImportion, out type) ? type : TypeParam.Bouton);
		}

		private void bInfoChamp_AvantEdit(object sender, EventArgsEdit e)
		{
			// Every column after the first gets editor 1, and column 0 keeps its default.
			if (e.Column.Index > 0)
				e.Saisisseur = 1;
		}

		// La valeur d'un paramètre, dans la cellule { InfoParam }
		private static string Valeur(TemplateObjet.ParamsControl.IParamsValues UserParams, RepCommon.IDonneeTransform Transform, params object[] Cellule)
		{
			// donnee is null when no cell is passed or the first one is not an InfoParam, as with
			// the Categorie1 row that sets no Donnee; Convert.ToString then gives an empty string.
			object donnee = Cellule.Length > 0 && Cellule[0] is InfoParam parametre ? parametre.Donnee : null;
			// Enums such as TSeparateur.PointVirgule show their description, an Arrondi shows "…",
			// and anything else goes through Convert.ToString, so 2 becomes "2".
			return donnee is Enum valeur ? TemplateObjet.EnumDescription.ReturnDescription(valeur) : donnee is Arrondi ? "…" : Convert.ToString(donnee);
		}
	}
}
