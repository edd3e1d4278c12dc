/*
 * Keeps the polyline geometry of domain elements for one alternative as GeometryPoint arrays.
 * GetValue, SetValue and GetValues send the polyline field's attribute id to that field and pass
 * every other id to the base record. The field comes from the base GeometryField() on first use
 * and is cached, so every check compares against that one instance's Id.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
    sealed class GeometryPolylineAlternativeRecord : GeometryAlternativeRecordBase, IGeometryPolylineAlternativeRecord
    {
        IGeometryPolylineField geometryPolylineField;

        /// <summary>
        /// For the polyline id this returns the element's GeometryPoint array and ignores the unit
        /// argument; only the base path uses unit.
        /// </summary>
        public override Object GetValue(int elementID, int attributeTypeID, UnitConversionManager.UnitIndex unit)
        {
            if (attributeTypeID == this.GeometryPolylineField.Id)
            {
                return GetPoints(elementID);
            }
            else
            {
                return base.GetValue(elementID, attributeTypeID, unit);
            }
        }

        public override void SetValue(int elementID, int attributeTypeID, UnitConversionManager.UnitIndex unit, Object newVal)
        {
            // Polyline geometry goes to the polyline field; every other id goes to the base
            // record. newVal must be a GeometryPoint array or the cast throws
            // InvalidCastException.
            if (attributeTypeID == this.GeometryPolylineField.Id)
            {
                SetPoints(elementID, (GeometryPoint[])newVal);
            }
            else
            {
                base.SetValue(elementID, attributeTypeID, unit, newVal);
            }
        }

        /// <summary>
        /// For the polyline id this returns the field's own dictionary with no unit applied; other
        /// ids get the base lookup in the requested unit.
        /// </summary>
        public override IDictionary GetValues(int attributeTypeID, UnitConversionManager.UnitIndex unit)
        {
            if (attributeTypeID == this.GeometryPolylineField.Id)
            {
                return this.GeometryPolylineField.GetValues();
            }
            else
            {
                return base.GetValues(attributeTypeID, unit);
            }
        }

        public GeometryPoint[] GetPoints(int domainElementID)
        {
            return this.GeometryPolylineField.GetPoints(domainElementID);
        }

        public void SetPoints(int domainElementID, GeometryPoint[] points)
        {
            this.GeometryPolylineField.SetPoints(domainElementID, points);
        }

        public GeometryPolylineAlternativeRecord(IAlternative alternative, IAlternativeRecordDataBroker dataBroker, int domainElementTypeID)
            : base(alternative, dataBroker, domainElementTypeID)
        {
        }

        /// <summary>
        /// Gives the generic reader this record as its target, so the reader's loads go through
        /// this record.
        /// </summary>
        protected override IAlternativeRecordDataReader NewAlternativeRecordDataReader(IAlternativeRecordDataReaderBroker dataReaderBroker)
        {
            return new GenericAlternativeRecordDataReader(dataReaderBroker, this);
        }

        IGeometryPolylineField GeometryPolylineField
        {
            get
            {
                // The value is cached only once it is non-null, so a null GeometryField() result
                // is fetched again on every access. The cast throws InvalidCastException if the
                // base geometry field is not a polyline field.
                if (geometryPolylineField == null)
                {

                    geometryPolylineField = (IGeometryPolylineField)GeometryField();
                }
                return geometryPolylineField;
            }
        }
    }
}
