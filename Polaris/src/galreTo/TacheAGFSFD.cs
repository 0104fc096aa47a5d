/*
 * Builds an incremental export of a retail database as one zip of semicolon-separated CSV files
 * and sends it to a configured address. Run computes the date windows and normalizes the
 * column-choice settings. It then calls eleven section writers in a fixed order, each adding one
 * zip entry whose rows come from a SQL query streamed through ctx.SQLReader. The writers share the
 * run timestamp and the reference dates held in fields, and format values through the Get* helpers
 * so every file uses the same quoting, date and number conventions. Once the zip is closed, the
 * file is sent with a translated HTML body while a stricter certificate callback is installed.
 */
using ICSharpCode.SharpZipLib.Zip;
using LoadResources;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using ralrifen_Systeme.ListImage;
using ralrifen_Systeme.PolarisParam;
using ralrifen_Systeme.Utilitaire;
using RepCommon;
using RepGestionBase;
using RepGestionSQL;
using RepMetier;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using TemplateObjet.ParamsControl;
using static ralrifen_Systeme.Constantes;

namespace galreTo
{
	/// <summary>
	/// Run overwrites date and the reference dates before any writer uses them, so the private
	/// writers are only meaningful when called from Run after that setup.
	/// </summary>
	public class TacheAGFSFD : CronTacheWithArgs<CronArgsAGFSFD>
	{
		/// <summary>
		/// Run start time; every entry name and the attachment name of one run carry this same
		/// timestamp.
		/// </summary>
		DateTime date;
		/// <summary>
		/// Lower bound on modification time for the shop-scoped sections: articles, sales, sale
		/// lines, payments, stock, orders and receptions.
		/// </summary>
		DateTime RefDate = DateTime.MinValue;
		/// <summary>
		/// Lower bound for the reference sections: suppliers, products, customers and cards. It is
		/// assigned only in the incremental branch of Run and otherwise keeps its previous value,
		/// which on a fresh instance is DateTime.MinValue, so those sections then take every row.
		/// </summary>
		DateTime RefDateFull = DateTime.MinValue;
		/// <summary>
		/// Floor on business dates (sale, movement and order dates), applied independently of
		/// modification time.
		/// </summary>
		DateTime RefDateMax = DateTime.MinValue;

		public TacheAGFSFD() : base()
		{
		}

		/// <summary>
		/// Entry point called by the cron base class; OutArgs.IsError is set false up front and
		/// nothing here sets it back, so failures surface only as exceptions.
		/// </summary>
		protected override void Run(ContexteReplicateur ctx, CronTacheRunOutArgs OutArgs)
		{
			date = DateTime.Now;
			RefDate = base.LastExecutionWithoutErrorBase;
			RefDateMax = new System.DateTime(2019, 1, 1);
			// When the configured full-sync date is later than the last error-free run, the window
			// restarts at a fixed start date. Otherwise it reopens 15 days before the last success
			// so late edits are exported again; a last success on day 20 gives a RefDate of day 5.
			if (_Configuration.SynchroTotal > RefDate)
			{
				RefDate = new DateTime(2019, 1, 1);
			}
			else
			{
				RefDate = RefDate.AddDays(-15);
				RefDateFull = RefDate;
			}
			OutArgs.IsError = false;
			// Column-choice settings outside 0..4 fall back to 0, which Produit and Article treat
			// as "leave the column empty"; for example, a configured 7 becomes 0.
			if (_Configuration.Couleur < 0 || _Configuration.Couleur > 4)
			{
				_Configuration.Couleur = 0;
			}
			if (_Configuration.Matiere < 0 || _Configuration.Matiere > 4)
			{
				_Configuration.Matiere = 0;
			}
			if (_Configuration.TailleBis < 0 || _Configuration.TailleBis > 4)
			{
				_Configuration.TailleBis = 0;
			}

			// The zip goes to a temporary file. Disposing ZipOutputStream at the end of the using
			// block finishes the archive and closes the FileStream, and this must happen before
			// SendFiles reads the file.
			String file = ctx.Daemon.GetNewTmpFilename();
			using (var fos = new FileStream(file, FileMode.Create))
			using (var zos = new ZipOutputStream(fos))
			{
				// Entries appear in this call order. Each writer opens its own entry with
				// PutNextEntry, which ends the previous entry, so the writers must run one after
				// another.
				Fournisseur(ctx, zos);
				Produit(ctx, zos);
				Article(ctx, zos);
				Vte(ctx, zos);
				DetVte(ctx, zos);
				CarteFid(ctx, zos);
				Payement(ctx, zos);
				Stock(ctx, zos);
				Commande(ctx, zos);
				Reception(ctx, zos);
				Client(ctx, zos);
			}

			StringBuilder ourHtmlMessage = new StringBuilder();
			// Every visible sentence of the body goes through LoadPack for translation; the hello
			// and sign classes tag the greeting and signature paragraphs.
			ourHtmlMessage.AppendLine("<p class=\"hello\">");
			ourHtmlMessage.AppendLine(LoadPack.Translate("Bonjour,"));
			ourHtmlMessage.AppendLine("</p>");

			ourHtmlMessage.AppendLine("<p>");
			ourHtmlMessage.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadPack.ProductName));
			ourHtmlMessage.AppendLine("</p>");

			ourHtmlMessage.AppendLine("<p>");
			ourHtmlMessage.AppendLine(LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
			ourHtmlMessage.AppendLine("</p>");

			ourHtmlMessage.AppendLine("<p class=\"sign\">");
			ourHtmlMessage.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
			ourHtmlMessage.AppendLine("</p>");

			String emailSubject = _Configuration.EmailSubject;
			// Only an exactly empty configured subject is replaced by the translated default.
			if (emailSubject == string.Empty)
			{
				emailSubject = LoadPack.Translate("Exportation de données Polaris terminée");
			}

			// The validation callback is process-wide, so the previous one is saved and restored
			// in finally even if SendFiles throws; Expect100Continue is not restored.
			var callbackBak = ServicePointManager.ServerCertificateValidationCallback;
			try
			{
				ServicePointManager.ServerCertificateValidationCallback = OnValidateCertificate;
				ServicePointManager.Expect100Continue = true;
				// Sends a single attachment, the temporary zip path, presented under an "EXP" name
				// with a .zip extension.
				SendFiles(ctx, _Configuration.URL, _Configuration.EmailAddress, NoProfil, "", emailSubject, ourHtmlMessage.ToString(), new String[] { file }, new String[] { GetNameFile("EXP", true) }, false, false);
			}
			finally
			{
				ServicePointManager.ServerCertificateValidationCallback = callbackBak;
			}
		}

		/// <summary>
		/// Accepts the server certificate only when the platform reported no SSL policy errors at
		/// all.
		/// </summary>
		private Boolean OnValidateCertificate(Object sender, X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
		}

		/// <summary>
		/// Produces prefix-ADHERENT-TYPE-timestamp.ext, with the adherent number and type
		/// upper-cased and the timestamp taken from date to the second. For example, type "fou"
		/// gives a FOU segment and a .csv extension unless zip is true.
		/// </summary>
		private String GetNameFile(String type, Boolean zip = false)
		{
			return String.Format("VEGA-{0}-{1}-{2:yyyyMMddHHmmss}.{3}", _Configuration.NoAdherent.ToUpper(), type.ToUpper(), date, zip ? "zip" : "csv");
		}

		/// <summary>
		/// Quotes a text field: null becomes empty, surrounding whitespace is trimmed, and each
		/// embedded double quote is escaped with a backslash. So ` a"b ` becomes a\"b wrapped in
		/// quotes, and null becomes two bare quotes.
		/// </summary>
		private String GetChaine(String chaine)
		{
			if (chaine == null) chaine = "";
			return '"' + chaine.Trim().Replace("\"", "\\\"") + '"';
		}

		/// <summary>
		/// Day-first date without time. In a custom format the '/' is replaced by the current
		/// culture's date separator.
		/// </summary>
		private String GetDate(DateTime date)
		{
			return String.Format("{0:dd/MM/yyyy}", date);
		}

		private String GetHeure(DateTime date)
		{
			return String.Format("{0:HH:mm:ss}", date);
		}

		/// <summary>
		/// Same day-first date as GetDate followed by a 24-hour time, with the same
		/// culture-dependent separator.
		/// </summary>
		private String GetDateHeure(DateTime date)
		{
			return String.Format("{0:dd/MM/yyyy HH:mm:ss}", date);
		}

		private String GetMontant(Decimal montant)
		{
			// en-US with an empty group separator gives a dot decimal point, no thousands
			// separator and rounding to two decimals; 1234.567 becomes 1234.57 and -5 becomes
			// -5.00.
			return String.Format(new CultureInfo("en-US") { NumberFormat = { NumberGroupSeparator = "" } }, "{0:n2}", montant);
		}
		/// <summary>
		/// Same convention as GetMontant with four decimals, so 0.2 becomes 0.2000.
		/// </summary>
		private String GetMontantTVA(Decimal montant)
		{
			return String.Format(new CultureInfo("en-US") { NumberFormat = { NumberGroupSeparator = "" } }, "{0:n4}", montant);
		}

		/// <summary>
		/// Null and false both give "false"; true gives "true", because ToString yields True and it
		/// is lower-cased.
		/// </summary>
		private String GetBoolean(Boolean? b)
		{
			if (b == null) return "false";
			return b.ToString().ToLower();
		}

		/// <summary>
		/// Maps a classification level number to its configured display name; a level at or beyond
		/// the configured count yields an empty string rather than throwing.
		/// </summary>
		private String GetClassification(ContexteMetier ContexteMetier, int niveau)
		{
			PClassifications classif = PClassifications.GetParametreClassification(ContexteMetier.UserParams);
			if (classif.ParametreClassification.Length > niveau)
			{
				return classif.ParametreClassification[niveau].Nom;
			}
			return "";
		}

		/// <summary>
		/// Supplier entry (reference data) with every supplier changed since RefDateFull; gln and
		/// siret are quoted and the id is written raw.
		/// </summary>
		private void Fournisseur(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("FOU")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;fournisseur;gln;code");
				ctx.SQLReader(String.Format(
@"SELECT no_fournisseur, t_lastmodif, nom,  gln, siret FROM fournisseur WHERE t_lastmodif >= '{0}'", 
						StringSQL.FormatSQLDateTime(this.RefDateFull)), data =>
				{
					// pos walks the SELECT columns in order, so adding or moving a selected column
					// needs the same change here and in the header line.
					int pos = 0;
					file.Write(data.DataReader.GetString(pos++));
					file.Write(";");
					file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
					file.Write(";");
					file.Write(GetChaine(data.DataReader.GetString(pos++)));
					file.Write(";");
					file.Write(GetChaine(data.DataReader.GetString(pos++)));
					file.Write(";");
					file.WriteLine(GetChaine(data.DataReader.GetString(pos++)));
				});
			};
		}

		/// <summary>
		/// Product entry with one row per critmod, carrying brand, collection, tax rate, colour and
		/// material labels and up to ten classification levels.
		/// </summary>
		private void Produit(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("MOD")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;produit;id_fournisseur;marque;collection;code_produit_fournisseur;tva;couleur;matiere;classification_1_nom;classification_1_valeur;classification_2_nom;classification_2_valeur;classification_3_nom;classification_3_valeur;classification_4_nom;classification_4_valeur;classification_5_nom;classification_5_valeur;classification_6_nom;classification_6_valeur;classification_7_nom;classification_7_valeur;classification_8_nom;classification_8_valeur;classification_9_nom;classification_9_valeur;classification_10_nom;classification_10_valeur;");
				// {0} and {1} choose which niveau table supplies colour and material. A setting of
				// 0 still joins a default table (2 for colour, 1 for material) so the column count
				// stays fixed, and the value is skipped below. The tax subquery takes the rate
				// valid now for the model's tax group and the given no_pays. The classification
				// subquery walks from a root (t_niveau 0) down ten linked levels and matches when
				// any level is the model's classification. Rows qualify if they changed since
				// RefDateFull or own an article changed since then.
				ctx.SQLReader(String.Format(
@"select c.no_critmod, GREATEST(m.t_lastmaj, c.t_lastmaj), m.libelle, (SELECT min(no_fournisseur) FROM lienfourmarque as lfm WHERE lfm.no_marque = m.no_marque), ma.nom,
co.libelle, m.code_modele, (SELECT taux FROM taxe as t LEFT JOIN tauxtaxe USING(no_taxe) WHERE t.no_groupe_taxe = m.no_groupe_taxe and t.no_pays = 1949696 and date_debut <= now() and date_fin >= now()),
nc.libelle, nm.libelle, cc1, cl1, cc2, cl2, cc3, cl3, cc4, cl4, cc5, cl5, cc6, cl6, cc7, cl7, cc8, cl8, cc9, cl9, cc10, cl10
FROM critmod as c
LEFT JOIN modele as m USING(no_modele)
LEFT JOIN marque as ma USING(no_marque)
LEFT JOIN collection as co USING(no_collection)
LEFT JOIN niveau{0} as nc USING(no_niveau{0})
LEFT JOIN niveau{1} as nm USING(no_niveau{1})
LEFT JOIN (SELECT c1.libelle as cl1, c1.t_niveau as cc1, 
c2.libelle as cl2, c2.t_niveau as cc2,
c3.libelle as cl3, c3.t_niveau as cc3,
c4.libelle as cl4, c4.t_niveau as cc4,
c5.libelle as cl5, c5.t_niveau as cc5,
c6.libelle as cl6, c6.t_niveau as cc6,
c7.libelle as cl7, c7.t_niveau as cc7,
c8.libelle as cl8, c8.t_niveau as cc8,
c9.libelle as cl9, c9.t_niveau as cc9,
c10.libelle as cl10, c10.t_niveau as cc10,
c1.no_classification as cn1,	
c2.no_classification as cn2,
c3.no_classification as cn3,
c4.no_classification as cn4,
c5.no_classification as cn5,		   
c6.no_classification as cn6,		   
c7.no_classification as cn7,		   
c8.no_classification as cn8,		   
c9.no_classification as cn9,	
c10.no_classification as cn10
FROM classification as c1 
LEFT JOIN classification as c2 ON(c1.no_classification = c2.no_classificationlien)
LEFT JOIN classification as c3 ON(c2.no_classification = c3.no_classificationlien)
LEFT JOIN classification as c4 ON(c3.no_classification = c4.no_classificationlien)
LEFT JOIN classification as c5 ON(c4.no_classification = c5.no_classificationlien)
LEFT JOIN classification as c6 ON(c5.no_classification = c6.no_classificationlien)
LEFT JOIN classification as c7 ON(c6.no_classification = c7.no_classificationlien)
LEFT JOIN classification as c8 ON(c7.no_classification = c8.no_classificationlien)
LEFT JOIN classification as c9 ON(c8.no_classification = c9.no_classificationlien)
LEFT JOIN classification as c10 ON(c9.no_classification = c10.no_classificationlien)
WHERE c1.t_niveau = 0) as cl 
ON(cn1 = m.no_classification or 
cn2 = m.no_classification or
cn3 = m.no_classification or
cn4 = m.no_classification or  
cn5 = m.no_classification or  
cn6 = m.no_classification or  
cn7 = m.no_classification or
cn8 = m.no_classification or  
cn9 = m.no_classification or  
cn10 = m.no_classification) WHERE GREATEST(m.t_lastmaj, c.t_lastmaj) >= '{2}' or c.no_critmod IN(select distinct a.no_critmod
FROM article as a
LEFT JOIN critmod as c USING(no_critmod)
LEFT JOIN modele as m USING(no_modele)
 WHERE a.t_lastmodif >= '{2}') ", _Configuration.Couleur == 0 ? 2 : _Configuration.Couleur, _Configuration.Matiere == 0 ? 1 : _Configuration.Matiere, StringSQL.FormatSQLDateTime(this.RefDateFull)), data =>
				{
					int pos = 0;
					file.Write(data.DataReader.GetString(pos++));
					file.Write(";");
					file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
					file.Write(";");
					file.Write(GetChaine(data.DataReader.GetString(pos++)));
					file.Write(";");
					file.Write(data.DataReader.GetString(pos++));
					file.Write(";");
					file.Write(GetChaine(data.DataReader.GetString(pos++)));
					file.Write(";");
					file.Write(GetChaine(data.DataReader.GetString(pos++)));
					file.Write(";");
					file.Write(GetChaine(data.DataReader.GetString(pos++)));
					file.Write(";");
					file.Write(GetMontantTVA(data.DataReader.GetDecimal(pos++)));
					file.Write(";");
					// With Couleur 0 the default label is read past with pos++ and the field stays
					// empty, keeping every later column aligned; with Couleur 3 the niveau3 label
					// is written.
					if (_Configuration.Couleur > 0)
					{
						file.Write(GetChaine(data.DataReader.GetString(pos++)));
					}
					else
					{
						pos++;
					}
					file.Write(";");
					if (_Configuration.Matiere > 0)
					{
						file.Write(GetChaine(data.DataReader.GetString(pos++)));
					}
					else
					{
						pos++;
					}
					file.Write(";");
					// Ten classification pairs give twenty fields, each ending in a semicolon,
					// which matches the header's trailing semicolon.
					for (int i = 0; i < 10; i++)
					{
						writerClassification(ctx, file, data.DataReader, ref pos);
					}

					file.WriteLine();
				});
			};
		}

		/// <summary>
		/// Consumes exactly two columns, level number then label, and advances cpt by two even when
		/// either is NULL, so the caller's position stays in step. A NULL leaves that field empty;
		/// the level is turned into a name through GetClassification and the label is quoted.
		/// </summary>
		private void writerClassification(ContexteReplicateur ctx, StreamWriter file, IDataReader dataReader, ref int cpt)
		{
			if (!dataReader.IsDBNull(cpt++))
			{
				file.Write(GetClassification(ctx, dataReader.GetInt32(cpt - 1)));
			}
			file.Write(";");
			if (!dataReader.IsDBNull(cpt++))
			{
				file.Write(GetChaine(dataReader.GetString(cpt - 1)));
			}
			file.Write(";");
		}

		/// <summary>
		/// Article entry limited to the configured shops. sku joins the shop code and the smallest
		/// type-0 code with a dash, ean and gtin are the smallest type-0 and type-1 codes, and
		/// reapro_auto is true when qsm is non-zero.
		/// </summary>
		private void Article(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("ART")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;id_produit;sku;ean;gtin;article;quantite;reapro_auto;prix_achat_ht;prix_achat_moyen_pondere_ht;prix_vente_ht;prix_vente_ttc;taillle;taille_2");
				// When TailleBis is 0, niveau4 is joined by default so the last selected column
				// always exists; the row writer then skips it.
				ctx.SQLReader(String.Format(
@"select a.no_article, a.t_lastmodif, a.no_critmod, 
code_magasin || '-' || (SELECT min(code) FROM code LEFT JOIN critcode as cc USING(no_code) WHERE cc.no_dispotaille = a.no_dispotaille and type = 0),
(SELECT min(code) FROM code LEFT JOIN critcode as cc USING(no_code) WHERE cc.no_dispotaille = a.no_dispotaille and type = 0),
(SELECT min(code) FROM code LEFT JOIN critcode as cc USING(no_code) WHERE cc.no_dispotaille = a.no_dispotaille and type = 1), m.code_modele, a.stock, a.qsm != 0, a.pa, a.pamp, a.pvaht, a.pva, lt.libelle, n.libelle
FROM article as a
LEFT JOIN magasin USING(no_magasin)
LEFT JOIN libtaille as lt USING(no_libtaille)
LEFT JOIN critmod as c USING(no_critmod)
LEFT JOIN modele as m USING(no_modele)
LEFT JOIN niveau{0} as n USING(no_niveau{0}) WHERE a.t_lastmodif >= '{1}' and a.no_magasin IN({2})", _Configuration.TailleBis == 0 ? 4 : _Configuration.TailleBis, StringSQL.FormatSQLDateTime(this.RefDate), StringSQL.GenerationIN(_Configuration.AdherentSync.Magasins)), data =>
		{
			int pos = 0;
			file.Write(data.DataReader.GetString(pos++));
			file.Write(";");
			file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
			file.Write(";");
			file.Write(data.DataReader.GetString(pos++));
			file.Write(";");
			file.Write(GetChaine(data.DataReader.GetString(pos++)));
			file.Write(";");
			file.Write(GetChaine(data.DataReader.GetString(pos++)));
			file.Write(";");
			file.Write(GetChaine(data.DataReader.GetString(pos++)));
			file.Write(";");
			file.Write(GetChaine(data.DataReader.GetString(pos++)));
			file.Write(";");
			file.Write(data.DataReader.GetString(pos++));
			file.Write(";");
			file.Write(GetBoolean(data.DataReader.GetBoolean(pos++)));
			file.Write(";");
			file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
			file.Write(";");
			file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
			file.Write(";");
			file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
			file.Write(";");
			file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
			file.Write(";");
			file.Write(GetChaine(data.DataReader.GetString(pos++)));
			file.Write(";");
			// Skipping the second size keeps the row at the header's field count with that field
			// empty.
			if (_Configuration.TailleBis > 0)
			{
				file.Write(GetChaine(data.DataReader.GetString(pos++)));
			}
			else
			{
				pos++;
			}

			file.WriteLine();
		});
			};
		}

		/// <summary>
		/// Sale entry with one row per ligvte changed since RefDate whose header sale date is on or
		/// after RefDateMax and whose shop is configured.
		/// </summary>
		private void Vte(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("VEN")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;statut;id_client;code_postal;numero;date_vente;quantité;prix_vente_ht;prix_vente_ttc;prix_revient;montant_tva;montant_remise;marge;depuis_commande");
				// Status is COMP when the line references a cancelled line, else ANN when it is
				// flagged cancelled, else VEN. The postal code falls back from the sale's own
				// value, where empty counts as missing, to the member address, and numero is
				// n_debit shifted right by 14 bits. Cost price sums qt_vte*pamp over the details,
				// tax is ttc minus ht, and margin is ttc minus cost, so ttc 120 and cost 70 give
				// 50. depuis_commande is true when any ligvtecdecli row links the sale.
				ctx.SQLReader(String.Format(
@"SELECT l.no_ligvte, l.t_lastmodif, CASE WHEN l.no_ligvteann IS NOT NULL THEN 'COMP' ELSE CASE WHEN l.annulation  THEN 'ANN' ELSE 'VEN' END END,  c.no_membre, COALESCE(NULLIF(l.code_postal, ''), a.code_postal), n_debit >> 14, l.heure, COALESCE((SELECT SUM(qt_vte) FROM detvte where no_ligvte = l.no_ligvte), 0), l.pvtht, l.pvtttc, (SELECT SUM(qt_vte * pamp) FROM detvte where no_ligvte = l.no_ligvte), l.pvtttc - l.pvtht, COALESCE(l.remisettc, 0)  
, l.pvtttc - (SELECT SUM(qt_vte * pamp) FROM detvte where no_ligvte = l.no_ligvte), (SELECT count(*) FROM ligvtecdecli WHERE no_ligvte = l.no_ligvte) > 0
FROM ligvte as l
LEFT JOIN entvte as e USING(no_entvte)
LEFT JOIN carte as c USING(no_carte)
LEFT JOIN membre as m USING(no_membre)
LEFT JOIN familleclient USING(no_familleclient)
LEFT JOIN adresses as a USING(no_adresses) WHERE l.t_lastmodif >= '{0}' and e.date_vte >= '{2}' and e.no_magasin IN({1}) ",
 StringSQL.FormatSQLDateTime(this.RefDate), StringSQL.GenerationIN(_Configuration.AdherentSync.Magasins), StringSQL.FormatSQLDate(this.RefDateMax)), data =>
{
	int pos = 0;
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
	file.Write(";");
	file.Write(GetChaine(data.DataReader.GetString(pos++)));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetChaine(data.DataReader.GetString(pos++)));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	// date_vente comes from l.heure and keeps its time of day.
	file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.WriteLine(GetBoolean(data.DataReader.GetBoolean(pos++)));

});
			};
		}

		/// <summary>
		/// Sale-line entry, filtered like Vte through the parent line and sale header.
		/// </summary>
		private void DetVte(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("LIG")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;statut;id_vente;id_article;numero;quantite;prix_vente_ttc;prix_vente_ht;prix_achat_ht;prix_achat_moyen_pondere_ht;taux_tva;montant_tva;montant_remise;marge;defectueux;retour");
				// Status is COMP when the parent has a no_ligvtemodif, else ANN when it has a
				// no_ligvteann, else VEN. The discount adds line and article discounts, the margin
				// is pvtttc minus qt_vte*pamp, and retour is true for negative quantities.
				ctx.SQLReader(String.Format(
@"SELECT d.no_detvte, d.t_lastmodif, CASE WHEN l.no_ligvtemodif IS NOT NULL THEN 'COMP' ELSE CASE WHEN l.no_ligvteann IS NOT NULL  THEN 'ANN' ELSE 'VEN' END END, d.no_ligvte, d.no_article, d.code_ligne, 
d.qt_vte, d.pvtttc, d.pvtht, a.pa, d.pamp, d.taxe1, d.tva, d.remise + d.remiseartttc, d.pvtttc - (d.qt_vte * d.pamp), d.defectueux, d.qt_vte < 0
FROM detvte as d
LEFT JOIN ligvte as l USING(no_ligvte)
LEFT JOIN entvte as e USING(no_entvte)
LEFT JOIN article as a USING(no_article) WHERE d.t_lastmodif >= '{0}' and e.date_vte >= '{2}' and e.no_magasin IN({1})",
 StringSQL.FormatSQLDateTime(this.RefDate), StringSQL.GenerationIN(_Configuration.AdherentSync.Magasins), StringSQL.FormatSQLDate(this.RefDateMax)), data =>
{
	int pos = 0;
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
	file.Write(";");
	file.Write(GetChaine(data.DataReader.GetString(pos++)));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");

	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	// One is subtracted from taxe1 before formatting, so a stored 1.2 is written as 0.2000.
	file.Write(GetMontantTVA(data.DataReader.GetDecimal(pos++) - 1));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.Write(GetBoolean(data.DataReader.GetBoolean(pos++)));
	file.Write(";");
	file.WriteLine(GetBoolean(data.DataReader.GetBoolean(pos++)));
});
			};
		}

		/// <summary>
		/// Customer entry with members whose member, address or country record changed since
		/// RefDateFull; the country is written as its ISO 3166 alpha-3 code.
		/// </summary>
		private void Client(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("CLI")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;code_postal;ville;pays");
				ctx.SQLReader(String.Format(
@"SELECT m.no_membre, GREATEST(m.t_lastmaj, a.t_lastmaj, p.t_lastmodif), a.code_postal, a.ville, p.iso_3166a3 FROM membre as m LEFT JOIN familleclient USING(no_familleclient) LEFT JOIN adresses as a USING(no_adresses) LEFT JOIN pays as p USING(no_pays) WHERE GREATEST(m.t_lastmaj, a.t_lastmaj, p.t_lastmodif) >= '{0}'", StringSQL.FormatSQLDateTime(RefDateFull)), data =>
		{
			int pos = 0;
			file.Write(data.DataReader.GetString(pos++));
			file.Write(";");
			file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
			file.Write(";");
			file.Write(GetChaine(data.DataReader.GetString(pos++)));
			file.Write(";");
			file.Write(GetChaine(data.DataReader.GetString(pos++)));
			file.Write(";");
			file.WriteLine(GetChaine(data.DataReader.GetString(pos++)));
		});
			};
		}

		/// <summary>
		/// Loyalty-card entry, treated as reference data and filtered on RefDateFull.
		/// </summary>
		private void CarteFid(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("CCL")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;id_client;type_carte;date_emission;date_fin_validite;date_dernière_utilisation;nb_utilisations;active;nb_points");
				// active is true when the card and card-type quarantine values sum to zero and
				// validity is absent or not yet past. For example, a card with no end date and
				// both quarantines at 0 is active.
				ctx.SQLReader(String.Format(
@"SELECT c.no_carte, c.t_lastmodif, c.no_membre, tc.libelle, c.date_emit, c.date_validite, c.date_passage, c.total_passage, (c.quarantaine + tc.quarantaine) = 0 and (c.date_validite is null or c.date_validite >= now()), c.n_point  FROM carte as c LEFT JOIN typecarte as tc USING(no_typecarte) WHERE c.t_lastmodif >= '{0}'",
						StringSQL.FormatSQLDateTime(this.RefDateFull)), data =>
				{
					int pos = 0;
					file.Write(data.DataReader.GetString(pos++));
					file.Write(";");
					file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
					file.Write(";");
					file.Write(data.DataReader.GetString(pos++));
					file.Write(";");
					file.Write(GetChaine(data.DataReader.GetString(pos++)));
					file.Write(";");
					file.Write(GetDate(data.DataReader.GetDateTime(pos++)));
					file.Write(";");
					// End-of-validity and last-use dates may be NULL, and the field is then left
					// empty; pos - 1 re-reads the column just passed by the pos++ in the test.
					if (!data.DataReader.IsDBNull(pos++))
					{
						file.Write(GetDate(data.DataReader.GetDateTime(pos - 1)));
					}
					file.Write(";");
					if (!data.DataReader.IsDBNull(pos++))
					{
						file.Write(GetDate(data.DataReader.GetDateTime(pos - 1)));
					}
					file.Write(";");
					file.Write(data.DataReader.GetString(pos++));
					file.Write(";");
					file.Write(GetBoolean(data.DataReader.GetBoolean(pos++)));
					file.Write(";");
					file.WriteLine(GetChaine(data.DataReader.GetString(pos++)));
				});
			};
		}

		/// <summary>
		/// Payment entry with one row per modreg belonging to a qualifying sale.
		/// </summary>
		private void Payement(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("PAI")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;id_vente;devise;montantdevise;montant_euro;mode_reglement");

				// The currency code prefers the payment's own currency and falls back to the
				// shop's currency; montant_euro is taken from rg.
				ctx.SQLReader(String.Format(
@"SELECT mr.no_modreg, mr.t_lastmodif, mr.no_ligvte, COALESCE(mm.code_int_a, mma.code_int_a) , mr.valeurdevise, mr.rg, r.libelle
FROM modreg as mr
LEFT JOIN ligvte as l USING(no_ligvte)
LEFT JOIN entvte as e USING(no_entvte)
LEFT JOIN monnaies As mm USING(no_monnaies)
LEFT JOIN magasin as ma USING(no_magasin)
LEFT JOIN monnaies As mma on(ma.no_monnaies = mma.no_monnaies)
LEFT JOIN reglement as r USING(no_reglement) WHERE mr.t_lastmodif >= '{0}' and e.date_vte >= '{2}' and no_magasin IN({1})",
 StringSQL.FormatSQLDateTime(this.RefDate), StringSQL.GenerationIN(_Configuration.AdherentSync.Magasins), StringSQL.FormatSQLDate(this.RefDateMax)), data =>
 {
	 int pos = 0;
	 file.Write(data.DataReader.GetString(pos++));
	 file.Write(";");
	 file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
	 file.Write(";");
	 file.Write(data.DataReader.GetString(pos++));
	 file.Write(";");
	 file.Write(GetChaine(data.DataReader.GetString(pos++)));
	 file.Write(";");
	 file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	 file.Write(";");
	 file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	 file.Write(";");
	 file.WriteLine(GetChaine(data.DataReader.GetString(pos++)));
 });
			};
		}

		/// <summary>
		/// Stock-flow entry that merges four movement kinds into one row shape with UNION.
		/// </summary>
		private void Stock(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("FLX")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;type;date_mouvement;id_article;id_livraison;quantité;montant_ht");
				// RTF rows are entmvt flag types 133 or 134, RCF rows are types up to 63, and COS
				// rows are types 64 to 255 except 133 and 134, so a detmvt row matches at most one
				// of them. DEP rows come from mvtmagasin (typeent 64 or 128), with quantity and
				// amount signed by t_sens. The '' || concatenation turns ids into text so the
				// UNION columns agree, and the T prefix keeps mvtmagasin ids apart from detmvt
				// ids. UNION also drops exact duplicate rows, and only maj = 2 movements are
				// taken.
				ctx.SQLReader(String.Format(
@"SELECT '' || d.no_detmvt, d.t_lastmodif, 'RTF', e.date_ent, d.no_article, '' || e.no_entmvt, d.qt_liv, d.qt_liv*d.pa
FROM detmvt as d LEFT JOIN ligmvt USING(no_ligmvt) LEFT JOIN entmvt as e USING(no_entmvt) WHERE (e.flag_type = 133 or e.flag_type = 134) and maj = 2 and d.t_lastmodif >= '{0}' and e.no_magasin IN({1}) and e.date_ent >= '{2}'
UNION  
SELECT '' || d.no_detmvt, d.t_lastmodif, 'RCF', e.date_ent, d.no_article, '' || e.no_entmvt, d.qt_liv, d.qt_liv*d.pa
FROM detmvt as d LEFT JOIN ligmvt USING(no_ligmvt) LEFT JOIN entmvt as e USING(no_entmvt) WHERE e.flag_type <= 63 and maj = 2 and d.t_lastmodif >= '{0}' and e.no_magasin IN({1}) and e.date_ent >= '{2}'
UNION  
SELECT '' || d.no_detmvt, d.t_lastmodif, 'COS', e.date_ent, d.no_article, '' || e.no_entmvt, d.qt_liv, d.qt_liv*d.pa 
FROM detmvt as d LEFT JOIN ligmvt USING(no_ligmvt) LEFT JOIN entmvt as e USING(no_entmvt) WHERE e.flag_type >= 64 and e.flag_type < 256 and e.flag_type != 133 and e.flag_type != 134  and maj = 2 and d.t_lastmodif >= '{0}' and e.no_magasin IN({1}) and e.date_ent >= '{2}'
UNION 
SELECT 'T' || d.no_mvtdet, d.t_lastmodif, 'DEP', e.datevaleur, d.no_article, 'T' || e.no_mvtmagasin, d.qt_mvt * d.t_sens, d.qt_mvt*d.paht*d.t_sens 
FROM mvtdet as d LEFT JOIN mvtlig USING(no_mvtlig) LEFT JOIN mvtmagasin as e USING(no_mvtmagasin) WHERE (typeent = 64 or typeent = 128) and e.maj = 2 and d.t_lastmodif >= '{0}' and e.no_magasin IN({1}) and e.datevaleur >= '{2}'",
StringSQL.FormatSQLDateTime(this.RefDate), StringSQL.GenerationIN(_Configuration.AdherentSync.Magasins),
StringSQL.FormatSQLDate(this.RefDateMax)), data =>
{
	int pos = 0;
	// Every column is read as text except the two dates and the amount, matching the text casts in
	// the query; quantities are written unquoted.
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
	file.Write(";");
	file.Write(GetChaine(data.DataReader.GetString(pos++)));
	file.Write(";");
	file.Write(GetDate(data.DataReader.GetDateTime(pos++)));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.WriteLine(GetMontant(data.DataReader.GetDecimal(pos++)));
});
			};
		}

		/// <summary>
		/// Supplier-order entry.
		/// </summary>
		private void Commande(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("COM")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;statut;id_fournisseur;date_commande;bon_commande;quantite;montant_achat_ht;montant_achat_ttc");
				// Because AND binds tighter than OR, an order qualifies either through its own
				// maj, date and shop conditions, or because a reception (flag_type up to 63)
				// meeting those conditions references it. Quantity is ordered minus cancelled, HT
				// is pa minus patheo_ann, and TTC sums pa*(ordered-cancelled)*t_taxe1 over the
				// detail lines; 2 units at 10 with factor 1.2 give 24.
				ctx.SQLReader(String.Format(@"SELECT e.no_entcde, e.t_lastmodif, e.annulation, no_fournisseur, e.date_ent, e.tag, e.qt_cde - e.qt_ann, e.pa - e.patheo_ann, (SELECT sum(d.pa * (d.qt_cde - d.qt_ann) * d.t_taxe1) FROM detcde as d LEFT JOIN ligcde as l using(no_ligcde) where l.no_entcde = e.no_entcde)  FROM entcde as e where maj = 2 and e.t_lastmodif >= '{0}' and e.no_magasin IN({1}) and e.date_ent >= '{2}' or e.no_entcde IN(SELECT e.no_entcde FROM entmvt as e WHERE flag_type <= 63 and maj = 2 and e.t_lastmodif >= '{0}' and e.no_magasin IN({1}) and e.date_ent >= '{2}' and e.no_entcde is not null)",
StringSQL.FormatSQLDateTime(this.RefDate), StringSQL.GenerationIN(_Configuration.AdherentSync.Magasins), StringSQL.FormatSQLDate(this.RefDateMax)), data =>
{
	int pos = 0;
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
	file.Write(";");
	// annulation false writes ENV and true writes ANN, both quoted.
	if (!data.DataReader.GetBoolean(pos++))
	{
		file.Write(GetChaine("ENV"));
	}
	else
	{
		file.Write(GetChaine("ANN"));
	}
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetDate(data.DataReader.GetDateTime(pos++)));
	file.Write(";");
	file.Write(GetChaine(data.DataReader.GetString(pos++)));
	file.Write(";");
	file.Write(data.DataReader.GetString(pos++));
	file.Write(";");
	file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	file.Write(";");
	file.WriteLine(GetMontant(data.DataReader.GetDecimal(pos++)));
});
			};
		}

		/// <summary>
		/// Reception entry covering entmvt rows with flag_type up to 63 and maj = 2, with the same
		/// RefDate, shop and RefDateMax filters as orders.
		/// </summary>
		private void Reception(ContexteReplicateur ctx, ZipOutputStream zip)
		{
			zip.PutNextEntry(new ZipEntry(GetNameFile("LIV")));
			using (var file = new System.IO.StreamWriter(new NonClosingStream(zip), System.Text.Encoding.UTF8, 512))
			{
				file.WriteLine("id;date_modification;statut;id_commande;id_fournisseur;date_livraison;quantite;montant_achat_ht;montant_achat_ttc");
				// TTC sums pa*qt_liv*t_taxe1 over the reception's detail lines, while HT is the
				// header's pa.
				ctx.SQLReader(String.Format(
@"SELECT e.no_entmvt, e.t_lastmodif, e.annulation, e.no_entcde, no_fournisseur, e.date_ent, e.qt_liv, e.pa, (SELECT sum(d.pa * (d.qt_liv) * d.t_taxe1) FROM detmvt as d LEFT JOIN ligmvt as l using(no_ligmvt) where l.no_entmvt = e.no_entmvt)   FROM entmvt as e WHERE flag_type <= 63 and maj = 2 and e.t_lastmodif >= '{0}' and e.no_magasin IN({1}) and e.date_ent >= '{2}' ",
 StringSQL.FormatSQLDateTime(this.RefDate), StringSQL.GenerationIN(_Configuration.AdherentSync.Magasins), StringSQL.FormatSQLDate(this.RefDateMax)), data =>
 {
	 int pos = 0;
	 file.Write(data.DataReader.GetString(pos++));
	 file.Write(";");
	 file.Write(GetDateHeure(data.DataReader.GetDateTime(pos++)));
	 file.Write(";");
	 if (!data.DataReader.GetBoolean(pos++))
	 {
		 file.Write(GetChaine("REC"));
	 }
	 else
	 {
		 file.Write(GetChaine("ANN"));
	 }
	 file.Write(";");
	 // A reception need not belong to an order; a NULL no_entcde leaves id_commande empty.
	 if (!data.DataReader.IsDBNull(pos++))
	 {
		 file.Write(data.DataReader.GetString(pos - 1));
	 }
	 file.Write(";");
	 file.Write(data.DataReader.GetString(pos++));
	 file.Write(";");
	 file.Write(GetDate(data.DataReader.GetDateTime(pos++)));
	 file.Write(";");
	 file.Write(data.DataReader.GetString(pos++));
	 file.Write(";");
	 file.Write(GetMontant(data.DataReader.GetDecimal(pos++)));
	 file.Write(";");

	 file.WriteLine(GetMontant(data.DataReader.GetDecimal(pos++)));
 });
			};
		}
	}
}
