using System;

namespace norteRo
{
    // Comportement d'un mode de règlement (reglement.comportement)
    [Flags]
    public enum ComportementReglement
    {
        /// <summary>
        /// Flags combine: RenduMonnaie | CompteClient is 0x03. Test one with a mask or HasFlag, not
        /// equality.
        /// </summary>
        Aucun = 0,
        RenduMonnaie = 0x01,
        CompteClient = 0x02,
        Differe = 0x40
    }
}
