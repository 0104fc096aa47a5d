/*
 * Binds a list column to one or more SQL fields and counts how many fields its text holds. When
 * the column belongs to a Browse list, the field text and its count change under that list's SQL
 * lock. This keeps them in step with any other code that holds the same lock.
 */
using Listes;

namespace Browse
{
    public class BrowseColumnHeader : BColumnHeader
    {
        private string _ChampSQL = "";

        private bool _AutoGt = true;

        internal int NBChamp = 0;

        [System.ComponentModel.Description("Retourne ou définit le ou les champs SQL affichés par la colonne")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("")]
        public string ChampSQL
        {
            get
            {
                return _ChampSQL;
            }
            set
            {
                // Without a Browse owner there is no shared lock, so the same two assignments run
                // unguarded.
                if ((ListView as Browse) is Browse alv)
                {
                    lock (alv._MutexSQL)
                    {
                        _ChampSQL = value;
                        // NBChamp is one more than the value AnalytiqueVirgule returns for the new
                        // field text, and is recomputed on every assignment, including the empty
                        // default.
                        NBChamp = RepCommon.StringSQL.AnalytiqueVirgule(_ChampSQL) + 1;
                    }
                }
                else
                {
                    _ChampSQL = value;
                    NBChamp = RepCommon.StringSQL.AnalytiqueVirgule(_ChampSQL) + 1;
                }
            }
        }

        [System.ComponentModel.Description("Retourne ou définit le ou les champs SQL affichés par la colonne")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue("true")]
        public bool AutoGt
        {
            get
            {
                return _AutoGt;
            }
            set
            {
                _AutoGt = value;
            }
        }

    }
}
