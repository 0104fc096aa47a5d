using System.Collections.Generic;

namespace RepGestionBase.Replication
{
	public class Instructions : List<Instruction>
	{
		// Ajoute les instructions données à la suite de celles-ci.
		public void Add(Instructions Instructions)
		{
			AddRange(Instructions);
		}
	}
}
