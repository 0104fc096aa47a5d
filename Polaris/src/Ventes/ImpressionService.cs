using System;
using AvForm;
using GestionVteBis.TicketService;
using LoadResources;

namespace Ventes
{
    // Ce qu'imprime le ticket d'un service vendu : un message, une date prévue, le nombre de copies
    public partial class ImpressionService : VForm
    {
        public ImpressionService()
        {
            InitializeComponent();
        }

        public string Message { get { return tbMessage.Text; } }
        /// <summary>
        /// An unticked date gives null; a ticked one drops its time part.
        /// </summary>
        public DateTime? DatePrevisionnel { get { return dtpDate.Checked ? dtpDate.Value.Date : (DateTime?)null; } }
        /// <summary>
        /// Always 1 to 10, the bounds set on nudCopies.
        /// </summary>
        public int NombreDeCopy { get { return (int)nudCopies.Value; } }

        public void Init(MetierTicketService Service)
        {
            Text = LoadPack.StringFormat("Ticket de service : {0}", Service.InfoService.Libelle);
        }
    }
}
