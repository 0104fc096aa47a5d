/*
 * Records a followed service as a new ticketservice row. The caller passes the context array
 * through SetBrowseContext before saving. Init only sets the title, and LoadData shows the form
 * under the owner given to CreateRecordWindow. On save, the five context values, the message and
 * an optional planned date go into one insert, which runs as an operation; the form closes after
 * it.
 */
using System;
using System.Windows.Forms;
using AvForm;
using GestionVteBis.TicketService;
using LienSGBDM;
using LoadResources;
using RepGestionBase.Replication;

namespace Ventes
{
    // La fiche d'un service suivi (ticketservice) : le service, le magasin, le client, le prix (millièmes), la ligne vendue ; un message et une date prévue
    public partial class ModifGestionService : VForm
    {
        /// <summary>
        /// Values stay in the order given to SetBrowseContext. The save reads indexes 0 to 4, so
        /// the array must hold at least five entries.
        /// </summary>
        long?[] _Contexte;
        bool _Again;

        public ModifGestionService()
        {
            InitializeComponent();
        }

        public VForm CreateRecordWindow(Form Proprietaire)
        {
            Owner = Proprietaire;
            return this;
        }

        // No_TSParams, No_Magasin, No_Membre, prix en millièmes, No_DetVte
        public void SetBrowseContext(long?[] Contexte)
        {
            _Contexte = Contexte;
        }

        public void Init(MetierTicketService Service)
        {
            Text = LoadPack.StringFormat("Service suivi : {0}", Service.InfoService.Libelle);
        }

        public void SetAgainFlag(bool Again)
        {
            _Again = Again;
        }

        public void LoadData(string Filtre)
        {
            ShowOwned(Owner);
        }

        void bEnregistrer_Click(object sender, EventArgs e)
        {
            // The planned date is written only when the picker's checkbox is ticked, and then only
            // its date part; otherwise the column gets null.
            InstructionInsert fiche = new InstructionInsert("ticketservice", new[]
            {
                new Field("no_tsparams", _Contexte[0]), new Field("no_magasin", _Contexte[1]), new Field("no_membre", _Contexte[2]), new Field("prix", _Contexte[3]),
                new Field("no_detvte", _Contexte[4]), new Field("message", tbMessage.Text), new Field("date_prevision", dtpDate.Checked ? dtpDate.Value.Date : (DateTime?)null)
            });
            SGBDM.Action(this, c =>
            {
                Operation operation = new Operation();
                operation.Instructions.Add(fiche);
                // The insert runs on a connection taken from the context's pool and reports
                // through the context's progress object.
                operation.TraitementOperation(c.ProgressTraitment, null, c.Pool.GetConnection());
            }, t => Close());
        }
    }
}
