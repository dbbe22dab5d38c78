/*
 * Maps type codes to display text: "None" shows as itself, and the other three take resource
 * strings that are read once, when the static dictionary is first initialized.
 */
using RenneBex.Modules.Activities.Resources;
using System.Collections.Generic;

namespace RenneBex.Modules.Activities
{
    public class UDFPrimaveraType
    {
        public UDFPrimaveraType() { }
        public static System.Collections.Generic.Dictionary<string, string> PrimaveraTypeLookup = new System.Collections.Generic.Dictionary<string, string>() { 
            { "None", "None" },
            { "AS_Global", ResourceStrings.PrimaveraType_Global_OptionText },
            { "AS_EPS", ResourceStrings.PrimaveraType_EPS_OptionText },
            { "AS_Project", ResourceStrings.PrimaveraType_Project_OptionText }
        };
    }
}
