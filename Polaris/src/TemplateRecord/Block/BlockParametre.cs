using System.Collections.Generic;

namespace TemplateRecord.Block
{
	// Les blocs d'une fenêtre FormBlock, dans leur ordre, et ses titres
	public class BlockParametre
	{
		/// <summary>
		/// Titles start empty rather than null.
		/// </summary>
		public string TitreEnCreation { get; set; } = "";
		public string TytreEnModification { get; set; } = "";
		public string TitreAction { get; set; } = "";
		/// <summary>
		/// Get-only: blocks are added to this list, and its order is the display order.
		/// </summary>
		public List<ParametreIBlock> ListBlock { get; } = new List<ParametreIBlock>();

		// Un bloc : son bouton (TitreBouton) et le texte qui l'explique (Information)
		public class ParametreIBlock
		{
			public VBlockSaisie Block { get; }
			public string TitreBouton { get; set; }
			public string Information { get; set; }

			public ParametreIBlock(VBlockSaisie Block, string TitreBouton, string Information, string Image)
			{
				this.Block = Block;
				this.TitreBouton = TitreBouton;
				this.Information = Information;
			}

			public ParametreIBlock(VBlockSaisie Block, string TitreBouton, string Information, string Image, int Marge, bool Visible, bool ActifEnCreation, bool ActifEnModification, bool Redimensionne)
				: this(Block, TitreBouton, Information, Image)
			{
			}
		}
	}
}
