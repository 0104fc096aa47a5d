using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using RepGestionBase;
using RepGestionBase.Replication;

namespace RepMetier
{
	// Une ligne d'une table de l'objet métier : ses valeurs par colonne et celles lues en base, ses lignes filles.
	// Parent : la ligne dont elle porte la clé (no_<table du parent>), écrite avant elle.
	public class TClassTable
	{
		private Dictionary<string, object> _Valeurs = new Dictionary<string, object>();
		// null tant que la ligne n'est pas en base
		private Dictionary<string, object> _Anciennes;
		/// <summary>
		/// The number of the last write, kept until Sauvee. null outside a save.
		/// </summary>
		private string _NoEcrit;
		private Field _CleParentEcrite;
		private List<TClassTables> _Tables = new List<TClassTables>();
		private List<MagicField> _Magics = new List<MagicField>();

		public TClassTable Parent { get; }
		public TRefTable Ref { get; }
		public ContexteCMetier ContexteCMetier { get; }
		public Comportement Comportement { get; } = new Comportement();

		public TClassTable(TClassTable Parent, TRefTable Ref, ContexteCMetier ContexteCMetier)
		{
			this.Parent = Parent;
			this.Ref = Ref;
			this.ContexteCMetier = ContexteCMetier;
			// Called last, so Construit sees Parent, Ref and the context already set.
			Ref.Construit(this);
		}

		// La clé : no_<table>
		public string Cle
		{
			get { return "no_" + Ref.Table; }
		}

		public bool IsNouvelle
		{
			get { return _Anciennes == null; }
		}

		internal bool Supprimee { get; private set; }

		// Supprimée de la base à la sauvegarde
		public void Delete()
		{
			Supprimee = true;
		}

		public TClassTables GetTables(string Table)
		{
			return _Tables.First(t => t.Ref.Table == Table);
		}

		internal void Ajoute(TClassTables Tables)
		{
			_Tables.Add(Tables);
		}

		// La clé de la ligne pour une instruction : la renseigne l'écriture de la ligne si elle n'est pas encore en base.
		public MagicField GetMagicField(string Champ)
		{
			// Uses the key, or the number just written. If there is neither, the field stays empty
			// until this row is written.
			MagicField champ = new MagicField(Champ, Convert.ToString(this[Cle] ?? _NoEcrit ?? ""));
			if ((string)champ.Valeur == "")
				_Magics.Add(champ);
			return champ;
		}

		// La valeur de la colonne (null si NULL ou jamais donnée)
		public object this[string Champ]
		{
			get { return _Valeur(_Valeurs, Champ); }
			// Storing null reads the same as a column never given.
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
			// Values compare with object.Equals, so a boxed int 5 differs from a long 5.
			return _Anciennes == null ? this[Champ] != null : !Equals(this[Champ], GetOldValue(Champ));
		}

		internal void Charge(IDataReader Reader)
		{
			_Valeurs.Clear();
			for (int i = 0; i < Reader.FieldCount; i++)
			{
				// A column forced to eAccesDirect is not read, so it stays null.
				if (Comportement.Lit(Reader.GetName(i)))
					_Valeurs[Reader.GetName(i)] = Reader.IsDBNull(i) ? null : Reader.GetValue(i);
			}
			// A copy, so later changes leave the read values intact.
			_Anciennes = new Dictionary<string, object>(_Valeurs);
			Supprimee = false;
		}

		// Une copie à créer : la ligne et ses filles redeviennent nouvelles, sans leurs clés.
		internal void DevientNouvelle()
		{
			_Anciennes = null;
			// The key is removed, so the insert takes the one the base gives.
			_Valeurs.Remove(Cle);
			foreach (TClassTables tables in _Tables)
				foreach (TClassTable fille in tables.Lignes)
					fille.DevientNouvelle();
		}

		internal void ChargeTables(ContexteMetier ContexteMetier)
		{
			foreach (TClassTables tables in _Tables)
				tables.Charge(ContexteMetier, this[Cle]);
		}

		internal Instruction Instruction()
		{
			return Instruction(new Instruction[0]);
		}

		// L'écriture de la ligne (insertion si elle est nouvelle, mise à jour de ce qui a changé, suppression), suivie de Filles
		// et de celles de ses lignes filles ; null s'il n'y a rien à écrire.
		internal Instruction Instruction(IEnumerable<Instruction> Filles)
		{
			// Cleared, so Sauvee takes only what this write records.
			_NoEcrit = null;
			_CleParentEcrite = null;
			if (Supprimee)
				return IsNouvelle ? null : new InstructionClasse(this, new InstructionDelete(Ref.Table, Convert.ToString(this[Cle])));
			List<Field> champs = _Valeurs.Where(v => v.Key != Cle && Comportement.Ecrit(v.Key) && GetIsModifDonnee(v.Key))
				.Select(v => new Field(v.Key, v.Value)).ToList();
			// La clé du parent : celle qu'il vient d'écrire
			if (Parent != null && (IsNouvelle || Parent.IsNouvelle))
			{
				champs.RemoveAll(c => c.Nom == "no_" + Parent.Ref.Table);
				// The writer fills the empty value with the key the parent has just written.
				champs.Add(new Field("no_" + Parent.Ref.Table, ""));
			}
			Instruction instruction;
			if (IsNouvelle)
				instruction = Ref.TypeInsWrite == TypeInsWrite.InsertUpdateMagic ? new InstInsertToUpdateMagic(Ref.Table, champs.Select(c => c.Nom).ToArray(), champs.ToArray())
					: (Instruction)new InstructionInsert(Ref.Table, champs.ToArray());
			else
				instruction = champs.Count == 0 ? null : new InstructionUpdate(Ref.Table, champs.ToArray(), Convert.ToString(this[Cle]));
			InstructionClasse classe = new InstructionClasse(this, instruction);
			classe.Instructions.AddRange(Filles);
			foreach (TClassTables tables in _Tables)
				classe.Instructions.AddRange(tables.Instructions());
			// Kept whenever a child has something to write, even when the row itself has nothing.
			return instruction == null && classe.Instructions.Count == 0 ? null : classe;
		}

		// Après l'écriture : la ligne est celle de la base.
		internal void Sauvee()
		{
			// A new row takes the number it was given. "" means no number came back.
			if (_NoEcrit != null && IsNouvelle && _NoEcrit != "")
				_Valeurs[Cle] = Convert.ToInt64(_NoEcrit);
			if (_CleParentEcrite != null)
				_Valeurs[_CleParentEcrite.Nom] = Convert.ToInt64(_CleParentEcrite.Valeur);
			_NoEcrit = null;
			_CleParentEcrite = null;
			_Anciennes = new Dictionary<string, object>(_Valeurs);
			foreach (TClassTables tables in _Tables)
				tables.Sauvee();
		}

		private static object _Valeur(Dictionary<string, object> Valeurs, string Champ)
		{
			object valeur;
			return Valeurs.TryGetValue(Champ, out valeur) ? valeur : null;
		}

		// L'écriture de la ligne (ou rien, si seules ses filles en ont), qui retient le numéro de la ligne et la clé du parent.
		private class InstructionClasse : Instruction
		{
			private TClassTable _Classe;
			private Instruction _Instruction;

			public InstructionClasse(TClassTable Classe, Instruction Instruction) : base(Classe.Ref.Table)
			{
				_Classe = Classe;
				_Instruction = Instruction;
			}

			protected internal override string Applique(DbCommand Command, Field CleParent)
			{
				// With nothing of its own to write, the row passes its current key down to its
				// children.
				string no = _Instruction == null ? Convert.ToString(_Classe[_Classe.Cle]) : _Instruction.Applique(Command, CleParent);
				_Classe._NoEcrit = no;
				// Kept only when the key comes from this row's parent and either row is new. |
				// binds before &&.
				if (_Classe.Parent != null && CleParent != null && CleParent.Nom == "no_" + _Classe.Parent.Ref.Table && _Classe.IsNouvelle | _Classe.Parent.IsNouvelle)
					_Classe._CleParentEcrite = CleParent;
				// Fields handed out while the row had no key now get its number.
				foreach (MagicField champ in _Classe._Magics)
					champ.Valeur = no;
				_Classe._Magics.Clear();
				return no;
			}
		}
	}
}
