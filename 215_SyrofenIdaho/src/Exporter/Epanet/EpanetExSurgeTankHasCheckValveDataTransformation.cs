/*
 * Looks up a has-check-valve field once, in its constructor, by a field method and an exported
 * element class, both cast to int. There is no override, so values are transformed by
 * DataTransformationBase alone.
 */
#region Imports
using System.Collections;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;

using Syrofen.Framework;
using Syrofen.Support.Support;
#endregion

namespace Syrofen.Idaho.Exporter.Epanet
{
    /// <summary>
    /// Summary description for EpanetExSurgeTankHasCheckValveDataTransformation.
    /// </summary>
    public class EpanetExSurgeTankHasCheckValveDataTransformation : DataTransformationBase
    {
        private IField m_hasCheckValveFld;
        public EpanetExSurgeTankHasCheckValveDataTransformation(IField field, 
            IDictionary fieldAttributes, DataExchangeBase dataExchange) 
            : base(field, fieldAttributes, dataExchange)
        {
            // This lookup passes a field method where other lookups here pass an alternative type;
            // ExportedSurgeTank selects the element class.
            m_hasCheckValveFld = dataExchange.DomainDataSet.FieldManager.DomainElementField(
                "SimpleType_HasCheckValve", 
                (int) Support.Enumerations.FieldMethod.SimpleType, 
                (int)ExportedBaseWaterElementClass.ExportedSurgeTank);
        }
    }//end class EpanetExSurgeTankHasCheckValveDataTransformation
}//end namespace
