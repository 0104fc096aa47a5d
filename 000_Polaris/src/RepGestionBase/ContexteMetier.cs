using System;
using System.Data.Common;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace RepGestionBase
{
	public class ContexteMetier
	{
		protected DbConnection _Connexion;

		public IParamsValues UserParams { get; }
		public ISqlConnectionsPool Pool { get; }
		public ProgressTraitment ProgressTraitment { get; }
		// Caisse en mode école (paramètre ModeEcoleCaisse = 1) : ses factures sont numérotées à part et imprimées en spécimen.
		public bool ModeEcoleCaisse => UserParams.GetParametre("ModeEcoleCaisse") == "1";
		// Base isolée de son réplicateur : aucun autre site n'est répliqué ici, elle ne l'est jamais.
		public bool IsolatedMode => false;

		public ContexteMetier(DbConnection Connexion)
		{
			_Connexion = Connexion;
			Pool = new SqlConnectionsPool(Connexion);
			ProgressTraitment = new ProgressTraitment(new logger.ULog(Connexion));
			UserParams = new ParamsValues(this);
		}

		public void SQLReader(string SQL, Action<SQLReaderResult> Traitement)
		{
			SQLDirectReader reader = new SQLDirectReader(_Connexion, SQL);
			reader.DatasTraitment += (r, result) =>
			{
				while (result.DataReader.Read())
				{
					Traitement(result);
				}
			};
			reader.Execute(ProgressTraitment);
		}
	}
}
