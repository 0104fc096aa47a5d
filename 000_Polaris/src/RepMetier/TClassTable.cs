using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using RepGestionBase.Replication;

namespace RepMetier
{
	// Une ligne d'une table de l'objet métier : ses valeurs par colonne et celles lues en base.
	public class TClassTable
	{
		private Dictionary<string, object> _Valeurs = new Dictionary<string, object>();
		// null tant que la ligne n'est pas en base
		private Dictionary<string, object> _Anciennes;
		private string _NoEcrit;

		public TClassTable Parent { get; }
		public TRefTable Ref { get; }
		public ContexteCMetier ContexteCMetier { get; }
		public Comportement Comportement { get; } = new Comportement();

		public TClassTable(TClassTable Parent, TRefTable Ref, ContexteCMetier ContexteCMetier)
		{
			this.Parent = Parent;
			this.Ref = Ref;
			this.ContexteCMetier = ContexteCMetier;
			Ref.Construit(this);
		}

		// La clé : no_<table>
		public string Cle
		{
			get { return "no_" + Ref.Table; }
		}

		// La valeur de la colonne (null si NULL ou jamais donnée)
		public object this[string Champ]
		{
			get { return _Valeur(_Valeurs, Champ); }
			set { _Valeurs[Champ] = value; }
		}

		// La valeur lue en base (null pour une ligne nouvelle)
		public object GetOldValue(string Champ)
		{
			return _Anciennes == null ? null : _Valeur(_Anciennes, Champ);
		}

		// Vrai si la colonne diffère de la base (donnée, pour une ligne nouvelle)
		public bool GetIsModifDonnee(string Champ)
		{
			return _Anciennes == null ? this[Champ] != null : !Equals(this[Champ], GetOldValue(Champ));
		}

		internal void Charge(IDataReader Reader)
		{
			_Valeurs.Clear();
			for (int i = 0; i < Reader.FieldCount; i++)
			{
				if (Comportement.Lit(Reader.GetName(i)))
					_Valeurs[Reader.GetName(i)] = Reader.IsDBNull(i) ? null : Reader.GetValue(i);
			}
			_Anciennes = new Dictionary<string, object>(_Valeurs);
		}

		// L'écriture de la ligne : insertion si elle est nouvelle, sinon mise à jour de ce qui a changé (null si rien).
		internal Instruction Instruction()
		{
			_NoEcrit = null;
			Field[] champs = _Valeurs.Where(v => v.Key != Cle && Comportement.Ecrit(v.Key) && GetIsModifDonnee(v.Key))
				.Select(v => new Field(v.Key, v.Value)).ToArray();
			if (_Anciennes == null)
				return new InstructionInsertClasse(this, champs);
			return champs.Length == 0 ? null : new InstructionUpdate(Ref.Table, champs, Convert.ToString(this[Cle]));
		}

		// Après l'écriture : la ligne est celle de la base.
		internal void Sauvee()
		{
			if (_NoEcrit != null)
				_Valeurs[Cle] = Convert.ToInt64(_NoEcrit);
			_NoEcrit = null;
			_Anciennes = new Dictionary<string, object>(_Valeurs);
		}

		private static object _Valeur(Dictionary<string, object> Valeurs, string Champ)
		{
			object valeur;
			return Valeurs.TryGetValue(Champ, out valeur) ? valeur : null;
		}

		// Insertion qui retient le numéro donné à la ligne.
		private class InstructionInsertClasse : InstructionInsert
		{
			private TClassTable _Classe;

			public InstructionInsertClasse(TClassTable Classe, Field[] Fields) : base(Classe.Ref.Table, Fields)
			{
				_Classe = Classe;
			}

			protected internal override string Applique(DbCommand Command, Field CleParent)
			{
				return _Classe._NoEcrit = base.Applique(Command, CleParent);
			}
		}
	}
}
