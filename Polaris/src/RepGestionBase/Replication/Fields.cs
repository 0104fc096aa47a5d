/*
 * A list of Field, with no added members.
 */
using System.Collections.Generic;

namespace RepGestionBase.Replication
{
	public class Fields : List<Field>
	{
	}
}
