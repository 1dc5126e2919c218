using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Strings and Section across UI
    /// </summary>
    public class PropertyLoaderUIConstants
    {
        /// <summary>
        ///*  IMPORT_PREVIEW_UI section in PropertyLoader.stb file is used for PROPERTY_SELECTOR_UI related strings (Plugin based)
        ///*  and PROPERTY_SELECTOR_COMMON_UI related strings (Common to all plugins)   
        ///*  
        ///*  VariablesViewEventHandler section in PropertyLoader.stb is used for variablesview related strings (Plugin based)
        /// </summary>
        public const string PreviewSection = "IMPORT_PREVIEW_UI";


        /// <summary>
        /// Invalid chars allowed in alias and tokenized groups.
        /// </summary>
        public const string InvalidAliasChars = ".<>[]{}'\"";

        /// <summary>
        /// Default precondition per group is true
        /// </summary>
        public const string DefaultPreconditionForGroup = "True";

    }
}
