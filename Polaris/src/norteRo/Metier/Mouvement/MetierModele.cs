/*
 * Imports a batch of incoming model records into the local catalogue and reports whether any
 * record failed. The static Importation resolves the configured stores, then handles each record
 * in turn. It finds or creates the local model and size-criterion by matching barcodes, then by
 * brand, classification, categories and levels. It maps reference numbers to local keys through
 * string-keyed caches that persist between calls, and remaps sizes when the size grid changes. It
 * then writes the attributes, per-store articles and barcodes and saves. Problems are logged, set
 * the error flag and skip the record or the size; processing continues.
 */
using RepGestionBase.Metier;
using RepMetier.Metier;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RepGestionSQL;
using logger;
using RepMetier;
using RepGestionBase;
using BaseFiltre;
using RepMetier.Common;
using CustomReports;
using RepCommon;
using Filters;
using RepGestionBase.Metier.Filtres;
using ManagedReports;
using LUGEPA;
using Send.GenFlux.Financier;
using Send.GenFlux.Distribution;
using ReportTemplateEngine;
using MetierCommon;
using ralrifen_Systemes.MetaInfo;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using RepGestionBase.Replication;
using RepMetier.Attributes;
using Constantes = RepCommon.Constantes;

namespace norteRo.Metier.Mouvement
{
    public partial class MetierModele : CMetier
    {

		#region Import Export

		public partial class Modele
		{

			#region
			/// <summary>
			/// Returns true when at least one record was skipped or raised an error, false when all
			/// went through; callers must read true as failure. The store check happens outside the
			/// try block, so an empty store list reaches the caller as an ArgumentException instead
			/// of a logged error.
			/// </summary>
			public static bool Importation(ContexteMetier ContexteMetier, List<Modele> modeles, ralrifen_Systeme.MetaCentral.EtatServeur EtatServeur)
			{
				if (EtatServeur.MetaComportement.Magasins == null || EtatServeur.MetaComportement.Magasins.Count == 0 )
				{
					throw new ArgumentException("Aucun magasin de paramétré");
				}
				
				bool haserror = false;
				try
				{
					// Builds optional SQL fragments whose placeholders {0} to {3} always stand for
					// category positions 1 to 4, whatever flags are on. For example, with only
					// TestCat1 and TestCat3 set, the fragment is " and c1.libelle = '{0}' and
					// c3.libelle = '{2}' ", and the later String.Format ignores cat2 and cat4.
					// Leading and trailing spaces let fragments join the WHERE clause even when
					// empty.
					string filtercat = " ";
					if (EtatServeur.MetaComportement.TestCat1) { filtercat = filtercat + "and c1.libelle = '{0}' "; }
					if (EtatServeur.MetaComportement.TestCat2) { filtercat = filtercat + "and c2.libelle = '{1}' "; }
					if (EtatServeur.MetaComportement.TestCat3) { filtercat = filtercat + "and c3.libelle = '{2}' "; }
					if (EtatServeur.MetaComportement.TestCat4) { filtercat = filtercat + "and c4.libelle = '{3}' "; }

					// Same scheme for the four level filters; it is formatted against niv1 to niv4
					// when a critmod is searched inside a found model.
					string filternivaux = " ";
					if (EtatServeur.MetaComportement.TestNiv1) { filternivaux = filternivaux + "and n1.libelle = '{0}' "; }
					if (EtatServeur.MetaComportement.TestNiv2) { filternivaux = filternivaux + "and n2.libelle = '{1}' "; }
					if (EtatServeur.MetaComportement.TestNiv3) { filternivaux = filternivaux + "and n3.libelle = '{2}' "; }
					if (EtatServeur.MetaComportement.TestNiv4) { filternivaux = filternivaux + "and n4.libelle = '{3}' "; }

					// When enabled, restricts the model search to the resolved classification
					// number; it is formatted with no_classification once that value is known.
					string filterclassif = " ";
					if (EtatServeur.MetaComportement.Testclassif) { filterclassif = filterclassif + "and no_classification = {0} "; }


					// Maps store code (column 1, read as Int32) to store number (column 0, Int64).
					// If two rows share a code, Add throws and the outer catch ends the whole
					// import with the error flag set.
					Dictionary<int, long> dicMagasin = new Dictionary<int, long>();
					ContexteMetier.SQLReader(String.Format("SELECT distinct no_magasin, code_magasin FROM magasin WHERE code_magasin IN({0})",
						StringSQL.GenerationIN(EtatServeur.MetaComportement.Magasins)), (data) =>
						{
							dicMagasin.Add(data.DataReader.GetInt32(1), data.DataReader.GetInt64(0));
						});
					ContexteMetier.Logs.Info("Importation des modèles : " + modeles.Count.ToString());
					// Counts records from 1, so i - 1 is the current record's index in modeles;
					// the grid remapping below uses it.
					int i = 0;
					foreach (var modele in modeles)
					{
						try
						{
							i++;
							// Collects every barcode of every size; they are used to find which
							// existing critmod already owns this record.
							List<string> list = new List<string>();
							foreach (var t in modele.Tailles)
								list.AddRange(t.Gencods);
							MetierModele metMod = null;
							List<long> critmods = new List<long>();
							// Looks up the critmods linked to any of these barcodes through codes
							// of type 1. A record whose barcodes are all unknown yields an empty
							// list and falls through to the lookup by model attributes.
							ContexteMetier.SQLReader(String.Format("SELECT distinct no_critmod FROM critmod LEFT JOIN critcode USING(no_critmod) LEFT JOIN code USING(no_code) WHERE code IN({0}) and type = 1",
								StringSQL.GenerationINCote(list)), (data) => { critmods.Add(data.DataReader.GetInt64(0)); });
							MetierModele.CritMod critmod = null;

							// When the barcodes are spread over several critmods, the search is
							// narrowed to critmods of a model with the same code. Zero or one
							// result lets import continue: one is reused, zero leads to the
							// attribute lookup. More than one skips the record.
							if (critmods.Count > 1)
							{
								ContexteMetier.Logs.Warning(String.Format("les gencods sont répartie sur plusieurs critère dans la base sur le modèle : {0} [{1}]",
									modele.ToString(), StringSQL.GenerationINCote(list)));
								critmods.Clear();
								ContexteMetier.SQLReader(String.Format("SELECT distinct no_critmod FROM critmod LEFT JOIN modele USING(no_modele) LEFT JOIN critcode USING(no_critmod) LEFT JOIN code USING(no_code) WHERE code IN({0}) and type = 1 and code_modele = '{1}'",
								StringSQL.GenerationINCote(list), StringSQL.AddSlash(modele.CodeModele ?? "")), (data) => { critmods.Add(data.DataReader.GetInt64(0)); });
								if (critmods.Count <= 1)
								{
									ContexteMetier.Logs.Warning(String.Format("Déplacement des gencods vers le modèle : {0} [{1}]",
										modele.ToString(), StringSQL.GenerationINCote(list)));
								}
								else
								{
									ContexteMetier.Logs.Warning(String.Format("Il est impossible d'importer le modèle : {0} [{1}]",
										modele.ToString(), StringSQL.GenerationINCote(list)));
									haserror = true;
									continue;
								}
							}

							// A single owning critmod is reused only if its model code matches the
							// incoming code in lower case. Otherwise the match is discarded so the
							// attribute search below can place the barcodes on the right model.
							if (critmods.Count == 1)
							{
									metMod = MetierModele.LoadFromCritMod(ContexteMetier, critmods[0]);
								if (modele.CodeModele != null && metMod.GetModeleCode_Modele() != modele.CodeModele.ToLower())
								{
									ContexteMetier.Logs.Warning(String.Format("Déplacement des gencods vers le modèle : {0} [{1}]",
										modele.ToString(), StringSQL.GenerationINCote(list)));
									critmods.Clear();
									metMod = null;
								}
								else
									critmod = metMod.GetCritMod();
							}

							long? no_marque;
							// Brand, classification, grid, country, season, collection and size
							// numbers are resolved through static string-keyed caches. The cached
							// entries persist between records and between calls, so each value
							// costs one query. A null result from the lookup query means not
							// found.
							if (_Marque.ContainsKey(modele.NoMarque?.ToString()))
								no_marque = _Marque[modele.NoMarque?.ToString()];
							else
							{
								no_marque = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_marque FROM marque WHERE tagmeta = '{0}'",
									ralrifen_Systeme.MetaCentral.GetTag(modele.NoMarque, EtatServeur.ServeurLicenceID)));
								if (no_marque == null)
								{
									ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas trouvé la marque : {0} pour le modèle : {1}",
										modele.NoMarque,modele.ToString()));
									haserror = true;
									continue;
								}
								else
									_Marque.Add(modele.NoMarque?.ToString(), no_marque.Value);
							}
							long? no_classification;
							if (_Classification.ContainsKey(modele.NoClassification?.ToString()))
								no_classification = _Classification[modele.NoClassification?.ToString()];
							else
							{
								// A missing classification fails the record unless its number is
								// 16384; in that case 16384 is used directly and also cached.
								no_classification = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_classification FROM classification WHERE tagmeta = '{0}'",
									ralrifen_Systeme.MetaCentral.GetTag(modele.NoClassification, EtatServeur.ServeurLicenceID)));
								if (no_classification == null)
								{
									if (modele.NoClassification == 16384)
										no_classification = 16384;
									else
									{
										ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas trouvé la classification : {0} pour le modèle : {1}",
											modele.NoClassification, modele.ToString()));
										haserror = true;
										continue;
									}	
								}
								_Classification.Add(modele.NoClassification?.ToString(), no_classification.Value);
							}


							// Runs only when no critmod came from the barcodes. It first looks for
							// a model with the same brand and code, narrowed by the enabled
							// classification and category filters. Incoming values are trimmed,
							// lowered and escaped before they go into the query.
							if (metMod == null)
							{
								string cat1 = "";
								string cat2 = "";
								string cat3 = "";
								string cat4 = "";
								if (modele.Categorie1 != null)
									cat1 = StringSQL.AddSlash(modele.Categorie1.Trim().ToLower());
								if (modele.Categorie2 != null)
									cat2 = StringSQL.AddSlash(modele.Categorie2.Trim().ToLower());
								if (modele.Categorie3 != null)
									cat3 = StringSQL.AddSlash(modele.Categorie3.Trim().ToLower());
								if (modele.Categorie4 != null)
									cat4 = StringSQL.AddSlash(modele.Categorie4.Trim().ToLower());
								
								long? no_modele = (long?)ContexteMetier.SQLReader(String.Format(@"SELECT distinct no_modele
FROM modele
LEFT JOIN categorie1 as c1 USING(no_categorie1)
LEFT JOIN categorie2 as c2 USING(no_categorie2)
LEFT JOIN categorie3 as c3 USING(no_categorie3)
LEFT JOIN categorie4 as c4 USING(no_categorie4)
WHERE no_marque = {1}{0}{2}and code_modele = '{3}'",
	String.Format(filterclassif, no_classification), no_marque, String.Format(filtercat, cat1, cat2, cat3, cat4), StringSQL.AddSlash(modele.CodeModele?.Trim().ToLower() ?? "")));
								if (no_modele != null)
								{
									string niv1 = "";
									string niv2 = "";
									string niv3 = "";
									string niv4 = "";
									if (modele.Niveau1 != null)
										niv1 = StringSQL.AddSlash(modele.Niveau1.Trim().ToLower());
									if (modele.Niveau2 != null)
										niv2 = StringSQL.AddSlash(modele.Niveau2.Trim().ToLower());
									if (modele.Niveau3 != null)
										niv3 = StringSQL.AddSlash(modele.Niveau3.Trim().ToLower());
									if (modele.Niveau4 != null)
										niv4 = StringSQL.AddSlash(modele.Niveau4.Trim().ToLower());
									// Inside the found model, it looks for a critmod matching the
									// enabled level filters. If one is found it is reused. If not,
									// a new critmod is added to the loaded model.
									long? no_critmod = (long?)ContexteMetier.SQLReader(String.Format(@"SELECT distinct no_critmod
FROM critmod
LEFT JOIN niveau1 as n1 USING(no_niveau1)
LEFT JOIN niveau2 as n2 USING(no_niveau2)
LEFT JOIN niveau3 as n3 USING(no_niveau3)
LEFT JOIN niveau4 as n4 USING(no_niveau4)
WHERE no_modele = {0}{1}",	no_modele, String.Format(filternivaux, niv1, niv2, niv3, niv4)));
									if (no_critmod != null)
									{
											metMod = MetierModele.LoadFromCritMod(ContexteMetier, no_critmod.Value);
											critmod = metMod.GetCritMod();
									}
									else
									{
											metMod = MetierModele.LoadFromModeleOnly(ContexteMetier, no_modele.Value, false);
											critmod = metMod.GetCritMod(metMod.AddCritMod());
									}
								}
								// Neither a barcode match nor an attribute match was found, so a
								// new model with one new critmod is created; both are persisted
								// only by the Sauvegarde call at the end.
								if (metMod == null)
								{
										metMod = new MetierModele();
										critmod = metMod.GetCritMod(metMod.AddCritMod());
								}
							}

							// A record without a critmod at this point is skipped without setting
							// the error flag.
							if (critmod == null)
								continue;

							long? no_grille_taille;
							if (_GrilleTaille.ContainsKey(modele.NoGrilleTaille?.ToString()))
								no_grille_taille = _GrilleTaille[modele.NoGrilleTaille?.ToString()];
							else
							{
								no_grille_taille = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_grille_taille FROM grille_taille WHERE tagmeta = '{0}'",
									ralrifen_Systeme.MetaCentral.GetTag(modele.NoGrilleTaille, EtatServeur.ServeurLicenceID)));
								if (no_grille_taille == null)
								{
									ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas trouvé la grille de taille : {0} pour le modèle : {1}",
										modele.NoGrilleTaille, modele.ToString()));
									haserror = true;
									continue;
								}
								_GrilleTaille.Add(modele.NoGrilleTaille?.ToString(), no_grille_taille.Value);
							}

							// A model without a grid simply takes the incoming one. A different
							// grid needs every stored size reference moved to sizes of the new
							// grid before the model is saved.
							if (metMod.GetModeleGrilleTaille() == null)
								metMod.SetModeleGrilleTaille(no_grille_taille);
							else if (metMod.GetModeleGrilleTaille() != no_grille_taille)
							{
								bool doublon = false;
								Dictionary<long, long> correspondances = new Dictionary<long, long>();
								HashSet<long> nouvellesTailles = new HashSet<long>();
								// Scans this record and the consecutive records that follow it
								// with the same NoModele. For each size whose barcodes point to
								// exactly one old size, it records old to new size. Barcodes with
								// no stored size are ignored. Barcodes spread over several sizes
								// mark the record as a duplicate.
								for (int index = i - 1; index < modeles.Count && modeles[index].NoModele == modele.NoModele; index++)
								{
									foreach (var t in modeles[index].Tailles)
									{
										List<long> anciennes = ContexteMetier.SqlQueryListInt64(String.Format("SELECT distinct no_libtaille FROM critcode LEFT JOIN code USING(no_code) WHERE code IN({0}) and type = 1",
											StringSQL.GenerationINCote(t.Gencods)));
										if (anciennes.Count == 1)
										{
											long? nouvelle = (long?)ContexteMetier.SQLReader(String.Format("SELECT distinct no_libtaille FROM libtaille WHERE tagmeta = '{0}'",
												ralrifen_Systeme.MetaCentral.GetTag(t.NoLibTaille, EtatServeur.ServeurLicenceID)));
											if (nouvelle != null)
											{
												if (!correspondances.ContainsKey(anciennes[0]))
													correspondances.Add(anciennes[0], nouvelle.Value);
												if (!nouvellesTailles.Contains(nouvelle.Value))
													nouvellesTailles.Add(nouvelle.Value);
											}
											else
											{
												ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas trouvé la taille : {0} pour le modèle : {1}",
													t.NoLibTaille, modele.ToString()));
												haserror = true;
											}
										}
										else if (anciennes.Count > 1)
										{
											ContexteMetier.Logs.Warning(String.Format("Le programme un taille en double : {0} pour le modèle : {1}",
												StringSQL.GenerationINCote(t.Gencods), modele.ToString()));
											haserror = true;
											doublon = true;
										}
									}
								}
								if (doublon)
									continue;

								// The batch changes the model's grid and rewrites each mapped old
								// size to its new size in dispotaille for every critmod of the
								// model. Error is turned off on each update and ForceUpdateMaster
								// is turned on.
								Instructions instructions = new Instructions();
								instructions.Add(new InsUpdateMagic("modele", new Field[] { new Field("no_grille_taille", no_grille_taille) }, metMod.GetModeleNoModele().Value));
								List<long> anciennesTailles = new List<long>();
								foreach (var correspondance in correspondances)
								{
									InstructionUpdateWithCondition update = new InstructionUpdateWithCondition("dispotaille",
										new Field[] { new Field("no_libtaille", correspondance.Value) },
										"no_libtaille = {0} AND no_critmod IN(SELECT no_critmod FROM critmod WHERE no_modele = {1})",
										new Field[] { new Field("no_libtaille", correspondance.Key), new Field("no_modele", metMod.GetModeleNoModele().Value) });
									update.ForceUpdateMaster = true;
									update.Erreur = false;
									instructions.Add(update);
									anciennesTailles.Add(correspondance.Key);
								}
								// Finds the sizes used by the model's articles that no incoming
								// barcode mapped. Each one is repaired by taking the size with the
								// same label in the new grid.
								List<long> manquantes = ContexteMetier.SqlQueryListInt64(String.Format("SELECT distinct no_libtaille FROM critmod LEFT JOIN article USING(no_critmod) WHERE no_modele = {0} and no_libtaille NOT IN({1})",
									metMod.GetModeleNoModele().Value, StringSQL.GenerationIN(anciennesTailles)));
								if (manquantes.Count > 0)
								{
									ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas toutes les tailles de la grille pour le modèle : {0}",
										metMod.GetModeleNoModele().Value));
									int nonRepare = 0;
									foreach (long ancienne in manquantes)
									{
										long? remplacement = (long?)ContexteMetier.SQLReader(String.Format("SELECT distinct ltm.no_libtaille FROM libtaille as ltm LEFT JOIN libtaille as lt USING(libelle) WHERE lt.no_libtaille =  {0} and ltm.no_grille_taille = {1}",
											ancienne, no_grille_taille));
										ContexteMetier.Logs.Warning(String.Format("Tentative de réparation par libelle de taille {0} vers {1} pour le modèle : {2}",
											ancienne, remplacement != null ? remplacement.ToString() : "NonTrouver", metMod.GetModeleNoModele().Value));
										nonRepare++;
										// A repair counts only when a same-label size exists and
										// is not already a target of the barcode mapping. For
										// example, if old size 7 has the same label as new size 12
										// and 12 is already a target, size 7 stays unrepaired and
										// the record is skipped before anything is sent.
										if (remplacement != null && !nouvellesTailles.Contains(remplacement.Value))
										{
											nonRepare--;
											InstructionUpdateWithCondition update = new InstructionUpdateWithCondition("dispotaille",
												new Field[] { new Field("no_libtaille", remplacement.Value) },
												"no_libtaille = {0} AND no_critmod IN(SELECT no_critmod FROM critmod WHERE no_modele = {1})",
												new Field[] { new Field("no_libtaille", ancienne), new Field("no_modele", metMod.GetModeleNoModele().Value) });
											update.ForceUpdateMaster = true;
											update.Erreur = false;
											instructions.Add(update);
											ContexteMetier.Logs.Warning(String.Format("Réparation de taille {0} vers {1} pour le modèle : {2} : ok",
												ancienne, remplacement.ToString(), metMod.GetModeleNoModele().Value));
										}
									}
									if (nonRepare > 0)
									{
										haserror = true;
										continue;
									}
									// Failure to send the repaired batch is caught here and skips
									// only this record. The batch without repairs below has no
									// local catch, so a failure there reaches the per-record
									// catch.
									try
									{
										ContexteMetier.SendToReplicateur(instructions, Constantes.RepPriorities.Normal, Constantes.JobTypes.Default, null, false);
									}
									catch (Exception ex)
									{
										ContexteMetier.Logs.Warning(ex);
										haserror = true;
										continue;
									}
									ContexteMetier.Logs.Warning("Réparation de la grille : OK");
								}
								else
									ContexteMetier.SendToReplicateur(instructions, Constantes.RepPriorities.Normal, Constantes.JobTypes.Default, null, false);

								// Reloads the model after the grid change so the in-memory objects
								// reflect the replicated sizes. A critmod that was newly added,
								// and has no number yet, is added again on the reloaded model.
								if (critmod.No_CritMod == null)
								{
									metMod = MetierModele.LoadFromModeleOnly(ContexteMetier, metMod.GetModeleNoModele().Value, false);
									critmod = metMod.GetCritMod(metMod.AddCritMod());
								}
								else
								{
									metMod = MetierModele.LoadFromCritMod(ContexteMetier, critmod.No_CritMod.Value);
									critmod = metMod.GetCritMod();
								}
							}

										// Brand and classification are always overwritten. Code,
										// label, categories and the optional fields are changed
										// only when the incoming value is not null, so a null
										// keeps the stored value.
										metMod.SetModeleMarque(no_marque);
										metMod.SetModeleClassification(no_classification);
										if (modele.CodeModele != null)
											metMod.SetModeleCode_Modele(modele.CodeModele);
										if (modele.LibelleModele != null)
											metMod.SetModeleLibelle(modele.LibelleModele);
										if (modele.Categorie1 != null)
											metMod.SetModeleCategorie(1, null, modele.Categorie1);
										if (modele.Categorie2 != null)
											metMod.SetModeleCategorie(2, null, modele.Categorie2);
										if (modele.Categorie3 != null)
											metMod.SetModeleCategorie(3, null, modele.Categorie3);
										if (modele.Categorie4 != null)
											metMod.SetModeleCategorie(4, null, modele.Categorie4);
										if (modele.NoPays != null)
										{
											long? no_pays;
											if (_Pays.ContainsKey(modele.NoPays?.ToString()))
												metMod.SetModelePays(_Pays[modele.NoPays?.ToString()]);
											else
											{
												// The country is checked by its own number, not by
												// tag. An unknown country is logged and flagged, but
												// the record still imports with its current country.
												no_pays = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_pays FROM pays WHERE no_pays = '{0}'",
													StringSQL.AddSlash(modele.NoPays?.ToString() ?? "")));
												if (no_pays == null)
												{
													ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas trouvé le pays : {0}",
														modele.NoPays));
													haserror = true;
												}
												else
												{
													metMod.SetModelePays(no_pays);
													_Pays.Add(modele.NoPays?.ToString(), no_pays.Value);
												}

											}
										}									

										// Tax group and label settings are reset to the local
										// defaults on every import, replacing any stored values.
										metMod.SetModeleGroupeTaxe(Convert.ToInt64(ContexteMetier.UserParams.LocalComportement.TaxeDefault));
										metMod.SetModeleEtiquette(Convert.ToInt64(ContexteMetier.UserParams.LocalComportement.EtiquetteDefault));

										if(modele.TypeModele != null)
											metMod.SetModeleTypeModeles(modele.TypeModele.Value);
										if (modele.Encombrement != null)
											metMod.SetModeleEncombrement(modele.Encombrement.Value);
										if (modele.Poids != null)
											metMod.SetModelePoids(modele.Poids.Value, UnitePoid.gr);
										// The volume is applied only when it has exactly three
										// values; any other length is ignored.
										if(modele.volume != null && modele.volume.Length == 3)
											metMod.SetModeleVolume(modele.volume);
										if (modele.Codedouane != null)
											metMod.SetModeleCodeDouane(modele.Codedouane);
										if (modele.Unite != null)
											metMod.SetModeleUnite(modele.Unite.Value);
										// Sizes for sale and purchase are converted with the
										// model's unit read after the optional unit update above,
										// so a new unit from the same record already applies.
										if (modele.TailleEnVente != null)
											metMod.SetModeleTailleEnVente(modele.TailleEnVente.Value, metMod.GetModeleUnite());
										if (modele.TailleEnAchat != null)
											metMod.SetModeleTailleEnAchat(modele.TailleEnAchat.Value, metMod.GetModeleUnite());

										if (modele.Niveau1 != null)
											critmod.SetNiveau(1, null, modele.Niveau1);
										if (modele.Niveau2 != null)
											critmod.SetNiveau(2, null, modele.Niveau2);
										if (modele.Niveau3 != null)
											critmod.SetNiveau(3, null, modele.Niveau3);
										if (modele.Niveau4 != null)
											critmod.SetNiveau(4, null, modele.Niveau4);

										if (modele.LibelleCritere != null)
											critmod.SetLibelle(modele.LibelleCritere);

										// Seasons are matched by trimmed, lower-case label. An
										// unknown label is logged and replaced by 0x8000. That
										// fallback is cached under the label, so later records
										// with the same season reuse it without a new warning.
										if (_Saison.ContainsKey(modele.Saison?.ToString()))
											critmod.SetSaison(_Saison[modele.Saison?.ToString()]);
										else
										{
											long? no_saison = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_saison FROM saison WHERE libelle = '{0}'",
												StringSQL.AddSlash(modele.Saison?.ToString().Trim().ToLower() ?? "")));
											if (no_saison == null)
											{
												ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas trouvé la saison : {0} pour le modèle : {1}",
													modele.Saison?.ToString(), modele.ToString()));
												haserror = true;
												no_saison = 0x8000;
											}
											critmod.SetSaison(no_saison);
											_Saison.Add(modele.Saison?.ToString(), no_saison.Value);
										}

										long? no_collection = null;
										// An existing critmod keeps its collection when it appears
										// in a non-cancelled movement with flag_type at most 127;
										// the query is ordered by the most recent start date. The
										// incoming collection is applied only when no such
										// movement exists.
										if (critmod.No_CritMod != null)
											no_collection = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_collection FROM entmvt as e LEFT JOIN collection USING(no_collection) LEFT JOIN ligmvt USING(no_entmvt) WHERE flag_type <= 127 and no_critmod = {0} and e.annulation = false ORDER BY date_debut desc", critmod.No_CritMod));
										if (no_collection == null)
										{
											if (_Collection.ContainsKey(modele.NoCollection?.ToString()))
												critmod.SetCollection(_Collection[modele.NoCollection?.ToString()]);
											else
											{
												no_collection = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_collection FROM collection WHERE tagmeta = '{0}'",
													ralrifen_Systeme.MetaCentral.GetTag(modele.NoCollection, EtatServeur.ServeurLicenceID)));
												if (no_collection == null)
												{
													// An unknown collection skips the whole record after
													// its attributes were set in memory; nothing is
													// saved for it.
													ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas trouvé la collection : {0} pour le modèle : {1}",
														modele.NoCollection, modele.ToString()));
													haserror = true;
													continue;
												}
												critmod.SetCollection(no_collection);
												_Collection.Add(modele.NoCollection?.ToString(), no_collection.Value);
											}
										}


										if (modele.PM != null)
											critmod.SetPrixDif(modele.PM.Value);

										// Creates the barcode holder used in the size loop to
										// attach each barcode to the critmod and its size.
										var gencodtypemag = metMod.AddGencod(ContexteMetier, true, false);

								foreach (var t in modele.Tailles)
								{
                                    long? no_taille;
                                    no_taille = null;
									if (_Tailles.ContainsKey(t.NoLibTaille?.ToString()))
										no_taille = _Tailles[t.NoLibTaille?.ToString()];
									else
									{
										no_taille = (long?)ContexteMetier.SQLReader(String.Format("SELECT no_libtaille FROM libtaille WHERE tagmeta = '{0}'",
											ralrifen_Systeme.MetaCentral.GetTag(t.NoLibTaille, EtatServeur.ServeurLicenceID)));
										// An unknown size skips only that size; the rest of the
										// record's sizes and the save still go ahead.
										if (no_taille == null)
										{
											ContexteMetier.Logs.Warning(String.Format("Le programme n'a pas trouvé la taille : {0} pour le modèle : {1}",
												t.NoLibTaille, modele.ToString()));
											haserror = true;
											continue;
										}
									}


									// Adds one article per configured store for this size. It
									// passes PCF in both cost-price positions and PVA as the
									// selling price.
									foreach (var mag in dicMagasin)
										critmod.AddArticle(ContexteMetier, mag.Value, no_taille.Value, t.PCF, t.PCF, t.PVA);
									foreach (var gencod in t.Gencods)
										gencodtypemag.AddGencod(critmod, metMod.GetTaille(no_taille.Value), gencod);
										
								}
								ContexteMetier.Logs.Info("Importation du modele : " + modele.ToString());
								// The import flag is set before saving, so Sauvegarde can tell
								// this save comes from an import.
								metMod._Importation = true;
								metMod.Sauvegarde(ContexteMetier, false);
									
						}
						catch (Exception ex)
						{
							// The per-record catch logs and flags the error, then moves on to the
							// next record instead of aborting the batch.
							ContexteMetier.Logs.Error(ex);
							haserror = true;
						}

					}
				}
				catch (Exception ex)
				{
					// Reached by failures outside the per-record loop, such as the store query;
					// the remaining records are then not processed.
					ContexteMetier.Logs.Error(ex);
					haserror = true;
				}
				return haserror;

			}

			#endregion
		}

		#endregion

	}
}
