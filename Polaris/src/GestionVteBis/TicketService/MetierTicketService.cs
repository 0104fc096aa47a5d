/*
 * Loads, for a sale model, its ticket service row (id, label and tracking flag) and prints that
 * service's tickets on the ticket port. The id field is set only in Charge, and Edition uses the
 * label that Charge loaded, so Charge comes first.
 */
using System;
using System.Collections.Generic;
using ImpressionDirect;
using LoadResources;
using RepGestionBase;

namespace GestionVteBis.TicketService
{
    // Le service vendu avec un modèle (tsparams) : imprimé en tickets de service, ou suivi par une fiche (ticketservice) qui demande le client
    public class MetierTicketService
    {
        public class Info
        {
            public string Libelle { get; set; }
            public bool Suivi { get; set; }
        }

        long _NoTSParams;

        public Info InfoService { get; } = new Info();

        public static MetierTicketService Charge(ContexteMetier c, long No_Modele)
        {
            MetierTicketService service = null;
            // Returns null when the reader callback never runs. LIMIT 1 keeps at most one row, so
            // if several rows match, the first one in the database's order is used.
            c.SQLReader("SELECT no_tsparams, libelle, suivi FROM tsparams WHERE no_modele = " + No_Modele + " LIMIT 1", data =>
            {
                service = new MetierTicketService { _NoTSParams = Convert.ToInt64(data.DataReader.GetValue(0)) };
                service.InfoService.Libelle = data.DataReader.GetString(1) ?? "";
                service.InfoService.Suivi = (bool)data.DataReader.GetValue(2);
            });
            return service;
        }

        public long? GetTicketServiceNoTSParams() { return _NoTSParams; }

        // Imprime NombreDeCopy tickets du service
        public void Edition(ContexteMetier c, string Message, DateTime? DatePrevisionnel, int NombreDeCopy)
        {
            List<string> lignes = new List<string> { LoadPack.StringFormat("Ticket de service : {0}", InfoService.Libelle), Message ?? "" };
            if (DatePrevisionnel != null)
                lignes.Add(LoadPack.StringFormat("Prévu le {0}", DatePrevisionnel.Value.ToString("d", LoadPack.CurrentCulture)));
            // A copy count of zero or less prints nothing, and each copy sends the same lines.
            for (int i = 0; i < NombreDeCopy; i++)
                ImprimanteFichier.Imprime(ParamIDirect.OptionIDirect.PortTicket, lignes);
        }
    }
}
