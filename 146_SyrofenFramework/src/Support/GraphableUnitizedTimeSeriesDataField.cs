/*
 * Exposes one time series' data as a unitized field whose working unit is the unit the series was
 * imported in. At construction it decodes the import unit stored on the time series with
 * DataUnitEncoder and writes that unit's index into the associated field, so the inherited
 * conversions map between the import unit and the storage unit. Single-value reads ignore the
 * element id and read the series' own id, and Refresh reloads the data field by name.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Support
{
    public class GraphableUnitizedTimeSeriesDataField : UnitizedTimeSeriesDataField, IGraphableUnitizedTimeSeriesDataField
    {
        #region Public Methods

        public GraphableUnitizedTimeSeriesDataField(IField dataField
            , IUnitizedField associatedField, ISupportElementManager timeSeriesManager, int timeSeriesId)
            : base(dataField, associatedField)
        {
            // Both fields must be set before the next line, because GetDataStorageUnitIndex reads
            // them; that line also changes the shared associated field itself.
            m_TimeSeriesManager = timeSeriesManager;
            m_TimeSeriesId = timeSeriesId;
            AssociatedField.WorkingUnitIndex = GetDataStorageUnitIndex();
        }

        public UnitConversionManager.UnitIndex GetDataStorageUnitIndex()
        {
            IEditField UnitField = (IEditField)TimeSeriesManager.SupportElementField("TimeSeries_ImportDataUnit");
            int encodedUnitValue = (int)UnitField.GetValue(TimeSeriesId);
            
            DataUnitEncoder encoder = new DataUnitEncoder(encodedUnitValue);

            UnitConversionManager.UnitIndex storageUnitIndex = AssociatedField.StorageUnitIndex;

            // An invalid code, one whose high half is not the encoder's marker (for example a
            // plain 0), keeps the associated field's storage unit, so no conversion happens.
            if (encoder.IsValid)
            {
                storageUnitIndex = GetDataUnitIndex(storageUnitIndex, encoder.Value);
            }

            return storageUnitIndex;
        }

        internal static UnitConversionManager.UnitIndex GetDataUnitIndex(UnitConversionManager.UnitIndex unitIndex,
            int dataUnitEnum)
        {
            // The enum is resolved within the dimension of the given unit, so the result stays in
            // the storage unit's dimension.
            Unit unit = UnitConversionManager.Current.UnitAt(unitIndex);
            Unit dataUnit = unit.Dimension.UnitFromEnum(dataUnitEnum);
            
            return UnitConversionManager.Current.UnitIndexFor(dataUnit);
        }

        public override double GetDoubleValue(int domainElementId)
        {
            // The id argument is ignored because the data field is keyed by time series id.
            return base.GetDoubleValue(TimeSeriesId);
        }

        public override Object GetValue(int domainElementId)
        {
            return base.GetValue(TimeSeriesId);
        }

        public override IDictionary GetValues(HmIDCollection domainElementIds)
        {
            throw new NotImplementedException("GetValues set not implemented for GraphableUnitizedTimeSeriesDataField");
        }

        public void Refresh()
        {
            // Swaps in the field with the same name from the series' current list, so later reads
            // see reloaded data.
            ICollectionFieldListManager dataManager = (ICollectionFieldListManager)TimeSeriesManager.SupportElementField("DataTimeSeries").GetValue((TimeSeriesId));     

            DataField = dataManager.Field(DataField.Name);
        }

        #endregion Public Methods 

        #region Public Properties (4) 

        override public string Category
        {
            get { return "Time Series Field Data"; }
        }

        override public string Label
        {
            get
            {
                // Looked up once and cached; a null result is looked up again on the next read.
                if ( m_Label == null )
                {
                    m_Label = (string)TimeSeriesManager.ModelingElementField("Label").GetValue((TimeSeriesId));
                }

                return m_Label;
            }
        }

        override public string Name
        {                
            // The id suffix keeps names, and the inherited hash-based Id, distinct per series; for
            // example data field "Flow" and id 12 give "Flow12".
            get { return base.Name + m_TimeSeriesId.ToString(CultureInfo.InvariantCulture); }
        }

        public int TimeSeriesId
        {
            get { return m_TimeSeriesId; }
        }

        #endregion Public Properties 

        #region Private Properties (1) 

        private ISupportElementManager TimeSeriesManager
        {
            get
            {
                return m_TimeSeriesManager;
            }
        }

        #endregion Private Properties 

        #region Private Members (3) 

        private string m_Label;
        private ISupportElementManager m_TimeSeriesManager;
        private int m_TimeSeriesId;

        #endregion Private Members 

    }
}
