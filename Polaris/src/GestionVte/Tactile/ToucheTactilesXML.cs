using System.Collections.Generic;
using System.Xml.Serialization;
using TemplateObjet;

namespace GestionVte.Tactile
{
    // Un clavier tactile de la caisse (clavierstactile.donnees) : la taille de ses touches, et ses touches (un libellé, le texte qu'elles recherchent)
    [XmlRoot("Clavier")]
    public class ToucheTactilesXML : SerializableXml<ToucheTactilesXML>
    {
        public class ToucheTactile
        {
            [XmlAttribute]
            public string Libelle { get; set; }
            [XmlAttribute]
            public string Recherche { get; set; }
        }

        /// <summary>
        /// Defaults to 60 when the XML has no Taille.
        /// </summary>
        public int Taille { get; set; } = 60;
        [XmlElement("Touche")]
        public List<ToucheTactile> Touches { get; set; } = new List<ToucheTactile>();

        public static ToucheTactilesXML LoadFromXML(string XML)
        {
            return (ToucheTactilesXML)LoadFromXMLWithError(XML);
        }

        public List<ToucheTactile> GetToucheTactiles()
        {
            // Returns the list itself, not a copy, so changes to it change the keyboard.
            return Touches;
        }
    }
}
