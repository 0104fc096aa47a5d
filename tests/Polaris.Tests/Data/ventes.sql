-- The till of the store 16384 (Lille): articles with their barcodes, a tracked service, payments, sellers, a client and its card
INSERT INTO societe (no_societe, nom, ordrecheque) VALUES (1, 'Polaris SA', 'Polaris SA');
INSERT INTO monnaies (no_monnaies, code_int_a, symbole) VALUES (1, 'EUR', '€');
INSERT INTO magasin (no_magasin, code_magasin, no_monnaies, nom, ville, no_societe) VALUES (16384, 1, 1, 'Lille Centre', 'Lille', 1);
INSERT INTO modele (no_modele, libelle, code_modele) VALUES (1, 'Pull laine', 'PULL'), (2, 'Écharpe', 'ECH'), (3, 'Retouche', 'RET'), (4, 'Étui', 'ETUI');
INSERT INTO critmod (no_critmod, no_modele) VALUES (11, 1), (12, 2), (13, 3), (14, 4);
INSERT INTO libtaille (no_libtaille, libelle) VALUES (1, 'M');
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, stock, pva) VALUES
	(101, 11, 16384, 1, 5, 49.90), (102, 12, 16384, NULL, 3, 19.90), (103, 13, 16384, NULL, 0, 15), (104, 14, 16384, NULL, 2, 9.50);
INSERT INTO code (no_code, code, type) VALUES (1, '3000000000011', 1), (2, '3000000000028', 1), (3, 'eh', 1), (4, '3000000000035', 1);
INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (1, 1, 11, 1), (2, 2, 12, NULL), (3, 3, 14, NULL), (4, 4, 13, NULL);
INSERT INTO tsparams (no_modele, libelle, suivi) VALUES (3, 'Retouche', true);
INSERT INTO reglement (no_reglement, libelle, code, type, comportement) VALUES
	(1, 'Espèces', 'ESP', 0, 1), (2, 'Carte bancaire', 'CB', 0, 0), (3, 'Chèque', 'CHQ', 2621440, 0), (4, 'Avoir', 'AV', 0, 64);
INSERT INTO vendeur (no_vendeur, no_magasin, nom, prenom) VALUES (1, 16384, 'Martin', 'Léa'), (2, 16384, 'Durand', 'Paul');
INSERT INTO membre (no_membre, nom, prenom, mail) VALUES (500, 'Dupont', 'Anne', 'anne.dupont@example.com');
INSERT INTO typecarte (no_typecarte, libelle, facture) VALUES (1, 'Fidélité', true);
INSERT INTO carte (no_carte, no_membre, no_typecarte) VALUES (9001, 500, 1);
INSERT INTO paramclient (valeur) VALUES ('MODE_ECOLE,false');
INSERT INTO clavierstactile (libelle, donnees) VALUES ('Vendeurs', '<Clavier><Taille>80</Taille><Touche Libelle="Léa" Recherche="#c:Martin" /></Clavier>');
