using Listes;
using System.Data;
using System.Windows.Forms;



namespace Browse {
    /// <summary>
    /// Méthode de génération des grilles de tailles
    /// </summary>
    /// <param name="Reader">Ligne de résultat de la requête</param>
    /// <param name="l">Colonne courante dans le résultat</param>
    /// <param name="TmpTableColAdd">Tableau des nouvelles colonnes à ajouter</param>
    /// <param name="items">Liste des lignes</param>
    /// <param name="Item">Ligne courante</param>
    public delegate void PTransformeGT(IDataReader Reader, int l, BrowseColumnHeader[] TmpTableColAdd, BListViewItemCollection items, BListViewItem Item);
}
