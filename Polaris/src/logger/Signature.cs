using System.Globalization;

namespace logger
{
	// Numérotation NF525 des documents
	public static class Signature
	{
		// Le numéro interne d'un document (débit, ticket) tel que le journal et le ticket l'écrivent
		public static string FormatNF525DocumentNoInterne(long No)
		{
			// Zero-pads to ten digits: 42 gives "D0000000042", and -42 gives "D-0000000042".
			return "D" + No.ToString("D10", CultureInfo.InvariantCulture);
		}
	}
}
