/*
 * Looks up one store of the workstation's database by its number, together with its company
 * number.
 */
using TemplateObjet;

namespace LienSGBDM
{
	// Les magasins de la base du poste, par numéro, avec leur société
	public class Magasins
	{
		public class Magasin
		{
			public string NoMagasin;
			public SocieteMagasin Societe;
		}

		public class SocieteMagasin
		{
			public string NoSociete;
		}

		public Magasin GetByNo(string No)
		{
			Magasin magasin = null;
			// No must parse as a long, or long.Parse throws. The result stays null when the reader
			// callback never runs.
			new ContexteFrontEnd(new ProgressTraitment(null)).SQLReader("SELECT no_magasin, no_societe FROM magasin WHERE no_magasin = " + long.Parse(No),
				data => magasin = new Magasin { NoMagasin = data.DataReader.GetString(0), Societe = new SocieteMagasin { NoSociete = data.DataReader.GetString(1) } });
			return magasin;
		}
	}
}
