using System;
using System.ComponentModel;
using System.Reflection;
using LoadResources;

namespace TemplateObjet
{
	public static class EnumDescription
	{
		// Le texte [Description] de la valeur, traduit ; son nom si elle n'en a pas
		public static string ReturnDescription(Enum Valeur)
		{
			FieldInfo champ = Valeur.GetType().GetField(Valeur.ToString());
			DescriptionAttribute description = champ == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(champ, typeof(DescriptionAttribute));
			return description == null ? Valeur.ToString() : LoadPack.Translate(description.Description);
		}
	}
}
