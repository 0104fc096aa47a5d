/*
 * Immutable country row holding its number, ISO 3166 alpha-2 and alpha-3 codes, and an optional
 * numeric code, all set by the constructor.
 */
namespace RepCommon.Tables
{
	// Une ligne de la table pays
	public class Pays
	{
		public long No { get; }
		public string ISO3166a2 { get; }
		public string ISO3166a3 { get; }
		public short? ISO3166n1 { get; }

		public Pays(long No, string ISO3166a2, string ISO3166a3, short? ISO3166n1)
		{
			this.No = No;
			this.ISO3166a2 = ISO3166a2;
			this.ISO3166a3 = ISO3166a3;
			this.ISO3166n1 = ISO3166n1;
		}
	}
}
