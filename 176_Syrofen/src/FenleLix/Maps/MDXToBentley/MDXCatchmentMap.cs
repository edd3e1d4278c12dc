/*
 * Routes an MDX element to the catchment mapper that matches its item type. It holds one Pipe
 * sub-mapper and one Area sub-mapper and reports their converted results together.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Syrofen.FenleLix.Domain.Bentley;

namespace Syrofen.FenleLix.Maps.MDXToBentley
{
    public class MDXCatchmentMap : MDXToBentleyDomainElementMapper
    {
        #region Fields

        private MDXPipeToCatchmentMap _PipeToCatchmentMap = new MDXPipeToCatchmentMap();
        private MDXAreaToCatchmentMap _AreaToCatchmentMap = new MDXAreaToCatchmentMap();

        #endregion

        #region Overridden Methods

        public override ISchemaElement Map(ISchemaElement source)
        {
            // Any item type other than Pipe or Area throws ArgumentOutOfRangeException instead of
            // producing a catchment.
            switch (source.ItemType)
            {
                case "Pipe":
                    return _PipeToCatchmentMap.Map(source);
                case "Area":
                    return _AreaToCatchmentMap.Map(source);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override IEnumerable<ISchemaElement> GetConvertedElements()
        {
            // Union lists the Area results before the Pipe results and drops duplicates by default
            // equality.
            return _AreaToCatchmentMap.GetConvertedElements().Union(_PipeToCatchmentMap.GetConvertedElements());
        }

        protected override ISchemaElement GetNewTarget()
        {
            return new Catchment();
        }
        #endregion
    }
}
