/*
 * Converts a source double that counts hours into a DateTime for the target field. 3600000 ms per
 * hour times 10000 ticks per ms gives the ticks per hour, so 1.5 becomes 54,000,000,000 ticks,
 * which is 1:30 on DateTime's first day.
 */
using System;

using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.Support;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class DoubleToDateTimeMap : SupportElementFieldMap
    {
        public DoubleToDateTimeMap(string sourceLabel, string label, int sourceElementType, int elementType) : base(sourceLabel, label, sourceElementType, elementType){}

        protected override void SetValue(int id, object val)
        {
            double tod = (double)val;
            long ticksInOneHour = Convert.ToInt64(3600000.0 * 10000 * tod);
            DateTime dt = new DateTime(ticksInOneHour);
            Field.SetValue(id, dt);
        }
    }
}
