/*
 * Computes, for each alternative, the largest rainfall intensity of the storm event it references,
 * and caches it by alternative id in the current working unit. GetValue fills the cache lazily
 * through GetMaxIntensity. That method reads the event identifier and finds the one storm event
 * collection row carrying it. If that event's IDF curve table has rows, it uses the table's top
 * intensity. Otherwise it evaluates the group's log polynomial or curve equation at fixed
 * durations and keeps the largest result. Unresolved cases give NaN. Changing WorkingUnitIndex
 * empties the cache, and bulk reads throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.StormSewer.Support.Components.Rainfall;

namespace Syrofen.StormSewer.Support.StormEvents
{
    /// <summary>
    /// Have to store maximum for use within reporting.
    /// </summary>
    public class StormEventMaxIntensityField : IUnitizedField
    {
        #region Fields

        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Starts as the storage unit, inches per hour. All cached values are expressed in this
        /// unit.
        /// </summary>
        private UnitConversionManager.UnitIndex m_workingUnit;
        /// <summary>
        /// Keyed by alternative id. Entries are removed only when WorkingUnitIndex changes, so
        /// later edits to the storm or curves are not reflected.
        /// </summary>
        IDictionary<int, double> m_intensities;
        #endregion

        #region Constructors

        public StormEventMaxIntensityField(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
            m_workingUnit = this.StorageUnitIndex;
        }

        #endregion

        #region IField Members

        /// <summary>
        /// NaN results are cached as well, so an unresolved alternative is not queried again until
        /// the working unit changes.
        /// </summary>
        public object GetValue(int id)
        {
            // The cached value is in the working unit in effect at its first read; changing
            // WorkingUnitIndex clears the cached values.
            if (!Intensities.ContainsKey(id))
                Intensities.Add(id, GetMaxIntensity(id));
            
            return Intensities[id];
        }

        public IDictionary GetValues()
        {
            throw new NotSupportedException();
        }

        public double GetDoubleValue(int id)
        {
            // The cache only ever holds doubles, so the unboxing cast matches.
            return (double)this.GetValue(id);
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get { return string.Empty; }
            set {  }
        }

        public IDictionary GetValues(HmIDCollection ids)
        {
            throw new NotSupportedException();
        }

        public string Name
        {
            get { return "StormEventMaximumIntensity"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Real; }
        }

        public string Label
        {
            // The label is looked up in the text manager using Name as the key; assigned values
            // are ignored.
            get { return TextManager.Current[this.Name]; }
            set { }
        }

        public string Category
        {
            get { return string.Empty; }
            set {  }
        }

        #endregion
        #region IUnitzedField Members

        public UnitConversionManager.UnitIndex WorkingUnitIndex
        {
            get { return m_workingUnit; }
            set
            {
                // The cache is cleared only on a real change, so assigning the same unit keeps the
                // cached values.
                if (m_workingUnit != value)
                    Intensities.Clear();
                m_workingUnit = value;
            }
        }

        public UnitConversionManager.UnitIndex StorageUnitIndex
        {
            get { return UnitConversionManager.UnitIndex.InchesPerHour; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Takes an alternative id and returns the maximum intensity in the working unit. Table
        /// data, when present, wins over equations. An empty identifier, anything other than
        /// exactly one matching row, or any other group type gives NaN.
        /// </summary>
        private double GetMaxIntensity(int alternativeId)
        {
            //special case for no events rainfall.
            IField storeventIdfield = DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", "RainfallRunoff");
            object oStormIdObj = storeventIdfield.GetValue(alternativeId);
            // Null, non-string and blank values become Guid.Empty, which skips straight to NaN.
            Guid guidIDFEvent = GetGuid(oStormIdObj);
            if (guidIDFEvent != Guid.Empty)
            {
                string strStormIDString = (string)oStormIdObj;
                Guid guidStormID = guidIDFEvent;

                ISupportElementManager manager = this.DomainDataSet.SupportElementManager(ElementID.StormEventGroup);
                IField stormGroupField = manager.SupportElementField(PropertyName.StormEventGroupType);
                IField stormCollectionField = manager.SupportElementField(PropertyName.StormEventsCollection);

                // The empty list manager is used only to obtain the identifier field for the
                // filter.
                ICollectionFieldListManager stormCollectionFieldListManager = ((ICollectionField)stormCollectionField).GetEmptyCollectionFieldListManager();
                IField filterField = stormCollectionFieldListManager.Field(PropertyName.StormEventsCollection_StormIdentifier);

                FilterContextCollection sEFilterCollection = new FilterContextCollection();
                sEFilterCollection.Add(filterField, ComparisonOperator.EqualTo, guidStormID.ToString());

                // Lists the collection rows of every storm event group whose identifier matches.
                // Zero matches or duplicate matches both fall through to NaN.
                ICrossElementFieldListManager crossElementListManager = manager.CrossElementFieldListManager(PropertyName.StormEventsCollection, new SortContextCollection(), sEFilterCollection);
                if (crossElementListManager.Count == 1)
                {
                    IField groupIdField = crossElementListManager.Field(PropertyName.ElementID);
                    // Row 0's element id is the owning storm event group, which is used for the
                    // type, the units and the curve lookup.
                    int nStormEventId = (int)groupIdField.GetValue(0);
                    StormEventGroupTypeEnum chosenStorm =
                        (StormEventGroupTypeEnum) stormGroupField.GetValue(nStormEventId);

                    ISupportElement stormEventGroupElement =
                        (ISupportElement) manager.Element(nStormEventId);
                    int nIDFCurveIndex = -1;
                    // Finds this event's row inside the group's own collection. The index stays -1
                    // if no row matches.
                    IField curveField = GetCurveFieldFor(guidStormID, nStormEventId, out nIDFCurveIndex);

                    ICollectionFieldListManager curveManager = (ICollectionFieldListManager)curveField.GetValue(nIDFCurveIndex);
                    SortContextCollection scColl = new SortContextCollection();
                    IField tempField = curveManager.Field(PropertyName.IDFCurve_IDFIntensity);
                    // Sorting by intensity in descending order puts the largest intensity at
                    // idCol[0].
                    scColl.Add(tempField, SortOrder.Descending);
                    HmIDCollection idCol = (HmIDCollection)((ISelectableManager)curveManager).SelectElementIDs(scColl, new FilterContextCollection());
                    ((IUnitizedField)tempField).WorkingUnitIndex = WorkingUnitIndex;
                    if (curveManager.Count > 0)
                    {
                        return (double)tempField.GetValue(idCol[0]);
                    }

                    // Sample durations are passed in the group's duration unit. Equation results
                    // are treated as being in the group's intensity unit and are converted to the
                    // working unit.
                    IField durationField = manager.SupportElementField("TableEquationType_DurationUnit");
                    IField intensityField = manager.SupportElementField("TableEquationType_IntensityUnit");
                    UnitConversionManager.UnitIndex durationIndex = (UnitConversionManager.UnitIndex)durationField.GetValue(nStormEventId);
                    Unit intensityUnit = UnitConversionManager.Current.UnitAt((UnitConversionManager.UnitIndex)intensityField.GetValue(nStormEventId));
                    if (chosenStorm == StormEventGroupTypeEnum.IdfPolynomialLogType)
                    {
                        // The coefficients come from row 0, the single matched row.
                        IUnitizedField coeffAField = crossElementListManager.Field("IdfPolynomialLogType_CoeffA") as IUnitizedField;
                        IUnitizedField coeffBField = crossElementListManager.Field("IdfPolynomialLogType_CoeffB") as IUnitizedField;
                        IUnitizedField coeffNField = crossElementListManager.Field("IdfPolynomialLogType_CoeffC") as IUnitizedField;
                        IUnitizedField coeffControlField = crossElementListManager.Field("IdfPolynomialLogType_CoeffD") as IUnitizedField;
                        // Eleven sample durations, from 5 to 120.
                        double [] testPoints = new double[]{5, 10, 15, 20, 30, 40, 50, 60, 80, 100, 120};
                        double[] vals = StormEventGroupLibrary.ComputeIDFLogPolynomialCurve(testPoints, 
                            coeffAField.GetDoubleValue(0), coeffBField.GetDoubleValue(0), coeffNField.GetDoubleValue(0), coeffControlField.GetDoubleValue(0),
                            durationIndex);
                        
                        if(vals.Length > 0)
                        {
                            // An ascending sort leaves the maximum last. For example, {3.1, 5.4,
                            // 2.0} becomes {2.0, 3.1, 5.4}, and 5.4 is converted.
                            Array.Sort(vals);
                            return UnitConversionManager.Current.UnitAt(WorkingUnitIndex).ConvertFrom(vals[vals.Length -1], intensityUnit); 
                        }
                    }
                    else if (chosenStorm == StormEventGroupTypeEnum.IdfCurveEquationType)
                    {
                        IUnitizedField coeffAField = crossElementListManager.Field("IdfCurveEquationType_CoeffA") as IUnitizedField;
                        IUnitizedField coeffBField = crossElementListManager.Field("IdfCurveEquationType_CoeffB") as IUnitizedField;
                        IUnitizedField coeffNField = crossElementListManager.Field("IdfCurveEquationType_ExponN") as IUnitizedField;
                        //Have to use a list of points
                        double[] testPoints = new double[] { 5, 10, 15, 20, 30, 40, 50, 60, 80, 100, 120,130,140,150,160,170,180,190,200,
                        210,220,230,240,250,260,270,280,290,300,310,320,330,340,350,360,370,380,390,400,410,420,430,440,450,460,470,480,
                        490,500,510,520,530,540,550,560,570,580,590,600,610,620,630,640,650,660,670,680,690,700,710,720,730,740,750,760,
                        770,780,790,800,810,820,830,840,850,860,870,880,890,900,910,920,930,940,950,960,970,980,990,1000,1010,1020,1030,
                        1040,1050,1060,1070,1080,1090,1100,1110,1120,1130,1140,1150,1160,1170,1180,1190,1200,1210,1220,1230,1240,1250,
                        1260,1270,1280,1290,1300,1310,1320,1330,1340,1350,1360,1370,1380,1390,1400,1420,1430,1440};
                        double[] vals = StormEventGroupLibrary.ComputeIDFCurveEquation(testPoints,
                        coeffAField.GetDoubleValue(0),
                        coeffBField.GetDoubleValue(0), coeffNField.GetDoubleValue(0), 
                            durationIndex);

                        if (vals.Length > 0)
                        {
                            Array.Sort(vals);
                            // The maximum is taken the same way as in the polynomial branch.
                            return UnitConversionManager.Current.UnitAt(WorkingUnitIndex).ConvertFrom(vals[vals.Length - 1], intensityUnit); 
                        }
                    }
                }
            }
            // Reached for group types other than the two equation types, for an equation that
            // returns no values, or when no single row matches.
            return Double.NaN;
        }

        private Guid GetGuid(object objID)
        {
            // Blank and non-string values map to Guid.Empty. Any other string must parse, or the
            // Guid constructor throws.
            if (objID != null && objID is string)
            {
                string strGuid = (string)objID;
                if (strGuid.Trim().Length == 0)
                    return Guid.Empty;
                return new Guid(strGuid);
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Returns the group collection's IDF curve field and outputs the index of the first row
        /// whose identifier matches the given Guid, or -1.
        /// </summary>
        private IField GetCurveFieldFor(Guid guid, int stormEventGroupID, out int index)
        {
            ISupportElementManager manager = this.DomainDataSet.SupportElementManager(ElementID.StormEventGroup);
            IField stormCollectionField = manager.SupportElementField(PropertyName.StormEventsCollection);
            ICollectionFieldListManager stormCollectionFieldListManager = (ICollectionFieldListManager) stormCollectionField.GetValue(stormEventGroupID);
            IField filterField = stormCollectionFieldListManager.Field(PropertyName.StormEventsCollection_StormIdentifier);

            IField idfField = stormCollectionFieldListManager.Field(PropertyName.IDFCurve);
            index = -1;
            for (int nIndex = 0;
                nIndex < stormCollectionFieldListManager.Count;
                nIndex++)
            {
                // make sure the guid matches.
                if (new Guid((string) filterField.GetValue(nIndex)).ToString() == guid.ToString())
                {
                    index = nIndex;
                    break;
                }
            }
            return idfField;
        }

        #endregion

        #region Properties

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        /// <summary>
        /// Created lazily with an initial capacity of 101.
        /// </summary>
        private IDictionary<int, double> Intensities
        {
            get
            {
                if(m_intensities == null)
                    m_intensities = DictionaryLibrary.NewDictionary<int, double>(101);

                return m_intensities;
            }
        }
        #endregion
    }
}
