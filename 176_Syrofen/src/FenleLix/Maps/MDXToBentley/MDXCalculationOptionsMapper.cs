/*
 * Produces an empty Bentley CalculationOptions element for the MDX import; no field maps are
 * added, so no source value is copied onto it.
 */
using Syrofen.FenleLix.Domain.Bentley;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public class MDXCalculationOptionsMapper : MDXToBentleyMapperBase
    {
        #region MDXToBentleyMapperBase Members

        protected override ISchemaElement GetNewTarget()
        {
            return new CalculationOptions();
        }

        protected override void InitializeFieldMaps()
        {
        }

        #endregion
    }
}
