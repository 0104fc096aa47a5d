using System;

namespace RepMetier
{
	// Décrit les numéros d'erreur que rend un ListCheckData : "1 : message\r\n 2 : message".
	[AttributeUsage(AttributeTargets.Method)]
	public class ErreurAttribut : Attribute
	{
		/// <summary>
		/// Each line gives an error number and its message, e.g. "3 : code already used".
		/// </summary>
		public string Erreurs { get; }

		public ErreurAttribut(string Erreurs)
		{
			this.Erreurs = Erreurs;
		}
	}
}
