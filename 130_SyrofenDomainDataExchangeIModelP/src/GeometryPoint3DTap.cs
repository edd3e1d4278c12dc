/*
 * Supplies point elevations for tap nodes from a derived result field rather than a physical
 * attribute. The constructor looks up the connection-elevation result field and gives it the
 * working unit of the transformed field. GetElevation reads that field for each element and turns
 * NaN into 0.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using static Syrofen.Support.Units.UnitConversionManager;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    internal class GeometryPoint3DTap : GeometryPoint3DDataTransformation
    {
        public GeometryPoint3DTap(IField field, System.Collections.IDictionary fieldAttributes, DataExchangeBase dataExchange)
            : base(field, fieldAttributes, dataExchange)
        {
            // If the lookup or either cast throws, transformOk stays false, so the finally block
            // disposes the base before the exception propagates.
            bool transformOk = false;
            try
            {
                m_elevationField =
                    (IUnitizedField)
                    m_importer.DomainDataSet.FieldManager.ResultField("TapNodeDerivedResults_ConnectionElevation",
                    "GravityDerivedEngine", "TapNodeDerivedResults");
                m_elevationField.WorkingUnitIndex = ((IUnitizedField)m_field).WorkingUnitIndex;
                transformOk = true;
            }
            finally
            {
                if (transformOk == false)
                {
                    base.Dispose(true);
                }
            }
        }
        protected override double GetElevation(DataTransformationContext context)
        {
            double value;
            double nativeValue = m_elevationField.GetDoubleValue(context.OldElementID);
            if (Double.IsNaN(nativeValue))
            {
                value = 0;
            }
            else
            {
                value = nativeValue;
            }
            return value;
        }

        private IUnitizedField m_elevationField;
    }
}
