using System.Collections.Generic;

namespace RepGestionBase.Replication
{
	public class Instructions : List<Instruction>
	{
	}
}
