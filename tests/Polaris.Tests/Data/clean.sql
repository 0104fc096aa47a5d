-- Travaux de fin de saison : les collections 10 et 11 sont purgées, 12 (2013-09-01) les suit ; 13 est récente, 14 n'a pas de date.
-- Les numéros en 9xx marquent ce qui doit rester hors quarantaine.
INSERT INTO collection (no_collection, libelle, date_debut) VALUES (10, 'Hiver 2012', '2012-09-01'), (11, 'Été 2013', '2013-03-01'),
	(12, 'Hiver 2013', '2013-09-01'), (13, 'Récente', current_date - 365), (14, 'Capsule', NULL);
INSERT INTO magasin (no_magasin, quarantaine) VALUES (1, 0), (2, 1);
INSERT INTO marque (no_marque, nom) VALUES (1, 'Nordik');
INSERT INTO niveau1 (no_niveau1, libelle) VALUES (1, 'LAINE');
INSERT INTO niveau2 (no_niveau2, libelle) VALUES (1, 'rouge');
INSERT INTO libtaille (no_libtaille, libelle) VALUES (1, 'M'), (2, 'L');
INSERT INTO modele (no_modele, code_modele, no_marque) VALUES (100, 'pcr-01', 1), (901, 'vst-02', 1), (902, 'JEA-03', 1), (103, 'SANS-04', 1);
-- 200 : articles d'un magasin fermé seulement ; 201 : aucun article ; 205 : un composant de lot seulement ; 903 : du stock ; 904 : collection récente
INSERT INTO critmod (no_critmod, no_modele, no_collection, no_niveau1, no_niveau2, t_n_artenstock, no_sequencephoto) VALUES
	(200, 100, 10, 1, 1, 0, 880), (201, 100, 11, NULL, NULL, 0, NULL), (902, 901, 10, NULL, NULL, 0, NULL),
	(903, 901, 11, NULL, NULL, 3, NULL), (904, 902, 13, NULL, NULL, 0, NULL), (205, 901, 10, NULL, NULL, 0, NULL);
INSERT INTO lotcomposant (no_lotcomposant, no_critmod) VALUES (950, 205);
-- 301 et 302 : même modèle et taille sans stock, l'un reste ; 303 seul de sa taille ; 904 vendu ; 905 en stock
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, stock) VALUES (906, 200, 2, 1, 0),
	(301, 902, 1, 1, 0), (302, 902, 2, 1, 0), (903, 902, 1, 2, 0), (904, 902, 1, 2, 0), (905, 903, 1, 1, 2);
INSERT INTO detvte (no_detvte, no_ligvte, no_article, date_vte) VALUES (900, 1, 904, '2013-05-01'), (401, NULL, 905, '2013-05-01'), (907, NULL, NULL, NULL);
UPDATE detvte SET quarantaine = 1 WHERE no_detvte = 907;

INSERT INTO entcde (no_entcde, no_collection, code_ent, date_ent, qt_cde, qt_liv, qt_ann) VALUES
	(600, 10, 'BC-1', '2012-07-01', 10, 10, 0), (901, 11, 'BC-2', '2013-01-01', 10, 5, 0), (902, 13, 'BC-3', '2024-01-01', 10, 0, 0);
INSERT INTO entmvt (no_entmvt, no_collection, code_ent, date_ent) VALUES (610, 10, 'BR-1', '2012-08-01'), (911, 13, 'BR-2', '2024-02-01');
INSERT INTO mvtent (no_mvtent, no_collection) VALUES (620, 11), (921, 13);
INSERT INTO mvtmagasin (no_mvtmagasin, no_collection, no_mvtent, code_ent, datevaleur) VALUES (630, 11, 620, 'BT-1', '2013-04-01'), (931, 13, 921, 'BT-2', '2024-04-01');
INSERT INTO entplan (no_entplan, no_collection) VALUES (640, 10), (941, 13);
INSERT INTO soldeentete (no_soldeentete, date_fin) VALUES (650, '2013-01-31'), (951, '2014-01-31');
INSERT INTO entvte (no_entvte, date_vte) VALUES (660, '2013-05-01'), (661, '2013-06-01'), (961, '2020-01-01');
INSERT INTO compterpassage (no_compterpassage, date) VALUES (670, '2013-01-01'), (971, '2015-01-01');
INSERT INTO entremisebanque (no_entremisebanque, date) VALUES (680, '2012-12-01'), (981, '2019-01-01');
INSERT INTO remisebanque (no_remisebanque, date_vte) VALUES (690, '2013-02-01'), (991, '2016-01-01');
INSERT INTO objectif (no_objectif, date_vte) VALUES (700, '2013-01-01'), (901, '2016-01-01');
INSERT INTO objectifs_vendeur (no_objectifs_vendeur, date_vte) VALUES (710, '2013-01-01'), (911, '2016-01-01');
INSERT INTO si_colis (no_si_colis, date_recu) VALUES (720, '2013-04-01'), (921, '2016-01-01');
-- 730 expédiée ; 931 en cours ; 932 récente
INSERT INTO si_entcdecli (no_si_entcdecli, date_cde, etat) VALUES (730, '2013-01-01 10:00', 3), (931, '2013-01-01 10:00', 0), (932, '2016-01-01 10:00', 2);
-- par codes barres : x40 de la collection 10 et datés avant 2013-09-01, x41 datés seulement, x42 de 2014 (pris par l'option Barres), x43 récents, x44 récents de la collection 11
INSERT INTO entprixbar (no_entprixbar, no_collection, date) VALUES (740, 10, '2013-01-01'), (741, 13, '2012-06-01'), (742, 13, '2014-06-01'), (943, 13, current_date);
INSERT INTO entmvtbar (no_entmvtbar, no_collection, date) VALUES (750, 10, '2013-01-01'), (751, 13, '2012-06-01'), (752, 13, '2014-06-01'), (953, 13, current_date);
INSERT INTO entrecbar (no_entrecbar, no_collection, date) VALUES (760, 10, '2013-01-01'), (761, 13, '2012-06-01'), (762, 13, '2014-06-01'), (963, 13, current_date), (764, 11, current_date);
INSERT INTO enttrabar (no_enttrabar, no_collection, date) VALUES (770, 10, '2013-01-01'), (771, 13, '2012-06-01'), (772, 13, '2014-06-01'), (973, 13, current_date), (774, 11, current_date);
INSERT INTO entinvbar (no_entinvbar, date) VALUES (780, '2013-01-01'), (782, '2014-06-01'), (983, current_date);
INSERT INTO planguelte (no_planguelte, datefin) VALUES (790, '2013-06-30'), (991, '2020-06-30');
INSERT INTO lotplan (no_lotplan, datefin) VALUES (800, '2013-06-30'), (901, '2020-06-30');
INSERT INTO lot (no_lot, no_lotplan) VALUES (810, 800), (911, 901);
INSERT INTO promogroup (no_promogroup, no_lotplan) VALUES (820, 800), (921, 901);
-- bons : 830 périmé, 831 rendu, 832 émis en 2015 (option Bons), 933 récent, 934 déjà en quarantaine
INSERT INTO code (no_code, code) VALUES (1, 'BA-0001 '), (2, 'BA-0002'), (3, 'BA-0003'), (4, 'BA-0004'), (5, 'BA-0005');
INSERT INTO bon (no_bon, no_code, date_emis, date_validite, date_retour, quarantaine) VALUES (830, 1, '2012-01-01', '2013-01-01', NULL, 0),
	(831, 2, '2012-01-01', NULL, '2013-02-01', 0), (832, 3, '2015-01-01', '2030-01-01', NULL, 0), (933, 4, current_date, '2099-01-01', NULL, 0),
	(934, 5, '2011-01-01', NULL, '2012-01-01', 1);
-- cartes prépayées : 840 périmée, 841 verrouillée, 842 émise en 2015 et périmée en 2016 (option Cartes), 943 récente, 944 déjà en quarantaine
INSERT INTO cp_carte (no_cp_carte, date_emit, date_validite, verrou, quarantaine) VALUES (840, '2012-01-01', '2013-01-01', false, 0),
	(841, '2020-01-01', NULL, true, 0), (842, '2015-01-01', '2016-01-01', false, 0), (943, current_date, '2099-01-01', false, 0),
	(944, '2011-01-01', NULL, true, 1);
INSERT INTO historique (no_historique, date) VALUES (850, '2010-01-01'), (951, now());
-- clients : le filtre prend ceux de Lille ; la famille 860 n'a plus personne, 861 garde Anne, 862 n'a jamais eu personne
INSERT INTO adresses (no_adresses, ville) VALUES (1, 'Lille'), (2, 'Paris');
INSERT INTO familleclient (no_familleclient, no_adresses) VALUES (860, 1), (961, 2), (862, NULL);
INSERT INTO membre (no_membre, no_familleclient, nom, prenom) VALUES (870, 860, 'Dupont', 'jean-marie'), (971, 961, 'Martin', 'anne');
-- séquences de photos : 880 d'un modèle mis en quarantaine, 881 d'un magasin fermé, 982 d'une société, 983 d'un magasin ouvert, 984 déjà en quarantaine
INSERT INTO sequencephoto (no_sequencephoto, quarantaine) VALUES (880, 0), (881, 0), (982, 0), (983, 0), (984, 1);
INSERT INTO societe (no_societe, no_sequencephoto) VALUES (1, 982);
INSERT INTO magasinphoto (no_magasinphoto, no_magasin, no_sequencephoto) VALUES (1, 2, 881), (2, 1, 983);
-- photos : 890 sans séquence, 891 d'une séquence déjà en quarantaine, 992 d'une séquence vivante
INSERT INTO photo (no_photo) VALUES (890), (891), (992);
INSERT INTO listesequencephoto (no_listesequencephoto, no_sequencephoto, no_photo) VALUES (1, 984, 891), (2, 982, 992);
