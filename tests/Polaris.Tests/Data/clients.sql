-- 007: the settings of the creations (country, card type), two countries, a shop, a card type whose floating points last 12 months, two lists.
INSERT INTO parametre (nom, valeur) VALUES ('PaysDefaut', '1'), ('CarteDefaut', '1');
INSERT INTO pays (no_pays, pays, iso_3166a2, iso_3166a3, iso_3166n1) VALUES (1, 'France', 'fr', 'fra', 250), (2, 'Belgique', 'be', 'bel', 56);
INSERT INTO magasin (no_magasin, code_magasin) VALUES (16384, 1);
INSERT INTO typecarte (no_typecarte, libelle, mois_points) VALUES (1, 'Fidélité', 12);
INSERT INTO listediffusion (libelle) VALUES ('Lettre'), ('Soldes'), ('Nouveautés');
