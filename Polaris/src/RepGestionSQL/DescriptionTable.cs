using System.Collections.Generic;

namespace RepGestionSQL
{
	// Une table : ses colonnes, les clés étrangères qu'elle porte (montantes) et celles qui la désignent (descendantes).
	public class DescriptionTable
	{
		public DescriptionChamps Champs { get; } = new DescriptionChamps();
		/// <summary>
		/// One entry per foreign key. A key from a table to itself appears in both lists.
		/// </summary>
		public List<DescriptionRelation> RelationMontante { get; } = new List<DescriptionRelation>();
		public List<DescriptionRelation> RelationDescendante { get; } = new List<DescriptionRelation>();
	}
}
