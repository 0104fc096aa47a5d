using System;
using System.Collections.Generic;
using System.Linq;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet;

namespace RepMetier
{
	// Objet métier : les lignes de ses tables (NewClass), lues par clé, contrôlées (ListCheckData) et écrites par le réplicateur.
	public abstract class CMetier
	{
		// Les numéros d'erreur que rend ListCheckData (décrits par son ErreurAttribut).
		public enum CheckError
		{
		}

		// L'erreur principale d'un contrôle, et le journal qui la décrit
		public class ErrorData
		{
			public object Uex { get; set; }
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
		private ContexteMetier _ContexteTransaction;

		public event EventHandler<ContexteMetierEventArgs> EvAvantSauvegarde;
		// Après l'écriture de l'objet, avant le Commit de sa transaction
		public event EventHandler<ContexteMetierNoReturnsEnTransactionEventArgs> EvApresSauvegardeAvantCommit;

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
			// Runs inside the base constructor, before any derived constructor body, so NewClass
			// cannot rely on what that body sets.
			_Classes = NewClass(null, new ContexteCMetier(this));
		}

		// Les lignes de l'objet. Parent : null pour la première, la classe maître pour les suivantes.
		protected abstract TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier);

		// Les numéros des erreurs des données de l'objet.
		public abstract List<int> ListCheckData(ContexteMetier ContexteMetier);

		public bool CheckData(ContexteMetier ContexteMetier, out List<int> Erreurs)
		{
			Erreurs = ListCheckData(ContexteMetier);
			// An empty list means the data passes the checks.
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
			// null for a new first row until its save writes the key back.
			get { return _Classes[0][_Classes[0].Cle]; }
		}

		// L'objet lu devient une copie à créer : la sauvegarde en écrit de nouvelles lignes.
		public void DevientCopie()
		{
			foreach (TClassTable classe in _Classes)
				classe.DevientNouvelle();
		}

		// Vrai tant que la première ligne de l'objet n'est pas en base.
		public bool IsCreation()
		{
			return _Classes[0].IsNouvelle;
		}

		// Lit la première ligne de la table de ChampWhere qui réponde à sa condition dans la classe de cette table,
		// puis, de proche en proche, les lignes des autres classes qui portent sa clé ou dont elle porte la clé, et leurs lignes filles.
		public void Load(ContexteMetier ContexteMetier, ChampWhere ChampWhere)
		{
			List<TClassTable> vues = new List<TClassTable>();
			List<TClassTable> lues = new List<TClassTable>();
			// Several classes may share the table, and each is read with the same condition.
			foreach (TClassTable classe in _Classes.Where(c => c.Ref.Table == ChampWhere.Table))
			{
				vues.Add(classe);
				_Lit(ContexteMetier, classe, ChampWhere.Where, lues);
			}
			// Repeats until a pass reaches no new class. A class joins vues once, so it is read at
			// most once.
			for (bool suite = vues.Count > 0; suite;)
			{
				suite = false;
				foreach (TClassTable classe in _Classes.Except(vues).ToList())
				{
					string where = null;
					// A class whose parent was read takes the row carrying that parent's key.
					if (lues.Contains(classe.Parent))
						where = string.Format("{0}.no_{1} = {2}", classe.Ref.Table, classe.Parent.Ref.Table, classe.Parent[classe.Parent.Cle]);
					// A class whose key a read child carries takes that row. With several such
					// children, the last one wins.
					foreach (TClassTable fille in lues.Where(c => c.Parent == classe && c["no_" + classe.Ref.Table] != null))
						where = string.Format("{0}.{1} = {2}", classe.Ref.Table, classe.Cle, fille[classe.Cle]);
					if (where != null)
					{
						vues.Add(classe);
						_Lit(ContexteMetier, classe, where, lues);
						suite = true;
					}
				}
			}
			// Sub-tables are loaded only after all classes are read, because they need each
			// class's key.
			foreach (TClassTable classe in lues)
				classe.ChargeTables(ContexteMetier);
		}

		private static void _Lit(ContexteMetier ContexteMetier, TClassTable Classe, string Where, List<TClassTable> Lues)
		{
			// Where is inserted as is. With no matching row, the class stays unloaded and stays
			// out of Lues.
			ContexteMetier.SQLReader(string.Format("SELECT * FROM {0} WHERE {1} LIMIT 1", Classe.Ref.Table, Where), result =>
			{
				Classe.Charge(result.DataReader);
				Lues.Add(Classe);
			});
		}

		// Ouvre la transaction de l'objet sur le contexte (celle qu'il a déjà, s'il en a une).
		public void BeginTransation(ContexteMetier ContexteMetier, bool Ouvre, bool Exclusive)
		{
			// The context is kept so that Commit, RollBack and SauvegardeParBlock act on it.
			_ContexteTransaction = ContexteMetier;
			ContexteMetier.Transaction(Ouvre);
		}

		public void Commit()
		{
			// Without a previous BeginTransation, Commit and RollBack do nothing.
			_ContexteTransaction?.Commit();
			_ContexteTransaction = null;
		}

		public void RollBack()
		{
			_ContexteTransaction?.RollBack();
			_ContexteTransaction = null;
		}

		// Envoie des instructions au réplicateur par blocs de Bloc, dans la transaction de l'objet.
		public void SauvegardeParBlock(int Bloc, Instructions Instructions, string[] Magasins, ProgressTraitment Progression, JobTypes JobType)
		{
			// Needs BeginTransation first.
			_ContexteTransaction.SendToReplicateur(Bloc, Instructions, RepPriorities, JobType, Magasins);
		}

		// Écrit ce qui a changé, chaque ligne avant celles qui portent sa clé, en une transaction (celle du contexte s'il en a une ouverte) ;
		// Reload relit ensuite l'objet.
		public virtual void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
		{
			// Raised before the instructions are built, so changes made by a handler are written.
			EvAvantSauvegarde?.Invoke(this, new ContexteMetierEventArgs(ContexteMetier));
			Instructions instructions = new Instructions();
			// Only root classes start here. Each child's instruction sits inside its parent's, so
			// the parent is written first.
			foreach (TClassTable classe in _Classes.Where(c => !_Classes.Contains(c.Parent)))
			{
				Instruction instruction = _Instruction(classe);
				if (instruction != null)
					instructions.Add(instruction);
			}
			// Commits or rolls back only a transaction opened here. A transaction already open is
			// left to its owner.
			bool ouverte = ContexteMetier.EnTransaction;
			ContexteMetier.Transaction(true);
			try
			{
				ContexteMetier.SendToReplicateur(instructions, RepPriorities, JobTypes.Procedure);
				EvApresSauvegardeAvantCommit?.Invoke(this, new ContexteMetierNoReturnsEnTransactionEventArgs(ContexteMetier));
				if (!ouverte)
					ContexteMetier.Commit();
			}
			catch
			{
				if (!ouverte)
					ContexteMetier.RollBack();
				// On failure Sauvee never runs, so rows keep their changes and can be saved again.
				throw;
			}
			// Only after the commit do rows take the keys just written as their state in the base.
			foreach (TClassTable classe in _Classes)
				classe.Sauvee();
			if (Reload)
				Load(ContexteMetier, new ChampWhere(_Classes[0].Ref.Table, string.Format("{0}.{1} = {2}", _Classes[0].Ref.Table, _Classes[0].Cle, _Classes[0][_Classes[0].Cle])));
		}

		private Instruction _Instruction(TClassTable Classe)
		{
			// Builds the child classes' instructions first, recursively, and nests them under this
			// class.
			return Classe.Instruction(_Classes.Where(c => c.Parent == Classe).Select(_Instruction).Where(i => i != null).ToList());
		}
	}
}
