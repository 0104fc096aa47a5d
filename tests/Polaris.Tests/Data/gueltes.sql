-- Two stores, three sellers, an article costing 20; tickets in January (Alice 150, 50, 320; Chloé 400) and February (Bruno 600, 700).
INSERT INTO magasin (no_magasin, code_magasin, nom) VALUES (1, 1, 'Paris'), (2, 2, 'Lyon');
INSERT INTO vendeur (no_vendeur, no_magasin, nom, prenom) VALUES (10, 1, 'Martin', 'Alice'), (11, 1, 'Petit', 'Bruno'), (12, 2, 'Durand', 'Chloé');
INSERT INTO modele (no_modele, libelle) VALUES (1, 'Veste');
INSERT INTO critmod (no_critmod, no_modele) VALUES (1, 1);
INSERT INTO article (no_article, no_critmod, pamp) VALUES (100, 1, 20);
INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES
	(1, 1, '2024-01-10', 3), (2, 1, '2024-01-11', 3), (3, 1, '2024-01-12', 3), (4, 2, '2024-01-12', 1),
	(5, 1, '2024-02-05', 3), (6, 1, '2024-02-06', 3);
INSERT INTO ligvte (no_ligvte, no_entvte, n_debit) VALUES (1, 1, 16385), (2, 2, 16386), (3, 3, 16387), (4, 4, 16385), (5, 5, 32769), (6, 6, 32770);
INSERT INTO detvte (no_detvte, no_ligvte, no_article, qt_vte, pvt, remise, no_vendeur) VALUES
	(1, 1, 100, 1, 150, 0, 10), (2, 2, 100, 1, 60, 10, 10), (3, 3, 100, 2, 320, 0, 10), (4, 4, 100, 3, 400, 0, 12),
	(5, 5, 100, 2, 600, 0, 11), (6, 6, 100, 3, 700, 0, 11);
