/*
 * Holds the child rows of one row for one child table, loading them by the parent's key and
 * building their writes. Deleted rows stay in the list, hidden from enumeration and Count, until
 * Sauvee drops them after a save, so that their deletions can still be written.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepMetier
{
	// Les lignes filles d'une ligne (leur colonne no_<table de la ligne> la désigne), lues et écrites avec elle.
	public class TClassTables : IEnumerable<TClassTable>
	{
		private List<TClassTable> _Lignes = new List<TClassTable>();

		public TClassTable Parent { get; }
		public TRefTable Ref { get; }

		public TClassTables(TClassTable Parent, TRefTable Ref)
		{
			this.Parent = Parent;
			this.Ref = Ref;
			Parent.Ajoute(this);
		}

		// Sans les lignes supprimées
		public int Count
		{
			get { return this.Count(); }
		}

		// Avec les lignes supprimées
		internal List<TClassTable> Lignes
		{
			get { return _Lignes; }
		}

		/// <summary>
		/// The new row has no values read from the database, so the next save inserts it.
		/// </summary>
		public TClassTable AddNewClassTable()
		{
			TClassTable ligne = new TClassTable(Parent, Ref, Parent.ContexteCMetier);
			_Lignes.Add(ligne);
			return ligne;
		}

		public void RemoveAll()
		{
			foreach (TClassTable ligne in this)
				ligne.Delete();
		}

		public IEnumerator<TClassTable> GetEnumerator()
		{
			return _Lignes.Where(l => !l.Supprimee).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Nested child tables load only after all of this query's rows are collected, outside the
		/// reader callback.
		/// </summary>
		internal void Charge(ContexteMetier ContexteMetier, object No)
		{
			_Lignes.Clear();
			List<TClassTable> lues = new List<TClassTable>();
			ContexteMetier.SQLReader(string.Format("SELECT * FROM {0} WHERE no_{1} = {2} ORDER BY 1", Ref.Table, Parent.Ref.Table, Field.ToSQL(No)), result =>
			{
				TClassTable ligne = new TClassTable(Parent, Ref, Parent.ContexteCMetier);
				ligne.Charge(result.DataReader);
				lues.Add(ligne);
			});
			_Lignes.AddRange(lues);
			foreach (TClassTable ligne in lues)
				ligne.ChargeTables(ContexteMetier);
		}

		/// <summary>
		/// Deleted rows are included so that their deletions are written; ToList builds every
		/// instruction now.
		/// </summary>
		internal IEnumerable<Instruction> Instructions()
		{
			return _Lignes.Select(l => l.Instruction(new Instruction[0])).Where(i => i != null).ToList();
		}

		internal void Sauvee()
		{
			_Lignes.RemoveAll(l => l.Supprimee);
			foreach (TClassTable ligne in _Lignes)
				ligne.Sauvee();
		}
	}
}
