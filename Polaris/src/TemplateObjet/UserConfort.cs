namespace TemplateObjet
{
	// Les préférences de l'utilisateur pour les listes du poste de travail (filtre gardé, mode recherche, tri), sous le nom de chaque liste
	public class UserConfort
	{
		/// <summary>
		/// Every list preference shares this guid, so Nom alone tells them apart for a user.
		/// </summary>
		private const string Guid = "UserConfort";

		public void SauvParam(string Nom, object Valeur)
		{
			Parametre.CurrentUser.ConfortParams.SetParam(Guid, Nom, Valeur);
		}

		public object LoadParam(string Nom, object Defaut)
		{
			return Parametre.CurrentUser.ConfortParams.GetParam(Guid, Nom, Defaut);
		}
	}
}
