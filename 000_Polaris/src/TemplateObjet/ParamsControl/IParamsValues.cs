namespace TemplateObjet.ParamsControl
{
	public interface IParamsValues
	{
		string GetParametre(string Nom);
	}
}
