using System;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Extends the IDFCollectionFieldListManager to force it to support the chicago storm event type of (rainstorm.)
    /// </summary>
    public class ChicagoIDFCollectionFieldListManager : IDFCollectionFieldListManager
    {
        /// <summary>
        /// Initializes a new instance of the ChicagoIDFCollectionFieldListManager class.
        /// </summary>        
        public ChicagoIDFCollectionFieldListManager(IDFStormEventTreeNodeType stormEventGroupType, string name, IDomainDataSet domainDataSet, 
			Framework.Manager.NumericPresentationManager npm, ICollectionFieldListManager stormEventsCollection)
            : base(IDFStormEventTreeNodeType.IdfTable, name, domainDataSet, npm, 0, null, null)
        {
            // The collection is kept so Load can check it has exactly one row and
            // GetIntensityUnitField can read the intensity unit from it.
            StormEventsCollection = stormEventsCollection;
        }

        /// <summary>
        /// Loads the ChicagoIDF values into the specified field.
        /// </summary>
        public override void Load(int stormEventGroupID)
        {
            // Load works on a single row, so both an empty collection and one with several rows
            // throw here, despite the message.
            if (StormEventsCollection.Count != 1)
            {
                throw new IndexOutOfRangeException("More than 1 row in the collection!");
            }
            ISupportElementManager idfManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
            // Row index 0 is passed regardless of stormEventGroupID, which this override ignores.
            LoadImpl(0, idfManager, StormEventsCollection);

			

            // Default the unit Rainfall Duration field to something more reasonable than the default.

            Syrofen.Support.Units.NumericFormatter chicagoIDFFormatter = NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(Syrofen.Framework.Support.StandardNumericFormatters.ConvertingMinutes)];

            // This runs after LoadImpl so the working unit set here replaces whatever the load
            // left on the time field; the cast assumes the field exists and is unitized.
            IUnitizedField m_managerUnitField = Field("IDFCurve_IDFTime") as IUnitizedField;
            m_managerUnitField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(chicagoIDFFormatter.DisplayUnit);
        }

        /// <summary>
        /// This class overrides the base behavior of this method in a pretty hacky way. It attempts to grab the ChicagoIDFDataInputMethod from the 
        /// collection, however, I chose to do this because f the odd issue with DomainDataSet.SupportElementManager(105)["DataInputMethod"]!=ChicagoIDFDataInputMethod
        /// </summary>
        protected override IField GetIntensityUnitField(ISupportElementManager stormEventGroupManager, ICollectionFieldListManager stormEventsCollection)
        {
			// The unit field is read from the storm events collection rather than from
			// stormEventGroupManager, which this override ignores.
			string name = "IdfDataInputMethod_IntensityUnit";
            return stormEventsCollection.Field(name);
        }

        /// <summary>
        /// This class overrides the base behavior of this method because the load method for the Chicago IDF is
        /// currently not support to support this type of call.
        /// </summary>
        protected override UnitConversionManager.UnitIndex GetIntensityUnitIndex(int idOrIndex, IField intensityUnitField)
        {
            // Always returns the IDF intensity unit, whatever the id or unit field holds.
            return UnitConversionManager.UnitIndex.CubicFeetPerSecond;
        }

        private ICollectionFieldListManager StormEventsCollection { get; set; }
    }
}
