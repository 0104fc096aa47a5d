using TemplateObjet.ParamsControl;

namespace RepCommon
{
	public static class ProcedureFormatage
	{
		// Formate pour l'affichage les valeurs lues d'une colonne
		public delegate string PTransform(IParamsValues UserParams, IDonneeTransform IDonneeTransform, params object[] Reader);
	}
}
