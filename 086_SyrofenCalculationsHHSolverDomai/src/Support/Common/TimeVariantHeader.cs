using System;
using System.Collections.Generic;
using Syrofen.Domain;


namespace Syrofen.Calculations.HHSolver.Domain.Support.Common
{
    /// <summary>
    /// Contains the time based summary from time variant data
    /// </summary>
    public class TimeVariantHeader : ITimeVariantHeader
    {
        /// <summary>
        /// The number of fields used by this object.
        /// </summary>
        const int JUNCTIONFIELDCOUNT = 1;
        /// <summary>
        /// These counts must equal the number of entries GetFieldTypesFor adds for each type, for
        /// example 6 for Conduit and 8 for Pond. GetValuesOverTimeOffset relies on them to size the
        /// data.
        /// </summary>
        const int OUTFALLFIELDCOUNT = 2;
        const int PONDROUTEFIELDCOUNT = 1;
        const int CONDUITFIELDCOUNT = 6;
        const int CATCHMENTFIELDCOUNT = 1;
        const int PONDFIELDCOUNT = 8;
        const int LIDFIELDCOUNT = 12;

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeVariantHeader"/> class.
        /// </summary>
        public TimeVariantHeader()
            : this(null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeVariantHeader"/> class.
        /// </summary>
        public TimeVariantHeader(int[] elementTypeIds)
        {
            ElementTypeIDs = new List<int>();
            StartTime = 0;
            Increment = 0;
            EndTime = 0;
            NumberOfTimeSteps = 0;
            ElementIdElementTypeID = new Dictionary<int, int>();
            Statistics = new Dictionary<int, IDictionary<TimeVariantFieldType, double[]>>();
            ElementTypeIDElementIds = new Dictionary<int, IList<int>>();

            // Runs after the dictionaries are created, because it fills ElementTypeIDElementIds
            // with empty lists for every mapped type.
            InitializeElementTypeIds(elementTypeIds);
        }

        #region ITimeVariantHeader


        /// <summary>
        /// Gets the number of elements.
        /// </summary>
        /// <value>
        /// The number of elements.
        /// </value>
        public int NumberOfElements { get; private set; }

        /// <summary>
        /// Gets the element type IDs.
        /// </summary>
        /// <value>
        /// The element type IDs.
        /// </value>
        public IList<int> ElementTypeIDs { get; private set; }

        /// <summary>
        /// The ordered element type ID's for time variant data.
        /// </summary>
        public int[] OrderedElementTypeIDs { get; private set; }

        /// <summary>
        /// Adds the element id for the specified element type.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        public void AddElementId(int elementTypeID, int elementID)
        {
            // Junction-like types (inlets, weirs, hydrographs) are stored under Junction, so they
            // are listed and counted together.
            int elementTypeId = GetMappedElementTypeID(elementTypeID);
            // Element IDs are unique across all types. A repeated ID is ignored even when it comes
            // with a different type, and NumberOfElements is not incremented.
            if (!ElementIdElementTypeID.ContainsKey(elementID))
            {
                IList<int> elementIds = null;
                if (!ElementTypeIDElementIds.TryGetValue(elementTypeId, out elementIds))
                {
                    elementIds = new List<int>();
                    ElementTypeIDElementIds.Add(elementTypeId, elementIds);
                }

                elementIds.Add(elementID);
                ElementIdElementTypeID.Add(elementID, elementTypeId);
                NumberOfElements++;
            }
        }

        /// <summary>
        /// Adds the statistic.
        /// </summary>
        /// <param name="elementID">The element ID.</param>
        /// <param name="fieldType">Type of the field.</param>
        /// <param name="stats">The stats.</param>
        public void AddStatistic(int elementTypeID, TimeVariantFieldType fieldType, double[] stats)
        {
            // Statistics are keyed by the type ID exactly as passed, without the Junction mapping
            // that AddElementId applies.
            IDictionary<TimeVariantFieldType, double[]> statistics = null;
            if (!Statistics.TryGetValue(elementTypeID, out statistics))
            {
                statistics = new Dictionary<TimeVariantFieldType, double[]>();
                Statistics.Add(elementTypeID, statistics);
            }

            if (!statistics.ContainsKey(fieldType))
                statistics.Add(fieldType, new double[0]);
            // The array is stored by reference, and a later call for the same field replaces it.
            statistics[fieldType] = stats;
        }

        /// <summary>
        /// Gets the element IDs for the specified type.
        /// </summary>
        /// <param name="elementTypeID">The element type ID.</param>
        /// <returns></returns>
        public IList<int> ElementIDsFor(int elementTypeID)
        {

            // The type is mapped first, so asking for Weir returns the shared Junction list. A
            // type not set up in InitializeElementTypeIds throws KeyNotFoundException.
            return ElementTypeIDElementIds[GetMappedElementTypeID(elementTypeID)];
        }

        /// <summary>
        /// Gets the domian element type ID for the specified element ID.
        /// </summary>
        /// <param name="elementId">The node ID.</param>
        /// <returns></returns>
        public int DomainElementTypeID(int elementId)
        {
            int type = 0;
            // An unknown element ID yields 0, because TryGetValue leaves the out value at its
            // default.
            ElementIdElementTypeID.TryGetValue(elementId, out type);

            return type;
        }

        /// <summary>
        /// Gets the number of fields for this node type.
        /// </summary>
        /// <param name="typeId">The type id.</param>
        /// <returns></returns>
        public int FieldCountFor(int elementTypeID)
        {
            int elementCount = 0;
            switch ((DomainElementType)elementTypeID)
            {
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.UnitHydrograph:
                case DomainElementType.RunoffHydrograph:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.StructureInlet:
                case DomainElementType.Weir:
                case DomainElementType.CurbInlet:
                    elementCount = JUNCTIONFIELDCOUNT;
                    break;
                case DomainElementType.OutfallElementManager:
                    elementCount = OUTFALLFIELDCOUNT;
                    break;
                case DomainElementType.PondRouteElementManager:
                    elementCount = PONDROUTEFIELDCOUNT;
                    break;
                case DomainElementType.ConduitElementManager:
                    elementCount = CONDUITFIELDCOUNT;
                    break;
                case DomainElementType.CatchmentElementManager:
                    elementCount = CATCHMENTFIELDCOUNT;
                    break;
                case DomainElementType.PondElementManager:
                    elementCount = PONDFIELDCOUNT;
                    break;
                case DomainElementType.LIDElementManager:
                    elementCount = LIDFIELDCOUNT;
                    break;
                default:
                    elementCount = 0;
                    break;

            }

            return elementCount;
        }

        /// <summary>
        /// Gets the field types for the specified element type the order is from DA's so fields can be set based off this order.
        /// </summary>
        /// <param name="elementTypeId">The element type id.</param>
        /// <returns></returns>
        public IList<TimeVariantFieldType> GetFieldTypesFor(int elementTypeID)
        {
            // The field order matches the order in which values are stored for each element, so
            // changing it shifts every field read. Unknown types get an empty list.
            var fieldTypes = new List<TimeVariantFieldType>();
            switch ((DomainElementType)elementTypeID)
            {
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.UnitHydrograph:
                case DomainElementType.RunoffHydrograph:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.StructureInlet:
                case DomainElementType.Weir:
                case DomainElementType.CurbInlet:
                    fieldTypes.Add(TimeVariantFieldType.Flow);
                    break;
                case DomainElementType.OutfallElementManager:
                    fieldTypes.Add(TimeVariantFieldType.Flow);
                    fieldTypes.Add(TimeVariantFieldType.Elevation);
                    break;
                case DomainElementType.PondRouteElementManager:
                    fieldTypes.Add(TimeVariantFieldType.Flow);
                    break;
                case DomainElementType.ConduitElementManager:
                    fieldTypes.Add(TimeVariantFieldType.Flow);
                    fieldTypes.Add(TimeVariantFieldType.Infiltration);
                    fieldTypes.Add(TimeVariantFieldType.Elevation);
                    fieldTypes.Add(TimeVariantFieldType.Volume);
                    fieldTypes.Add(TimeVariantFieldType.St2Pos);
                    fieldTypes.Add(TimeVariantFieldType.St2Neg);
                    break;
                case DomainElementType.CatchmentElementManager:
                    fieldTypes.Add(TimeVariantFieldType.Flow);
                    break;
                case DomainElementType.PondElementManager:
                    fieldTypes.Add(TimeVariantFieldType.Flow);
                    fieldTypes.Add(TimeVariantFieldType.Outflow);
                    fieldTypes.Add(TimeVariantFieldType.Infiltration);
                    fieldTypes.Add(TimeVariantFieldType.Elevation);
                    fieldTypes.Add(TimeVariantFieldType.Volume);
                    fieldTypes.Add(TimeVariantFieldType.St2Pos);
                    fieldTypes.Add(TimeVariantFieldType.St2Neg);
                    fieldTypes.Add(TimeVariantFieldType.Total);
                    break;
                case DomainElementType.LIDElementManager:
                    fieldTypes.Add(TimeVariantFieldType.LID_TOTAL_INFLOW);
                    fieldTypes.Add(TimeVariantFieldType.LID_TOTAL_EVAP);
                    fieldTypes.Add(TimeVariantFieldType.LID_SURF_INFIL);
                    fieldTypes.Add(TimeVariantFieldType.LID_PAVE_PERC);
                    fieldTypes.Add(TimeVariantFieldType.LID_SOIL_PERC);
                    fieldTypes.Add(TimeVariantFieldType.LID_STOR_EXFIL);
                    fieldTypes.Add(TimeVariantFieldType.LID_SURF_RUNOFF);
                    fieldTypes.Add(TimeVariantFieldType.LID_DRAIN_OUTFLOW);
                    fieldTypes.Add(TimeVariantFieldType.LID_SURF_LEVEL);
                    fieldTypes.Add(TimeVariantFieldType.LID_PAVE_LEVEL);
                    fieldTypes.Add(TimeVariantFieldType.LID_SOIL_MOIST);
                    fieldTypes.Add(TimeVariantFieldType.LID_STOR_LEVEL);
                    break;
            }

            return fieldTypes;
        }

        /// <summary>
        /// Gets the statistic by statistic type.
        /// </summary>
        /// <param name="elementID">The element I.</param>
        /// <param name="statisticType">Type of the statistic.</param>
        /// <param name="fieldType">Type of the field.</param>
        /// <returns></returns>
        public double StatisticFor(int elementTypeID, StatisticType statisticType, TimeVariantFieldType fieldType)
        {
            if (!Statistics.ContainsKey(elementTypeID))
                return double.NaN;
            IDictionary<TimeVariantFieldType, double[]> statistics = Statistics[elementTypeID];

            if (!statistics.ContainsKey(fieldType))
                return double.NaN;
            double[] stats = statistics[fieldType];
            double stat = double.NaN;
            // stats[0] is the lower bound and stats[1] the upper bound. Any other statistic type
            // gives NaN, and an array shorter than two throws IndexOutOfRangeException.
            if (statisticType == StatisticType.Minimum)
                stat = stats[0];
            else if (statisticType == StatisticType.Maximum)
                stat = stats[1];

            return stat;
        }

        /// <summary>
        /// Number of time steps.
        /// </summary>
        /// <value>
        /// The number of time steps.
        /// </value>
        public long NumberOfTimeSteps { get; set; }

        /// <summary>
        /// The time steps in seconds.
        /// </summary>
        public double[] TimeStepsInSeconds { get; set; }

        /// <summary>
        /// The beginning time in milliseconds.
        /// </summary>
        /// <value>
        /// The start time.
        /// </value>
        public long StartTime { get; set; }
        /// <summary>
        /// The step increment value in milliseconds.
        /// </summary>
        /// <value>
        /// The increment.
        /// </value>
        public long Increment { get; set; }
        /// <summary>
        /// The end time in milliseconds.
        /// </summary>
        /// <value>
        /// The end time.
        /// </value>
        public long EndTime { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the junction channel IDs.
        /// </summary>
        public IList<int> JunctionIDs
        {
            get { return ElementTypeIDElementIds[(int)DomainElementType.IdahoJunctionElementManager]; }
        }

        /// <summary>
        /// Gets the outfall IDs.
        /// </summary>
        public IList<int> OutfallIDs
        {
            get { return ElementTypeIDElementIds[(int)DomainElementType.OutfallElementManager]; }
        }

        /// <summary>
        /// Gets the pond route IDs.
        /// </summary>
        public IList<int> PondRouteIDs
        {
            get { return ElementTypeIDElementIds[(int)DomainElementType.PondRouteElementManager]; }
        }

        /// <summary>
        /// Gets the conduit IDs.
        /// </summary>
        public IList<int> ConduitIDs
        {
            get { return ElementTypeIDElementIds[(int)DomainElementType.ConduitElementManager]; }
        }

        /// <summary>
        /// Gets the catchment IDs.
        /// </summary>
        public IList<int> CatchmentIDs
        {
            get { return ElementTypeIDElementIds[(int)DomainElementType.CatchmentElementManager]; }
        }

        /// <summary>
        /// Gets the pond IDs.
        /// </summary>
        public IList<int> PondIDs
        {
            get { return ElementTypeIDElementIds[(int)DomainElementType.PondElementManager]; }
        }

        /// <summary>
        /// Gets the LID IDs.
        /// </summary>
        public IList<int> LIDIDs { get { return ElementTypeIDElementIds[(int)DomainElementType.LIDElementManager]; } }


        /// <summary>
        /// Gets the get values over time offset.
        /// The offset to the beginning of time-variant values.
        /// </summary>
        public long GetValuesOverTimeOffset
        {
            get
            {
                // Routing and Catchment have one field each, so their counts are added without a
                // multiplier. Junction-like types are already merged into JunctionIDs.
                int outfallCount = JunctionIDs.Count;                //  junctions

                outfallCount +=
                    OutfallIDs.Count * FieldCountFor((int)DomainElementType.OutfallElementManager) +     //  outfalls
                    PondRouteIDs.Count +
                    ConduitIDs.Count * FieldCountFor((int)DomainElementType.ConduitElementManager) +
                    CatchmentIDs.Count +
                    PondIDs.Count * FieldCountFor((int)DomainElementType.PondElementManager)+
                    LIDIDs.Count * FieldCountFor((int)DomainElementType.LIDElementManager);
                // Each field value takes 4 bytes. For example, 3 junctions and 2 conduits give (3
                // + 2*6) * 4 = 60.
                return outfallCount * 4;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the mapped element type ID based off how the results are stored.
        /// </summary>
        /// <param name="elementTypeID">The element type ID.</param>
        /// <returns></returns>
        public int GetMappedElementTypeID(int elementTypeID)
        {
            switch ((DomainElementType)elementTypeID)
            {
                case DomainElementType.IdahoJunctionElementManager:
                case DomainElementType.UnitHydrograph:
                case DomainElementType.RunoffHydrograph:
                case DomainElementType.CatchBasinElementManager:
                case DomainElementType.StructureInlet:
                case DomainElementType.Weir:
                case DomainElementType.CurbInlet:
                // A storm manhole is a junction of the storm network (the dynamic products' catchments drain to manholes),
                // and the results file lists the junctions under 15 (089's reader files them so).
                case DomainElementType.ManholeElementManager:
                case DomainElementType.JunctionChamberElementManager:
                    return (int)DomainElementType.IdahoJunctionElementManager;

            }

            return elementTypeID;
        }

        #endregion


        #region private
        /// <summary>
        /// Gets or sets the statistics.
        /// </summary>
        /// <value>
        /// The statistics.
        /// </value>
        private IDictionary<int, IDictionary<TimeVariantFieldType, double[]>> Statistics { get; set; }

        /// <summary>
        /// Gets or sets the element type ID element ids.
        /// </summary>
        /// <value>
        /// The element type ID element ids.
        /// </value>
        private IDictionary<int, IList<int>> ElementTypeIDElementIds { get; set; }

        /// <summary>
        /// Gets or sets the element ID element type ID.
        /// </summary>
        /// <value>
        /// The element ID element type ID.
        /// </value>
        private IDictionary<int, int> ElementIdElementTypeID { get; set; }

        private void InitializeElementTypeIds(int[] elementTypeIds)
        {
            ElementTypeIDs.Add((int)DomainElementType.IdahoJunctionElementManager);
            ElementTypeIDs.Add((int)DomainElementType.UnitHydrograph);
            ElementTypeIDs.Add((int)DomainElementType.RunoffHydrograph);
            ElementTypeIDs.Add((int)DomainElementType.CatchBasinElementManager);
            ElementTypeIDs.Add((int)DomainElementType.StructureInlet);
            ElementTypeIDs.Add((int)DomainElementType.Weir);
            ElementTypeIDs.Add((int)DomainElementType.CurbInlet);
            ElementTypeIDs.Add((int)DomainElementType.OutfallElementManager);
            ElementTypeIDs.Add((int)DomainElementType.PondRouteElementManager);
            ElementTypeIDs.Add((int)DomainElementType.ConduitElementManager);
            ElementTypeIDs.Add((int)DomainElementType.CatchmentElementManager);
            ElementTypeIDs.Add((int)DomainElementType.PondElementManager);
            ElementTypeIDs.Add((int)DomainElementType.LIDElementManager);

            if (elementTypeIds == null)
            {
                // The default order for time-variant data is nodes and links interleaved as listed
                // below. The Junction-like types that map to Junction are not listed separately.
                OrderedElementTypeIDs = new int[7];
                OrderedElementTypeIDs[0] = (int)DomainElementType.IdahoJunctionElementManager;                 //  node
                OrderedElementTypeIDs[1] = (int)DomainElementType.OutfallElementManager;                  //  node
                OrderedElementTypeIDs[2] = (int)DomainElementType.PondRouteElementManager;                  //  link
                OrderedElementTypeIDs[3] = (int)DomainElementType.ConduitElementManager;                  //  link
                OrderedElementTypeIDs[4] = (int)DomainElementType.CatchmentElementManager;                //  node
                OrderedElementTypeIDs[5] = (int)DomainElementType.PondElementManager;                     //  node
                OrderedElementTypeIDs[6] = (int)DomainElementType.LIDElementManager;                      // node
            }
            else
            {
                // The caller's array is used as given, with no copy or check against the known
                // types.
                OrderedElementTypeIDs = elementTypeIds;
            }

            for (int i = 0; i < ElementTypeIDs.Count; i++)
            {
                int mappedTypeId = GetMappedElementTypeID(ElementTypeIDs[i]);
                // Only mapped types get a list, so the seven Junction-like types share a single
                // Junction list. This also lets the ID properties index the dictionary without a
                // key check.
                if (!ElementTypeIDElementIds.ContainsKey(mappedTypeId))
                    ElementTypeIDElementIds.Add(mappedTypeId, new List<int>());
            }
        }

        #endregion
    }
}
