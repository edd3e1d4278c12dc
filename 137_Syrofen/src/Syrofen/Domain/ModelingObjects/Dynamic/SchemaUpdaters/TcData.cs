/*
 * Holds one catchment's ID and a dictionary from field name to a list of values, which starts
 * empty.
 */
using System.Collections.Generic;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class TcData
    {
        public TcData(int catchmentID)
        {
            CatchmentID = catchmentID;
            FieldValues = new Dictionary<string, IList<object>>();
        }

        public int CatchmentID { get; private set; }
        public IDictionary<string, IList<object>> FieldValues { get; private set; }
    }
}
