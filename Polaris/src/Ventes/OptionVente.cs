using TemplateObjet;

namespace Ventes
{
    // Les options de la vente (paramètre OptionVente)
    public class OptionVente : SerializableXml<OptionVente>
    {
        /// <summary>
        /// Both flags are false by default, which is also what an empty OptionVente parameter
        /// gives.
        /// </summary>
        public bool RefuserLesArticleInexistant { get; set; }
        public bool ForceLaSaisieDUnClient { get; set; }
    }
}
