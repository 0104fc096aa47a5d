using System;
using System.Collections.Generic;
using System.Data.Common;

namespace logger
{
	// Journal d'un traitement : ses lignes, et celles des opérations filles qui se propagent.
	public class ULog
	{
		private ULog _Parent;
		private List<string> _Lignes = new List<string>();

		// Le journal du poste de travail (sur la sortie d'erreur)
		public static readonly ULog AppLog = new ULog(null, null);

		// Le journal du fil : celui de sa connexion à la base du poste de travail
		public static ULog ThreadLog
		{
			// Each read builds a new ContexteFrontEnd(null).
			get { return new LienSGBDM.ContexteFrontEnd(null).ProgressTraitment.Logs; }
		}

		// Les journaux gardés pour être relus (un message d'attente), par numéro
		public class JournalAcces
		{
			/// <summary>
			/// Shared by every ULog and guarded by locking the list itself. A log's number is its
			/// index, and -1 means null or not kept.
			/// </summary>
			internal static readonly List<ULog> Journaux = new List<ULog>();

			public int FindLog(ULog Log)
			{
				lock (Journaux)
					return Log == null ? -1 : Journaux.IndexOf(Log);
			}
		}

		public JournalAcces AccesLog { get; } = new JournalAcces();

		public static string GetMsg(int No)
		{
			// Out-of-range numbers, including negatives, give an empty string instead of throwing.
			lock (JournalAcces.Journaux)
				return No >= 0 && No < JournalAcces.Journaux.Count ? JournalAcces.Journaux[No].ToString() : "";
		}

		public AuditNF525 NF525 { get; }
		public bool Propagate { get; set; }

		public ULog(DbConnection Connexion) : this(new AuditNF525(Connexion), null)
		{
		}

		private ULog(AuditNF525 NF525, ULog Parent)
		{
			this.NF525 = NF525;
			_Parent = Parent;
		}

		/// <summary>
		/// The child shares this log's NF525 audit. Its lines reach this log only when the child's
		/// Propagate is set.
		/// </summary>
		public ULog CreateLogOperation(string Nom)
		{
			return new ULog(NF525, this);
		}

		public void Info(string Message)
		{
			_Ajoute(Message);
		}

		public void Info(string Format, params object[] Args)
		{
			_Ajoute(string.Format(Format, Args));
		}

		// L'étape en cours d'un long traitement
		public void DoStep(string Etape)
		{
			_Ajoute(Etape);
		}

		public void Warning(string Message)
		{
			_Ajoute(Message);
		}

		public void Warning(Exception Erreur)
		{
			_Ajoute(Erreur.Message);
		}

		public void Error(string Message)
		{
			_Ajoute(Message);
		}

		public void Debug(string Format, params object[] Args)
		{
			if (this != AppLog)
				_Ajoute(string.Format(Format, Args));
		}

		public void Error(Exception Erreur)
		{
			_Ajoute(Erreur.ToString());
			if (this == AppLog)
				System.Console.Error.WriteLine(Erreur);
		}

		public void Warning(Exception Erreur, string Message)
		{
			_Ajoute(Message + " : " + Erreur.Message);
			if (this == AppLog)
				System.Console.Error.WriteLine(Message + " : " + Erreur);
		}

		private void _Ajoute(string Ligne)
		{
			_Lignes.Add(Ligne);
			// Climbs level by level. A parent without Propagate keeps the line and stops the chain
			// there.
			if (Propagate && _Parent != null)
			{
				_Parent._Ajoute(Ligne);
			}
		}

		public override string ToString()
		{
			// An empty log gives "".
			return string.Join("\n", _Lignes);
		}
	}
}
