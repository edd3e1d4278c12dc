/*
 * Irregular input section labelled EVAP_OPTIONS that holds a DRY_ONLY entry, with public constants
 * for its option field and its YES or NO values.
 */
namespace Syrofen.SwmmInputBuilder
{
    public class SwmmEvaporationOptionsInputSubSection : SwmmInputTableSectionIrregular
    {
        public SwmmEvaporationOptionsInputSubSection()
            : base("EVAP_OPTIONS")
        {

        }
        
        //Pointers to applicable fields
        const string DRY_ONLY_LABEL = "DRY_ONLY";
        public const string DRY_ONLY_OPTION = "DryOnlyOption";
        public const string DRY_ONLY_YES = "YES";
        public const string DRY_ONLY_NO = "NO";

        #region InputSection Overrides

        protected override void InitializeHeader()
        {
            // No Op
        }

        /// <summary>
        /// Adds the DRY_ONLY label field and the option field, passing NO for the option.
        /// </summary>
        protected override void InitializeFields()
        {
            AddField(DRY_ONLY_LABEL, DRY_ONLY_LABEL);
            AddField(DRY_ONLY_OPTION, DRY_ONLY_NO);
        }

        #endregion

    }
}
