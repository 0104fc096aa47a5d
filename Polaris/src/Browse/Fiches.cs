/*
 * Keeps one static list of open IFormLier forms: Add registers a form, ControlList prunes disposed
 * entries, and Remove unregisters a form and disposes it if still live.
 */
namespace Browse
{
    using System;
    using System.Collections.Generic;

    public abstract class Fiches
    {
        public static List<IFormLier> FicheEncours = new List<IFormLier>();

        public static void ControlList()
        {
            // c advances only when nothing was removed, because RemoveAt shifts the next entry
            // into slot c.
            for (int c = 0; c < FicheEncours.Count; )
            {
                if (FicheEncours[c].IsDisposed)
                {
                    FicheEncours.RemoveAt(c);
                }
                else
                {
                    c++;
                }
            }
        }

        public static void Add(IFormLier IFormLier)
        {
            FicheEncours.Add(IFormLier);
        }

        public static void Remove(IFormLier IFormLier)
        {
            // Forms not in the list are ignored and left undisposed.
            if (FicheEncours.Contains(IFormLier))
            {
                FicheEncours.Remove(IFormLier);
                if (!IFormLier.IsDisposed)
                {
                    IFormLier.Dispose();
                }
            }
        }
    }




}
