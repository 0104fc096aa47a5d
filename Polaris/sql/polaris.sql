-- Schéma de Polaris (PostgreSQL 15) : les tables et colonnes que lit le code, les fonctions qu'appellent ses requêtes.

-- Démon : tâches planifiées (planification : minutes entre deux exécutions) et paramètres
CREATE TABLE crontache (
	no_crontache bigserial PRIMARY KEY,
	classe text NOT NULL,
	arguments text NOT NULL,
	planification integer NOT NULL,
	no_profil bigint,
	derniere_execution timestamp,
	derniere_execution_ok timestamp,
	message text,
	erreur boolean NOT NULL DEFAULT false
);

CREATE TABLE parametre (
	nom text PRIMARY KEY,
	valeur text
);

-- Poste de travail : le profil de chaque login (rôle PostgreSQL) et les droits du profil (noms de IOLicence.CSTRights)
CREATE TABLE utilisateur (
	login text PRIMARY KEY,
	no_profil bigint NOT NULL
);

CREATE TABLE droitprofil (
	no_profil bigint NOT NULL,
	droit text NOT NULL,
	PRIMARY KEY (no_profil, droit)
);

-- Référentiel
CREATE TABLE fournisseur (
	no_fournisseur bigint PRIMARY KEY,
	nom text,
	gln text,
	siret text,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

CREATE TABLE marque (
	no_marque bigint PRIMARY KEY,
	nom text
);

CREATE TABLE lienfourmarque (
	no_fournisseur bigint,
	no_marque bigint,
	PRIMARY KEY (no_fournisseur, no_marque)
);

CREATE TABLE collection (
	no_collection bigint PRIMARY KEY,
	libelle text
);

CREATE TABLE niveau1 (
	no_niveau1 bigint PRIMARY KEY,
	libelle text
);

CREATE TABLE niveau2 (
	no_niveau2 bigint PRIMARY KEY,
	libelle text
);

CREATE TABLE niveau3 (
	no_niveau3 bigint PRIMARY KEY,
	libelle text
);

CREATE TABLE niveau4 (
	no_niveau4 bigint PRIMARY KEY,
	libelle text
);

CREATE TABLE classification (
	no_classification bigint PRIMARY KEY,
	no_classificationlien bigint,
	libelle text,
	t_niveau integer
);

CREATE TABLE taxe (
	no_taxe bigint PRIMARY KEY,
	no_groupe_taxe bigint,
	no_pays bigint
);

CREATE TABLE tauxtaxe (
	no_tauxtaxe bigint PRIMARY KEY,
	no_taxe bigint,
	taux numeric,
	date_debut date,
	date_fin date
);

CREATE TABLE modele (
	no_modele bigint PRIMARY KEY,
	libelle text,
	code_modele text,
	no_marque bigint,
	no_groupe_taxe bigint,
	no_classification bigint,
	t_lastmaj timestamp NOT NULL DEFAULT now()
);

CREATE TABLE critmod (
	no_critmod bigint PRIMARY KEY,
	no_modele bigint,
	no_collection bigint,
	no_niveau1 bigint,
	no_niveau2 bigint,
	no_niveau3 bigint,
	no_niveau4 bigint,
	t_lastmaj timestamp NOT NULL DEFAULT now()
);

CREATE TABLE libtaille (
	no_libtaille bigint PRIMARY KEY,
	libelle text
);

CREATE TABLE code (
	no_code bigint PRIMARY KEY,
	code text,
	type integer
);

CREATE TABLE critcode (
	no_critcode bigint PRIMARY KEY,
	no_code bigint,
	no_dispotaille bigint
);

CREATE TABLE monnaies (
	no_monnaies bigint PRIMARY KEY,
	code_int_a text
);

CREATE TABLE magasin (
	no_magasin bigint PRIMARY KEY,
	code_magasin integer,
	no_monnaies bigint
);

CREATE TABLE article (
	no_article bigint PRIMARY KEY,
	no_critmod bigint,
	no_dispotaille bigint,
	no_magasin bigint,
	no_libtaille bigint,
	stock integer NOT NULL DEFAULT 0,
	qsm integer NOT NULL DEFAULT 0,
	pa numeric NOT NULL DEFAULT 0,
	pamp numeric NOT NULL DEFAULT 0,
	pvaht numeric NOT NULL DEFAULT 0,
	pva numeric NOT NULL DEFAULT 0,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

-- Clients et cartes
CREATE TABLE pays (
	no_pays bigint PRIMARY KEY,
	iso_3166a3 text,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

CREATE TABLE adresses (
	no_adresses bigint PRIMARY KEY,
	no_pays bigint,
	code_postal text,
	ville text,
	t_lastmaj timestamp NOT NULL DEFAULT now()
);

CREATE TABLE familleclient (
	no_familleclient bigint PRIMARY KEY,
	no_adresses bigint
);

CREATE TABLE membre (
	no_membre bigint PRIMARY KEY,
	no_familleclient bigint,
	t_lastmaj timestamp NOT NULL DEFAULT now()
);

CREATE TABLE typecarte (
	no_typecarte bigint PRIMARY KEY,
	libelle text,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE carte (
	no_carte bigint PRIMARY KEY,
	no_membre bigint,
	no_typecarte bigint,
	date_emit date,
	date_validite date,
	date_passage date,
	total_passage integer NOT NULL DEFAULT 0,
	n_point integer NOT NULL DEFAULT 0,
	quarantaine integer NOT NULL DEFAULT 0,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

-- Ventes
CREATE TABLE entvte (
	no_entvte bigint PRIMARY KEY,
	no_magasin bigint,
	date_vte date
);

CREATE TABLE ligvte (
	no_ligvte bigint PRIMARY KEY,
	no_entvte bigint,
	no_carte bigint,
	no_ligvteann bigint,
	no_ligvtemodif bigint,
	annulation boolean NOT NULL DEFAULT false,
	code_postal text,
	n_debit integer,
	heure timestamp,
	pvtht numeric NOT NULL DEFAULT 0,
	pvtttc numeric NOT NULL DEFAULT 0,
	remisettc numeric,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

CREATE TABLE detvte (
	no_detvte bigint PRIMARY KEY,
	no_ligvte bigint,
	no_article bigint,
	code_ligne integer,
	qt_vte integer NOT NULL DEFAULT 0,
	pvtttc numeric NOT NULL DEFAULT 0,
	pvtht numeric NOT NULL DEFAULT 0,
	pamp numeric NOT NULL DEFAULT 0,
	taxe1 numeric NOT NULL DEFAULT 1,
	tva numeric NOT NULL DEFAULT 0,
	remise numeric NOT NULL DEFAULT 0,
	remiseartttc numeric NOT NULL DEFAULT 0,
	defectueux boolean NOT NULL DEFAULT false,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

CREATE TABLE ligvtecdecli (
	no_ligvtecdecli bigint PRIMARY KEY,
	no_ligvte bigint
);

CREATE TABLE reglement (
	no_reglement bigint PRIMARY KEY,
	libelle text
);

CREATE TABLE modreg (
	no_modreg bigint PRIMARY KEY,
	no_ligvte bigint,
	no_monnaies bigint,
	no_reglement bigint,
	valeurdevise numeric NOT NULL DEFAULT 0,
	rg numeric NOT NULL DEFAULT 0,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

-- Achats et mouvements de stock
CREATE TABLE entcde (
	no_entcde bigint PRIMARY KEY,
	no_magasin bigint,
	no_fournisseur bigint,
	annulation boolean NOT NULL DEFAULT false,
	maj integer NOT NULL DEFAULT 0,
	date_ent date,
	tag text,
	qt_cde integer NOT NULL DEFAULT 0,
	qt_ann integer NOT NULL DEFAULT 0,
	pa numeric NOT NULL DEFAULT 0,
	patheo_ann numeric NOT NULL DEFAULT 0,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

CREATE TABLE ligcde (
	no_ligcde bigint PRIMARY KEY,
	no_entcde bigint
);

CREATE TABLE detcde (
	no_detcde bigint PRIMARY KEY,
	no_ligcde bigint,
	pa numeric NOT NULL DEFAULT 0,
	qt_cde integer NOT NULL DEFAULT 0,
	qt_ann integer NOT NULL DEFAULT 0,
	t_taxe1 numeric NOT NULL DEFAULT 1
);

CREATE TABLE entmvt (
	no_entmvt bigint PRIMARY KEY,
	no_magasin bigint,
	no_fournisseur bigint,
	no_entcde bigint,
	flag_type integer NOT NULL DEFAULT 0,
	maj integer NOT NULL DEFAULT 0,
	annulation boolean NOT NULL DEFAULT false,
	date_ent date,
	qt_liv integer NOT NULL DEFAULT 0,
	pa numeric NOT NULL DEFAULT 0,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

CREATE TABLE ligmvt (
	no_ligmvt bigint PRIMARY KEY,
	no_entmvt bigint
);

CREATE TABLE detmvt (
	no_detmvt bigint PRIMARY KEY,
	no_ligmvt bigint,
	no_article bigint,
	qt_liv integer NOT NULL DEFAULT 0,
	pa numeric NOT NULL DEFAULT 0,
	t_taxe1 numeric NOT NULL DEFAULT 1,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

CREATE TABLE mvtmagasin (
	no_mvtmagasin bigint PRIMARY KEY,
	no_magasin bigint,
	typeent integer NOT NULL DEFAULT 0,
	maj integer NOT NULL DEFAULT 0,
	datevaleur date
);

CREATE TABLE mvtlig (
	no_mvtlig bigint PRIMARY KEY,
	no_mvtmagasin bigint
);

CREATE TABLE mvtdet (
	no_mvtdet bigint PRIMARY KEY,
	no_mvtlig bigint,
	no_article bigint,
	qt_mvt integer NOT NULL DEFAULT 0,
	t_sens integer NOT NULL DEFAULT 1,
	paht numeric NOT NULL DEFAULT 0,
	t_lastmodif timestamp NOT NULL DEFAULT now()
);

-- UPPER d'une date (005, 006) : son texte aaaa-mm-jj, que relit StringSQL.FromSQLDateTime
CREATE FUNCTION upper(date) RETURNS text AS $$ SELECT to_char($1, 'YYYY-MM-DD') $$ LANGUAGE sql IMMUTABLE;

-- 005 Gueltes : plans d'intéressement et leurs paliers, vendeurs, objectifs, ce que lisent ses requêtes sur les ventes
CREATE TABLE planguelte (
	no_planguelte bigserial PRIMARY KEY,
	libelle text,
	datedebut date,
	datefin date,
	filtre text NOT NULL DEFAULT '',
	typedeclencheur integer NOT NULL DEFAULT 0,
	typegain integer NOT NULL DEFAULT 0,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE palierguelte (
	no_palierguelte bigserial PRIMARY KEY,
	no_planguelte bigint REFERENCES planguelte ON DELETE CASCADE,
	valeur integer NOT NULL DEFAULT 0,
	gain numeric NOT NULL DEFAULT 0
);

CREATE TABLE vendeur (
	no_vendeur bigint PRIMARY KEY,
	no_magasin bigint,
	nom text,
	prenom text,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE objectif (
	no_objectif bigint PRIMARY KEY,
	no_magasin bigint,
	date_vte date,
	ca_prev numeric NOT NULL DEFAULT 0
);

CREATE TABLE objectifs_vendeur (
	no_objectifs_vendeur bigint PRIMARY KEY,
	no_vendeur bigint,
	date_vte date,
	ca_prev numeric NOT NULL DEFAULT 0
);

ALTER TABLE magasin ADD COLUMN IF NOT EXISTS nom text;
ALTER TABLE entvte ADD COLUMN IF NOT EXISTS caisse integer;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS no_vendeur bigint,
	ADD COLUMN IF NOT EXISTS pvt numeric NOT NULL DEFAULT 0;

-- 006 Travaux de fin de saison : les tables qu'il met en quarantaine (quarantaine <> 0), les clés étrangères que suit sa deuxième passe
ALTER TABLE crontache ADD COLUMN IF NOT EXISTS rapport text;

CREATE TABLE auditnf525 (
	no_auditnf525 bigserial PRIMARY KEY,
	date_audit timestamp NOT NULL DEFAULT now(),
	fonction text NOT NULL,
	information text
);

ALTER TABLE collection ADD COLUMN IF NOT EXISTS date_debut date;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS t_n_artenstock integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS no_sequencephoto bigint,
	ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE magasin ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE familleclient ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS nom text,
	ADD COLUMN IF NOT EXISTS prenom text,
	ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE entvte ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS date_vte date,
	ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE entcde ADD COLUMN IF NOT EXISTS no_collection bigint,
	ADD COLUMN IF NOT EXISTS code_ent text,
	ADD COLUMN IF NOT EXISTS qt_liv integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE entmvt ADD COLUMN IF NOT EXISTS no_collection bigint,
	ADD COLUMN IF NOT EXISTS code_ent text,
	ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS no_collection bigint,
	ADD COLUMN IF NOT EXISTS no_mvtent bigint,
	ADD COLUMN IF NOT EXISTS code_ent text,
	ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;

CREATE TABLE mvtent (
	no_mvtent bigint PRIMARY KEY,
	no_collection bigint,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE entplan (
	no_entplan bigint PRIMARY KEY,
	no_collection bigint,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE soldeentete (
	no_soldeentete bigint PRIMARY KEY,
	date_fin date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE compterpassage (
	no_compterpassage bigint PRIMARY KEY,
	date date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE entremisebanque (
	no_entremisebanque bigint PRIMARY KEY,
	date date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE remisebanque (
	no_remisebanque bigint PRIMARY KEY,
	date_vte date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE si_colis (
	no_si_colis bigint PRIMARY KEY,
	date_recu date,
	quarantaine integer NOT NULL DEFAULT 0
);

-- etat : RepCommon.Constantes.EtatEntcdecli (1 réappro, 2 réceptionnée, 3 expédiée)
CREATE TABLE si_entcdecli (
	no_si_entcdecli bigint PRIMARY KEY,
	date_cde timestamp,
	etat integer NOT NULL DEFAULT 0,
	quarantaine integer NOT NULL DEFAULT 0
);

-- Fichiers saisis par codes barres : changements de prix, retours fournisseur, réceptions, transferts, inventaires
CREATE TABLE entprixbar (
	no_entprixbar bigint PRIMARY KEY,
	no_collection bigint,
	date date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE entmvtbar (
	no_entmvtbar bigint PRIMARY KEY,
	no_collection bigint,
	date date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE entrecbar (
	no_entrecbar bigint PRIMARY KEY,
	no_collection bigint,
	date date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE enttrabar (
	no_enttrabar bigint PRIMARY KEY,
	no_collection bigint,
	date date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE entinvbar (
	no_entinvbar bigint PRIMARY KEY,
	date date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE lotplan (
	no_lotplan bigint PRIMARY KEY,
	datefin date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE lot (
	no_lot bigint PRIMARY KEY,
	no_lotplan bigint,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE promogroup (
	no_promogroup bigint PRIMARY KEY,
	no_lotplan bigint,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE lotcomposant (
	no_lotcomposant bigint PRIMARY KEY,
	no_lot bigint,
	no_critmod bigint REFERENCES critmod ON DELETE CASCADE,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE bon (
	no_bon bigint PRIMARY KEY,
	no_code bigint,
	date_emis date,
	date_validite date,
	date_retour date,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE cp_carte (
	no_cp_carte bigint PRIMARY KEY,
	date_emit date,
	date_validite date,
	verrou boolean NOT NULL DEFAULT false,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE historique (
	no_historique bigint PRIMARY KEY,
	date timestamp,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE sequencephoto (
	no_sequencephoto bigint PRIMARY KEY,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE photo (
	no_photo bigint PRIMARY KEY,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE listesequencephoto (
	no_listesequencephoto bigint PRIMARY KEY,
	no_sequencephoto bigint,
	no_photo bigint
);

CREATE TABLE societe (
	no_societe bigint PRIMARY KEY,
	no_sequencephoto bigint,
	quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE magasinphoto (
	no_magasinphoto bigint PRIMARY KEY,
	no_magasin bigint,
	no_sequencephoto bigint
);

CREATE TABLE profil (
	no_profil bigint PRIMARY KEY,
	no_sequencephoto bigint,
	quarantaine integer NOT NULL DEFAULT 0
);

ALTER TABLE objectif ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE objectifs_vendeur ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;

-- Un modèle (critmod) sert tant qu'un article d'un magasin hors quarantaine le désigne ; un article, tant qu'une ligne de vente le désigne
ALTER TABLE article ADD FOREIGN KEY (no_critmod) REFERENCES critmod ON DELETE CASCADE,
	ADD FOREIGN KEY (no_magasin) REFERENCES magasin,
	ADD FOREIGN KEY (no_libtaille) REFERENCES libtaille;
ALTER TABLE detvte ADD FOREIGN KEY (no_article) REFERENCES article ON DELETE CASCADE;

-- Listes : les préférences des utilisateurs pour leurs listes (TemplateObjet.ConfortParams), les filtres gardés des profils
CREATE TABLE confortparam (
	no_confortparam bigserial PRIMARY KEY,
	login text NOT NULL,
	guid text NOT NULL,
	nom text NOT NULL,
	valeur text,
	UNIQUE (login, guid, nom)
);

CREATE TABLE mr_filtre (
	no_mr_filtre bigserial PRIMARY KEY,
	nom text NOT NULL,
	xml_def text NOT NULL,
	no_profil bigint NOT NULL,
	concerned_tables text NOT NULL DEFAULT '',
	quarantaine integer NOT NULL DEFAULT 0
);
ALTER TABLE collection ADD COLUMN IF NOT EXISTS date_debut date, ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;

-- 001 BaseSetup : collections et sociétés, écrites par leurs objets métier (RepMetier.CMetier : la base donne le numéro d'une ligne créée)
ALTER TABLE collection ALTER COLUMN no_collection ADD GENERATED BY DEFAULT AS IDENTITY;
ALTER TABLE societe ALTER COLUMN no_societe ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS nom text,
	ADD COLUMN IF NOT EXISTS adresse1 text,
	ADD COLUMN IF NOT EXISTS adresse2 text,
	ADD COLUMN IF NOT EXISTS adresse3 text,
	ADD COLUMN IF NOT EXISTS code_postal text,
	ADD COLUMN IF NOT EXISTS ville text,
	ADD COLUMN IF NOT EXISTS no_pays bigint,
	ADD COLUMN IF NOT EXISTS tel1 text,
	ADD COLUMN IF NOT EXISTS fax text,
	ADD COLUMN IF NOT EXISTS mail1 text,
	ADD COLUMN IF NOT EXISTS web1 text,
	ADD COLUMN IF NOT EXISTS dateexercice date,
	ADD COLUMN IF NOT EXISTS siret text,
	ADD COLUMN IF NOT EXISTS ordrecheque text,
	ADD COLUMN IF NOT EXISTS code_naf text,
	ADD COLUMN IF NOT EXISTS tva_intra text,
	ADD COLUMN IF NOT EXISTS fact_lib text,
	ADD COLUMN IF NOT EXISTS codefsoc text,
	ADD COLUMN IF NOT EXISTS formejuridique text,
	ADD COLUMN IF NOT EXISTS capitalsocial text,
	ADD COLUMN IF NOT EXISTS rcs text,
	ADD COLUMN IF NOT EXISTS villedugreffe text,
	ADD COLUMN IF NOT EXISTS rm text;
ALTER TABLE pays ADD COLUMN IF NOT EXISTS pays text;

-- 009 Saisons (MetierSaison ; WebConnectSaison, que pagine le service web) : t_lastmodif suit chaque modification
CREATE TABLE saison (
	no_saison bigserial PRIMARY KEY,
	libelle text,
	t_lastmodif timestamp NOT NULL DEFAULT now(),
	quarantaine integer NOT NULL DEFAULT 0
);
CREATE FUNCTION t_lastmodif() RETURNS trigger AS $$ BEGIN NEW.t_lastmodif := now(); RETURN NEW; END $$ LANGUAGE plpgsql;
CREATE TRIGGER t_lastmodif BEFORE UPDATE ON saison FOR EACH ROW EXECUTE FUNCTION t_lastmodif();

-- 003 Facturation : les factures (destinataire membre, famille, société ou magasin ; émetteur magasin ou société), leurs lignes de vente et leurs transferts
CREATE TABLE facture (
	no_facture bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	annee integer,
	codefacture integer,
	type integer NOT NULL DEFAULT 0,
	typerecepteur integer NOT NULL DEFAULT 0,
	datecreation date,
	dateexigibilite date,
	dateimpression date,
	no_membre bigint,
	no_familleclient bigint,
	no_societe bigint,
	no_magasin bigint,
	no_magasine bigint,
	no_societee bigint,
	no_adresses bigint,
	nolien bigint NOT NULL DEFAULT 0,
	t_nolien bigint NOT NULL DEFAULT 0,
	t_annulation boolean NOT NULL DEFAULT false,
	no_last_facture bigint,
	t_no_new_facture bigint,
	modeecole boolean NOT NULL DEFAULT false,
	action boolean NOT NULL DEFAULT false,
	frais numeric NOT NULL DEFAULT 0,
	pvtht numeric NOT NULL DEFAULT 0,
	pvtttc numeric NOT NULL DEFAULT 0,
	t_symbole text,
	note text,
	ac_nom text,
	ac_raisonsociale text,
	ac_addr1 text,
	ac_addr2 text,
	ac_addr3 text,
	ac_codepostal text,
	ac_ville text,
	ac_pays text,
	ac_codenaf text,
	ac_siret text,
	ac_tvaintra text
);

CREATE TABLE ligvtefacture (
	no_ligvtefacture bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	no_facture bigint NOT NULL REFERENCES facture,
	no_ligvte bigint NOT NULL
);

CREATE TABLE mvtmagasinfacture (
	no_mvtmagasinfacture bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	no_facture bigint NOT NULL REFERENCES facture,
	no_mvtmagasin bigint NOT NULL
);

-- Un transfert (mvtmagasinvers) qui en remplace un autre annulé (mvtmagasinref)
CREATE TABLE mvtmagasinlien (
	no_mvtmagasinlien bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	no_mvtmagasinref bigint,
	no_mvtmagasinvers bigint
);

-- Transferts : no_magasin émetteur, no_magasinlien destinataire (magasin ; ou le membre de leur en-tête, mvtent, pour la vente en gros), montants du côté de l'émetteur (sens -1 : sortie)
ALTER TABLE mvtent ADD COLUMN IF NOT EXISTS libelle text,
	ADD COLUMN IF NOT EXISTS no_membre bigint;
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS no_magasinlien bigint,
	ADD COLUMN IF NOT EXISTS annulation boolean NOT NULL DEFAULT false,
	ADD COLUMN IF NOT EXISTS soustype integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS sens integer NOT NULL DEFAULT -1,
	ADD COLUMN IF NOT EXISTS t_pvttc_mvt numeric NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS t_pvht_mvt numeric NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS tag text;
ALTER TABLE magasin ADD COLUMN IF NOT EXISTS ville text,
	ADD COLUMN IF NOT EXISTS no_societe bigint,
	ADD COLUMN IF NOT EXISTS t_nomsociete text,
	ADD COLUMN IF NOT EXISTS adresse1 text,
	ADD COLUMN IF NOT EXISTS code_postal text;
ALTER TABLE monnaies ADD COLUMN IF NOT EXISTS symbole text;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS mail text,
	ADD COLUMN IF NOT EXISTS code_naf text,
	ADD COLUMN IF NOT EXISTS siret text,
	ADD COLUMN IF NOT EXISTS tva_intra text;
ALTER TABLE adresses ADD COLUMN IF NOT EXISTS no_membre bigint,
	ADD COLUMN IF NOT EXISTS libelle text,
	ADD COLUMN IF NOT EXISTS adresse1 text,
	ADD COLUMN IF NOT EXISTS adresse2 text,
	ADD COLUMN IF NOT EXISTS adresse3 text;

-- Paramètres de la facturation : délais de paiement (jours) des transferts et des factures aux membres ; modes
-- (MetierFacture.ModeFacturationTra/Membre : 0 aucune facturation automatique, l'émetteur est la société ; 1 par magasin émetteur ; 2 par société émettrice)
INSERT INTO parametre (nom, valeur) VALUES ('FactTraDelay', '30'), ('FactTraMembreDelay', '30'), ('FactCliMode', '0'), ('FactTraMembreMode', '0'), ('FactTraMode', '0')
	ON CONFLICT (nom) DO NOTHING;

-- 011 Ventes (caisse) : la journée de vente d'un magasin (entvte), ses débits (ligvte ; attente : le vendeur qui l'a mis en attente ;
-- no_client : le client choisi sans sa carte),
-- leurs lignes (detvte, sans no_article pour un article non référencé) et leurs règlements (modreg) ; codes barres des articles (critcode)
ALTER TABLE utilisateur ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE entvte ALTER COLUMN no_entvte ADD GENERATED BY DEFAULT AS IDENTITY;
ALTER TABLE ligvte ALTER COLUMN no_ligvte ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS no_client bigint,
	ADD COLUMN IF NOT EXISTS no_vendeur bigint,
	ADD COLUMN IF NOT EXISTS attente text,
	ADD COLUMN IF NOT EXISTS exterieur boolean NOT NULL DEFAULT false;
ALTER TABLE detvte ALTER COLUMN no_detvte ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS code text,
	ADD COLUMN IF NOT EXISTS libelle text;
ALTER TABLE modreg ALTER COLUMN no_modreg ADD GENERATED BY DEFAULT AS IDENTITY;
-- type 2621440 : chèque ; comportement (norteRo.ComportementReglement) : 1 rend la monnaie, 2 compte client, 0x40 règlement différé
ALTER TABLE reglement ADD COLUMN IF NOT EXISTS code text,
	ADD COLUMN IF NOT EXISTS type integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS comportement integer NOT NULL DEFAULT 0;
ALTER TABLE critcode ADD COLUMN IF NOT EXISTS no_critmod bigint,
	ADD COLUMN IF NOT EXISTS no_libtaille bigint;
ALTER TABLE vendeur ADD COLUMN IF NOT EXISTS connecte boolean NOT NULL DEFAULT false;
-- Claviers tactiles de la caisse (donnees : le XML de GestionVte.Tactile.ToucheTactilesXML)
CREATE TABLE clavierstactile (
	libelle text PRIMARY KEY,
	donnees text NOT NULL
);
-- Paramètres clients de la caisse, "NOM,valeur" (MODE_ECOLE,true)
CREATE TABLE paramclient (
	valeur text
);
-- Services vendus (tsparams : le service d'un modèle ; suivi : suivi par un ticket de service, il demande le client)
CREATE TABLE tsparams (
	no_tsparams bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	no_modele bigint,
	libelle text,
	suivi boolean NOT NULL DEFAULT false
);
CREATE TABLE ticketservice (
	no_ticketservice bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	no_tsparams bigint,
	no_magasin bigint,
	no_membre bigint,
	prix bigint,
	no_detvte bigint,
	message text,
	date_prevision date
);
-- Cartes prépayées (cp_carte) et leurs paramètres (cpparam)
CREATE TABLE cpparam (
	no_cpparam bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
	forcebarre boolean NOT NULL DEFAULT false,
	codepre boolean NOT NULL DEFAULT false
);
ALTER TABLE cp_carte ADD COLUMN IF NOT EXISTS no_cpparam bigint,
	ADD COLUMN IF NOT EXISTS code text,
	ADD COLUMN IF NOT EXISTS solde numeric NOT NULL DEFAULT 0;
-- Ventes hors référence par sous-famille ; bons repris en règlement (règlement de code BON)
CREATE TABLE IF NOT EXISTS sousfamille (
	no_sous_famille bigint PRIMARY KEY,
	libelle text
);
ALTER TABLE bon ADD COLUMN IF NOT EXISTS montant numeric NOT NULL DEFAULT 0;
-- 007 Clients (torbeZo.MetierClient, le connecteur Freepry) : un membre, sa famille (magasin) et son adresse, numérotés par la base ;
-- ses références externes (cachemembre, par préfixe), ses listes de diffusion ; la carte de fidélité, ses codes et ses points datés (flottants),
-- valables mois_points mois (toujours sans valeur)
ALTER TABLE pays ADD COLUMN IF NOT EXISTS iso_3166a2 text,
	ADD COLUMN IF NOT EXISTS iso_3166n1 smallint;
ALTER TABLE adresses ALTER COLUMN no_adresses ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS libelle text,
	ADD COLUMN IF NOT EXISTS raisonsociale text,
	ADD COLUMN IF NOT EXISTS adresse1 text,
	ADD COLUMN IF NOT EXISTS adresse2 text,
	ADD COLUMN IF NOT EXISTS adresse3 text,
	ADD COLUMN IF NOT EXISTS memo text;
ALTER TABLE familleclient ALTER COLUMN no_familleclient ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS no_magasin bigint,
	ADD COLUMN IF NOT EXISTS t_lastmaj timestamp NOT NULL DEFAULT now();
ALTER TABLE membre ALTER COLUMN no_membre ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS ident text,
	ADD COLUMN IF NOT EXISTS mail text,
	ADD COLUMN IF NOT EXISTS memo text,
	ADD COLUMN IF NOT EXISTS tel1 text,
	ADD COLUMN IF NOT EXISTS tel2 text,
	ADD COLUMN IF NOT EXISTS flag integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS jj1 smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS mm1 smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS aa1 smallint NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS jj2 smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS mm2 smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS aa2 smallint NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS jj3 smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS mm3 smallint NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS aa3 smallint NOT NULL DEFAULT 0;
CREATE FUNCTION t_lastmaj() RETURNS trigger AS $$ BEGIN NEW.t_lastmaj := now(); RETURN NEW; END $$ LANGUAGE plpgsql;
CREATE TRIGGER t_lastmaj BEFORE UPDATE ON membre FOR EACH ROW EXECUTE FUNCTION t_lastmaj();
CREATE TRIGGER t_lastmaj BEFORE UPDATE ON familleclient FOR EACH ROW EXECUTE FUNCTION t_lastmaj();
CREATE TRIGGER t_lastmaj BEFORE UPDATE ON adresses FOR EACH ROW EXECUTE FUNCTION t_lastmaj();

CREATE TABLE cachemembre (
	no_cachemembre bigserial PRIMARY KEY,
	no_membre bigint,
	prefix text,
	cle text
);

CREATE TABLE listediffusion (
	no_listediffusion bigserial PRIMARY KEY,
	libelle text
);

CREATE TABLE listediffusionmembre (
	no_listediffusionmembre bigserial PRIMARY KEY,
	no_listediffusion bigint,
	no_membre bigint
);

ALTER TABLE typecarte ADD COLUMN IF NOT EXISTS mois_points integer;
ALTER TABLE carte ALTER COLUMN no_carte ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS vente numeric NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS n_article integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS n_passage integer NOT NULL DEFAULT 0;
CREATE TRIGGER t_lastmodif BEFORE UPDATE ON carte FOR EACH ROW EXECUTE FUNCTION t_lastmodif();

CREATE TABLE codecarte (
	no_codecarte bigserial PRIMARY KEY,
	no_carte bigint,
	code text
);

CREATE TABLE pointcarte (
	no_pointcarte bigserial PRIMARY KEY,
	no_carte bigint,
	date_points date,
	n_point integer NOT NULL DEFAULT 0
);

CREATE AGGREGATE array_accum (anycompatible) (sfunc = array_append, stype = anycompatiblearray, initcond = '{}');
-- Une carte d'un type facture permet de facturer la vente au client (ticket client)
ALTER TABLE typecarte ADD COLUMN IF NOT EXISTS facture boolean NOT NULL DEFAULT false;

-- 002 Listes web (UFichePhoto, page /fichephoto du service web) : la définition de chaque liste par son guid (ConnecteurWebFrom.InfoBrowse) :
-- son FROM (avec ses alias), la table de sa clé (catégorie de son filtre), sa clé ; pour ses cartes, en SQL sur ce FROM, le libellé, l'image, la quarantaine
CREATE TABLE browseweb (
	guid text PRIMARY KEY,
	sql_from text NOT NULL,
	categorie text NOT NULL,
	champ_reference text NOT NULL,
	champ_libelle text NOT NULL,
	champ_photo text,
	champ_quarantaine text NOT NULL DEFAULT '0'
);
ALTER TABLE photo ADD COLUMN IF NOT EXISTS image bytea;

-- 009 Stock : saisies par codes-barres (barreent, ses liens et ses lignes), inventaires, bons d'entrée (entmvt), transferts (mvtmagasin),
-- import des modèles du serveur central (tagmeta), prix d'achat temporel ; les bons écrits par le programme reçoivent leur numéro de la base
CREATE TABLE barreent (
	no_barreent bigserial PRIMARY KEY,
	libelle text,
	date_modif timestamp,
	no_magasin bigint,
	no_magasinlien bigint,
	no_invent bigint,
	no_soldeentete bigint,
	ndemarque bigint,
	notask bigint,
	typeent integer,
	soustype integer,
	coef_pa numeric NOT NULL DEFAULT 1,
	quarantaine integer NOT NULL DEFAULT 0,
	urllog text,
	t_qte integer NOT NULL DEFAULT 0
);
CREATE TABLE barrelien (
	no_barrelien bigserial PRIMARY KEY,
	no_barreent bigint,
	no_mvtmagasin bigint,
	no_entcde bigint
);
CREATE TABLE barrecode (
	no_barrecode bigserial PRIMARY KEY,
	no_barreent bigint,
	code text,
	qte integer NOT NULL DEFAULT 0,
	qtemaj integer NOT NULL DEFAULT 0,
	pa numeric NOT NULL DEFAULT 0,
	pv numeric NOT NULL DEFAULT 0,
	date_modif timestamp,
	codeid text,
	UNIQUE (no_barreent, code)
);
-- t_qte : le total des quantités saisies
CREATE FUNCTION barrecode_t_qte() RETURNS trigger AS $$
BEGIN
	UPDATE barreent SET t_qte = (SELECT COALESCE(sum(qte), 0) FROM barrecode WHERE no_barreent = COALESCE(NEW.no_barreent, OLD.no_barreent))
		WHERE no_barreent = COALESCE(NEW.no_barreent, OLD.no_barreent);
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER barrecode_t_qte AFTER INSERT OR UPDATE OR DELETE ON barrecode FOR EACH ROW EXECUTE FUNCTION barrecode_t_qte();
CREATE TABLE IF NOT EXISTS task (
	no_task bigserial PRIMARY KEY,
	no_barreent bigint
);
CREATE TABLE invent (
	no_invent bigserial PRIMARY KEY,
	libelle text,
	newformat boolean NOT NULL DEFAULT true,
	quarantaine integer NOT NULL DEFAULT 0,
	state integer NOT NULL DEFAULT 2
);
CREATE TABLE invmagasin (
	no_invmagasin bigserial PRIMARY KEY,
	no_invent bigint,
	no_magasin bigint
);
CREATE TABLE invnewcritmod (
	no_invnewcritmod bigserial PRIMARY KEY,
	no_invent bigint,
	no_critmod bigint
);
CREATE TABLE invnewarticle (
	no_invnewarticle bigserial PRIMARY KEY,
	no_invmagasin bigint,
	no_article bigint,
	qsi integer NOT NULL DEFAULT 0
);
CREATE TABLE dispotaille (
	no_dispotaille bigserial PRIMARY KEY,
	no_critmod bigint,
	no_libtaille bigint
);
CREATE TABLE grille_taille (
	no_grille_taille bigserial PRIMARY KEY,
	libelle text,
	tagmeta text
);
CREATE TABLE categorie1 (no_categorie1 bigserial PRIMARY KEY, libelle text);
CREATE TABLE categorie2 (no_categorie2 bigserial PRIMARY KEY, libelle text);
CREATE TABLE categorie3 (no_categorie3 bigserial PRIMARY KEY, libelle text);
CREATE TABLE categorie4 (no_categorie4 bigserial PRIMARY KEY, libelle text);
CREATE TABLE mvtcde (
	no_mvtcde bigserial PRIMARY KEY,
	no_entmvt bigint,
	no_magasinrec bigint,
	no_mvtent bigint
);
CREATE TABLE IF NOT EXISTS facture (no_facture bigserial PRIMARY KEY);
ALTER TABLE facture ADD COLUMN IF NOT EXISTS t_annulation boolean NOT NULL DEFAULT false;
CREATE TABLE IF NOT EXISTS mvtmagasinfacture (no_mvtmagasin bigint, no_facture bigint);
ALTER TABLE niveau1 ALTER COLUMN no_niveau1 ADD GENERATED BY DEFAULT AS IDENTITY;
ALTER TABLE niveau2 ALTER COLUMN no_niveau2 ADD GENERATED BY DEFAULT AS IDENTITY;
ALTER TABLE niveau3 ALTER COLUMN no_niveau3 ADD GENERATED BY DEFAULT AS IDENTITY;
ALTER TABLE niveau4 ALTER COLUMN no_niveau4 ADD GENERATED BY DEFAULT AS IDENTITY;
ALTER TABLE marque ADD COLUMN IF NOT EXISTS no_fournisseur bigint, ADD COLUMN IF NOT EXISTS tagmeta text;
ALTER TABLE classification ADD COLUMN IF NOT EXISTS tagmeta text;
ALTER TABLE collection ADD COLUMN IF NOT EXISTS tagmeta text;
ALTER TABLE libtaille ADD COLUMN IF NOT EXISTS ordre integer NOT NULL DEFAULT 0, ADD COLUMN IF NOT EXISTS tagmeta text, ADD COLUMN IF NOT EXISTS no_grille_taille bigint;
ALTER TABLE modele ALTER COLUMN no_modele ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS no_grille_taille bigint,
	ADD COLUMN IF NOT EXISTS no_categorie1 bigint,
	ADD COLUMN IF NOT EXISTS no_categorie2 bigint,
	ADD COLUMN IF NOT EXISTS no_categorie3 bigint,
	ADD COLUMN IF NOT EXISTS no_categorie4 bigint,
	ADD COLUMN IF NOT EXISTS no_pays bigint,
	ADD COLUMN IF NOT EXISTS no_etiquette bigint,
	ADD COLUMN IF NOT EXISTS typemodele integer,
	ADD COLUMN IF NOT EXISTS encombrement numeric,
	ADD COLUMN IF NOT EXISTS poids numeric,
	ADD COLUMN IF NOT EXISTS volume1 numeric,
	ADD COLUMN IF NOT EXISTS volume2 numeric,
	ADD COLUMN IF NOT EXISTS volume3 numeric,
	ADD COLUMN IF NOT EXISTS codedouane text,
	ADD COLUMN IF NOT EXISTS unite integer,
	ADD COLUMN IF NOT EXISTS tailleenvente numeric,
	ADD COLUMN IF NOT EXISTS tailleenachat numeric;
ALTER TABLE critmod ALTER COLUMN no_critmod ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS libelle text,
	ADD COLUMN IF NOT EXISTS no_saison bigint,
	ADD COLUMN IF NOT EXISTS pm boolean NOT NULL DEFAULT false;
ALTER TABLE code ALTER COLUMN no_code ADD GENERATED BY DEFAULT AS IDENTITY;
ALTER TABLE critcode ALTER COLUMN no_critcode ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS no_critmod bigint,
	ADD COLUMN IF NOT EXISTS no_libtaille bigint;
ALTER TABLE magasin ADD COLUMN IF NOT EXISTS ville text,
	ADD COLUMN IF NOT EXISTS t_nomsociete text,
	ADD COLUMN IF NOT EXISTS no_societe bigint,
	ADD COLUMN IF NOT EXISTS code_depot bigint;
ALTER TABLE article ALTER COLUMN no_article ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS pa_hc numeric NOT NULL DEFAULT 0;
ALTER TABLE entmvt ALTER COLUMN no_entmvt ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS keytlr bigint NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS libelle text,
	ADD COLUMN IF NOT EXISTS memo text,
	ADD COLUMN IF NOT EXISTS coef_pa numeric NOT NULL DEFAULT 1,
	ADD COLUMN IF NOT EXISTS no_doublemonnaie bigint,
	ADD COLUMN IF NOT EXISTS no_entmvtclone bigint;
ALTER TABLE ligmvt ALTER COLUMN no_ligmvt ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS no_critmod bigint;
ALTER TABLE detmvt ALTER COLUMN no_detmvt ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS pa_hc numeric NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS pv numeric NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS t_flag_type integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS t_maj integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS t_datevaleur date;
ALTER TABLE ligcde ADD COLUMN IF NOT EXISTS no_critmod bigint;
ALTER TABLE detcde ADD COLUMN IF NOT EXISTS no_article bigint,
	ADD COLUMN IF NOT EXISTS qt_liv integer NOT NULL DEFAULT 0;
ALTER TABLE mvtent ALTER COLUMN no_mvtent ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS politiqueprixcession integer NOT NULL DEFAULT 0;
ALTER TABLE mvtmagasin ALTER COLUMN no_mvtmagasin ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS no_magasinlien bigint,
	ADD COLUMN IF NOT EXISTS soustype integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS annulation boolean NOT NULL DEFAULT false,
	ADD COLUMN IF NOT EXISTS keytlr bigint NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS coef_pa numeric NOT NULL DEFAULT 1,
	ADD COLUMN IF NOT EXISTS coef_pa_taxe numeric,
	ADD COLUMN IF NOT EXISTS libelle text;
ALTER TABLE mvtlig ALTER COLUMN no_mvtlig ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS no_critmod bigint;
ALTER TABLE mvtdet ALTER COLUMN no_mvtdet ADD GENERATED BY DEFAULT AS IDENTITY,
	ADD COLUMN IF NOT EXISTS pvht numeric NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS pcf numeric NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS t_typeent integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS t_soustype integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS t_maj integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS manuel integer NOT NULL DEFAULT 0,
	ADD COLUMN IF NOT EXISTS t_datevaleur date;
ALTER TABLE ligvte ADD COLUMN IF NOT EXISTS keytlr bigint NOT NULL DEFAULT 0;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS maj integer NOT NULL DEFAULT 2;
-- Un magasin affiché : son code sur trois chiffres, son nom, sa ville, sa société (comme ProcedureFormatage.PMagasin)
CREATE FUNCTION FormatMagasin(integer, text, text, text) RETURNS text AS $$ SELECT lpad($1::text, 3, '0') || ' ' || concat_ws(' ', NULLIF(btrim($2), ''), NULLIF(btrim($3), ''), NULLIF(btrim($4), '')) $$ LANGUAGE sql IMMUTABLE;
-- Un code-barres interne « Prolog » : le code sans ses zéros de tête
CREATE FUNCTION calcodage(text) RETURNS text AS $$ SELECT ltrim(btrim($1), '0') $$ LANGUAGE sql IMMUTABLE;
-- Le bon d'entrée qui tient lieu d'un autre (sa copie, s'il a été remplacé), sinon lui-même
CREATE FUNCTION getentmvtclone(bigint) RETURNS bigint AS $$ SELECT COALESCE((SELECT no_entmvtclone FROM entmvt WHERE no_entmvt = $1), $1) $$ LANGUAGE sql STABLE;
-- Division sûre : 0 pour un diviseur nul
CREATE FUNCTION SDIV(numeric, numeric) RETURNS numeric AS $$ SELECT CASE WHEN COALESCE($2, 0) = 0 THEN 0 ELSE $1 / $2 END $$ LANGUAGE sql IMMUTABLE;
-- code_ent (texte) lu en numéro codé : code & 16383 le numéro, code >> 14 le préfixe
CREATE FUNCTION code_ent_et(text, integer) RETURNS bigint AS $$ SELECT $1::bigint & $2 $$ LANGUAGE sql IMMUTABLE;
CREATE OPERATOR & (LEFTARG = text, RIGHTARG = integer, FUNCTION = code_ent_et);
CREATE FUNCTION code_ent_decale(text, integer) RETURNS bigint AS $$ SELECT $1::bigint >> $2 $$ LANGUAGE sql IMMUTABLE;
CREATE OPERATOR >> (LEFTARG = text, RIGHTARG = integer, FUNCTION = code_ent_decale);

-- 003 Facturation, ses fenêtres : le fournisseur d'un bon (liste des transferts à facturer, alias fo)
ALTER TABLE mvtent ADD COLUMN IF NOT EXISTS no_fournisseur bigint;
