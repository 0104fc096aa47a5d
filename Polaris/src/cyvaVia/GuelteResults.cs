using System;
using System.Collections.Generic;

namespace cyvaVia
{
    /// <summary>
    /// Contient les résultats des gueltes calculés pour chaque bénéficiaire
    /// </summary>
    public class GuelteResults
    {
        /// <summary>
        /// Si les résultats sont calculés avec détails des lignes de vente dans lesquelles chaque gains ont lieu
        /// </summary>
        private bool _Detailed;
        /// <summary>
        /// Si les résultats sont calculés avec détails des lignes de vente dans lesquelles chaque gains ont lieu
        /// </summary>
        public bool Detailed { get { return _Detailed; } }

        /// <summary>
        /// Résultats pour chaque bénéficiaire
        /// </summary>
        private Dictionary<string, TotalGain> _noBeneficiaire_gain = new Dictionary<string, TotalGain>();
        /// <summary>
        /// Détails des gains par bénéficiaire
        /// </summary>
        private Dictionary<string, List<DetailGain>> _noBeneficiaire_detailsGains = new Dictionary<string, List<DetailGain>>();

        /// <summary>
        /// Crée les résultats pour l'ensemble des bénéficiaires évalués, avec ou sans liste des lignes de ventes dans lesquelles chaque gain a lieu
        /// </summary>
        /// <param name="detailed">Si les détails des gains pour chaque bénéficiaire sont également sauvegardés parmi les métadonnées</param>
        public GuelteResults(bool detailed)
        {
            // Only stored. AddGain records details whether this flag is true or false.
            _Detailed = detailed;
        }

        /// <summary>
        /// Détail d'un gain unitaire pour une vente donnée
        /// </summary>
        public class DetailGain
        {
            /// <summary>
            /// Gain effectué pour la vente considérée
            /// </summary>
            public decimal Gain = 0;
            /// <summary>
            /// Base du gain, par exemple la marge du CA total, selon le type de gueltes calculées
            /// </summary>
            public decimal Base = 0;
            /// <summary>
            /// Gain en argent à attribuer au bénéficiaire
            /// </summary>
            public decimal Recompense = 0;
            /// <summary>
            /// Base du CA pour les recompenses CA
            /// </summary>
            public decimal BaseRecompenseCA = 0;
            /// <summary>
            /// Base de la marge pour les recompenses marge
            /// </summary>
            public decimal BaseRecompenseMarge = 0;
            /// <summary>
            /// Le palier du gain atteint pour le bénéficiaire
            /// </summary>
            public decimal PalierAtteint = 0;
            /// <summary>
            /// Numéro de la ligne de vente pour laquelle le gain a lieu
            /// </summary>
            public object no_ligvte = "";
            /// <summary>
            /// Date de la vente
            /// </summary>
            public DateTime Date = DateTime.Now;
        }

        /// <summary>
        /// Somme des gains que peut effectuer un bénéficiaire à travers un ensemble de ventes
        /// </summary>
        public class TotalGain
        {
            /// <summary>
            /// Total du gain à lui attribuer
            /// </summary>
            public decimal Gain = 0;
            /// <summary>
            /// Total du pourcentage gagné
            /// </summary>
            public decimal GainPercent = 0;

            /// <summary>
            /// Ajoute un gain au gain total
            /// </summary>
            /// <param name="gain">Détail du gain à ajouter</param>
            public void Add(DetailGain gain)
            {
                // Fields cross over: the detail's Recompense feeds Gain and its Gain feeds
                // GainPercent. Example: details (Recompense 10, Gain 2) and (Recompense 5, Gain 1)
                // give Gain 15, GainPercent 3.
                Gain += gain.Recompense;
                GainPercent += gain.Gain;
            }

            /// <summary>
            /// Remplace les valeurs actuelles du gain par les valeurs du gain passé en argument
            /// </summary>
            /// <param name="gain">Gain à considérer</param>
            public void Set(DetailGain gain)
            {
                // Overwrites both totals with this single detail and discards everything
                // accumulated before.
                Gain = gain.Recompense;
                GainPercent = gain.Gain;
            }
        }

        /// <summary>
        /// Puisque les gains sont calculés de manière incrémentale ligne par ligne, si le gain est iteratif, le dernier gain étant ajouté doit également en dernier être écrasé par le gain final, une ligne qui évolue après coup uniquement pour le gain final
        /// </summary>
        /// <param name="noBeneficiaire">Numéro du bénéficiaire à modifier</param>
        /// <param name="finalGain">Gain final</param>
        public void SetFinalGain(string noBeneficiaire, DetailGain finalGain)
        {
            // An unknown beneficiary is ignored, so no entry is created. Only the total changes;
            // the detail list keeps the earlier lines.
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire) == true)
            {
                _noBeneficiaire_gain[noBeneficiaire].Set(finalGain);
            }
        }


        /// <summary>
        /// Ajoute un nouveau gain qu'un bénéficiaire a droit de recevoir
        /// </summary>
        /// <param name="noBeneficiaire">Bénéficiaire qui a droit au gain</param>
        /// <param name="gain">Gain</param>
        /// <param name="iteratif">Si le bénéficiaire a droit à l'intégralité du gain ou seulement sur un intervalle de CA</param>
        public void AddGain(string noBeneficiaire, DetailGain gain, bool iteratif)
        {
            // Both dictionaries get the key together. The lookup methods test one dictionary and
            // index the other, which only works while their keys stay identical.
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire) == false)
            {
                _noBeneficiaire_gain.Add(noBeneficiaire, new TotalGain());
                _noBeneficiaire_detailsGains.Add(noBeneficiaire, new List<DetailGain>());
            }
            // Iterative gains accumulate and the others replace. Example: gains of 10 then 15 give
            // 25 when iterative, 15 when not.
            if (iteratif == true)
            {
                _noBeneficiaire_gain[noBeneficiaire].Add(gain);
            }
            else
            {
                _noBeneficiaire_gain[noBeneficiaire].Set(gain);
            }
            // The detail is always appended, even when the total was only replaced. The base sums
            // below therefore cover every recorded line, not just the one kept in the total.
            _noBeneficiaire_detailsGains[noBeneficiaire].Add(gain);
        }

        /// <summary>
        /// Retourne pour un bénéficiaire la somme des bases de ses gains, par exemple le chiffre d'affaire des ventes à prix variables ou le chiffre de marge similaire, selon le type de gueltes
        /// </summary>
        /// <param name="noBeneficiaire">Numéro du bénéficiaire</param>
        /// <returns></returns>
        public decimal GetBaseGains(string noBeneficiaire)
        {
            decimal val = 0;
            // An unknown beneficiary yields 0 rather than an error.
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire) == true)
            {
                foreach (DetailGain gain in _noBeneficiaire_detailsGains[noBeneficiaire])
                {
                    val += gain.Base;
                }
            }
            return val;
        }

        /// <summary>
        /// Retourne la somme des bases des recompenses CA d'un bénéficiaire
        /// </summary>
        /// <param name="noBeneficiaire">Numéro du bénéficiaire dont trouver la somme des bases de recompenses CA</param>
        /// <returns></returns>
        public decimal GetTotalGainsCA(string noBeneficiaire)
        {
            decimal val = 0;
            // An unknown beneficiary yields 0.
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire) == true)
            {
                foreach (DetailGain gain in _noBeneficiaire_detailsGains[noBeneficiaire])
                {
                    val += gain.BaseRecompenseCA;
                }
            }
            return val;
        }

        /// <summary>
        /// Retourne le total de la marge des gains d'un bénéficiaire
        /// </summary>
        /// <param name="noBeneficiaire"></param>
        /// <returns>Total de la marge des gains d'un bénéficiaire</returns>
        public decimal GetTotalGainsMarge(string noBeneficiaire)
        {
            decimal val = 0;
            // An unknown beneficiary yields 0.
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire) == true)
            {
                foreach (DetailGain gain in _noBeneficiaire_detailsGains[noBeneficiaire])
                {
                    val += gain.BaseRecompenseMarge;
                }
            }
            return val;
        }


        /// <summary>
        /// Retourne les numéros des bénéficiaires ayant droit d'obtenir des gueltes
        /// </summary>
        /// <returns>Numéros des bénéficiaires</returns>
        public string[] GetNoBeneficiaires()
        {
            List<string> nos = new List<string>();

            // The order follows Dictionary enumeration, which is not specified, so it need not
            // match insertion order.
            foreach (var val in _noBeneficiaire_gain.Keys)
            {
                nos.Add(val);
            }

            return nos.ToArray();
        }

        /// <summary>
        /// Retourne la somme des gains qu'un bénéficiaire a droit d'obtenir
        /// </summary>
        /// <param name="noBeneficiaire">Numéro du bénéficiaire dont récupérer les gains</param>
        /// <returns></returns>
        public TotalGain GetGain(string noBeneficiaire)
        {
            if (_noBeneficiaire_gain.ContainsKey(noBeneficiaire) == true)
            {
                // Returns the stored instance, so Add or Set on it changes the recorded totals.
                return _noBeneficiaire_gain[noBeneficiaire];
            }
            // A fresh zero total for an unknown beneficiary; it is not stored, so changes to it
            // are lost.
            return new TotalGain();
        }

        /// <summary>
        /// Retourne tous les détails des gains d'un bénéficiaire
        /// </summary>
        /// <param name="noBeneficiaire">Numéro du bénéficiaire dont récupérer les gains</param>
        /// <returns></returns>
        public IEnumerable<DetailGain> GetDetailGainsFor(string noBeneficiaire)
        {
            if (_noBeneficiaire_detailsGains.ContainsKey(noBeneficiaire) == true)
            {
                // Returns the internal list itself, so a caller that casts and modifies it alters
                // the stored details.
                return _noBeneficiaire_detailsGains[noBeneficiaire];
            }
            // Empty sequence for an unknown beneficiary, so callers can enumerate without a null
            // check.
            return new DetailGain[] { };
        }
    }
}
