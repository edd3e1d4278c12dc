/*
 * Turns irregular channel cross-section data into the NC, X1 and GR cards of the TRANSECTS section
 * of one SWMM input file. The data comes either from a domain element (cross section node,
 * headwall or conduit) or from a catalog conduit. One shared builder per input file is created
 * through InitializeInstance and keeps per-build scratch state, so each build runs in a fixed
 * order: reset the scratch lists, pick the active data chunk and field map, read the point rows,
 * derive bank stations and Manning's values, then write the cards. Data chunks and field maps are
 * built lazily and kept for the builder's lifetime, and catalog conduit results are cached by ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Units;

namespace Syrofen.SwmmInputBuilder
{
    public class SwmmTransectBuilder
    {
        #region Private Nested Types
        /// <summary>
        /// These enumerated values are what can be passed into the GetIrregularChannelValue method to get back the associated value
        /// </summary>
        private enum IrregularChannelFields
        {
            /// <summary>
            /// Each member is a key into both field maps, which turn it into the column name for
            /// the active source; every member has an entry in each map, so
            /// GetIrregularChannelValue can look up any of them.
            /// </summary>
            Mannings,
            LeftBankStation,
            RightBankStation,
            LeftMannings,
            RightMannings,
            ChannelMannings,
            IrregularCollection,
            IrregularCollectionCount,
            IrregularCollection_Station,
            IrregularCollection_Elevation,
            IrregularCollection_Mannings,
            RoughnessType,
        }
        #endregion
        #region Regular Fields
        /// <summary>
        /// The TRANSECTS section of _InputFile, fetched once in the constructor; every card row
        /// written by this builder comes from it.
        /// </summary>
        private SwmmTransectsInputSection _TransectSection;
        private SwmmInputFile _InputFile;
        #endregion
        #region Private Data Chunks
        /// <summary>
        /// One lazily created chunk per source type, reached through the properties further down;
        /// _ActiveDataChunk points at whichever one the current build reads from.
        /// </summary>
        SwmmDataHelper.DataChunk _CataologConduitChunk;
        SwmmDataHelper.DataChunk _ActiveDataChunk;
        SwmmDataHelper.DataChunk _ConduitChunk;
        SwmmDataHelper.DataChunk _CxDataChunk;
        SwmmDataHelper.DataChunk _HwCxDataChunk;
        #endregion


        #region Singleton Implementation
        /// <summary>
        /// Shared builder; it is null until InitializeInstance runs and again after PurgeInstance,
        /// so Instance returns null outside that window.
        /// </summary>
        private static SwmmTransectBuilder _Instance;

        /// <summary>
        /// Creates a fresh builder bound to file, replacing any earlier instance together with its
        /// cached chunks, field maps and catalog conduit results.
        /// </summary>
        public static void InitializeInstance(SwmmInputFile file)
        {
            _Instance = new SwmmTransectBuilder(file);
        }

        public static SwmmTransectBuilder Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Drops the shared builder and everything it cached; a later InitializeInstance call is
        /// needed before Instance is usable again.
        /// </summary>
        public static void PurgeInstance()
        {
            _Instance = null;
        }
        #endregion
    
        #region Temporary Storage Fields
        /// <summary>
        /// Element or catalog conduit ID whose values GetIrregularChannelValue and BuildModifiers
        /// read; it is set at the start of each build.
        /// </summary>
        int _CurrentElementID;

        /// <summary>
        /// Scratch values for the transect being built, shared between the build steps instead of
        /// being passed along and overwritten on each build.
        /// </summary>
        double _LeftBankStation = 0;
        double _RightBankStation = 0;
        double _LeftMannings = 0;
        double _RightMannings = 0;
        double _ChannelMannings = 0;
        double _StationModifier = 0;
        double _ElevationModifier = 0;
        double _MeanderModifier = 0;
        RoughnessTypeEnum _RoughnessType;

        /// <summary>
        /// Parallel lists filled row by row in BuildStationData, so index i of each list describes
        /// the same point.
        /// </summary>
        List<double> _Stations;
        List<double> _Elevations;
        List<double> _Roughnesses;
        /// <summary>
        /// Vertical extent of the stored points (highest minus lowest elevation), handed back to
        /// callers as conduitRise.
        /// </summary>
        double _ConduitRise;

        /// <summary>
        /// Maps a catalog conduit ID to its conduit rise once that conduit's transect has been
        /// written, so repeated requests skip rebuilding.
        /// </summary>
        Dictionary<int, double> _CreatedCatalogConduitTransects = new Dictionary<int, double>();

        /// <summary>
        /// _ActiveFieldMap is the map for the current build, either DomainElementFieldMap or
        /// SupportElementFieldMap.
        /// </summary>
        private Dictionary<IrregularChannelFields, string> _ActiveFieldMap;
        private Dictionary<IrregularChannelFields, string> _DomainElementFieldMap;
        private Dictionary<IrregularChannelFields, string> _SupportElementFieldMap;
        #endregion

        #region Constructor
        /// <summary>
        /// Private, so builders come only from InitializeInstance; the explicit cast throws
        /// InvalidCastException if the TRANSECTS section is of another type.
        /// </summary>
        private SwmmTransectBuilder(SwmmInputFile file)
        {
            _InputFile = file;
            _TransectSection = (SwmmTransectsInputSection)file.GetSection("TRANSECTS");
        }
        #endregion

        #region Build Methods
        /// <summary>
        /// Writes one transect named channelName for a domain element. InitializeNewTransect must
        /// clear the lists before BuildStationData appends to them. BuildStationData must run
        /// before BuildRougnessData, because the roughness step uses the stored stations and
        /// roughnesses and may keep the bank stations derived from them. conduitRise is the
        /// elevation range found while reading the points.
        /// </summary>
        public void BuildTransectFromDomainElement(string channelName, int elementID, DomainElementType domType, out double conduitRise)
        {
            _CurrentElementID = elementID;

            ////purges all the data temporary storage fields
            InitializeNewTransect();

            // The data chunk depends on the element type, while the field map is the same for
            // every domain type.
            SetActiveDomainDataChunk(domType);
            _ActiveFieldMap = DomainElementFieldMap;

            BuildStationData();
            BuildRougnessData();

            // Only the domain path reads modifiers; the catalog path leaves them at the zero set
            // by InitializeNewTransect.
            BuildModifiers();

            BuildTransectFromDomainData(channelName);

            conduitRise = _ConduitRise;
        }

        /// <summary>
        /// Writes a transect for a catalog conduit the first time its ID is seen and records the
        /// resulting rise. Later calls with the same ID write no cards and only return the stored
        /// rise, whatever channelName they pass.
        /// </summary>
        public void BuildTransectFromCatalogConduit(string channelName, int catalogConduitID, out double conduitRise)
        {
            conduitRise = 0;

            if (_CreatedCatalogConduitTransects.ContainsKey(catalogConduitID) == false)
            {
                _CurrentElementID = catalogConduitID;
                //purges all the data temporary storage fields
                InitializeNewTransect();

                // Catalog conduits always read from the support element chunk through the support
                // field map.
                _ActiveDataChunk = CatalogConduitChunk;
                _ActiveFieldMap = SupportElementFieldMap;
                BuildStationData();
                BuildRougnessData();

                BuildTransectFromDomainData(channelName);

                // Add cannot hit a duplicate key here, because the ContainsKey check guards this
                // block.
                _CreatedCatalogConduitTransects.Add(catalogConduitID, _ConduitRise);

                // conduitRise still holds 0 at this point, so this clears the shared rise field;
                // the value handed back comes from the dictionary on the next line.
                _ConduitRise = conduitRise;
            }
            conduitRise = _CreatedCatalogConduitTransects[catalogConduitID];
        }

        /// <summary>
        /// this method assumes all the data fields have been set
        /// </summary>
        /// <param name="channelName"></param>
        private void BuildTransectFromDomainData(string channelName)
        {
            // The arguments follow BuildTransect's parameter order, with the right bank before the
            // left bank and the Manning's values ordered right, channel, left.
            BuildTransect(channelName, _Stations, _Elevations, _RightBankStation, _LeftBankStation, _RightMannings, _ChannelMannings, _LeftMannings, _MeanderModifier, _StationModifier, _ElevationModifier);
        }

        /// <summary>
        /// initializes the modifier and collection fields to their defaults
        /// </summary>
        private void InitializeNewTransect()
        {
            // Bank stations and Manning's values are not reset here. BuildStationData sets the
            // bank stations only when rows exist, and BuildRougnessData sets the Manning's values
            // for the roughness types it handles.
            _MeanderModifier = 0;
            _StationModifier = 0;
            _ElevationModifier = 0;
            _Elevations = new List<double>();
            _Stations = new List<double>();
            _Roughnesses = new List<double>();
        }

        /// <summary>
        /// Sets the acitve data chunk based on the element type passed
        /// </summary>
        /// <param name="domType"></param>
        private void SetActiveDomainDataChunk(DomainElementType domType)
        {
            // Picks the chunk matching the element type; any other type leaves _ActiveDataChunk as
            // it was, which is null before the first build.
            switch (domType)
            {
                case DomainElementType.CrossSectionNodeElementManager:
                    _ActiveDataChunk = CxDataChunk;
                    break;
                case DomainElementType.Headwall:
                    _ActiveDataChunk = HwCxDataChunk;
                    break;
                case DomainElementType.ConduitElementManager:
                    _ActiveDataChunk = ConduitDataChunk;
                    break;
            }
        }

        /// <summary>
        /// ///Gets the roughness data from the active domain element.  
        /// sets mannings n values and bank stations to their values
        /// if bank stations are not defined calculates the bank stations and mannings n values
        /// </summary>
        private void BuildRougnessData()
        {
            // The roughness type and both stored bank stations are read for every type, though
            // only the bank channel and horizontal segment cases use the stations. The (double)
            // casts unbox, so the chunk must return boxed double values for these columns.
            _RoughnessType = (RoughnessTypeEnum)GetIrregularChannelValue(IrregularChannelFields.RoughnessType);
            double dataLeftBankStation = (double)GetIrregularChannelValue(IrregularChannelFields.LeftBankStation);
            double dataRightBankStation = (double)GetIrregularChannelValue(IrregularChannelFields.RightBankStation);

            switch (_RoughnessType)
            {
                case RoughnessTypeEnum.BankChannel_RoughnessType:

                    _LeftMannings = (double)GetIrregularChannelValue(IrregularChannelFields.LeftMannings);
                    _RightMannings = (double)GetIrregularChannelValue(IrregularChannelFields.RightMannings);
                    _ChannelMannings = (double)GetIrregularChannelValue(IrregularChannelFields.ChannelMannings);

                    _LeftBankStation = dataLeftBankStation;
                    // This case, and horizontal roughness with defined banks, use the stored bank
                    // stations. Otherwise the lowest and highest station found by BuildStationData stay.
                    _RightBankStation = dataRightBankStation;

                    break;
                case RoughnessTypeEnum.Single_RoughnessType:

                    // One Manning's n for the whole section is copied to the left, right and
                    // channel values.
                    _ChannelMannings = (double)GetIrregularChannelValue(IrregularChannelFields.Mannings);
                    _LeftMannings = _ChannelMannings;
                    _RightMannings = _ChannelMannings;
                    break;
                case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
                    // When any stored bank station is defined, the split uses the stored bank
                    // stations; otherwise the average roughness is used.
                    this.SetRoughnessDataFromHorizontalRoughnesses(dataLeftBankStation, dataRightBankStation);
                    break;
            }
        }

        ///calculates the roughness data based on horzontal roughness type
        ///assumes conduit data is stored in this._stations and this._roughnesses
        ///assumes data left bank station is not equal to data right bank station
        private void SetRoughnessDataFromHorizontalRoughnesses(double dataLeftBankStation, double dataRightBankStation)
        {
            // Point counts and roughness sums for the left overbank, right overbank and channel,
            // used to average the per-point roughnesses.
            int leftIndexCount = 0; int rightIndexCount = 0; int channelIndexCount = 0;
            double leftRoughnessSum = 0; double rightRoughnessSum = 0; double channelRoughnessSum = 0;

            ///if neither bank stations are defined then use the average manning n
            if (dataLeftBankStation == 0 && dataRightBankStation == 0)
            {
                double nSum = 0;
                foreach (double n in _Roughnesses) { nSum += n; }
                // An empty roughness list gives 0 instead of dividing by zero; this branch does
                // not set the bank stations, so the station extremes from BuildStationData remain.
                double averageN = _Roughnesses.Count > 0 ? nSum / _Roughnesses.Count : 0;
                _LeftMannings = averageN;
                _RightMannings = averageN;
                _ChannelMannings = averageN;

                return;
            }

            // Only one bank needs to be nonzero to reach this point; the other is used as stored,
            // even when it is 0.
            _LeftBankStation = dataLeftBankStation;
            _RightBankStation = dataRightBankStation;

            ///get the manning's n sums and counts for the left, the right and the channel portions
            for (int i = 0; i < _Stations.Count; i++)
            {
                // A point at or left of the left bank goes to the left part, a point right of the
                // right bank goes to the right part, and the rest, including a point exactly on
                // the right bank, go to the channel. Example: stations 0, 5, 10, 15, 20 with n
                // 0.05, 0.04, 0.02, 0.03, 0.06 and banks 5 and 15 give left (0.05+0.04)/2 = 0.045,
                // channel (0.02+0.03)/2 = 0.025 and right 0.06.
                double station = _Stations[i];
                if (station <= _LeftBankStation)
                {
                    leftIndexCount++;
                    leftRoughnessSum += _Roughnesses[i];
                }
                else if (station > _RightBankStation)
                {
                    rightIndexCount++;
                    rightRoughnessSum += _Roughnesses[i];
                }
                else
                {
                    channelIndexCount++;
                    channelRoughnessSum += _Roughnesses[i];
                }
            }
            ///calculate the average manning's n for each portion
            _LeftMannings = leftIndexCount > 0 ? leftRoughnessSum / leftIndexCount : 0;
            // A part with no points gets 0 rather than a division by zero.
            _ChannelMannings = channelIndexCount > 0 ? channelRoughnessSum / channelIndexCount : 0;
            _RightMannings = rightIndexCount > 0 ? rightRoughnessSum / rightIndexCount : 0;
        }

        ///Sets the station, elevation and meander modifiers to their declared values
        private void BuildModifiers()
        {
            // These column names are used directly rather than through the field map, and only the
            // domain element chunk registers them, so this step suits domain elements only.
            _StationModifier = (double)_ActiveDataChunk.GetValue("IrregularChannelType_StationsModifier", _CurrentElementID);
            _ElevationModifier = (double)_ActiveDataChunk.GetValue("IrregularChannelType_ElevationsModifier", _CurrentElementID);
            _MeanderModifier = (double)_ActiveDataChunk.GetValue("IrregularChannelType_MeanderModifier", _CurrentElementID);
        }

        ///Sets the station and elevation data
        private void BuildStationData()
        {
            // The count comes from its own column and sets how many rows are read; the cast needs
            // a boxed int. A count of 0 leaves the lists empty, the rise at 0 and the bank
            // stations untouched.
            int dataTableCount = (int)GetIrregularChannelValue(IrregularChannelFields.IrregularCollectionCount);
            _ConduitRise = 0;
            if (dataTableCount > 0)
            {
                double lowElevation = double.MaxValue;
                double highElevation = double.MinValue;
                double lowStation = double.MaxValue;
                double highStation = double.MinValue;
                // The collection holds the point rows; its sub-fields are found by the mapped
                // names on the collection itself, not through the data chunk.
                ICollectionFieldListManager data = (ICollectionFieldListManager)GetIrregularChannelValue(IrregularChannelFields.IrregularCollection);
                IField stationField = data.Field(_ActiveFieldMap[IrregularChannelFields.IrregularCollection_Station]);
                IField elevationField = data.Field(_ActiveFieldMap[IrregularChannelFields.IrregularCollection_Elevation]);
                IField roughnessField = data.Field(_ActiveFieldMap[IrregularChannelFields.IrregularCollection_Mannings]);
                for (int i = 0; i < dataTableCount; i++)
                {
                    double elevation = (Double)elevationField.GetValue(i);
                    double station = (Double)stationField.GetValue(i);
                    double roughness = (Double)roughnessField.GetValue(i);

                    _Elevations.Add(elevation);
                    _Stations.Add(station);
                    _Roughnesses.Add(roughness);

                    // The running extremes start at MaxValue and MinValue, so the first point sets
                    // them.
                    lowElevation = Math.Min(lowElevation, elevation);
                    highElevation = Math.Max(highElevation, elevation);

                    lowStation = Math.Min(lowStation, station);
                    highStation = Math.Max(highStation, station);
                }
                // Example: elevations 10, 4 and 9 give a rise of 10 - 4 = 6. The lowest and
                // highest stations become the default bank stations, which BuildRougnessData may
                // replace.
                _ConduitRise = highElevation - lowElevation;
                _LeftBankStation = lowStation;
                _RightBankStation = highStation;
            }
        }

        /// <summary>
        /// inserts an transect into the transects collection 
        /// </summary>
        /// <param name="channelName"></param>
        /// <param name="stations"></param>
        /// <param name="elevations"></param>
        /// <param name="rightBankStation"></param>
        /// <param name="leftBankStation"></param>
        /// <param name="leftMannings"></param>
        /// <param name="rightMannings"></param>
        /// <param name="channelMannings"></param>
        /// <param name="meanderModifier"></param>
        /// <param name="stationModifier"></param>
        /// <param name="elevationModifier"></param>
        public void BuildTransect(string channelName,
                                         List<double> stations,
                                         List<double> elevations,
                                         double rightBankStation,
                                         double leftBankStation,
                                         double rightMannings,
                                         double channelMannings,
                                         double leftMannings,
                                         double meanderModifier,
                                         double stationModifier,
                                         double elevationModifier)
        {
            // The card order matters: GetNcRow adds a blank separator and then the NC row, and the
            // X1 row is appended right after it. FindIndexOfTransect relies on the NC row sitting
            // directly before X1.
            BuildNcCard(leftMannings, rightMannings, channelMannings);
            // The point count written to X1 is the station count, and elevations must have at
            // least as many entries, since BuildGrCards reads both lists with the same index.
            BuildX1Card(channelName, leftBankStation, rightBankStation, stations.Count, stationModifier, elevationModifier, meanderModifier);
            BuildGrCards(elevations, stations);
        }

        private void BuildNcCard(double leftMannings, double rightMannings, double channelMannings)
        {
            SwmmInputRow dataRow = _TransectSection.GetNcRow();

            // The invariant culture keeps the decimal separator a point whatever the machine's
            // locale.
            dataRow.SetValue(SwmmTransectsNCSubSection.LOB_N, leftMannings.ToString(CultureInfo.InvariantCulture));
            dataRow.SetValue(SwmmTransectsNCSubSection.ROB_N, rightMannings.ToString(CultureInfo.InvariantCulture));
            dataRow.SetValue(SwmmTransectsNCSubSection.CHAN_N, channelMannings.ToString(CultureInfo.InvariantCulture));
        }

        private void BuildX1Card(string curveName, double leftBankStation, double rightBankStation, int pointCount, double stationMod, double elevationMod, double meanderMod)
        {
            SwmmInputRow dataRow = _TransectSection.GetX1Row();

            dataRow.SetValue(SwmmTransectsX1SubSection.CX_LABEL, curveName);
            dataRow.SetValue(SwmmTransectsX1SubSection.POINT_NUM, pointCount.ToString(CultureInfo.InvariantCulture));
            // The bank stations and the elevation modifier are passed as feet along with the
            // file's unit system. The point count, station modifier and meander modifier are
            // written as plain invariant-culture text.
            dataRow.SetValue(SwmmTransectsX1SubSection.LEFT_STATION, leftBankStation, Unit.Feet, _InputFile.UnitSystem);
            dataRow.SetValue(SwmmTransectsX1SubSection.RIGHT_STATION, rightBankStation, Unit.Feet, _InputFile.UnitSystem);
            dataRow.SetValue(SwmmTransectsX1SubSection.STATIONS, stationMod.ToString(CultureInfo.InvariantCulture));
            dataRow.SetValue(SwmmTransectsX1SubSection.ELEVATIONS, elevationMod, Unit.Feet, _InputFile.UnitSystem);
            dataRow.SetValue(SwmmTransectsX1SubSection.MEANDER, meanderMod.ToString(CultureInfo.InvariantCulture));
        }

        private void BuildGrCards(List<double> elevations, List<double> stations)
        {
            int numStations = stations.Count;

            string[] grStations = new string[] { SwmmTransectsInputSection.GR_X1, SwmmTransectsInputSection.GR_X2, SwmmTransectsInputSection.GR_X3, SwmmTransectsInputSection.GR_X4, SwmmTransectsInputSection.GR_X5 };
            string[] grElevations = new string[] { SwmmTransectsInputSection.GR_Y1, SwmmTransectsInputSection.GR_Y2, SwmmTransectsInputSection.GR_Y3, SwmmTransectsInputSection.GR_Y4, SwmmTransectsInputSection.GR_Y5 };

            SwmmInputRow outputRow = null;
            for (int i = 0; i < numStations; i++)
            {
                // Each GR row holds up to five station/elevation pairs, and a new row starts at
                // every fifth point. Example: 12 points give rows starting at points 0, 5 and 10,
                // and the last row holds two pairs. With no points no GR row is made; otherwise
                // point 0 always creates a row, so outputRow is set before first use.
                int fiveCounter = i % 5;
                double station = stations[i];
                double elevation = elevations[i];

                if (fiveCounter == 0)
                {
                    outputRow = _TransectSection.NewInputRow();
                }
                outputRow.SetValue(grStations[fiveCounter], station, Unit.Feet, _InputFile.UnitSystem);
                outputRow.SetValue(grElevations[fiveCounter], elevation, Unit.Feet, _InputFile.UnitSystem);
            }
        }

        /// <summary>
        /// Returns double.MaxValue for an empty list.
        /// </summary>
        private double GetMinElevation(List<double> elevations)
        {
            double lowValue = double.MaxValue;
            foreach (double elevation in elevations)
            {
                lowValue = Math.Min(lowValue, elevation);
            }
            return lowValue;
        }
        #endregion

        #region Data Gathering
        #region Data Chunk Getters and Setters
        /// <summary>
        /// Each chunk property builds its chunk on first access and keeps it for the life of this
        /// builder.
        /// </summary>
        private SwmmDataHelper.DataChunk CxDataChunk
        {
            get
            {
                if (_CxDataChunk == null)
                {
                    _CxDataChunk = InitializeDomainElementDataChunk(DomainElementType.CrossSectionNodeElementManager);
                }
                return _CxDataChunk;
            }
        }

        private  SwmmDataHelper.DataChunk HwCxDataChunk
        {
            get
            {
                if (_HwCxDataChunk == null)
                {
                    _HwCxDataChunk = InitializeDomainElementDataChunk(DomainElementType.Headwall);
                }
                return _HwCxDataChunk;
            }
        }

        private SwmmDataHelper.DataChunk ConduitDataChunk
        {

            get
            {
                if (_ConduitChunk == null)
                {
                    _ConduitChunk = InitializeDomainElementDataChunk(DomainElementType.ConduitElementManager);
                }
                return _ConduitChunk;
            }
        }

        private SwmmDataHelper.DataChunk CatalogConduitChunk
        {
            get
            {
                if (_CataologConduitChunk == null)
                {
                    _CataologConduitChunk = InitializeSupportElementDataChunk();
                }
                return _CataologConduitChunk;
            }
        }
        #endregion

        #region map getters
        /// <summary>
        /// Field maps are built on first access and then reused, like the data chunks.
        /// </summary>
        private Dictionary<IrregularChannelFields, string> DomainElementFieldMap
        {
            get
            {
                if (_DomainElementFieldMap == null)
                {
                    InitializeDomainElementFieldMap();
                }
                return _DomainElementFieldMap;
            }
        }

        private Dictionary<IrregularChannelFields, string> SupportElementFieldMap
        {
            get
            {
                if (_SupportElementFieldMap == null)
                {
                    InitializeSupportElementFieldMap();
                }
                return _SupportElementFieldMap;
            }
        }
        #endregion

        #region retrieval method
        /// <summary>
        /// simple method that returns an irregular channel value.
        /// does not convert the value to another units type.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        private object GetIrregularChannelValue(IrregularChannelFields field)
        {
            // Requires _ActiveFieldMap and _ActiveDataChunk to be set for the current build; the
            // indexer throws KeyNotFoundException for a field missing from the map, and the raw
            // object is left for the caller to cast.
            string alternativecolumnName = _ActiveFieldMap[field];

            return _ActiveDataChunk.GetValue(alternativecolumnName, _CurrentElementID);
        }
        #endregion

        #region Data Model Initializers
        /// <summary>
        /// Registers the columns to read for one domain element type and asks the shared
        /// SwmmDataHelper for a chunk holding them. The names must match those used by the domain
        /// field map and BuildModifiers. The collection sub-field names are not registered here
        /// because they are read from the collection object.
        /// </summary>
        private SwmmDataHelper.DataChunk InitializeDomainElementDataChunk(DomainElementType domType)
        {
            SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();
            dataManager.AddEntry("RoughnessType", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_ManningsN", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("RoughnessFlowCurve", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual); //data maintained in the ICollectionFieldListManager
            dataManager.AddEntry("RoughnessDepthCurve", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual); //data maintained in the ICollectionFieldListManager
            dataManager.AddEntry("BankChannelType_LeftManningsN", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("BankChannelType_RightManningsN", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("BankChannelType_ChannelManningsN", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual); 
            dataManager.AddEntry("IrregularChannelCollection", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual); //data maintained in the ICollectionFieldListManager
            dataManager.AddEntry("IrregularChannelCollectionCount", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelType_LeftBankStation", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelType_RightBankStation", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelType_StationsModifier", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelType_ElevationsModifier", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelType_MeanderModifier", domType, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            return SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }

        /// <summary>
        /// Maps each IrregularChannelFields member to the column name used for domain elements.
        /// </summary>
        private void InitializeDomainElementFieldMap()
        {
            _DomainElementFieldMap = new Dictionary<IrregularChannelFields, string>();
            _DomainElementFieldMap.Add(IrregularChannelFields.ChannelMannings, "BankChannelType_ChannelManningsN");
            _DomainElementFieldMap.Add(IrregularChannelFields.IrregularCollection, "IrregularChannelCollection");
            _DomainElementFieldMap.Add(IrregularChannelFields.IrregularCollectionCount, "IrregularChannelCollectionCount");
            _DomainElementFieldMap.Add(IrregularChannelFields.IrregularCollection_Elevation, "IrregularChannelCollection_Elevation");
            _DomainElementFieldMap.Add(IrregularChannelFields.IrregularCollection_Station, "IrregularChannelCollection_Station");
            _DomainElementFieldMap.Add(IrregularChannelFields.IrregularCollection_Mannings, "IrregularChannelCollection_ManningsN");
            _DomainElementFieldMap.Add(IrregularChannelFields.LeftBankStation, "IrregularChannelType_LeftBankStation");
            _DomainElementFieldMap.Add(IrregularChannelFields.LeftMannings, "BankChannelType_LeftManningsN");
            _DomainElementFieldMap.Add(IrregularChannelFields.Mannings, "Physical_ManningsN");
            _DomainElementFieldMap.Add(IrregularChannelFields.RightBankStation, "IrregularChannelType_RightBankStation");
            _DomainElementFieldMap.Add(IrregularChannelFields.RightMannings, "BankChannelType_RightManningsN");
            _DomainElementFieldMap.Add(IrregularChannelFields.RoughnessType, "RoughnessType");
        }

        /// <summary>
        /// Catalog conduits use their own roughness type and constant Manning's n columns, pass no
        /// alternative type and register no modifier columns.
        /// </summary>
        private SwmmDataHelper.DataChunk InitializeSupportElementDataChunk()
        {
            SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();
            dataManager.AddEntry("CatalogConduitRoughnessType", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Bulk);
            dataManager.AddEntry("ConstantRoughnessType_ManningsN", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Bulk);
            dataManager.AddEntry("RoughnessFlowCurve", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual); //data maintained in the ICollectionFieldListManager
            dataManager.AddEntry("RoughnessDepthCurve", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual); //data maintained in the ICollectionFieldListManager
            dataManager.AddEntry("BankChannelType_LeftManningsN", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            dataManager.AddEntry("BankChannelType_RightManningsN", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            dataManager.AddEntry("BankChannelType_ChannelManningsN", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelCollection", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelCollectionCount", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelType_LeftBankStation", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            dataManager.AddEntry("IrregularChannelType_RightBankStation", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            return SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }

        /// <summary>
        /// Differs from the domain map only in the column names for RoughnessType and Mannings.
        /// </summary>
        private void InitializeSupportElementFieldMap()
        {
            _SupportElementFieldMap = new Dictionary<IrregularChannelFields, string>();
            _SupportElementFieldMap.Add(IrregularChannelFields.ChannelMannings, "BankChannelType_ChannelManningsN");
            _SupportElementFieldMap.Add(IrregularChannelFields.RoughnessType, "CatalogConduitRoughnessType");
            _SupportElementFieldMap.Add(IrregularChannelFields.IrregularCollection, "IrregularChannelCollection");
            _SupportElementFieldMap.Add(IrregularChannelFields.IrregularCollectionCount, "IrregularChannelCollectionCount");
            _SupportElementFieldMap.Add(IrregularChannelFields.IrregularCollection_Elevation, "IrregularChannelCollection_Elevation");
            _SupportElementFieldMap.Add(IrregularChannelFields.IrregularCollection_Station, "IrregularChannelCollection_Station");
            _SupportElementFieldMap.Add(IrregularChannelFields.IrregularCollection_Mannings, "IrregularChannelCollection_ManningsN");
            _SupportElementFieldMap.Add(IrregularChannelFields.LeftBankStation, "IrregularChannelType_LeftBankStation");
            _SupportElementFieldMap.Add(IrregularChannelFields.LeftMannings, "BankChannelType_LeftManningsN");
            _SupportElementFieldMap.Add(IrregularChannelFields.Mannings, "ConstantRoughnessType_ManningsN");
            _SupportElementFieldMap.Add(IrregularChannelFields.RightBankStation, "IrregularChannelType_RightBankStation");
            _SupportElementFieldMap.Add(IrregularChannelFields.RightMannings, "BankChannelType_RightManningsN");
        }
        #endregion
        #endregion
    }
}
