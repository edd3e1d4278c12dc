/*
 * Defines the LOADINGS table section, with one row per subcatchment and pollutant pair holding an
 * initial loading; no header text is set.
 */
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmLoadingsInputSection : SwmmInputTableSectionRegular
    {
        #region Constants
        public const string SUBCATCHMENT = "Subcatchment";
        public const string POLLUTANT = "Pollutant";
        public const string LOADING = "Loading";
        #endregion Constants

        public SwmmLoadingsInputSection()
            : base("LOADINGS")
        {            
        }

        protected override void InitializeHeader()
        {
        }

        protected override void InitializeFields()
        {
            AddField(SUBCATCHMENT);
            AddField(POLLUTANT);
            // Loading defaults to "0" and converts between kilograms per hectare and pounds per
            // acre.
            AddField(LOADING, "0", Unit.KilogramsPerHectare, Unit.PoundsPerAcre);
        }
    }
}
