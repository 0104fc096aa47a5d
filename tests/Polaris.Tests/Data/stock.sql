INSERT INTO magasin (no_magasin, code_magasin, nom, ville, t_nomsociete) VALUES (1, 1, 'Central', 'Lyon', 'Polaris SA'), (2, 2, 'Gare', 'Lyon', 'Polaris SA');
INSERT INTO fournisseur (no_fournisseur, nom) VALUES (1, 'Tissage'), (2, 'Cuirs');
INSERT INTO marque (no_marque, nom, no_fournisseur) VALUES (1, 'Alpha', 1), (2, 'Beta', 2);
INSERT INTO collection (no_collection, libelle, date_debut) VALUES (1, 'hiver 2026', '2026-10-01');
INSERT INTO modele (no_modele, code_modele, no_marque) VALUES (1, 'pull', 1), (2, 'sac', 2);
INSERT INTO critmod (no_critmod, no_modele) VALUES (1, 1), (2, 2);
INSERT INTO libtaille (no_libtaille, libelle, ordre) VALUES (1, 'S', 1), (2, 'M', 2), (3, 'TU', 1);
INSERT INTO dispotaille (no_dispotaille, no_critmod, no_libtaille) VALUES (11, 1, 1), (12, 1, 2), (23, 2, 3);
INSERT INTO code (no_code, code, type) VALUES (1, '3000000000011', 1), (2, '3000000000028', 1), (3, '3000000000035', 1), (4, 'P11', 2);
INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille, no_dispotaille) VALUES (1, 1, 1, 1, 11), (2, 2, 1, 2, 12), (3, 3, 2, 3, 23), (4, 4, 1, 1, 11);
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, stock, pa, pa_hc, pva, pvaht) VALUES
 (1, 1, 1, 1, 5, 10, 10, 30, 25), (2, 1, 1, 2, 5, 10, 10, 30, 25), (3, 2, 1, 3, 2, 20, 20, 60, 50), (4, 1, 2, 1, 0, 10, 10, 30, 25);
SELECT setval(pg_get_serial_sequence(t, 'no_' || t), 100) FROM unnest(ARRAY['article', 'code', 'critmod', 'modele', 'critcode', 'dispotaille']) AS t;
INSERT INTO barreent (libelle, date_modif, no_magasin, typeent, coef_pa) VALUES ('Réception décembre', '2026-12-01', 1, 1, 1), ('Inventaire', '2026-12-02', 1, 0, 1);
