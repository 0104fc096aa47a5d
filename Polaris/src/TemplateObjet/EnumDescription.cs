using System;
using System.ComponentModel;
using System.Reflection;
using LoadResources;

namespace TemplateObjet
{
	public static class EnumDescription
	{
		// Le texte [Description] de la valeur (celui de l'un de ses noms, quand elle en a plusieurs), traduit ; son nom si elle n'en a pas
		public static string ReturnDescription(Enum Valeur)
		{
			// The public static fields of an enum type are its members.
			foreach (FieldInfo champ in Valeur.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				DescriptionAttribute description = (DescriptionAttribute)Attribute.GetCustomAttribute(champ, typeof(DescriptionAttribute));
				// Matches by value, not by name. When two names share a value, the first one
				// carrying a Description wins.
				if (description != null && Equals(champ.GetValue(null), Valeur))
					return LoadPack.Translate(description.Description);
			}
			return Valeur.ToString();
		}

		// « valeur : description » de chaque valeur de l'énumération (infobulles des colonnes)
		public static string[] ReturnDescriptions(Type TypeEnum)
		{
			Array valeurs = Enum.GetValues(TypeEnum);
			string[] textes = new string[valeurs.Length];
			for (int i = 0; i < valeurs.Length; i++)
				textes[i] = Convert.ToInt64(valeurs.GetValue(i)) + " : " + ReturnDescription((Enum)valeurs.GetValue(i));
			return textes;
		}
	}
}
