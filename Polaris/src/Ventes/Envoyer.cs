using System;
using System.Net.Mail;
using LienSGBDM;
using LoadResources;
using norteRo;

namespace Ventes
{
    // Le ticket envoyé par e-mail au client, par le serveur SMTP de la configuration du démon (paramètre FichierConfigurationDemon)
    public static class Envoyer
    {
        // Parametres : l'adresse, le débit, son numéro, l'association aux photos du client, le mode école
        public static void GenererTicketPostMail(object[] Parametres)
        {
            // Parametres[1] must be a MetierDebit. Parametres[2] only appears in the subject, and
            // [4] must be a bool passed to TicketLignes.
            string email = (string)Parametres[0];
            MetierDebit debit = (MetierDebit)Parametres[1];
            // A missing or empty setting stops here, before any mail is built.
            string fichier = new ContexteFrontEnd(null).UserParams.GetParametre("FichierConfigurationDemon");
            if (string.IsNullOrEmpty(fichier))
                throw new Exception(LoadPack.Translate("Aucune configuration du démon (paramètre FichierConfigurationDemon) : le ticket ne peut pas être envoyé."));
            RepDaemon.RepDaemon demon = new RepDaemon.RepDaemon(fichier);
            // The message and the client are disposed after Send, even when Send throws.
            using (MailMessage mail = new MailMessage(demon.SmtpExpediteur, email))
            using (SmtpClient smtp = new SmtpClient(demon.SmtpServeur, demon.SmtpPort))
            {
                mail.Subject = LoadPack.StringFormat("Votre ticket n°{0}", Parametres[2]);
                // The ticket lines are joined with bare line feeds.
                mail.Body = string.Join("\n", debit.TicketLignes((bool)Parametres[4]));
                smtp.Send(mail);
            }
        }
    }
}
