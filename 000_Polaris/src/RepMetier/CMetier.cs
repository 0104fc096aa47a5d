using System;
using System.Collections.Generic;
using System.Data.Common;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepMetier
{
	// Objet métier : les lignes de ses tables (NewClass), lues par clé, contrôlées (ListCheckData) et écrites par le réplicateur.
	public abstract class CMetier
	{
		// Les numéros d'erreur que rend ListCheckData (décrits par son ErreurAttribut).
		public enum CheckError
		{
		}

		public delegate void CheckDataEventHandler(object sender, CheckDataEventArgs e);

		public class CheckDataEventArgs : EventArgs
		{
			public CheckError Erreur { get; }

			public CheckDataEventArgs(CheckError Erreur)
			{
				this.Erreur = Erreur;
			}
		}

		private TClassTable[] _Classes;

		public List<PluginMetier> PluginMetiers { get; }
		// Sauvegarde dans la transaction du client plutôt que dans la sienne.
		public bool TransactionClient { get; set; }
		// Priorité des écritures envoyées au réplicateur.
		public RepPriorities RepPriorities { get; set; }

		protected CMetier() : this(null)
		{
		}

		protected CMetier(List<PluginMetier> PluginMetiers)
		{
			this.PluginMetiers = PluginMetiers;
			_Classes = NewClass(null, new ContexteCMetier(this));
		}

		// Les lignes de l'objet. Parent : null pour la première, la classe maître pour les suivantes.
		protected abstract TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier);

		// Les numéros des erreurs des données de l'objet.
		public abstract List<int> ListCheckData(ContexteMetier ContexteMetier);

		public bool CheckData(ContexteMetier ContexteMetier, out List<int> Erreurs)
		{
			Erreurs = ListCheckData(ContexteMetier);
			return Erreurs.Count == 0;
		}

		// Handler reçoit chaque erreur.
		public bool CheckData(ContexteMetier ContexteMetier, CheckDataEventHandler Handler)
		{
			List<int> erreurs;
			bool ok = CheckData(ContexteMetier, out erreurs);
			foreach (int erreur in erreurs)
				Handler?.Invoke(this, new CheckDataEventArgs((CheckError)erreur));
			return ok;
		}

		// La clé de la première ligne de l'objet (donnée par la base à sa création)
		public object Cle
		{
			get { return _Classes[0][_Classes[0].Cle]; }
		}

		// Lit la première ligne de la table de ChampWhere qui réponde à sa condition dans la classe de cette table.
		public void Load(ContexteMetier ContexteMetier, ChampWhere ChampWhere)
		{
			foreach (TClassTable classe in _Classes)
			{
				if (classe.Ref.Table == ChampWhere.Table)
					ContexteMetier.SQLReader(string.Format("SELECT * FROM {0} WHERE {1} LIMIT 1", ChampWhere.Table, ChampWhere.Where), result => classe.Charge(result.DataReader));
			}
		}

		// Écrit ce qui a changé, en une opération du réplicateur (une transaction) ; Reload relit ensuite les lignes.
		public virtual void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
		{
			Operation operation = new Operation { Priority = RepPriorities };
			foreach (TClassTable classe in _Classes)
			{
				Instruction instruction = classe.Instruction();
				if (instruction != null)
					operation.Instructions.Add(instruction);
			}
			if (operation.Instructions.Count > 0)
			{
				DbConnection connexion = ContexteMetier.Pool.GetConnection();
				try
				{
					operation.TraitementOperation(ContexteMetier.ProgressTraitment, null, connexion);
				}
				finally
				{
					ContexteMetier.Pool.ReleaseConnection(connexion);
				}
			}
			foreach (TClassTable classe in _Classes)
			{
				classe.Sauvee();
				if (Reload)
					Load(ContexteMetier, new ChampWhere(classe.Ref.Table, string.Format("{0}.{1} = {2}", classe.Ref.Table, classe.Cle, classe[classe.Cle])));
			}
		}
	}
}
