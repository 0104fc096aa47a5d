-- 003 Facturation : deux sociétés, trois magasins (euro, sauf Genève), un client (famille 1, adresse 1) et son carnet de ventes, des transferts
INSERT INTO pays (no_pays, pays) VALUES (1, 'France'), (2, 'Suisse');
INSERT INTO monnaies (no_monnaies, code_int_a, symbole) VALUES (1, 'EUR', '€'), (2, 'CHF', 'CHF');
INSERT INTO societe (no_societe, nom, adresse1, code_postal, ville, no_pays, siret, tva_intra, fact_lib) VALUES
	(1, 'Mode Sud SA', '2 quai du Port', '13002', 'Marseille', 1, '12345678900011', 'FR12345678900', 'Capital 10 000 €'),
	(2, 'Alpes Retail', '5 rue du Lac', '1201', 'Genève', 2, '', '', NULL);
INSERT INTO magasin (no_magasin, code_magasin, nom, ville, no_societe, t_nomsociete, no_monnaies) VALUES
	(1, 1, 'Marseille Centre', 'Marseille', 1, 'Mode Sud SA', 1),
	(2, 2, 'Aix', 'Aix-en-Provence', 1, 'Mode Sud SA', 1),
	(3, 3, 'Genève', 'Genève', 2, 'Alpes Retail', 2);
INSERT INTO adresses (no_adresses, no_membre, libelle, adresse1, adresse2, code_postal, ville, no_pays) VALUES
	(1, 1, 'Domicile', '12 rue des Lilas', 'Bâtiment B', '13005', 'Marseille', 1),
	(2, 1, 'Bureau', '1 place Castellane', NULL, '13006', 'Marseille', 1);
INSERT INTO familleclient (no_familleclient, no_adresses) VALUES (1, 1);
INSERT INTO membre (no_membre, no_familleclient, nom, prenom, mail) VALUES (1, 1, 'Durand', 'Claire', 'claire.durand@example.com'), (2, 1, 'Durand', 'Paul', NULL);
INSERT INTO carte (no_carte, no_membre) VALUES (1, 1), (2, 2);
INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (1, 1, '2026-12-01', 1), (2, 1, '2026-12-02', 2), (3, 2, '2026-12-03', 1), (4, 3, '2026-12-03', 1);
-- Débits : 1 et 2 de Claire à Marseille, 3 annulé, 4 de Claire à Aix, 5 de Claire à Genève (CHF), 6 de Paul à Marseille
INSERT INTO ligvte (no_ligvte, no_entvte, no_carte, n_debit, annulation) VALUES
	(1, 1, 1, 101, false), (2, 2, 1, 102, false), (3, 2, 1, 103, true), (4, 3, 1, 201, false), (5, 4, 1, 301, false), (6, 1, 2, 104, false);
INSERT INTO detvte (no_detvte, no_ligvte, pvt, remise, taxe1) VALUES
	(1, 1, 120, 0, 1.2), (2, 1, 60, 12, 1.2), (3, 2, 240, 0, 1.2), (4, 3, 30, 0, 1.2), (5, 4, 36, 0, 1.2), (6, 5, 50, 0, 1.1), (7, 6, 12, 0, 1.2);
-- Transferts sortants (sens -1) : 1 et 2 de Marseille vers Aix, 3 de Marseille vers Genève, 4 de Marseille à Claire (vente en gros, son en-tête la nomme), 5 non validé
INSERT INTO mvtent (no_mvtent, libelle, no_membre) VALUES (1, 'Réassort', NULL), (2, 'Soldes', NULL), (3, 'Gros', 1), (4, 'Brouillon', NULL);
INSERT INTO mvtmagasin (no_mvtmagasin, no_mvtent, no_magasin, no_magasinlien, typeent, maj, sens, code_ent, datevaleur, t_pvht_mvt, t_pvttc_mvt) VALUES
	(1, 1, 1, 2, 64, 2, -1, 'T001', '2026-12-04', 100, 120),
	(2, 1, 1, 2, 64, 2, -1, 'T002', '2026-12-05', 50, 60),
	(3, 2, 1, 3, 64, 2, -1, 'T003', '2026-12-05', 200, 240),
	(4, 3, 1, NULL, 64, 2, -1, 'G001', '2026-12-06', 500, 600),
	(5, 4, 1, 2, 64, 0, -1, 'T004', '2026-12-06', 10, 12);
