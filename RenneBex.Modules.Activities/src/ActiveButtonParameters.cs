/*
 * Holds string constants for ribbon tool keys, so code can name each tool by a shared constant
 * instead of repeating the literal.
 */
using System;

namespace RenneBex.Modules.Activities
{
    public class ActiveButtonParameters
    {
        public const String PredecessorColumnSettingButton = "predecessorColumnSettingButtonTool";
        /// <summary>
        /// The name starts lower-case, unlike its neighbours; use it as it stands, because renaming
        /// a public constant breaks any code that refers to it.
        /// </summary>
        public const String successorColumnSettingButton = "successorColumnSettingButtonTool";
        public const String ResourceColumnSettingButton = "ResourceColumnSettingButtonTool"; 
        public const String GroupByButtonToolButton = "GroupByButtonToolButtonTool";
        public const String LayoutSettingButtonTool = "LayoutSettingButtonTool";

        public const String OutLineButtonTool = "OutLineButtonTool";
        public const String ExportLayoutButtonTool = "ExportLayoutButtonTool";
        public const String ImportLayoutButtonTool = "ImportLayoutButtonTool";

        /// <summary>
        /// Its value ends in "RibbonGroup" rather than "ButtonTool".
        /// </summary>
        public const String ActivityExportImportRibbonGroup = "ActivityExportImportRibbonGroup";
        public const String ActivityUpdateNoteButtonTool = "ActivityUpdateNoteButtonTool";
    }
}
