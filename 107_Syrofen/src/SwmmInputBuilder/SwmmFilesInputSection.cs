/*
 * Defines the FILES table section with three fields, a save-or-use label, a file type and a path,
 * all empty by default and with no header text.
 */
using System;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SWMMFilesInputSection : SwmmInputTableSectionRegular
    {
        public const string SAVEORUSELABEL = "SaveOrUseLabel";
        public const string FILETYPE = "FileType";

        /// <summary>
        /// FILEPATH is also the name of the path field; none of the other value constants here is
        /// used as a default.
        /// </summary>
        public const string FILEPATH = "FILEPATH";
        public const string SAVE = "SAVE";
        public const string USE = "USE";

        public const string RAINFALL = "RAINFALL";
        public const string RUNOFF = "RUNOFF";
        public const string RDII = "RDII";
        public const string HOTSTART = "HOTSTART";
        public const string INFLOWS = "INFLOWS";
        public const string OUTFLOWS = "OUTFLOWS";


        public SWMMFilesInputSection()
            : base(SwmmSectionNames.FILES.ToString())
        { }

        protected override void InitializeHeader()
        { }

        protected override void InitializeFields()
        {
            AddField(SAVEORUSELABEL, String.Empty);
            AddField(FILETYPE, String.Empty);
            AddField(FILEPATH, String.Empty);
        }
    } 
}
