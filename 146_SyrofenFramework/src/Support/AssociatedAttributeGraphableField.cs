/*
 * Graphable field that reads values from one time series rather than from the element asked for:
 * the value getters ignore the domain element id and query the data field at the stored time
 * series id. Refresh rebinds the data field to the same-named field in the time series' current
 * DataTimeSeries collection. Name appends the time series id, so each series yields a distinct
 * field name.
 */
#region Using Directives

using System;
using System.Collections;
using System.Globalization;

using Syrofen.Domain;
using Syrofen.Support.Support;

#endregion

namespace Syrofen.Framework.Support
{
    public class AssociatedAttributeGraphableField : AssociatedAttributeField
    {
        #region Private Fields

        /// <summary>
        /// Filled from the time series' Label field on first read and kept afterwards, so later
        /// label edits are not picked up.
        /// </summary>
        private string m_Label;

        private ISupportElementManager m_TimeSeriesManager;
        private int m_TimeSeriesId;

        #endregion

        #region Constructors

        public AssociatedAttributeGraphableField(IField dataField, IUnitizedField associatedField, ISupportElementManager timeSeriesManager, int timeSeriesId)
            : base(dataField, associatedField)
        {
            m_TimeSeriesManager = timeSeriesManager;
            m_TimeSeriesId = timeSeriesId;
        }

        #endregion

        #region Public & Protected Methods

        public override double GetDoubleValue(int domainElementId)
        {
            // domainElementId is ignored; the value always belongs to TimeSeriesId.
            return ((IUnitizedField)DataField).GetDoubleValue(TimeSeriesId);
        }

        /// <summary>
        /// GetValue(int domainElementId)
        /// </summary>
        /// <param name="domainElementId"></param>
        /// <returns></returns>
        public override object GetValue(int domainElementId)
        {
            return DataField.GetValue(TimeSeriesId);
        }

        /// <summary>
        /// GetValues
        /// </summary>
        /// <returns></returns>
        public override IDictionary GetValues()
        {
            return DataField.GetValues();
        }


        /// <summary>
        /// GetValues
        /// </summary>
        /// <param name="domainElementIds"></param>
        /// <returns></returns>
        public override IDictionary GetValues(HmIDCollection domainElementIds)
        {
            // Only the unfiltered GetValues is supported; asking for specific element ids throws.
            throw new NotImplementedException(
                "GetValues set not implemented for AssociatedAttributeGraphableField");
        }

        /// <summary>
        /// Refresh
        /// </summary>
        public void Refresh()
        {
            // Fetches the time series' current DataTimeSeries collection and replaces DataField
            // with its field of the same name, so values read afterwards come from that
            // collection.
            ICollectionFieldListManager cfl = (ICollectionFieldListManager)TimeSeriesManager.SupportElementField("DataTimeSeries").GetValue(TimeSeriesId);
            DataField = cfl.Field(DataField.Name);
        }

        #endregion Public & Protected Methods

        #region Public Properties
        /// <summary>
        /// Category
        /// </summary>
        public override string Category
        {
            // Every instance reports the same fixed, unlocalized category.
            get { return "Time Series Field Data"; } // not localized
        }

        /// <summary>
        /// Label
        /// </summary>
        public override string Label
        {
            get
            {
                if (m_Label == null)
                {
                    m_Label = (string)TimeSeriesManager.ModelingElementField("Label").GetValue(m_TimeSeriesId);
                }
                return m_Label; // Not Localized
            }
        }

        /// <summary>
        /// Name
        /// </summary>
        public override string Name
        {
            get
            {
                // Invariant culture keeps the id digits stable; a base name "Flow" with id 42
                // gives "Flow42".
                return base.Name + m_TimeSeriesId.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Gets the time series id.
        /// </summary>
        /// <value>The time series id.</value>
        public int TimeSeriesId
        {
            get { return m_TimeSeriesId; }
        }

        private ISupportElementManager TimeSeriesManager
        {
            get { return m_TimeSeriesManager; }
        }

        #endregion Public Properties

    }
}
