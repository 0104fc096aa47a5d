/*
 * Holds one incentive plan ("guelte") and its tiers, reads and saves them in the planguelte and
 * palierguelte tables, computes gains per store or seller from sales lines, and turns those gains
 * into a report dataset. Saving returns replication instructions and does not run them.
 * ComputeResult builds a fresh WorkEnv, loads store and seller info, builds the sales condition,
 * preloads what the trigger needs, then runs one grouped sales query whose rows pass through
 * readVentes_DatasTraitment and GetGain. GetReportDataSet runs that computation, describes columns
 * and levels, and fills rows whose shape depends on the column count. Reader callbacks get the
 * WorkEnv or a result list through ContextData and ContextReturnData.
 */
using System;
using System.Collections.Generic;
using System.Text;

using LoadResources;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using RepCommon;
using RepGestionSQL;
using Filters;
using VReport.ReportDatas;
using VReport.Constantes;
using VReport.Configuration;
using InfosReaders;
using RepGestionBase;
using RepGestionBase.Replication;

namespace cyvaVia
{
	/// <summary>
	/// Description résumée de ManageGuelte.
	/// </summary>
	public class ManageGuelte
	{
		#region Classe pour l'environnement de travail

		/// <summary>
		/// Per-computation state shared between ComputeResult and the reader callbacks through
		/// ContextData. A new instance is built for each computation, so objectives and results
		/// never carry over from one run to the next.
		/// </summary>
		private class WorkEnv
		{
			#region Constantes

			/// <summary>
			/// The constructor always overwrites this Vendeur default.
			/// </summary>
			private readonly BeneficiaireGueltes _Beneficiaire = BeneficiaireGueltes.Vendeur;

			#endregion // Constantes

			#region Variables

			/// <summary>
			/// Filled only for the PanierMoyen trigger. While it is 0, readVentes_DatasTraitment
			/// adds no gain for that trigger and so avoids dividing by zero.
			/// </summary>
			public decimal PanierMoyen = 0m;
			public InfosMagasins Magasins = null;
			public InfosVendeurs Vendeurs = null;

			/// <summary>
			/// Objective totals keyed by store or seller number, depending on the trigger and on
			/// the beneficiary chosen in LectureDeclencheur.
			/// </summary>
			private Dictionary<string, decimal> _objectifs = new Dictionary<string,decimal>();
			/// <summary>
			/// Callers replace this with a GuelteResults built from Options.Detailed before any
			/// rows are read.
			/// </summary>
			public GuelteResults Results = new GuelteResults(false);

            /// <summary>
            /// Set by GetBaseCondition before LectureDeclencheur runs, because the average-basket
            /// query reuses it.
            /// </summary>
            public string ConditionQuery = "";

			#endregion // Variables

			#region Methodes

			public WorkEnv(BeneficiaireGueltes beneficiaire)
			{
				_Beneficiaire = beneficiaire;
			}

			public BeneficiaireGueltes GetTypeBeneficiaire()
			{
				return _Beneficiaire;
			}

			/// <summary>
			/// Gives the SQL column used as the beneficiary key in both the SELECT and the GROUP
			/// BY. The d and e aliases come from GetBaseTables. Any value other than Magasin falls
			/// through to the seller column.
			/// </summary>
			public string GetBeneficiaryFieldName()
			{
				switch(_Beneficiaire)
				{
					case BeneficiaireGueltes.Vendeur:
					default:
						return "d.no_vendeur";
					case BeneficiaireGueltes.Magasin:
						return "e.no_magasin";
				}
			}

			/// <summary>
			/// Adds to an existing key instead of replacing it, so repeated rows accumulate: ("12",
			/// 500) followed by ("12", 300) leaves 800.
			/// </summary>
			public void SetObjectifs(string noEntite, decimal montantObj)
			{
				if(!_objectifs.ContainsKey(noEntite))
					_objectifs.Add(noEntite, 0m);
				_objectifs[noEntite] += montantObj;
			}

			/// <summary>
			/// An unknown entity yields 0, which readVentes_DatasTraitment treats as "no objective"
			/// and skips.
			/// </summary>
			public decimal GetObjectifs(string noEntite)
			{
				if(_objectifs.ContainsKey(noEntite))
					return _objectifs[noEntite];
				else
					return 0m;
			}

			#endregion // Methodes
		}

		#endregion // Classe pour l'environnement de travail

		#region Constantes

		/// <summary>
		/// Serializes loading, saving and duplicating on this instance. ComputeResult and the
		/// report methods do not take it.
		/// </summary>
		private readonly object _Mutex = new object();
		
		#endregion // Constantes

		#region Variables

		/// <summary>
		/// An empty number marks a plan not yet stored, so SavePlanGueltes emits an insert instead
		/// of an update.
		/// </summary>
		private string _NoPlanGuelte = "";
		private string _LibellePlan;
		private DateTime _DateDebut;
		private DateTime _DateFin;
		private TypeDeclencheur _TypeDeclencheur;
		private TypeGain _TypeGain;
        /// <summary>
        /// GetGain keeps the last matching tier in list order. It returns the highest tier reached
        /// only when the list is ascending by Valeur, which is the order the load query gives.
        /// </summary>
        private List<Palier> _ListPaliers = new List<Palier>();
		private string _FiltreXML = "";

		/// <summary>
		/// Used by the report fill methods for filters and display. ComputeResult takes its own
		/// UserParams argument instead.
		/// </summary>
		public readonly IParamsValues UserParams;
		
		#endregion // Variables

		#region Propriétés

		public string NoPlanGuelte { get { return _NoPlanGuelte; } set { _NoPlanGuelte = value; } }
		public string LibellePlan { get { return _LibellePlan; } set { _LibellePlan = value; } }
		public DateTime DateDebut { get { return _DateDebut; } set { _DateDebut = value; } }
		public DateTime DateFin { get { return _DateFin; } set { _DateFin = value; } }
		public TypeDeclencheur TypeDeclencheur { get { return _TypeDeclencheur; } set { _TypeDeclencheur = value; } }
		public TypeGain TypeGain { get { return _TypeGain; } set { _TypeGain = value; } }
		public List<Palier> ListPaliers { get { return _ListPaliers; } set { _ListPaliers = value; } }
		public string FiltreXML { get { return _FiltreXML; } set { _FiltreXML = value; } }

		#endregion // Propriétés

		#region Methodes

		public ManageGuelte(IParamsValues userParams)
		{
			UserParams = userParams;
		}

		/// <summary>
		/// Builds the label of a copied plan. "Promo" becomes "Promo (2)". For "Promo (2)" the text
		/// after the last '(' is "2)", trimmed to "2", parsed and incremented, giving "Promo (3)".
		/// "Promo (x)" does not parse and becomes "Promo (x) (2)".
		/// </summary>
		private string GetNewLibelle(string libelle)
		{
			string newLib = "";
			libelle = libelle.Trim();
			int num;
			if(libelle.EndsWith(")") && libelle.LastIndexOf('(') >= 0 && int.TryParse(libelle.Substring(libelle.LastIndexOf('(') + 1).TrimEnd(')'), out num))
			{
				// Le libelle fini par une parenthese, on recupere sa valeur numerique pour l'incrementer
				num++;
				newLib = string.Format("{0} ({1})", libelle.Substring(0, libelle.LastIndexOf('(')).Trim(), num.ToString());
			}
			else
			{
				newLib = libelle + " (2)";
			}

			return newLib;
		}

		/// <summary>
		/// Reads the plan and its tiers in one reader run. Both queries go to
		/// getGueltes_DatasTraitment, which tells them apart by UID. Tiers are appended to the
		/// current _ListPaliers, and this method does not clear it first.
		/// </summary>
		public void LoadFromNoPlanGuelte(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string NoPlanGuelte)
		{
			if(NoPlanGuelte == "" || NoPlanGuelte == null)
				throw new ArgumentException(LoadPack.Translate("Aucun plan de guelte n'a été précisé pour le chargement !"));

			lock(_Mutex)
			{
				// Doubling single quotes keeps a quote in the number from closing the SQL literal
				// it is placed in.
				string noPlanSql = NoPlanGuelte.Replace("'", "''");

				StringBuilder gueltesQuery = new StringBuilder();			
				gueltesQuery.Append("SELECT p.no_planguelte AS p_no_planguelte, p.libelle AS p_libelle, p.datedebut AS p_datedebut, ");
				gueltesQuery.Append("p.datefin AS p_datefin, p.filtre AS p_filtre, ");
				gueltesQuery.Append("p.typedeclencheur AS p_typedeclencheur, p.typegain AS p_typegain ");
				gueltesQuery.Append("FROM planguelte AS p ");
				gueltesQuery.AppendFormat("WHERE p.no_planguelte = '{0}'", noPlanSql);

				StringBuilder palierQuery = new StringBuilder();
				palierQuery.Append("SELECT pg.no_palierguelte AS pg_no_palierguelte, pg.valeur AS pg_valeur, pg.gain AS pg_gain ");
				palierQuery.Append("FROM palierguelte AS pg ");
				palierQuery.AppendFormat("WHERE pg.no_planguelte = '{0}' ", noPlanSql);
				// Ascending tier values give GetGain the ordering it depends on.
				palierQuery.Append("ORDER BY pg.valeur ASC");

				// UIDs 0 and 1 must match the cases in getGueltes_DatasTraitment.
				SQLDirectReader Reader = new SQLDirectReader(SqlPool, new SQLQuery[] { new SQLQuery(0, gueltesQuery.ToString()), new SQLQuery(1, palierQuery.ToString()) });
				Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getGueltes_DatasTraitment);
				Reader.Execute(LoadingTraitment);
			}
		}

		/// <summary>
		/// Dispatches on the query UID. For UID 0, each plan row overwrites the fields, so the last
		/// row wins and zero rows leave them unchanged. For UID 1, each row becomes a new Palier
		/// appended to the list.
		/// </summary>
		private void getGueltes_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			switch(SqlDataResult.Query.UID)
			{
				case 0:
					while(SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();
						this._DateDebut = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("p_datedebut"));
						this._DateFin = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("p_datefin"));
						this._FiltreXML = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_filtre"));
						this._LibellePlan = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_libelle"));
						this._NoPlanGuelte = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("p_no_planguelte"));
						// The stored integers are cast to enums without a range check. A value
						// outside the known members reaches a switch default later and throws
						// NotSupportedException.
						this._TypeDeclencheur = (TypeDeclencheur)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_typedeclencheur"));
						this._TypeGain = (TypeGain)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("p_typegain"));
					}
					break;
				
				case 1:
					while(SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();
						// Tiers read from the base carry their NoPalier, so a later save updates
						// them instead of inserting them.
						Palier tmpPalier = new Palier(SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("pg_valeur")));
						tmpPalier.Gain = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pg_gain"));
						tmpPalier.NoPalier = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("pg_no_palierguelte"));
						this._ListPaliers.Add(tmpPalier);
					}
					break;
			}
		}

		/// <summary>
		/// Only builds the instruction tree under the lock. Whoever receives the result runs it.
		/// </summary>
		public Instruction SavePlanGueltes(ProgressTraitment Source)
		{
			lock(_Mutex)
			{
				return ManageGuelte.SavePlanGueltes(this);
			}
		}

		/// <summary>
		/// Copies the plan as a new one. The plan number stays empty, so saving inserts. The copy
		/// starts now, ends at DateReconduction and gets a numbered label. Deleted tiers are
		/// dropped and kept tiers are recreated without their NoPalier, so each becomes an insert.
		/// </summary>
		public Instruction DuplicatePlanGueltes(ProgressTraitment Source, DateTime DateReconduction)
		{
			lock(_Mutex)
			{
				return ManageGuelte.SavePlanGueltes(new ManageGuelte(UserParams) { _DateDebut = DateTime.Now,
																					_DateFin = DateReconduction,
																					_FiltreXML = this._FiltreXML,
																					_LibellePlan = this.GetNewLibelle(this._LibellePlan),
																					_ListPaliers = this._ListPaliers.FindAll(p => !p.Deleted).ConvertAll(p => new Palier(p.Valeur) { Gain = p.Gain }),
																					_TypeDeclencheur = this._TypeDeclencheur,
																					_TypeGain = this._TypeGain } );
			}
		}

		/// <summary>
		/// Builds one plan instruction with tier instructions nested in its Instructions list.
		/// Deleted tiers are deleted by NoPalier, tiers with an empty NoPalier are inserted, and
		/// the others are updated.
		/// </summary>
		public static Instruction SavePlanGueltes(ManageGuelte planGuelte)
		{
			Instruction Replication;
			string tmpDateFin;
			// An end date of 2000-01-01 or DateTime.MinValue is written as the "%nil%" marker
			// instead of a formatted date.
			if(planGuelte._DateFin == new DateTime(2000, 1, 1) || planGuelte._DateFin == new DateTime(1, 1, 1))
				tmpDateFin = "%nil%";
			else
				tmpDateFin = StringSQL.FormatSQLDate(planGuelte._DateFin);

			Field[] fields = new Field[]{
				new Field("libelle", planGuelte._LibellePlan.ToLower()),
				new Field("datedebut", planGuelte._DateDebut),
				new Field("datefin", tmpDateFin),
				new Field("filtre", planGuelte._FiltreXML),
				new Field("typedeclencheur", (int) planGuelte._TypeDeclencheur),
				new Field("typegain", (int) planGuelte._TypeGain)};

			if(planGuelte._NoPlanGuelte == "") 
				Replication = new InstructionInsert("planguelte", fields);
			else
				Replication = new InstructionUpdate("planguelte", fields, planGuelte._NoPlanGuelte);

			foreach(Palier tmpPalier in planGuelte._ListPaliers)
			{
				if(tmpPalier.Deleted)
				{
					Replication.Instructions.Add(new InstructionDelete("palierguelte", tmpPalier.NoPalier));
				}
				else
				{
					Field[] fieldsPalier = new Field[]{
						new Field("no_planguelte", planGuelte._NoPlanGuelte),
						new Field("valeur", tmpPalier.Valeur),
						new Field("gain", tmpPalier.Gain)};
					if(tmpPalier.NoPalier == "")
						Replication.Instructions.Add(new InstructionInsert("palierguelte", fieldsPalier) );
					else
						Replication.Instructions.Add(new InstructionUpdate("palierguelte", fieldsPalier, tmpPalier.NoPalier) );
				}
			}

			return Replication;
		}

		/// <summary>
		/// "0" quarantines the plan. Any other value, null included, selects JeterQuarantaine. Only
		/// the instruction is returned.
		/// </summary>
		public static Instruction DeletePlanGuelte(string NoPlanGuelte, string EtatQuarantaine)
		{
			TypeQuarantaine quarantaine = TypeQuarantaine.Quarantaine;
			if(EtatQuarantaine != "0")
				quarantaine = TypeQuarantaine.JeterQuarantaine;

			return new InstructionQuarantaine("planguelte", NoPlanGuelte, quarantaine);
		}

		/*
		 * 
		 * 
		 * SPECIFIQUE POUR COMPUTERESULT
		 * 
		 * 
		 */
		private string GetBaseSelect(WorkEnv workEnv)
		{
			// Sums per beneficiary, sale line and date. For example pvt 100, remise 10, qt_vte 2
			// and pamp 30 give ca 90 and marge 90 - 60 = 30. The date is selected as text and read
			// back with StringSQL.FromSQLDateTime.
			StringBuilder query = new StringBuilder();

			// Specifique au bénéficiaire
			query.AppendFormat("SELECT {0} AS no_benef, ", workEnv.GetBeneficiaryFieldName());

			// Des informations de vente
			query.Append("d.no_ligvte AS no_ligvte, UPPER(e.date_vte) AS date_debit, ");            
            query.Append("SUM(d.qt_vte) AS d_qt_vte, SUM(d.pvt - d.remise) AS ca, SUM(d.pvt - d.remise - a.pamp * d.qt_vte) AS marge");
			return query.ToString();
		}

		private string GetGroupBy(WorkEnv workEnv)
		{
			// Must list the SELECT's non-aggregated columns. Grouping by no_ligvte makes each
			// result row a single sale line for one beneficiary.
			StringBuilder query = new StringBuilder();
			query.Append(workEnv.GetBeneficiaryFieldName());
			query.Append(",d.no_ligvte, e.date_vte ");
			return query.ToString();
		}

		private string GetSelectForObjectifMagasin(WorkEnv workEnv)
		{
			// Both beneficiary cases leave the builder empty, so this always returns an empty
			// string.
			StringBuilder query = new StringBuilder();
			BeneficiaireGueltes typeBenef = workEnv.GetTypeBeneficiaire();
			switch(typeBenef)
			{
				case BeneficiaireGueltes.Magasin:
				case BeneficiaireGueltes.Vendeur:
					break;
			}
			return query.ToString();
		}

		private string GetBaseTables(WorkEnv workEnv)
		{
			// The aliases d, l, e, a, c, m and v are used by the SELECT, the condition and the
			// user filter. The v join is added only for sellers.
			StringBuilder query = new StringBuilder();
			query.Append("detvte AS d LEFT JOIN ligvte AS l ON (l.no_ligvte = d.no_ligvte) ");
			query.Append("LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) ");
            query.Append("LEFT JOIN article AS a ON (a.no_article = d.no_article) ");
            query.Append("LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) ");
			query.Append("LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) ");
			if(workEnv.GetTypeBeneficiaire() == BeneficiaireGueltes.Vendeur)
				query.Append("LEFT JOIN vendeur AS v ON (d.no_vendeur = v.no_vendeur) ");

			return query.ToString();
		}

		/// <summary>
		/// Builds the WHERE body for the sales queries from the plan's dates plus the combined
		/// user, forced and plan filter. It reads the plan fields, and its UserParams parameter
		/// hides the field of the same name.
		/// </summary>
		private string GetBaseCondition(ISqlConnectionsPool SqlPool, IParamsValues UserParams, string XMLForcedFilter, WorkEnv workEnv)
		{
			StringBuilder queryString = new StringBuilder();

			// Condition temporelle
			if(_DateFin == new System.DateTime(1, 1, 1))
			{
				queryString.AppendFormat("e.date_vte >= '{0}'", StringSQL.FormatSQLDate(this._DateDebut));
			}
			else
			{
				queryString.AppendFormat("e.date_vte BETWEEN '{0}' AND '{1}'", StringSQL.FormatSQLDate(this._DateDebut), StringSQL.FormatSQLDate(this._DateFin));
			}

			UserFilterComponent filter = new UserFilterComponent(SqlPool, UserParams, XMLForcedFilter);
			// The filter is given the FROM clause so it can phrase its condition against these
			// aliases.
			filter.FilterQuery("FROM " + GetBaseTables(workEnv));
			// The sale date is declared unavailable to the filter because the plan's own period
			// already constrains it.
			filter.AddImpossibleExtraction(new string[] { "Date.Vte" });
			filter.XMLFilter = this._FiltreXML;
			if(filter.SQLFilter != "")
			{
				// The parentheses keep any OR inside the filter from escaping the date condition.
				queryString.Append(" AND (");
				queryString.Append(filter.SQLFilter);
				queryString.Append(")");
			}

			return queryString.ToString();
		}

		/// <summary>
		/// Preloads the data that some triggers need. It must run after ConditionQuery is set,
		/// because the average-basket query reuses it.
		/// </summary>
		private void LectureDeclencheur(WorkEnv workEnv, ProgressTraitment Source,  ISqlConnectionsPool SqlPool)
		{
			switch(this._TypeDeclencheur)
			{
				case TypeDeclencheur.PanierMoyen:
					{
						// Average price per item over the plan's sales: a pvt sum of 1000 over 50
						// items gives 20. This uses pvt without subtracting remise, unlike the ca
						// column.
						string query = string.Format(@"SELECT SUM(d.pvt)/SUM(d.qt_vte) FROM {0} WHERE {1}", GetBaseTables(workEnv), workEnv.ConditionQuery);
						SQLDirectReader readerPM = new SQLDirectReader(SqlPool, query);
						readerPM.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarDataTraitment);
						readerPM.Execute(Source);
						// A null result becomes 0, which later disables the PanierMoyen gains.
						workEnv.PanierMoyen = readerPM.ContextReturnData == null ? 0m : (decimal)readerPM.ContextReturnData;
					}
					break;

				case TypeDeclencheur.PourcentObjMagasin:
					{
						// Store objectives are summed per store over the plan's period. They are
						// keyed by store even when the beneficiary is a seller;
						// readVentes_DatasTraitment maps each seller to its store.
						string query = "SELECT o.no_magasin, SUM(ca_prev) FROM objectif AS o WHERE ";
						if(_DateFin == new System.DateTime(1, 1, 1))
						{
							query += string.Format("o.date_vte >= '{0}'", StringSQL.FormatSQLDate(this._DateDebut));
						}
						else
						{
							query += string.Format("o.date_vte BETWEEN '{0}' AND '{1}'", StringSQL.FormatSQLDate(this._DateDebut), StringSQL.FormatSQLDate(this._DateFin));
						}
						query += " GROUP BY o.no_magasin";
						SQLDirectReader readerObjectifs = new SQLDirectReader(SqlPool, query);
						readerObjectifs.ContextData = workEnv;
						readerObjectifs.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readObjectif_DatasTraitment);
						readerObjectifs.Execute(Source);
					}
					break;

				case TypeDeclencheur.PourcentObjVendeur:
					{
						// Objectives are keyed by the same column as the beneficiary: the seller's
						// store for Magasin, otherwise the seller. This lets
						// readVentes_DatasTraitment look them up by beneficiary number directly.
						string cle = workEnv.GetTypeBeneficiaire() == BeneficiaireGueltes.Magasin ? "v.no_magasin" : "o.no_vendeur";
						// The IS NOT NULL test drops objective rows whose key is null, such as
						// sellers without a store when grouping by store.
						string query = "SELECT " + cle + ", SUM(ca_prev) FROM objectifs_vendeur AS o LEFT JOIN vendeur AS v ON (v.no_vendeur = o.no_vendeur) WHERE " + cle + " IS NOT NULL AND ";
						if(_DateFin == new System.DateTime(1, 1, 1))
						{
							query += string.Format("o.date_vte >= '{0}'", StringSQL.FormatSQLDate(this._DateDebut));
						}
						else
						{
							query += string.Format("o.date_vte BETWEEN '{0}' AND '{1}'", StringSQL.FormatSQLDate(this._DateDebut), StringSQL.FormatSQLDate(this._DateFin));
						}
						query += " GROUP BY " + cle;
						SQLDirectReader readerObjectifs = new SQLDirectReader(SqlPool, query);
						readerObjectifs.ContextData = workEnv;
						readerObjectifs.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readObjectif_DatasTraitment);
						readerObjectifs.Execute(Source);
					}
					break;

				case TypeDeclencheur.CAPeriode:
				case TypeDeclencheur.CAVente:
				case TypeDeclencheur.NbArtPeriode:
				case TypeDeclencheur.NbArtVente:
					/* Ces déclencheurs n'ont pas besoin de précédent chargement
				 * on ne fait donc rien
				 */
					break;

				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Column 0 is the entity number and column 1 the summed objective. Each row goes through
		/// SetObjectifs, so a key seen twice accumulates.
		/// </summary>
		private void readObjectif_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			WorkEnv tmpWorkEnv = (WorkEnv)Reader.ContextData;
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				tmpWorkEnv.SetObjectifs(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetDecimal(1));
			}
		}

		/// <summary>
		/// Public entry point. It builds a fresh WorkEnv whose results follow Options.Detailed.
		/// </summary>
		public GuelteResults ComputeResult(ProgressTraitment Source, ISqlConnectionsPool SqlPool, IParamsValues UserParams, string XMLForcedFilter, ResultsGueltesOptions Options)
		{
			WorkEnv environment = new WorkEnv(Options.Beneficiaire);
			environment.Results = new GuelteResults(Options.Detailed);
			return ComputeResult(Source, SqlPool, UserParams, XMLForcedFilter, Options, environment);
		}

		private GuelteResults ComputeResult(ProgressTraitment Source, ISqlConnectionsPool SqlPool, IParamsValues UserParams, string XMLForcedFilter, ResultsGueltesOptions Options, WorkEnv workEnv)
		{
			// Chargement des infos
			workEnv.Magasins = InfosMagasin.CreateFromBase(Source, SqlPool, null);
			workEnv.Vendeurs = InfosVendeur.CreateFromBase(Source, SqlPool, workEnv.Magasins);

			// Préparation de la requête de récupération des ventes
			workEnv.ConditionQuery = GetBaseCondition(SqlPool, UserParams, XMLForcedFilter, workEnv);

			// On charge ce qui est nécessaires pour le déclencheur
			LectureDeclencheur(workEnv, Source, SqlPool);

			StringBuilder queryString = new StringBuilder();
			queryString.Append(GetBaseSelect(workEnv));
			queryString.AppendFormat(" FROM {0}", GetBaseTables(workEnv));
			queryString.AppendFormat(" WHERE {0}", workEnv.ConditionQuery);
			queryString.AppendFormat(" GROUP BY {0}", GetGroupBy(workEnv));

			// Any trigger outside the listed cases throws before the sales query runs.
			switch(this._TypeDeclencheur)
			{
				case TypeDeclencheur.CAPeriode:
				case TypeDeclencheur.CAVente:
				case TypeDeclencheur.NbArtPeriode:
				case TypeDeclencheur.NbArtVente:
				case TypeDeclencheur.PanierMoyen:
				case TypeDeclencheur.PourcentObjMagasin:
				case TypeDeclencheur.PourcentObjVendeur:
					SQLDirectReader readerVentes = new SQLDirectReader(SqlPool, queryString.ToString());
					readerVentes.ContextData = workEnv;
					readerVentes.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readVentes_DatasTraitment);
					readerVentes.Execute(Source);
					// The results were filled by readVentes_DatasTraitment during Execute.
					return workEnv.Results;

				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Turns each grouped sales row into a gain detail. Per-sale triggers pass true to AddGain
		/// and get their tier and reward at once. Period triggers pass false; GetGain returns a
		/// zeroed tier for them, and their final gain is computed after the loop.
		/// </summary>
		private void readVentes_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			WorkEnv workEnv = (WorkEnv)Reader.ContextData;
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();

				// Récupération de la donnée
				string tmpNoVendBenef = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_benef"));
				object tmpNoLigVte = SqlDataResult.DataReader.GetValue(SqlDataResult.DataReader.GetOrdinal("no_ligvte"));
				DateTime tmpDateVte = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("date_debit")));
				int tmpChiffreVteQuantite = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("d_qt_vte"));
				decimal tmpChiffreVteCA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ca"));
                decimal tmpChiffreVteMarge = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("marge"));

				// En fonction de l'options
				switch(this._TypeDeclencheur)
				{
					case TypeDeclencheur.CAVente:
						workEnv.Results.AddGain(tmpNoVendBenef, GetGain(tmpNoLigVte, tmpDateVte, tmpChiffreVteCA, tmpChiffreVteCA, tmpChiffreVteMarge, false), true);
						break;

					case TypeDeclencheur.NbArtVente:
						workEnv.Results.AddGain(tmpNoVendBenef, GetGain(tmpNoLigVte, tmpDateVte, tmpChiffreVteQuantite, tmpChiffreVteCA, tmpChiffreVteMarge, false), true);
						break;

					case TypeDeclencheur.PanierMoyen:
						if(workEnv.PanierMoyen != 0)
						{
							// The line's revenue as a percentage of the average basket: ca 30
							// against an average of 20 gives 150, which is compared with the tier
							// values.
							decimal tmpPourcentPm = (tmpChiffreVteCA * 100) / workEnv.PanierMoyen;
							workEnv.Results.AddGain(tmpNoVendBenef, GetGain(tmpNoLigVte, tmpDateVte, tmpPourcentPm, tmpChiffreVteCA, tmpChiffreVteMarge, false), true);
						}
						break;

					case TypeDeclencheur.CAPeriode:
						workEnv.Results.AddGain(tmpNoVendBenef, GetGain(tmpNoLigVte, tmpDateVte, tmpChiffreVteCA, tmpChiffreVteCA, tmpChiffreVteMarge, false), false);
						break;

					case TypeDeclencheur.NbArtPeriode:
						workEnv.Results.AddGain(tmpNoVendBenef, GetGain(tmpNoLigVte, tmpDateVte, tmpChiffreVteQuantite, tmpChiffreVteCA, tmpChiffreVteMarge, false), false);
						break;

					case TypeDeclencheur.PourcentObjMagasin:
						switch(workEnv.GetTypeBeneficiaire())
						{
							case BeneficiaireGueltes.Magasin:
								if(workEnv.GetObjectifs(tmpNoVendBenef) != 0)
								{
									// Each line's percentage is taken against the whole objective,
									// so lines of 30 and 45 percent add up to 75 percent of the
									// entity's objective.
									decimal tmpPourcentObj = (tmpChiffreVteCA * 100) / workEnv.GetObjectifs(tmpNoVendBenef);
									workEnv.Results.AddGain(tmpNoVendBenef, GetGain(tmpNoLigVte, tmpDateVte, tmpPourcentObj, tmpChiffreVteCA, tmpChiffreVteMarge, false), false);
								}
								break;

							case BeneficiaireGueltes.Vendeur:
								// A seller's gain is measured against the objective of that
								// seller's store. Sellers with no store, or whose store has no
								// objective, get no row here.
								InfosMagasin leMagasinVendeur = workEnv.Vendeurs.GetByNo(tmpNoVendBenef).Magasin;
								if(leMagasinVendeur != null && workEnv.GetObjectifs(leMagasinVendeur.NoMagasin) != 0)
								{
									decimal tmpPourcentObj = (tmpChiffreVteCA * 100) / workEnv.GetObjectifs(leMagasinVendeur.NoMagasin);
									workEnv.Results.AddGain(tmpNoVendBenef, GetGain(tmpNoLigVte, tmpDateVte, tmpPourcentObj, tmpChiffreVteCA, tmpChiffreVteMarge, false), false);
								}
								break;

							default:
								throw new NotSupportedException();
						}
						break;

					case TypeDeclencheur.PourcentObjVendeur:
						
						switch(workEnv.GetTypeBeneficiaire())
						{
							case BeneficiaireGueltes.Magasin:
							case BeneficiaireGueltes.Vendeur:
								if(workEnv.GetObjectifs(tmpNoVendBenef) != 0)
								{
									decimal tmpPourcentObj = (tmpChiffreVteCA * 100) / workEnv.GetObjectifs(tmpNoVendBenef);
									workEnv.Results.AddGain(tmpNoVendBenef, GetGain(tmpNoLigVte, tmpDateVte, tmpPourcentObj, tmpChiffreVteCA, tmpChiffreVteMarge, false), false);
								}
								break;

							default:
								throw new NotSupportedException();
						}
						break;

					default:
						throw new NotSupportedException();
				}
			}

			// Handled after all rows are read, because period triggers need totals per
			// beneficiary.
			switch(this._TypeDeclencheur)
			{
				case TypeDeclencheur.NbArtVente:
				case TypeDeclencheur.CAVente:
				case TypeDeclencheur.PanierMoyen:
					break;

				// Dans le cas des déclencheurs sur une période, après traitement de toutes les ventes,
				// on calcule le gain final à partir de l'ensemble du CA, de la marge ou du nb article
				case TypeDeclencheur.NbArtPeriode:
				case TypeDeclencheur.CAPeriode:
				case TypeDeclencheur.PourcentObjVendeur:
				case TypeDeclencheur.PourcentObjMagasin:
					foreach(string noBeneficiaire in workEnv.Results.GetNoBeneficiaires())
					{
						// The totals go through GetGain with final set to true, so tiers are
						// compared with the whole-period value and the reward is computed once per
						// beneficiary.
						workEnv.Results.SetFinalGain(noBeneficiaire, GetGain("", DateTime.Now, workEnv.Results.GetBaseGains(noBeneficiaire), workEnv.Results.GetTotalGainsCA(noBeneficiaire), workEnv.Results.GetTotalGainsMarge(noBeneficiaire), true));
					}
					break;
			}
		}

		/// <summary>
		/// Keeps, among the tiers not deleted, the last one whose Valeur is at or below the value.
		/// With tiers 100→5 and 200→12, a value of 150 reaches tier 100 with gain 5. A value of 50
		/// matches no tier, so Gain and PalierAtteint keep the values DetailGain starts with.
		/// </summary>
		private GuelteResults.DetailGain GetGain(object no_ligvte, DateTime date, decimal valeur, decimal CAMarchandiseGueltee, decimal MargeMarchandiseGueltee, bool final)
		{
			GuelteResults.DetailGain tmpDetailGain = new GuelteResults.DetailGain();

			tmpDetailGain.Date = date;
			tmpDetailGain.no_ligvte = no_ligvte;
			tmpDetailGain.Base = valeur;
			tmpDetailGain.Recompense = 0;
			tmpDetailGain.BaseRecompenseCA = CAMarchandiseGueltee;
			tmpDetailGain.BaseRecompenseMarge = MargeMarchandiseGueltee;
			foreach(Palier unPalier in this.ListPaliers)
			{
				if(!unPalier.Deleted && valeur >= unPalier.Valeur)
				{
					tmpDetailGain.PalierAtteint = unPalier.Valeur;
					tmpDetailGain.Gain = unPalier.Gain;
				}
			}

            // Non-final details of period triggers only carry base, revenue and margin for the
            // later totals. Their tier and gain are cleared and no reward is computed.
            if (!final)
            {
                switch (TypeDeclencheur)
                {
                    case TypeDeclencheur.NbArtVente:
                        break;
                    case TypeDeclencheur.CAVente:
                        break;
                    case TypeDeclencheur.PanierMoyen:
                        break;
                    case TypeDeclencheur.PourcentObjMagasin:
                    case TypeDeclencheur.PourcentObjVendeur:
                    case TypeDeclencheur.CAPeriode:
                    case TypeDeclencheur.NbArtPeriode:
                        tmpDetailGain.PalierAtteint = 0;
				        tmpDetailGain.Gain = 0;
                        return tmpDetailGain;

                    default:
                        throw new NotSupportedException();
                }
            }

			switch(this.TypeGain)
			{
				case TypeGain.MontantFixe:
				case TypeGain.PointsFixe:
					tmpDetailGain.Recompense = tmpDetailGain.Gain;
					break;

				case TypeGain.PourcentCA:
					// The gain is a rate: 5 with a revenue of 200 gives 5 * 200 / 100 = 10.
					tmpDetailGain.Recompense = (tmpDetailGain.Gain * tmpDetailGain.BaseRecompenseCA) / 100;
					break;

				case TypeGain.PourcentMarge:
					tmpDetailGain.Recompense = (tmpDetailGain.Gain * tmpDetailGain.BaseRecompenseMarge) / 100;
					break;

				default: 
					throw new NotSupportedException();
			}

			return tmpDetailGain;
		}

		/// <summary>
		/// Computes the results, then describes the report's columns and levels and fills rows
		/// through the store or seller method. The fill methods infer the row shape from the column
		/// count. Without details there is only {GAIN}. With details there are {SHOW}, the base
		/// column, {GI} for percentage gains, and {GAIN}, giving 3 or 4 columns.
		/// </summary>
		public VReport.ReportDatas.DataSet GetReportDataSet(RepGestionBase.ContexteMetier ctx, string XMLForcedFilter, ResultsGueltesOptions Options)
		{
			// On va calculer les résultats
			WorkEnv environment = new WorkEnv(Options.Beneficiaire);
			environment.Results = new GuelteResults(Options.Detailed);
			GuelteResults resultats = ComputeResult(ctx.ProgressTraitment, ctx.Pool, UserParams, XMLForcedFilter, Options, environment);

			// Génération du squelette de l'état
			VReport.VReport tmpReport = new VReport.VReport(ctx);

            int tmpOrdre = 0;
            ColumnParameter tmpNewCol;

			if(environment.Results.Detailed)
			{
				// A hidden column that holds "title" on summary rows; the DATE and LIB levels test
				// it to hide themselves on those rows.
				tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{SHOW}", LoadPack.Translate("visible"), "", "", ElementFieldType.eText, VReportAgregatMode.None);
				tmpNewCol.Visible = false;
				tmpReport.ColumnsDesc.Add(tmpNewCol);
				tmpNewCol = null;

				switch(this._TypeDeclencheur)
				{
					case TypeDeclencheur.CAPeriode:
					case TypeDeclencheur.CAVente:
						tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{BASE}", LoadPack.Translate("C.A. TTC."), LoadPack.Translate("Chiffre d'affaires de la vente"), "", ElementFieldType.eMonetary, VReportAgregatMode.Total);
						break;
					case TypeDeclencheur.NbArtPeriode:
					case TypeDeclencheur.NbArtVente:
						tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{QTY}", LoadPack.Translate("Qté."), LoadPack.Translate("Nombre de pièces vendues"), "", ElementFieldType.eQuantity, VReportAgregatMode.Total);
						break;
					case TypeDeclencheur.PanierMoyen:
						tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{BASE}", LoadPack.Translate("% pm."), LoadPack.Translate("Ecart en % avec le panier moyen"), "", ElementFieldType.eValue, VReportAgregatMode.Average);
						break;
					case TypeDeclencheur.PourcentObjVendeur:
					case TypeDeclencheur.PourcentObjMagasin:
						tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{BASE}", LoadPack.Translate("% obj."), LoadPack.Translate("% atteint de l'objectif"), "", ElementFieldType.eValue, VReportAgregatMode.Total);
						break;
					default:
						throw new NotSupportedException();
				}
				tmpReport.ColumnsDesc.Add(tmpNewCol);
				tmpNewCol = null;

				// Only percentage gains add a {GI} column. That fourth column is what the fill
				// methods test with Count == 4.
				switch(this._TypeGain)
				{
					case TypeGain.MontantFixe:
					case TypeGain.PointsFixe:
						break;
					case TypeGain.PourcentCA:
					tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{GI}", LoadPack.Translate("% C.A. gagné"), "", "", ElementFieldType.eValue, VReportAgregatMode.None);
						break;
					case TypeGain.PourcentMarge:
						tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{GI}", LoadPack.Translate("% marge gagnée"), "", "", ElementFieldType.eValue, VReportAgregatMode.None);
						break;
					default:
						throw new NotSupportedException();
				}
				if(tmpNewCol != null)
					tmpReport.ColumnsDesc.Add(tmpNewCol);
			}

			switch(this._TypeGain)
			{
				case TypeGain.MontantFixe:
					tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{GAIN}", LoadPack.Translate("Gains (monétaire)"), LoadPack.Translate("Gains numéraires accordés par le plan d'intéressement"), "", ElementFieldType.eMonetary, VReportAgregatMode.Total);
					break;
				case TypeGain.PointsFixe:
					tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{GAIN}", LoadPack.Translate("Points gagnés"), LoadPack.Translate("Gains de points accordés par le plan d'intéressement"), "", ElementFieldType.eQuantity, VReportAgregatMode.Total);
					break;
				case TypeGain.PourcentCA:
				case TypeGain.PourcentMarge:
					tmpNewCol = new ColumnParameter(LoadPack.CurrentCulture, tmpOrdre++, "{GAIN}", LoadPack.Translate("Gains (monétaire)"), LoadPack.Translate("Gains numéraires accordés par le plan d'intéressement"), "", ElementFieldType.eMonetary, VReportAgregatMode.Total);
					break;
				default:
					throw new NotSupportedException();
			}
			tmpReport.ColumnsDesc.Add(tmpNewCol);

			string refTitle;
			switch(Options.Beneficiaire)
			{
				case BeneficiaireGueltes.Magasin:
					refTitle = LoadPack.Translate("Magasin");
					break;
				case BeneficiaireGueltes.Vendeur:
					refTitle = LoadPack.Translate("Vendeur");
					break;
				default:
					throw new NotSupportedException();
			}
			tmpReport.RefTitle = new LocalizableString();
			tmpReport.RefTitle[LoadPack.CurrentCulture] = refTitle;
			// The first level is the beneficiary, so every row starts with the store or seller
			// label.
			LevelParameter tmpNewLevel = new LevelParameter(LoadPack.CurrentCulture, 0, "{VENDEUR}", refTitle, LoadPack.Translate("Bénéficiaire de l'intéressement"), "", ElementFieldType.eText);
			tmpNewLevel.ShowCondition = new ElementCondition();
			tmpNewLevel.ShowCondition.IsActive = true;
			tmpNewLevel.ShowCondition.Operator = ConditionOperator.IsDifferent;
			tmpNewLevel.ShowCondition.Operand1 = "{QTY}";
			tmpNewLevel.ShowCondition.Operand2 = "0";
			tmpNewLevel.BreakPage = Options.UnePageParEntite;
			tmpReport.LevelsDesc.Add(tmpNewLevel);

			if(environment.Results.Detailed)
			{
				tmpNewLevel = new LevelParameter(LoadPack.CurrentCulture, 0, "{DATE}", LoadPack.Translate("Date de la vente"), "", "", ElementFieldType.eDate);
				tmpNewLevel.ShowCondition = new ElementCondition();
				tmpNewLevel.ShowCondition.IsActive = true;
				tmpNewLevel.ShowCondition.Operator = ConditionOperator.IsDifferent;
				tmpNewLevel.ShowCondition.Operand1 = "{SHOW}";
				tmpNewLevel.ShowCondition.Operand2 = "title";
				tmpReport.LevelsDesc.Add(tmpNewLevel);

				tmpNewLevel = new LevelParameter(LoadPack.CurrentCulture, tmpOrdre++, "{LIB}", LoadPack.Translate("Déclencheur"), LoadPack.Translate("Vente ayant déclenchée l'intéressement"), "", ElementFieldType.eNone);
				tmpNewLevel.ShowCondition = new ElementCondition();
				tmpNewLevel.ShowCondition.IsActive = true;
				tmpNewLevel.ShowCondition.Operator = ConditionOperator.IsDifferent;
				tmpNewLevel.ShowCondition.Operand1 = "{SHOW}";
				tmpNewLevel.ShowCondition.Operand2 = "title";
                // Maps a sale line number to a label built from the line's debit number and till.
                // The low 14 bits come first, then a dash, then the remaining bits padded to five
                // digits: n_debit 49159, which is 3 * 16384 + 7, shows as "7-00003".
                tmpNewLevel.LibRequest = string.Format("SELECT l.no_ligvte, '', CONCAT('{0}' :: varchar, CONCAT( (l.n_debit&16383) :: varchar, CONCAT('-' :: varchar, CONCAT(LPAD((l.n_debit>>14)::varchar, 5, '0'::char)::varchar, CONCAT(' {1}', e.caisse)::varchar )::varchar )::varchar )::varchar ) FROM ligvte AS l LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte)", LoadPack.Translate("Débit n°"), LoadPack.Translate("Caisse n°"));
				tmpReport.LevelsDesc.Add(tmpNewLevel);
			}
            else
                tmpNewLevel = null;

			tmpReport.SetName(LoadPack.CurrentCulture, LoadPack.StringFormat("Rapport du plan d'intéressement «{0}»", _LibellePlan));
			tmpReport.Options = ReportOptions.Title | ReportOptions.AutomatedDatasRequest | ReportOptions.EnhancedGroupBy | ReportOptions.MultiList;

			// Génération de l'enveloppe de données vide
			VReport.ReportDatas.DataSet rdata = new VReport.ReportDatas.DataSet(ctx, tmpReport, LoadPack.CurrentCulture);

			// Récupération des données et affectation dans l'enveloppe
			switch(Options.Beneficiaire)
			{
				case BeneficiaireGueltes.Magasin:
					GetReportDataSetForMagasins(ctx.ProgressTraitment, ctx.Pool, XMLForcedFilter, environment, resultats, rdata);
					break;
				case BeneficiaireGueltes.Vendeur:
					GetReportDataSetForVendeurs(ctx.ProgressTraitment, ctx.Pool, XMLForcedFilter, environment, resultats, rdata);
					break;
				default:
					throw new NotSupportedException();
			}
			rdata.ConsolidateData(ctx);
			rdata.Linearize(ctx.ProgressTraitment);

			return rdata;
		}

		/// <summary>
		/// Converts a stored base for display. Revenue stays decimal. Counts become int through
		/// Convert.ToInt32, which rounds half to even, so 2.5 becomes 2. Percentages are divided by
		/// 100, so 150 becomes 1.5.
		/// </summary>
		private object HarmonizeBase(decimal baseGain)
		{
			switch(this._TypeDeclencheur)
			{
				case TypeDeclencheur.CAPeriode:
				case TypeDeclencheur.CAVente:
					return baseGain;

				case TypeDeclencheur.NbArtPeriode:
				case TypeDeclencheur.NbArtVente:
					return Convert.ToInt32(baseGain);

				case TypeDeclencheur.PanierMoyen:
				case TypeDeclencheur.PourcentObjVendeur:
				case TypeDeclencheur.PourcentObjMagasin:
					return baseGain / 100;

				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// gain_numeraire set to true means the value is already a reward amount. For percentage
		/// plans, false means a tier rate, which is divided by 100 so that 5 becomes 0.05. Points
		/// are rounded to int.
		/// </summary>
		private object HarmonizeGain(decimal gain, bool gain_numeraire)
		{
			switch(this._TypeGain)
			{
				case TypeGain.MontantFixe:
					return gain;

				case TypeGain.PointsFixe:
					return Convert.ToInt32(gain);

				case TypeGain.PourcentCA:
				case TypeGain.PourcentMarge:
					if(gain_numeraire)
					{
						return gain;
					}
					else
					{
						return gain / 100;
					}

				default:
					throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Adds report rows for the sellers that pass the user, forced and plan filter, following
		/// the order of workEnv.Vendeurs. Detailed rows carry the level values (seller, date, sale
		/// line) followed by the column values.
		/// </summary>
		private void GetReportDataSetForVendeurs(ProgressTraitment Source, ISqlConnectionsPool SqlPool, string XMLForcedFilter, WorkEnv workEnv, GuelteResults results, DataSet donnees)
		{
			// Requête de filtre
			string queryNoVendeurSelect = @"SELECT v.no_vendeur FROM vendeur AS v LEFT JOIN magasin AS m ON (m.no_magasin = v.no_magasin)";

			UserFilterComponent filter = new UserFilterComponent(SqlPool, UserParams, XMLForcedFilter);
			filter.FilterQuery(queryNoVendeurSelect);
			filter.XMLFilter = this._FiltreXML;
			if(filter.SQLFilter != "")
			{
                // Sellers with no store are kept even when the filter does not match them. The
                // quarantine restriction is added only when a filter exists.
                queryNoVendeurSelect += " WHERE (" + filter.SQLFilter + " OR v.no_magasin is null)";

				switch(filter.RAWFilter.QuarantineMethod)
				{
					case Filters.Extractor.Filters.QuarantineState.OnlyNormal :
						queryNoVendeurSelect += " AND v.quarantaine = 0";
						break;
					
					case Filters.Extractor.Filters.QuarantineState.OnlyQuarantine :
						queryNoVendeurSelect += " AND v.quarantaine <> 0";
						break;
				}
			}

			List<string> noVendeurOK = new List<string>();
			SQLDirectReader idvReader = new SQLDirectReader(SqlPool, queryNoVendeurSelect);
			idvReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getNoVendeurOK_DatasTraitment);
			idvReader.ContextReturnData = noVendeurOK;
			idvReader.Execute(Source);

			// Remplissage des données
			foreach(InfosVendeur unVendeur in workEnv.Vendeurs)
			{
				if(noVendeurOK.Contains(unVendeur.NoVendeur))
				{
					// More than two columns means detailed mode, as set up in GetReportDataSet.
					if(donnees.Report.ColumnsDesc.Count > 2)
					{
						// Le vendeur est retenu
						bool mode_detaille = donnees.Report.ColumnsDesc.Count == 4;
						switch(this._TypeDeclencheur)
						{
							case TypeDeclencheur.NbArtPeriode:
							case TypeDeclencheur.CAPeriode:
							case TypeDeclencheur.PourcentObjVendeur:
							case TypeDeclencheur.PourcentObjMagasin:
								// Period triggers first get a summary row marked "title", holding
								// the total reward and no base. The goto then adds the per-line
								// rows, whose gain and reward GetGain left at zero.
								if(mode_detaille)
									donnees.AddData(new object[]
								            	{
								            		unVendeur.ToString(UserParams),
								            		DateTime.Now,
													0,
								            		"title",
													null,
													null,
													HarmonizeGain(results.GetGain(unVendeur.NoVendeur).Gain, true)
								            	});
								else
									donnees.AddData(new object[]
								            	{
								            		unVendeur.ToString(UserParams),
								            		DateTime.Now,
													0,
								            		"title",
													null,
													HarmonizeGain(results.GetGain(unVendeur.NoVendeur).Gain, true)
								            	});
								goto case TypeDeclencheur.NbArtVente;

							case TypeDeclencheur.NbArtVente:
							case TypeDeclencheur.CAVente:
							case TypeDeclencheur.PanierMoyen:
								// One row per stored detail. The reward goes to {GAIN} and, in
								// four-column mode, the tier rate goes to {GI}.
								foreach(GuelteResults.DetailGain detailGains in results.GetDetailGainsFor(unVendeur.NoVendeur))
								{
									if(mode_detaille)
										donnees.AddData(new object[]
								            	{
								            		unVendeur.ToString(UserParams),
									            	detailGains.Date,
													detailGains.no_ligvte,
													"",
													HarmonizeBase(detailGains.Base),
													HarmonizeGain(detailGains.Gain, false),
													HarmonizeGain(detailGains.Recompense, true)
												});
									else
										donnees.AddData(new object[]
								            	{
								            		unVendeur.ToString(UserParams),
									            	detailGains.Date,
													detailGains.no_ligvte,
													"",
													HarmonizeBase(detailGains.Base),
													HarmonizeGain(detailGains.Recompense, true)
												});
								}
								break;

							default:
								throw new NotSupportedException();
						}
					}
					else
					{
						// Without details, each seller gets a single row with its total gain.
						donnees.AddData(new object[]
							{
								unVendeur.ToString(UserParams),
								HarmonizeGain(results.GetGain(unVendeur.NoVendeur).Gain, true)
							});
					}
				}
			}
		}

		/// <summary>
		/// Collects the seller numbers from column 0 into the list passed as ContextReturnData.
		/// </summary>
		private void getNoVendeurOK_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<string> noVendeurOK = (List<string>)Reader.ContextReturnData;
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				noVendeurOK.Add(SqlDataResult.DataReader.GetString(0));
			}
		}

		/// <summary>
		/// Same filling as for sellers, keyed by store number. The selection query has no
		/// quarantine clause and no exception for null values.
		/// </summary>
		private void GetReportDataSetForMagasins(ProgressTraitment Source, ISqlConnectionsPool SqlPool, string XMLForcedFilter, WorkEnv workEnv, GuelteResults results, DataSet donnees)
		{
			// Requête de filtre
			string queryNoMagasinSelect = "SELECT m.no_magasin FROM magasin AS m ";

			UserFilterComponent filter = new UserFilterComponent(SqlPool, UserParams, XMLForcedFilter);
			filter.FilterQuery(queryNoMagasinSelect);
			filter.XMLFilter = this._FiltreXML;
			if(filter.SQLFilter != "")
			{
				queryNoMagasinSelect += " WHERE " + filter.SQLFilter;
			}

			// Exécution de la requête
			List<string> noMagasinOK = new List<string>();
			SQLDirectReader idvReader = new SQLDirectReader(SqlPool, queryNoMagasinSelect);
			idvReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(getNoMagasinOK_DatasTraitment);
			idvReader.ContextReturnData = noMagasinOK;
			idvReader.Execute(Source);

			foreach(InfosMagasin unMagasin in workEnv.Magasins)
			{
				if(noMagasinOK.Contains(unMagasin.NoMagasin))
				{
					if(donnees.Report.ColumnsDesc.Count > 2)
					{
						// Le magasin est retenu
						bool mode_detaille = donnees.Report.ColumnsDesc.Count == 4;
						switch(this._TypeDeclencheur)
						{
							case TypeDeclencheur.NbArtPeriode:
							case TypeDeclencheur.CAPeriode:
							case TypeDeclencheur.PourcentObjVendeur:
							case TypeDeclencheur.PourcentObjMagasin:
								if(mode_detaille)
									donnees.AddData(new object[]
								            	{
								            		unMagasin.ToString(UserParams),
								            		DateTime.Now,
													0,
								            		"title",
													null,
													null,
													HarmonizeGain(results.GetGain(unMagasin.NoMagasin).Gain, true)
								            	});
								else
									donnees.AddData(new object[]
								            	{
								            		unMagasin.ToString(UserParams),
								            		DateTime.Now,
													0,
								            		"title",
													null,
													HarmonizeGain(results.GetGain(unMagasin.NoMagasin).Gain, true)
								            	});
								goto case TypeDeclencheur.NbArtVente;

							case TypeDeclencheur.NbArtVente:
							case TypeDeclencheur.CAVente:
							case TypeDeclencheur.PanierMoyen:
								foreach(GuelteResults.DetailGain detailGains in results.GetDetailGainsFor(unMagasin.NoMagasin))
								{
									if(mode_detaille)
										donnees.AddData(new object[]
								            	{
								            		unMagasin.ToString(UserParams),
									            	detailGains.Date,
													detailGains.no_ligvte,
													"",
													HarmonizeBase(detailGains.Base),
													HarmonizeGain(detailGains.Gain, false),
													HarmonizeGain(detailGains.Recompense, true)
												});
									else
										donnees.AddData(new object[]
								            	{
								            		unMagasin.ToString(UserParams),
									            	detailGains.Date,
													detailGains.no_ligvte,
													"",
													HarmonizeBase(detailGains.Base),
													HarmonizeGain(detailGains.Recompense, true)
												});
								}
								break;

							default:
								throw new NotSupportedException();
						}
					}
					else
					{
						// Here the total gain is added as stored, without going through
						// HarmonizeGain.
						donnees.AddData(new object[]
							{
								unMagasin.ToString(UserParams),
								results.GetGain(unMagasin.NoMagasin).Gain
							});
					}
				}
			}
		}

		/// <summary>
		/// Collects the store numbers from column 0 into the list passed as ContextReturnData.
		/// </summary>
		private void getNoMagasinOK_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<string> noMagasinOK = (List<string>)Reader.ContextReturnData;
			while(SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				noMagasinOK.Add(SqlDataResult.DataReader.GetString(0));
			}
		}
		
		#endregion // Methodes

	}
}
