/*
 * Runs a season-end purge and writes a report of it. Traitement first lets ControlCollection check
 * the chosen collections and set _WorkDate, the date cut-off used in pass 1. It then runs three
 * passes in order: each asks _CalCulQuarantaine for table criteria, turns them into instructions,
 * drops ids already handled in that pass, logs or counts what is marked, and passes each
 * instruction to SendToReplicateur. _CalCulQuarantaine builds raw SQL conditions and uses _Left
 * and GetArticlesASupprimer to walk table relations taken from the database schema. Codes per
 * collection and counts gathered across passes are logged at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;

using LoadResources;
using RepCommon;
using RepCommon.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;

using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

using Filters;

using logger;

namespace solreVo
{
	public class Clean
	{
		/// <summary>
		/// Number of passes run by Traitement. Each value from 1 to Phase selects one case in
		/// _CalCulQuarantaine, and a value without a case yields an empty pass.
		/// </summary>
		public const int Phase = 3;

		/// <summary>
		/// These three fields are overwritten by each Traitement call and read by every helper, so
		/// ControlCollection, _CalCulQuarantaine, _Left and GetArticlesASupprimer only work once
		/// Traitement has set them.
		/// </summary>
		ProgressTraitment _Traitment;
		RepEnvironment _RepEnvironment;
		DbConnection _SqlConnection;

		/// <summary>
		/// Holds the selections read on every pass: the processing flags, the month and year
		/// counts, the collection list and the client XML filter.
		/// </summary>
		CronArgsTFS _DonneeTFS;
		/// <summary>
		/// Created on each Traitement call after validation succeeds. The report delegates inside
		/// the pass loop write to it.
		/// </summary>
		ULog _ULog;


		//****************************************************************************

		DateTime _WorkDate = DateTime.MinValue;


		//****************************************************************************
		public Clean(CronArgsTFS DonneeTFS)
		{
			// The settings are only stored here. ControlCollection and _CalCulQuarantaine read
			// them again on every Traitement call.
			_DonneeTFS = DonneeTFS;
		}
		//****************************************************************************
		public void Traitement(ProgressTraitment Traitment, RepEnvironment RepEnvironment, DbConnection SqlConnection)
		{
			// The lock serializes Traitement calls on the same instance, because each call
			// overwrites the shared fields and _WorkDate that the helpers read.
			lock (this)
			{
				_Traitment = Traitment;
				_RepEnvironment = RepEnvironment;
				_SqlConnection = SqlConnection;

				// This must run before the passes. It sets _WorkDate, which pass 1 filters on, and
				// its exceptions stop the run before any log operation, audit entry or instruction
				// is created.
				ControlCollection();

				_ULog = Traitment.Logs.CreateLogOperation("TFS");
				// Records a maintenance audit entry carrying _WorkDate as text. When article
				// processing is off, this is the DateTime.MinValue default.
				_ULog.NF525.AuditFonctionEditeur(FonctionEditeurAuditNF525.Maintenance, _WorkDate.ToString());
				_ULog.Propagate = true;

				_ULog.Info(LoadPack.Translate("Rapport des travaux de fin de saison..."));

				int NbVentes = 0;
				int NbEntinvbar = 0;
				int NbEntrecbar = 0;
				int NbEnttrabar = 0;
				int NbEntmvtbar = 0;
				int NbEntprixbar = 0;
				int NbCpCarte = 0;
				int NbJournal = 0;

				// These three maps are keyed by collection number and declared outside the pass
				// loop. They collect order, reception and transfer codes from every pass, so each
				// collection is reported once after all passes.
				Dictionary<long, SupressionCollection> RecColDel = new Dictionary<long, SupressionCollection>();
				Dictionary<long, SupressionCollection> TraColDel = new Dictionary<long, SupressionCollection>();
				Dictionary<long, SupressionCollection> ComColDel = new Dictionary<long, SupressionCollection>();

				for (int pass = 1; pass <= Phase; pass++)
				{
					// Each pass recomputes its table criteria from scratch. The instructions of
					// one pass have already been handed to SendToReplicateur before the next pass
					// builds its list.
					List<InstructionsTable> instructionsAttente = _CalCulQuarantaine(new SqlDirectConnection(_RepEnvironment.Daemon.SqlPool, SqlConnection), _RepEnvironment.UserParams, pass);

					Instructions InstQuarMasse = new Instructions();
					foreach (InstructionsTable ins in instructionsAttente)
						InstQuarMasse.Add(ins.InstructionsWrite(Traitment, SqlConnection));

					int nbInst = 0;
					// Created once per pass, so an id can be reported again in a later pass but
					// never twice within one pass.
					HashSet<string> DejaEnvoyes = new HashSet<string>();
					foreach (InstQuarantaineMasse instructQuar in InstQuarMasse)
					{
						nbInst += 1;
						// Drops every id whose "table.id" key was already seen in this pass,
						// because pass 1 can list the same table twice, for example entinvbar
						// under both the article and the barcode settings. Example: a first
						// entinvbar instruction with ids 5 and 7 keeps both, and a second one with
						// 7 and 9 is cut to 9. An instruction left with no ids is neither reported
						// nor sent.
						instructQuar.ListNo.RemoveAll(no => !DejaEnvoyes.Add(instructQuar.Table + "." + no));
						if (instructQuar.ListNo.Count == 0) continue;

						// Tables with a case here get a report entry, and any other table is sent
						// without one. The report queries run before SendToReplicateur at the end
						// of the loop body, so they read the rows as they stand before the
						// instruction is passed on.
						switch (instructQuar.Table)
						{
							case "critmod":
								//Obtient le code et les libellés des zones des modèles suivant les critères de modèles. 
								SQLDirectReader SDR = new SQLDirectReader(_SqlConnection, "SELECT ma.nom, code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle" +
													" FROM modele AS m" +
													" LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele)" +
													" LEFT JOIN niveau1 as n1 ON (n1.no_niveau1 = c.no_niveau1)" +
													" LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2)" +
													" LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3)" +
													" LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)" +
													" LEFT JOIN marque AS ma ON (ma.no_marque =  m.no_marque)" +
													" WHERE c.no_critmod IN (" + StringSQL.GenerationIN(instructQuar.ListNo) + ")" +
													" GROUP BY ma.nom, m.code_modele, c.no_critmod, n1.libelle, n2.libelle, n3.libelle, n4.libelle" +
													" ORDER BY ma.nom, m.code_modele, c.no_critmod ") { QueryTimeOut = TacheTFS.TimeOut };
								// Rows arrive ordered by brand, so one log line is built per
								// brand. A change of the uppercased brand name flushes the
								// previous line, cutting its trailing " ; " and ending it with a
								// period. Example: brand acme with models M1 and M2 logs the ACME
								// header followed by "M1 … ; M2 …." with each model's level
								// labels.
								SDR.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
								{
									string NomMarqueEnCours = "";
									StringBuilder ChaineListeModele = null;

									while (SqlDataResult.DataReader.Read())
									{
										string NomMarque = SqlDataResult.DataReader.GetString(0).ToUpper();

										if (NomMarque != NomMarqueEnCours)
										{
											if (ChaineListeModele != null)
												_ULog.Info(ChaineListeModele.Remove(ChaineListeModele.Length - 3, 3).Append(".").ToString());

											ChaineListeModele = new StringBuilder();
											ChaineListeModele.Append(LoadPack.StringFormat("Les modèles suivants de la marque {0} ont été marqués pour suppression : ", NomMarque));

											NomMarqueEnCours = NomMarque;
										}

										// The four level labels are each styled and combined
										// through SansChaineVide. The result is then combined the
										// same way with the uppercased model code.
										string ZonesDuModele = FormatString.SansChaineVide(FormatString.Style(SqlDataResult.DataReader.GetString(2)), FormatString.Style(SqlDataResult.DataReader.GetString(3)), FormatString.Style(SqlDataResult.DataReader.GetString(4)), FormatString.Style(SqlDataResult.DataReader.GetString(5)));
										ChaineListeModele.Append(FormatString.SansChaineVide((SqlDataResult.DataReader.GetString(1)).ToUpper(), ZonesDuModele));
										ChaineListeModele.Append(" ; ");
									}

									// Flushes the last brand, which no later brand change would
									// write.
									if (ChaineListeModele != null)
										_ULog.Info(ChaineListeModele.Remove(ChaineListeModele.Length - 3, 3).Append(".").ToString());
								};
								SDR.Execute(_Traitment);

								break;

							case "entcde":
								//Obtient le numéro et le code des commandes (ent) ainsi que le numéro et le libellé de la collection auquelle elles apartiennent.
								SQLDirectReader SDR2 = new SQLDirectReader(_SqlConnection, "SELECT e.code_ent, e.no_collection, col.libelle" +
													" FROM entcde AS e" +
													" LEFT JOIN collection AS col ON (e.no_collection=col.no_collection)" +
													" WHERE e.no_entcde IN (" + StringSQL.GenerationIN(instructQuar.ListNo) + ")" +
													" GROUP BY e.no_collection, code_ent, e.date_ent, col.libelle" +
													" ORDER BY e.date_ent") { QueryTimeOut = TacheTFS.TimeOut };
								// Codes are only collected here, not logged. A code already listed
								// for that collection number is skipped, and the collection name
								// comes from the first row seen for that number.
								SDR2.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
								{
									while (SqlDataResult.DataReader.Read())
									{
										long aComId = SqlDataResult.DataReader.GetInt64(1);
										string aCode = SqlDataResult.DataReader.GetString(0);
										string aNomCol = SqlDataResult.DataReader.GetString(2);

										if (ComColDel.ContainsKey(aComId))
										{
											if (!ComColDel[aComId].texte.Contains(aCode + ", "))
												ComColDel[aComId].texte.Add(aCode + ", ");
										}
										else
										{
											SupressionCollection sp = new SupressionCollection();
											sp.nom_collection = aNomCol;
											sp.texte.Add(aCode + ", ");
											ComColDel.Add(aComId, sp);
										}
									}
								};
								SDR2.Execute(_Traitment);

								break;

							case "entmvt":
								//Obtient le numéro et le code des récéptions (ent) ainsi que le numéro et le libellé de la collection auquelle elles apartiennent.
								SQLDirectReader SDR31 = new SQLDirectReader(_SqlConnection, "SELECT e.code_ent, e.no_collection, col.libelle" +
													" FROM entmvt AS e" +
													" LEFT JOIN collection AS col ON (e.no_collection=col.no_collection)" +
													" WHERE e.no_entmvt IN (" + StringSQL.GenerationIN(instructQuar.ListNo) + ")" +
													" GROUP BY e.no_collection, e.code_ent, e.date_ent, col.libelle" +
													" ORDER BY e.date_ent") { QueryTimeOut = TacheTFS.TimeOut };
								// Same collection logic as the entcde case, but into RecColDel, so
								// receptions are reported separately from orders.
								SDR31.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
								{
									while (SqlDataResult.DataReader.Read())
									{
										long aRecId = SqlDataResult.DataReader.GetInt64(1);
										string aCode = SqlDataResult.DataReader.GetString(0);
										string aNomCol = SqlDataResult.DataReader.GetString(2);

										if (RecColDel.ContainsKey(aRecId))
										{
											if (!RecColDel[aRecId].texte.Contains(aCode + ", "))
												RecColDel[aRecId].texte.Add(aCode + ", ");
										}
										else
										{
											SupressionCollection sp = new SupressionCollection();
											sp.texte.Add(aCode + ", ");
											sp.nom_collection = aNomCol;
											RecColDel.Add(aRecId, sp);
										}
									}
								};
								SDR31.Execute(_Traitment);

								break;

							case "mvtent":
								//Obtient le numéro et le code des transferts (ent) ainsi que le numéro et le libellé de la collection auquelle elles apartiennent.
								SQLDirectReader SDR32 = new SQLDirectReader(_SqlConnection, "SELECT mm.code_ent, e.no_collection, col.libelle" +
													" FROM mvtent AS e" +
													" LEFT JOIN mvtmagasin AS mm ON(mm.no_mvtent = e.no_mvtent)" +
													" LEFT JOIN collection AS col ON (e.no_collection=col.no_collection)" +
													" WHERE e.no_mvtent IN (" + StringSQL.GenerationIN(instructQuar.ListNo) + ")" +
													" GROUP BY e.no_collection, mm.code_ent, mm.datevaleur, col.libelle" +
													" ORDER BY mm.datevaleur") { QueryTimeOut = TacheTFS.TimeOut };
								// The code and the ordering date come from the joined mvtmagasin
								// rows rather than from mvtent. The codes are grouped in TraColDel
								// under the collection number of mvtent.
								SDR32.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
								{
									while (SqlDataResult.DataReader.Read())
									{
										long aTraId = SqlDataResult.DataReader.GetInt64(1);
										string aCode = SqlDataResult.DataReader.GetString(0);
										string aNomCol = SqlDataResult.DataReader.GetString(2);

										if (TraColDel.ContainsKey(aTraId))
										{
											if (!TraColDel[aTraId].texte.Contains(aCode + ", "))
												TraColDel[aTraId].texte.Add(aCode + ", ");
										}
										else
										{
											SupressionCollection sp = new SupressionCollection();
											sp.texte.Add(aCode + ", ");
											sp.nom_collection = aNomCol;
											TraColDel.Add(aTraId, sp);
										}
									}
								};
								SDR32.Execute(_Traitment);

								break;

							case "membre":
								//Obtient le nom et le prénom des clients de la table membre.
								SQLDirectReader SDR4 = new SQLDirectReader(_SqlConnection, "SELECT nom, prenom" +
													" FROM membre AS m" +
													" WHERE m.no_membre IN (" + StringSQL.GenerationIN(instructQuar.ListNo) + ")" +
													" ORDER BY m.nom, m.prenom") { QueryTimeOut = TacheTFS.TimeOut };
								// Writes one log line per instruction, listing each member as the
								// uppercased last name followed by the styled first name. The
								// trailing ", " is then replaced by a period.
								SDR4.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
								{
									StringBuilder ChaineMembre = new StringBuilder();
									ChaineMembre.Append(LoadPack.Translate("Les clients suivants ont été marqués pour suppression : "));

									while (SqlDataResult.DataReader.Read())
									{
										ChaineMembre.Append(
											SqlDataResult.DataReader.GetString(0).ToUpper() + " " +
											FormatString.StylePrenom(SqlDataResult.DataReader.GetString(1)) + ", "
										);
									}

									_ULog.Info((ChaineMembre.Remove(ChaineMembre.Length - 2, 2)).Append(".").ToString());
								};
								SDR4.Execute(_Traitment);

								break;

							case "bon":
								//Obtient les codes des bons.
								SQLDirectReader SDR5 = new SQLDirectReader(_SqlConnection, "SELECT c.code" +
													" FROM bon AS b" +
													" LEFT JOIN code AS c ON (b.no_code = c.no_code)" +
													" WHERE b.no_bon IN (" + StringSQL.GenerationIN(instructQuar.ListNo) + ")" +
													" ORDER BY c.code") { QueryTimeOut = TacheTFS.TimeOut };
								// Same pattern as the member case, using the trimmed codes joined
								// from the code table.
								SDR5.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
								{
									StringBuilder ChaineBon = new StringBuilder();
									ChaineBon.Append(LoadPack.Translate("Les bons suivants ont été marqués pour suppression : "));

									while (SqlDataResult.DataReader.Read())
										ChaineBon.Append(SqlDataResult.DataReader.GetString(0).Trim() + ", ");

									_ULog.Info((ChaineBon.Remove(ChaineBon.Length - 2, 2)).Append(".").ToString());
								};
								SDR5.Execute(_Traitment);

								break;

							// These tables are only counted. The number of ids left after the
							// per-pass deduplication is added, and the totals are logged after all
							// passes.
							case "cp_carte": NbCpCarte += instructQuar.ListNo.Count; break;
							case "entvte": NbVentes += instructQuar.ListNo.Count; break;
							case "entinvbar": NbEntinvbar += instructQuar.ListNo.Count; break;
							case "entrecbar": NbEntrecbar += instructQuar.ListNo.Count; break;
							case "enttrabar": NbEnttrabar += instructQuar.ListNo.Count; break;
							case "entmvtbar": NbEntmvtbar += instructQuar.ListNo.Count; break;
							case "entprixbar": NbEntprixbar += instructQuar.ListNo.Count; break;
							case "historique": NbJournal += instructQuar.ListNo.Count; break;
						}

						// Called once per instruction that still has ids, after any report query
						// for it. The return value is not used.
						SendToReplicateur(Traitment, instructQuar);
					}//***************** foreach *******************//
				}

				#region Note collection
				StringBuilder chaineComCol = new StringBuilder();
				StringBuilder chaineRecCol = new StringBuilder();
				StringBuilder chaineTraCol = new StringBuilder();


				// All order collections go into a single log line. Each block ends with its codes,
				// whose last ", " is cut and replaced by ". ". Example: collection SUMMER with
				// codes A1 and A2 gives the header, then "A1, A2. ". An empty map leaves the
				// builder empty, and nothing is logged.
				foreach (KeyValuePair<long, SupressionCollection> testCom in ComColDel)
				{
					chaineComCol.AppendFormat("Les commandes de la collection {0} ont été marquées pour suppression : ", testCom.Value.nom_collection);

					foreach (string txt in testCom.Value.texte)
						chaineComCol.Append(txt);

					chaineComCol = chaineComCol.Remove(chaineComCol.Length - 2, 2).Append(". ");
				}
				if (chaineComCol.Length > 0)
				{
					_ULog.Info(chaineComCol.ToString());
				}


				foreach (KeyValuePair<long, SupressionCollection> testRec in RecColDel)
				{
					chaineRecCol.AppendFormat("Les réceptions de la collection {0} ont été marquées pour suppression : ", testRec.Value.nom_collection);

					foreach (string txt in testRec.Value.texte)
						chaineRecCol.Append(txt);

					chaineRecCol = chaineRecCol.Remove(chaineRecCol.Length - 2, 2).Append(". ");
				}
				if (chaineRecCol.Length > 0)
				{
					_ULog.Info(chaineRecCol.ToString());
				}

				foreach (KeyValuePair<long, SupressionCollection> testTra in TraColDel)
				{
					chaineTraCol.AppendFormat("Les transferts de la collection {0} ont été marqués pour suppression : ", testTra.Value.nom_collection);

					foreach (string txt in testTra.Value.texte)
						chaineTraCol.Append(txt);

					chaineTraCol = chaineTraCol.Remove(chaineTraCol.Length - 2, 2).Append(". ");
				}
				if (chaineTraCol.Length > 0)
				{
					_ULog.Info(chaineTraCol.ToString());
				}
				#endregion Note collection

				// Totals are written only when non-zero, so tables with nothing removed leave no
				// line in the report.
				if (NbVentes > 0) _ULog.Info(LoadPack.StringFormat("{0} ventes ont été suprimées.", NbVentes.ToString()));
				if (NbEntinvbar > 0) _ULog.Info(LoadPack.StringFormat("{0} fichiers d'inventaires par CB ont été supprimés.", NbEntinvbar.ToString()));
				if (NbEntrecbar > 0) _ULog.Info(LoadPack.StringFormat("{0} fichiers de receptions par CB ont été supprimés.", NbEntrecbar.ToString()));
				if (NbEnttrabar > 0) _ULog.Info(LoadPack.StringFormat("{0} fichiers de transfert par CB ont été supprimés.", NbEnttrabar.ToString()));
				if (NbEntmvtbar > 0) _ULog.Info(LoadPack.StringFormat("{0} fichiers de retour fournisseur par CB ont été supprimés.", NbEntmvtbar.ToString()));
				if (NbEntprixbar > 0) _ULog.Info(LoadPack.StringFormat("{0} fichiers de changement de prix par CB ont été supprimés.", NbEntprixbar.ToString()));
				if (NbCpCarte > 0) _ULog.Info(LoadPack.StringFormat("{0} cartes prépayées ont été supprimées.", NbCpCarte.ToString()));
				if (NbJournal > 0) _ULog.Info(LoadPack.StringFormat("{0} entrées du journal ont été supprimées.", NbJournal.ToString()));

				_ULog.Info(LoadPack.Translate("Fin du rapport des travaux de fin de saison..."));
			}
		}
		//****************************************************************************
		void ControlCollection()
		{
			// Both checks apply only when articles are processed. Otherwise _WorkDate keeps its
			// DateTime.MinValue default.
			if (_DonneeTFS.TraitementArticle)
			{
				//Vérification que les collections contiennent une date de début.
				SQLDirectReader SDR1 = new SQLDirectReader(_SqlConnection, string.Format("SELECT date_debut FROM collection WHERE no_collection IN({0})", StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection))) { QueryTimeOut = TacheTFS.TimeOut };
				// Any chosen collection without a start date stops the run with COLLECTION_DATE
				// before the second query executes.
				SDR1.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					while (SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();

						// Dans le cas ou une des collections possède pas de date début
						if (SqlDataResult.DataReader.IsDBNull(0))
							throw new UEG_Exception((int)UEG.TFSSAISON.COLLECTION_DATE);
					}
				};
				SDR1.Execute(_Traitment);

				// On cherche une collection avec une date supérieur aux collections choisies!
				SQLDirectReader SDR2 = new SQLDirectReader(_SqlConnection, string.Format("SELECT UPPER(MIN(date_debut)) FROM collection WHERE COALESCE(date_debut,  '0001-01-01'::date) > (SELECT MAX(COALESCE(date_debut,  '0001-01-01'::date)) FROM collection WHERE no_collection IN({0}))", StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection))) { QueryTimeOut = TacheTFS.TimeOut };
				// Returns the earliest start date among collections starting strictly after the
				// latest chosen one, with missing dates compared as the lowest possible date. That
				// date becomes _WorkDate, the cut-off for the dated filters of pass 1.
				SDR2.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					// With no later collection the query yields NULL and _WorkDate stays at
					// DateTime.MaxValue. That is always after the limit below, so the run stops
					// with COLLECTION_YEAR.
					_WorkDate = DateTime.MaxValue;

					if (SqlDataResult.DataReader.Read() && !SqlDataResult.DataReader.IsDBNull(0))
						_WorkDate = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));

					DateTime LimiteSuppr = _WorkDate.Date;

					// The next collection must have started at least six years before now.
					// Example: if it started five years ago its date is after the limit and the
					// run stops; if it started seven years ago the run continues.
					DateTime WorkDate = DateTime.Now;
					WorkDate = WorkDate.AddYears(-6);

					if (LimiteSuppr > WorkDate.Date)
						throw new UEG_Exception((int)UEG.TFSSAISON.COLLECTION_YEAR);
				};
				SDR2.Execute(_Traitment);
			}
		}


		//****************************************************************************
		/// <summary>
		/// Fonction de synchronisation des modifications de ligne sur les autres postes.
		/// </summary>
		/// <param name="Source">Accés à la barre de progression</param>
		/// <param name="Instruction">Information transmises à la table sqlconsql.</param>
		public NoReturns SendToReplicateur(ProgressTraitment Source, Instruction Instruction)
		{
			// Wraps one instruction in its own Operation at the default priority and returns what
			// TraitementOperation returns.
			return new Operation { Instructions = { Instruction } }.TraitementOperation(Source, _RepEnvironment, _SqlConnection);
		}
		//****************************************************************************
		/// <summary>
		/// Fonction de synchronisation des modifications de ligne sur les autres postes.
		/// </summary>
		/// <param name="Source">Accés à la barre de progression</param>
		/// <param name="Instructions">Ensemble d'information transmise à la table sqlconsql</param>
		public NoReturns SendToReplicateur(ProgressTraitment Source, Instructions Instructions)
		{
			// Works like the single-instruction overload, but the whole set travels in one
			// Operation at RepPriorities.RootPriority.
			return new Operation { Instructions = { Instructions }, Priority = RepPriorities.RootPriority }.TraitementOperation(Source, _RepEnvironment, _SqlConnection);
		}

		/// <summary>
		/// Base member query. Pass 2 hands the same text to the filter component and then embeds it
		/// as the subquery whose WHERE is the filter's SQL, so that SQL can use the joined sf and
		/// ad aliases.
		/// </summary>
		public static string QueryClient = "SELECT m.no_membre FROM membre AS m LEFT JOIN familleclient AS sf ON(m.no_familleclient = sf.no_familleclient) LEFT JOIN adresses AS ad ON(ad.no_adresses = sf.no_adresses)";

		//****************************************************************************
		List<InstructionsTable> _CalCulQuarantaine(ISqlConnectionsPool Pool, IParamsValues Params, int Passe)
		{
			// One timestamp serves the whole pass, so every month or year offset below is measured
			// from the same instant.
			DateTime Now = DateTime.Now;

			List<InstructionsTable> InstructionsTables = new List<InstructionsTable>();


			switch (Passe)
			{
				case 1:
					#region // Articles //
					if (_DonneeTFS.TraitementArticle)
					{
						#region // Phase pour les modeles //
						InstructionsTables.Add(new InstructionsTable("entmvt", "no_collection", _DonneeTFS.ListeDesCollection));
						InstructionsTables.Add(new InstructionsTable("mvtent", "no_collection", _DonneeTFS.ListeDesCollection));
						InstructionsTables.Add(new InstructionsTable("mvtmagasin", "no_collection", _DonneeTFS.ListeDesCollection));
						// With RelicatCde set, only orders where qt_cde - qt_liv - qt_ann is zero
						// or less are taken. Otherwise every order of the chosen collections is
						// taken.
						if (_DonneeTFS.RelicatCde)
						{
							InstructionsTables.Add(new InstructionsTable("entcde", "no_collection", _DonneeTFS.ListeDesCollection, "qt_cde - qt_liv - qt_ann <= 0"));
						}
						else
						{
							InstructionsTables.Add(new InstructionsTable("entcde", "no_collection", _DonneeTFS.ListeDesCollection));
						}
						InstructionsTables.Add(new InstructionsTable("soldeentete", "date_fin", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("entvte", "date_vte", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("detvte", "(date_vte IS NULL OR no_ligvte IS NULL)"));
						InstructionsTables.Add(new InstructionsTable("compterpassage", "date", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("entremisebanque", "date", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("remisebanque", "date_vte", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("objectif", "date_vte", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("objectifs_vendeur", "date_vte", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("si_colis", "date_recu", _WorkDate));
						// Customer orders are taken when dated before _WorkDate and in one of
						// three EtatEntcdecli states, compared through their integer value written
						// as text.
						InstructionsTables.Add(new InstructionsTable("si_entcdecli", string.Format("date_cde < '{0}' AND (si_entcdecli.etat = '{1}' OR si_entcdecli.etat = '{2}' OR si_entcdecli.etat = '{3}')", StringSQL.FormatSQLDateTime(_WorkDate), ((int)EtatEntcdecli.Receptionne).ToString(), ((int)EtatEntcdecli.Reappro).ToString(), ((int)EtatEntcdecli.Expediee).ToString())));
						InstructionsTables.Add(new InstructionsTable("entplan", "no_collection", _DonneeTFS.ListeDesCollection));
						InstructionsTables.Add(new InstructionsTable("entprixbar", "no_collection", _DonneeTFS.ListeDesCollection));
						InstructionsTables.Add(new InstructionsTable("entmvtbar", "no_collection", _DonneeTFS.ListeDesCollection));
						InstructionsTables.Add(new InstructionsTable("entrecbar", "no_collection", _DonneeTFS.ListeDesCollection));
						InstructionsTables.Add(new InstructionsTable("enttrabar", "no_collection", _DonneeTFS.ListeDesCollection));
						InstructionsTables.Add(new InstructionsTable("entinvbar", "date", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("planguelte", "datefin", _WorkDate));
						InstructionsTables.Add(new InstructionsTable("lotplan", "datefin", _WorkDate));
						// lot and promogroup are selected through the datefin of their joined
						// lotplan rather than through a column of their own.
						InstructionsTables.Add(new InstructionsTable("lot", "lot.no_lot IN(SELECT l.no_lot FROM lot AS l LEFT JOIN lotplan AS pl ON(pl.no_lotplan = l.no_lotplan) WHERE pl.datefin < '" + StringSQL.FormatSQLDate(_WorkDate) + "')"));
						InstructionsTables.Add(new InstructionsTable("promogroup", "promogroup.no_promogroup IN(SELECT pg.no_promogroup FROM promogroup AS pg LEFT JOIN lotplan AS pl ON(pl.no_lotplan = pg.no_lotplan) WHERE pl.datefin < '" + StringSQL.FormatSQLDate(_WorkDate) + "')"));
						#endregion // Phase pour les modeles //

						// A bon is taken when its validity date is set and before _WorkDate, or
						// when its return date is before _WorkDate. A NULL date_retour never
						// matches.
						InstructionsTables.Add(new InstructionsTable("bon", string.Format("((date_validite < '{0}' AND date_validite IS not null) OR date_retour < '{0}') ORDER BY no_bon ", StringSQL.FormatSQLDate(_WorkDate))));
						InstructionsTables.Add(new InstructionsTable("cp_carte", string.Format("((date_validite < '{0}' AND date_validite IS not null) OR verrou)" , StringSQL.FormatSQLDate(_WorkDate))));
						InstructionsTables.Add(new InstructionsTable("entinvbar", string.Format("date < '{0}' ORDER BY no_entinvbar", StringSQL.FormatSQLDate(_WorkDate))));
						InstructionsTables.Add(new InstructionsTable("entmvtbar", string.Format("date < '{0}' ORDER BY no_entmvtbar", StringSQL.FormatSQLDate(_WorkDate))));
						InstructionsTables.Add(new InstructionsTable("entprixbar", string.Format("date < '{0}' ORDER BY no_entprixbar", StringSQL.FormatSQLDate(_WorkDate))));
						InstructionsTables.Add(new InstructionsTable("entrecbar", string.Format("date < '{0}' ORDER BY no_entrecbar", StringSQL.FormatSQLDate(_WorkDate))));
						InstructionsTables.Add(new InstructionsTable("enttrabar", string.Format("date < '{0}' ORDER BY no_enttrabar", StringSQL.FormatSQLDate(_WorkDate))));
					}
					#endregion // Articles //

					#region // Bons //
					// MoisBon must be positive. Example: MoisBon = 18 takes bons issued before the
					// same instant 18 months earlier.
					if (_DonneeTFS.TraitementBon && _DonneeTFS.MoisBon > 0)
					{
						InstructionsTables.Add(new InstructionsTable("bon", string.Format("date_emis < '{0}' ORDER BY no_bon", StringSQL.FormatSQLDate(Now.AddMonths(-_DonneeTFS.MoisBon)))));
					}
					#endregion // Bons //

					#region // Code barre //
					// The five barcode tables share one cut-off, MoisBarres months before Now. Any
					// overlap with the article branch is handled by the per-pass deduplication in
					// Traitement.
					if (_DonneeTFS.Barres && _DonneeTFS.MoisBarres > 0)
					{
						InstructionsTables.Add(new InstructionsTable("entinvbar", string.Format("date < '{0}' ORDER BY no_entinvbar", StringSQL.FormatSQLDate(Now.AddMonths(-_DonneeTFS.MoisBarres)))));
						InstructionsTables.Add(new InstructionsTable("entmvtbar", string.Format("date < '{0}' ORDER BY no_entmvtbar", StringSQL.FormatSQLDate(Now.AddMonths(-_DonneeTFS.MoisBarres)))));
						InstructionsTables.Add(new InstructionsTable("entprixbar", string.Format("date < '{0}' ORDER BY no_entprixbar", StringSQL.FormatSQLDate(Now.AddMonths(-_DonneeTFS.MoisBarres)))));
						InstructionsTables.Add(new InstructionsTable("entrecbar", string.Format("date < '{0}' ORDER BY no_entrecbar", StringSQL.FormatSQLDate(Now.AddMonths(-_DonneeTFS.MoisBarres)))));
						InstructionsTables.Add(new InstructionsTable("enttrabar", string.Format("date < '{0}' ORDER BY no_enttrabar", StringSQL.FormatSQLDate(Now.AddMonths(-_DonneeTFS.MoisBarres)))));
					}
					#endregion // Code barre //

					#region // Carte prepayee //
					if (_DonneeTFS.TraitementCarteP)
					{
						// A card is taken only if it was issued before the MoisCarteP cut-off and
						// is either expired as of Now or has verrou set.
						if (_DonneeTFS.MoisCarteP > 0) InstructionsTables.Add(new InstructionsTable("cp_carte", string.Format("date_emit < '{0}' AND ((date_validite IS not null AND date_validite < '{1}') OR verrou) " , StringSQL.FormatSQLDate(Now.AddMonths(-_DonneeTFS.MoisCarteP)) , StringSQL.FormatSQLDate(Now))));
					}
					#endregion // Carte prepayee //

					#region // Journal //
					if (_DonneeTFS.Historique)
					{
						// Annee has no positive check, so zero makes the cut-off Now itself.
						InstructionsTables.Add(new InstructionsTable("historique", "date", Now.AddYears(-_DonneeTFS.Annee)));
					}
					#endregion // Journal //

					break;

				case 2:
					#region // Clients //
					if (_DonneeTFS.TraitementArticle)
					{
						// The candidate critmod rows are those in the chosen collections with
						// t_n_artenstock at or below zero and quarantaine 0.
						StringBuilder buildCriteres = new StringBuilder("critmod.no_critmod IN (SELECT c.no_critmod FROM critmod AS c ");
						buildCriteres.AppendFormat("WHERE c.t_n_artenstock <= 0 AND c.quarantaine = 0 AND c.no_collection IN({0})) ", StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection));

						int compteur = 0;
						// Every descendant table of critmod whose delete rule is Cascade or
						// SetToDefault adds a subquery of the critmod numbers it references.
						// Tables whose names start with '_', relations named with "view", and
						// lotcomposant are skipped.
						foreach (DescriptionRelation relation in _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject("critmod").RelationDescendante)
						{
							StringBuilder builderWhere = new StringBuilder();

							if (relation.ForeignTable[0] == '_') continue;
							if (relation.TypeDelete != ActionRule.Cascade && relation.TypeDelete != ActionRule.SetToDefault) continue;
							if (relation.Name.IndexOf("view") >= 0) continue;
							if (relation.ForeignTable == "lotcomposant") continue;

							// The first kept relation opens the NOT IN list, and later ones are
							// joined to it by UNION. Example with tables A and B: "AND
							// critmod.no_critmod NOT IN (SELECT COALESCE(A.no_critmod, 0) FROM A …
							// UNION SELECT COALESCE(B.no_critmod, 0) FROM B …) ". If no relation
							// is kept, the NOT IN clause is left out.
							if (compteur == 0)
								buildCriteres.Append("AND critmod.no_critmod NOT IN (");
							else
								buildCriteres.Append("UNION ");

							compteur++;

							// COALESCE turns NULL into 0, so the NOT IN list holds no NULL. A NULL
							// in that list would make NOT IN match no row in SQL.
							buildCriteres.AppendFormat("SELECT COALESCE({0}.no_critmod, 0) FROM {0} ", relation.ForeignTable);

							// builderWhere is fresh for each relation, so the quarantine filters
							// added by _Left stay inside that relation's subquery.
							_Left(buildCriteres, builderWhere, relation.ForeignTable);

							buildCriteres.Append(builderWhere);
						}

						if (compteur != 0) buildCriteres.Append(") ");

						InstructionsTables.Add(new InstructionsTable("critmod", buildCriteres.ToString()));
					}

					if (_DonneeTFS.TraiementClient)
					{
						UserFilterComponent Filter = new UserFilterComponent(Pool, Params, "", "");
						Filter.ActifDynamique = true;
						Filter.FilterQuery(QueryClient);
						Filter.XMLFilter = _DonneeTFS.FiltreXMLClient;

						string Where = Filter.SQLFilter;
						// An empty filter adds no member instruction, so a blank XML filter never
						// selects every member.
						if (Where != "") InstructionsTables.Add(new InstructionsTable("membre", string.Format("membre.no_membre IN({0} WHERE {1}) ORDER BY membre.nom ", QueryClient, Where)));
					}

					#endregion // Clients //

					break;

				// The criteria of pass 3 test quarantaine = 0 on critmod, membre, societe, profil
				// and magasin. They are built after the instructions of passes 1 and 2 have been
				// handed on.
				case 3:
					if (_DonneeTFS.TraitementArticle)
					{
						// A modele is taken once none of its critmod rows has quarantaine 0. That
						// includes a modele with no critmod at all, where COUNT is 0.
						InstructionsTables.Add(new InstructionsTable("modele", "(SELECT COUNT(*) FROM critmod AS c WHERE c.no_modele = modele.no_modele AND c.quarantaine = 0) = 0"));
					}

					if (_DonneeTFS.TraiementClient)
					{
						// Applies the same rule to familleclient, checked against its membre rows.
						InstructionsTables.Add(new InstructionsTable("familleclient", "(SELECT COUNT(*) FROM membre AS m WHERE m.no_familleclient = familleclient.no_familleclient AND m.quarantaine = 0) = 0"));
					}

					#region // Sequence photo et photo //
					if (_DonneeTFS.Photo)
					{
						StringBuilder builder = new StringBuilder();

						// A photo sequence is taken when no societe, critmod, profil or shop photo
						// with quarantaine 0 links to it. COALESCE keeps NULL out of each NOT IN
						// list.
						builder.Append("sequencephoto.no_sequencephoto IN(");
						builder.Append("SELECT s.no_sequencephoto ");
						builder.Append("FROM sequencephoto AS s ");
						builder.Append("WHERE ");
						builder.Append("s.no_sequencephoto NOT IN(");
						builder.Append("SELECT COALESCE(s.no_sequencephoto, 0) ");
						builder.Append("FROM societe AS s ");
						builder.Append("WHERE s.quarantaine = 0");
						builder.Append(") ");
						builder.Append("AND s.no_sequencephoto NOT IN(");
						builder.Append("SELECT COALESCE(c.no_sequencephoto, 0) ");
						builder.Append("FROM critmod AS c ");
						builder.Append("WHERE c.quarantaine = 0");
						builder.Append(") ");
						builder.Append("AND s.no_sequencephoto NOT IN(");
						builder.Append("SELECT COALESCE(p.no_sequencephoto, 0) ");
						builder.Append("FROM profil AS p ");
						builder.Append("WHERE p.quarantaine = 0");
						builder.Append(") ");
						builder.Append("AND s.no_sequencephoto NOT IN(");
						builder.Append("SELECT COALESCE(pm.no_sequencephoto, 0) ");
						builder.Append("FROM magasinphoto AS pm LEFT JOIN magasin AS m ON(pm.no_magasin = m.no_magasin) ");
						builder.Append("WHERE m.quarantaine = 0");
						builder.Append(")");
						builder.Append(")");

						InstructionsTables.Add(new InstructionsTable("sequencephoto", builder.ToString()));

						builder = new StringBuilder();

						// bit_and over COALESCE(s.quarantaine, 1) is 1 only if every linked
						// sequence has quarantaine 1, and a photo with no sequence gets NULL from
						// the joins, which counts as 1. Example: linked sequences with 1 and 0
						// give 0, so that photo is not taken. bit_and and the ::date casts are
						// PostgreSQL syntax.
						builder.Append("SELECT p.no_photo ");
						builder.Append("FROM photo AS p ");
						builder.Append("LEFT JOIN listesequencephoto AS lsp ON(p.no_photo = lsp.no_photo) ");
						builder.Append("LEFT JOIN sequencephoto AS s ON(s.no_sequencephoto = lsp.no_sequencephoto) ");
						builder.Append("GROUP BY p.no_photo ");
						builder.Append("HAVING bit_and(COALESCE(s.quarantaine, 1)) = 1");

						InstructionsTables.Add(new InstructionsTable("photo", "no_photo IN (" + builder.ToString() + ")"));
					}
					#endregion // Sequence photo et photo //

					#region // Suppression des Articles en non vendable //
					if (_DonneeTFS.TraitementTableArticle)
					{
						// An empty list adds no article instruction.
						List<string> article = GetArticlesASupprimer();

						if (article.Count > 0)
							InstructionsTables.Add(new InstructionsTable("article", "no_article IN (" + StringSQL.GenerationIN(article) + ")"));
					}
					#endregion // Suppression des Articles en non vendable //

					break;
			}

			return InstructionsTables;
		}
		//****************************************************************************
		void _Left(StringBuilder build, StringBuilder Where, string Table)
		{
			// Extends a subquery upward, recursively. For each parent of Table whose delete rule
			// is Nothing, skipping '_' tables and "view" relations, it joins the parent through
			// the column named no_ followed by the parent table name. If the parent has a
			// quarantaine column, a filter is added and the walk stops there; otherwise it
			// continues into that parent's own parents.
			foreach (DescriptionRelation relation in _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(Table).RelationMontante)
			{
				if (relation.ForeignTable[0] == '_') continue;
				if (relation.TypeDelete != ActionRule.Nothing) continue;
				if (relation.Name.IndexOf("view") >= 0) continue;

				// Example: with Table T and parent P, this appends "LEFT JOIN P ON(T.no_P =
				// P.no_P) ". If P has quarantaine, Where receives "WHERE P.quarantaine = 0 " the
				// first time and "AND P.quarantaine = 0 " after that.
				build.AppendFormat("LEFT JOIN {0} ON({1}.no_{0} = {0}.no_{0}) ", relation.ForeignTable, Table);

				DescriptionChamps Champs = _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(relation.ForeignTable).Champs;
				// Records whether a quarantaine column was found. The loop breaks on the first
				// match, so the value ends at 0 or 1.
				long compteur = 0;

				foreach (DescriptionChamp champ in Champs)
				{
					if (champ.Nom != "quarantaine") continue;

					compteur += 1;

					if (Where.Length == 0)
						Where.AppendFormat("WHERE {0}.quarantaine = 0 ", relation.ForeignTable);
					else
						Where.AppendFormat("AND {0}.quarantaine = 0 ", relation.ForeignTable);

					break;
				}

				if (compteur == 0)
					_Left(build, Where, relation.ForeignTable);
			}
		}
		//****************************************************************************
		/// <summary>
		/// Fonction qui permet de récupérer la liste des articles qui seront supprimés.
		/// </summary>
		/// <returns>Liste d'article</returns>
		List<string> GetArticlesASupprimer()
		{
			#region // Définition de formules //
			// The query selects articles with stock at or below zero whose critmod is in the
			// chosen collections with quarantaine 0. It excludes any article referenced by a
			// non-null key from a Cascade or SetToDefault descendant table, where that article has
			// quarantaine 0 and its critmod is active and in the chosen collections.
			List<string> res = new List<string>();

			StringBuilder build = new StringBuilder();
			build.Append("SELECT article.no_article, article.no_critmod, article.no_libtaille ");
			build.Append("FROM article ");
			build.Append("LEFT JOIN critmod AS c ON (article.no_critmod = c.no_critmod) ");


			build.Append("WHERE no_article NOT IN (");
			int compteur = 0;
			foreach (DescriptionRelation relation in _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject("article").RelationDescendante)
			{
				if (relation.ForeignTable[0] == '_') continue;
				if (relation.TypeDelete != ActionRule.Cascade && relation.TypeDelete != ActionRule.SetToDefault) continue;
				if (relation.Name.IndexOf("view") >= 0) continue;

				if (compteur != 0) build.Append(" UNION ");

				build.Append("SELECT DISTINCT a.no_article ");

				build.AppendFormat("FROM {0} ", relation.ForeignTable);
				// The join column of the descendant table is the name of its first foreign-key
				// field, found through ForeignIndex[0] in that table's field list.
				build.AppendFormat("LEFT JOIN article a ON ({0}.{1} = a.no_article) ", relation.ForeignTable, _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(relation.ForeignTable).Champs[relation.ForeignIndex[0]].Nom);

				build.Append("LEFT JOIN critmod AS c ON (a.no_critmod = c.no_critmod) ");

				build.AppendFormat("WHERE {1}.{2} IS NOT NULL AND a.quarantaine = 0 AND c.no_collection IN ({0}) AND c.quarantaine = 0"
					, StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection)
					, relation.ForeignTable
					, _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(relation.ForeignTable).Champs[relation.ForeignIndex[0]].Nom
				);

				compteur++;
			}
			build.Append(") AND ");


			build.AppendFormat("article.stock <= 0 AND c.no_collection IN ({0}) AND c.quarantaine = 0  ", StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection));
			// Ordering by critmod and then by size makes rows sharing both values adjacent, which
			// the reader below relies on.
			build.Append("ORDER BY no_critmod, no_libtaille");

			#endregion // Définition de formules //

			SQLDirectReader SDR = new SQLDirectReader(_SqlConnection, build.ToString()) { QueryTimeOut = TacheTFS.TimeOut };
			SDR.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
				string lbdCritmodMemo = "";
				string lbdtailleMemo = "";

				while (SqlDataResult.DataReader.Read())
				{
					string lbdCritmod = SqlDataResult.DataReader.GetString(1);
					string lbdtaille = SqlDataResult.DataReader.GetString(2);

					// Within each run of rows sharing critmod and size, the first row is skipped
					// and each later one is added. Example: rows (10, c1, t1), (11, c1, t1), (12,
					// c1, t1), (13, c1, t2) give 11 and 12, and 13 starts a new run. The non-empty
					// checks keep the first row from matching the initial empty memo.
					if (lbdCritmodMemo != "" && lbdCritmodMemo == lbdCritmod && lbdtailleMemo != "" && lbdtailleMemo == lbdtaille)
						res.Add(SqlDataResult.DataReader.GetString(0));

					lbdCritmodMemo = lbdCritmod;
					lbdtailleMemo = lbdtaille;
				}
			};
			SDR.Execute(_Traitment);

			// The delegate fills res during SDR.Execute, so the list is complete when it is
			// returned here.
			return res;
		}
		//****************************************************************************

		class SupressionCollection
		{
			/// <summary>
			/// texte keeps each code with its ", " separator, in the order first seen.
			/// nom_collection comes from the row that created the entry.
			/// </summary>
			public List<string> texte = new List<string>();
			public string nom_collection = "";

			public SupressionCollection() { }
		}

		//****************************************************************************
	}
}
