/*
 * Adds IResultField to the unitized wrapper. HasResults, IsActive, NumericalEngineType and
 * ResultRecordType pass through to the wrapped field. GetValuesForElementIDs always throws
 * NotSupportedException.
 */
using System;
using System.Collections;
using System.Data;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class ElementResultsUnitizedResultCollectionField : ElementResultsUnitizedCollectionField, IResultField
    {
        #region constructors
        public ElementResultsUnitizedResultCollectionField(DataTable parentTable, IField field, int columnWidth)
            : base(parentTable, field, columnWidth)
        {}
        #endregion

        #region IResultField Members

        public IDictionary GetValuesForElementIDs(HmIDCollection ids, int scenarioID)
        {
            // Callers must read per row through GetValue or GetDoubleValue instead.
            throw new NotSupportedException("GetValuesForElementIDs not supported.");
        }

        public bool HasResults(int scenarioId)
        {
            // The wrapped field must implement IResultField, or this cast throws
            // InvalidCastException.
            return ((IResultField)Field).HasResults(scenarioId);
        }

        public bool IsActive(int scenarioId)
        {
            return ((IResultField)Field).IsActive(scenarioId);
        }

        public INumericalEngineType NumericalEngineType
        {
            get
            {
               return ((IResultField)Field).NumericalEngineType;
            }
        }

        public IResultRecordType ResultRecordType
        {
            get
            {
                return ((IResultField)Field).ResultRecordType;
            }
        }

        #endregion
    }
}
