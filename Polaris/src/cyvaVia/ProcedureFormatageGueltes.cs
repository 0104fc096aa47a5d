/*
 * Formatting procedure that turns a trigger-type value, taken from the first reader argument, into
 * its short display label.
 */
using System;

using RepCommon;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using LoadResources;

namespace cyvaVia
{


    public static class ProcedureFormatageGueltes
    {

        public static string PTypeDeclencheurGuelte(IParamsValues UserParams,
                                                    IDonneeTransform IDonneeTransform,
                                                    params object[] Reader)
        {
            try {
                TypeDeclencheur TypeGuelte;
                // Accepts either an actual TypeDeclencheur or any value Convert.ToInt32 handles,
                // for example the integer 2, which maps to CAPeriode.
                if (Reader[0] is TypeDeclencheur)
                    TypeGuelte = (TypeDeclencheur)Reader[0];
                else
                    TypeGuelte = (TypeDeclencheur)Convert.ToInt32(Reader[0]);
                // Keeps only the trimmed text before the first '='. A description with no '=' is
                // returned whole.
                return EnumDescription.ReturnDescription(TypeGuelte).Split('=')[0].Trim();
            }
            catch
            {
                // A missing argument, an unconvertible value or any other failure yields an empty
                // label instead of an exception.
                return "";
            }
        }
    }
}
