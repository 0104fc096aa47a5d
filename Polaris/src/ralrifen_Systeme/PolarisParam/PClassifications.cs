using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace ralrifen_Systeme.PolarisParam
{
	// Noms des niveaux de la classification (niveau 0 en tête), paramètre "PClassifications" de la table parametre.
	public class PClassifications : SerializableXml<PClassifications>
	{
		public class Niveau
		{
			public string Nom = "";
		}

		/// <summary>
		/// Empty, never null, when the parameter is absent, so callers can iterate without a check.
		/// </summary>
		public Niveau[] ParametreClassification = new Niveau[0];

		public static PClassifications GetParametreClassification(IParamsValues UserParams)
		{
			string xml = UserParams.GetParametre("PClassifications");
			if (string.IsNullOrEmpty(xml))
			{
				return new PClassifications();
			}
			return (PClassifications)LoadFromXMLWithError(xml);
		}
	}
}
