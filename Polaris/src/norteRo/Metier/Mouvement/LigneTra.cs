using System;
using System.Collections.Generic;

namespace norteRo.Metier.Mouvement
{
	/// <summary>
	/// Une ligne de transfert à écrire : un modèle d'un magasin émetteur vers un magasin récepteur, ses quantités par taille
	/// </summary>
	public class LigneTra
	{
		public long? No_MagasinE;
		public long? No_MagasinR;
		public long No_CritMod;
		public DateTime DateTra;
		public long? No_Collection;
		public decimal Coef_Pa;
		/// <summary>La ligne du même modèle qui la prolonge (du dépôt vers le magasin récepteur)</summary>
		public LigneTra LienLigneTra;
		public Dictionary<string, CTailles> Tailles = new Dictionary<string, CTailles>();

		public class CTailles
		{
			public int Ordre;
			public int Qte;
			public long No_LibTaille;

			/// <summary>
			/// Only the order is set here. Qte and No_LibTaille start at 0 until the caller fills
			/// them.
			/// </summary>
			public CTailles(int ordre)
			{
				Ordre = ordre;
			}
		}
	}
}
