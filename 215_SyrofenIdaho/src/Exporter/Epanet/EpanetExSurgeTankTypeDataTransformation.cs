/*
 * Writes, for each element, the value its surge tank type field holds for that element's ID,
 * ignoring the incoming source value. The field is looked up once, in the constructor.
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
    /// SURGE TANK TYPE
    /// SIMPLE,  save and equal to INPUT value. %WATSUP%
    /// </summary>
    public class EpanetExSurgeTankTypeDataTransformation : DataTransformationBase
    {
        private IField m_surgeTankTypeFld;
        public EpanetExSurgeTankTypeDataTransformation(IField field, 
            IDictionary fieldAttributes, DataExchangeBase dataExchange) 
            : base(field, fieldAttributes, dataExchange)
        {
            m_surgeTankTypeFld = dataExchange.DomainDataSet.FieldManager.DomainElementField(
                "SurgeTankType", 
                (int) Support.Enumerations.FieldMethod.SimpleType, 
                (int)ExportedBaseWaterElementClass.ExportedSurgeTank);
        }

        protected override object TransformValueImpl(DataTransformationContext context, object sourceValue)
        {
            // Keyed by OldElementID, so the value comes straight from the model's field for that
            // element rather than from the mapped source value.
            return m_surgeTankTypeFld.GetValue(context.OldElementID);
        }
    }//end class EpanetExSurgeTankTypeDataTransformation
}//end namespace
