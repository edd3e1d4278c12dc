/*
 * Reads the fixed header region of a binary sewer result file and turns its per-element 4-byte
 * blocks into id-keyed dictionaries for gravity nodes, boundary nodes and pressure nodes, plus a
 * headloss flag and two time-step counts. Each lazy property asks a CalculateOffsetFor_ method
 * where its block starts. Those methods chain, each adding one 4-byte-per-element block to the
 * previous start, beginning from the element counts stored from byte 12 on. The property then
 * walks an id-to-index map from the base class, seeks the shared FileStream to the block start
 * plus 4 times each index, reads through the shared BinaryReader and caches the result in a field.
 * Every read seeks first, so properties can be called in any order, but they all move the same
 * stream position.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;

using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
    /// <summary>
    /// Fixes this file's header layout for the gravity header reader: block counts per element
    /// kind, the positions of the element counts, and the version-dependent block starts. It
    /// exposes the invert, station and pressure-node blocks as cached maps.
    /// </summary>
    public class SewerGravityEPSOutputHeaderReader : GravityOutputHeaderReader
    {
	    /// <summary>
	    /// Caches for the gravity-node blocks. Each stays null until its property first reads the
	    /// whole block, then maps a gravity node id to a boxed double.
	    /// </summary>
	    private IDictionary m_GravityNodeIdInvertElevation1Map = null;
        private IDictionary m_GravityNodeIdInvertElevation2Map = null;
        private IDictionary m_GravityNodeIdInvertElevation3Map = null;
        private IDictionary m_GravityNodeIdInvertElevation4Map = null;
        private IDictionary m_GravityNodeIdInvertElevation5Map = null;
        private IDictionary m_GravityNodeIdInvertElevationOutMap = null;
        /// <summary>
        /// Holds stations that are read as 4-byte integers and then widened to double, unlike the
        /// float blocks above.
        /// </summary>
        private IDictionary m_GravityNodeIdCalculatedStationMap = null;

        // SewerCAD specific
        private IDictionary m_BoundaryNodeIdInvertElevation1Map = null;
        /// <summary>
        /// Boundary invert caches, sized to NumberOfBoundaryNodes and filled on first access like
        /// the gravity ones.
        /// </summary>
        private IDictionary m_BoundaryNodeIdInvertElevation2Map = null;
        private IDictionary m_BoundaryNodeIdInvertElevation3Map = null;
        private IDictionary m_BoundaryNodeIdInvertElevation4Map = null;
        private IDictionary m_BoundaryNodeIdInvertElevation5Map = null;
        /// <summary>
        /// Pressure-node caches keyed by pressure node id, each filled from one float block the
        /// first time its property is read.
        /// </summary>
        private IDictionary m_PressureNodeIdPopulationMap = null;
        private IDictionary m_PressureNodeIdServiceAreaMap = null;
        private IDictionary m_PressureNodeIdBaseLoadMap = null;
        private IDictionary m_PressureNodeIdAdjustedPopulationMap = null;
    
	    /// <summary>
	    /// -1 marks a value not yet read from the file, and any other value is kept. A stored value
	    /// of -1 therefore looks unread and is read again on every access.
	    /// </summary>
	    private int m_HasHeadlossDetails = -1;
        private int m_NumberofHydrologicTimeSteps = -1;
        private int m_NumberofHydraulicTimeSteps = -1;

        /// <summary>
        /// Only hands the stream and the owning output reader to the base class. No header bytes
        /// are read until a property or method is first used.
        /// </summary>
        public SewerGravityEPSOutputHeaderReader(FileStream fileStream, IGravityOutputReader outputReader) :
            base(fileStream, outputReader)
        {
        }

        /// <summary>
        /// Unboxes the cached station for the id, loading the whole station block on the first
        /// call. For an id missing from the map the Hashtable returns null, and the unboxing cast
        /// then throws.
        /// </summary>
        public override double GetGravityNodeCalculatedStation(int gravityNodeId)
        {
            return (double)GravityNodeIdCalculatedStationMap[gravityNodeId];
        }

        /// <summary>
        /// Picks one cached invert map from the element type and the result field name, then looks
        /// up the element id in it. Gravity nodes accept the five inlet fields and the outlet
        /// field. Boundary nodes accept only the five inlet fields, so the outlet field, any other
        /// name or any other element type yields NaN rather than an exception. The chosen map is
        /// loaded in full on first use, so the first call for a field costs one seek and one read
        /// per node.
        /// </summary>
        public override double GetCalculatedInvertStation(ElementResultType elementResultType, int elementId, string resultFieldName)
        {
            IDictionary invertElevationMap = null;

            if (elementResultType == ElementResultType.GravityNode)
            {
                // Each gravity field name selects exactly one of the six gravity invert caches.
                switch (resultFieldName)
                {
                    case "GVFGravityNodeInvertResults_InvertInElevation1":
                        invertElevationMap = GravityNodeIdInvertElevation1Map;
                        break;

                    case "GVFGravityNodeInvertResults_InvertInElevation2":
                        invertElevationMap = GravityNodeIdInvertElevation2Map;
                        break;

                    case "GVFGravityNodeInvertResults_InvertInElevation3":
                        invertElevationMap = GravityNodeIdInvertElevation3Map;
                        break;

                    case "GVFGravityNodeInvertResults_InvertInElevation4":
                        invertElevationMap = GravityNodeIdInvertElevation4Map;
                        break;

                    case "GVFGravityNodeInvertResults_InvertInElevation5":
                        invertElevationMap = GravityNodeIdInvertElevation5Map;
                        break;

                    case "GVFGravityStructureDownstreamResults_InvertElevationOut":
                        invertElevationMap = GravityNodeIdInvertElevationOutMap;
                        break;

                    default:
                        break;
                }
            }
            else if (elementResultType == ElementResultType.Boundary)
            {
                // Boundary nodes reuse the gravity inlet field names for their own five inlet
                // blocks and have no outlet entry.
                switch (resultFieldName)
                {
                    case "GVFGravityNodeInvertResults_InvertInElevation1":
                        invertElevationMap = BoundaryNodeIdInvertElevation1Map;
                        break;

                    case "GVFGravityNodeInvertResults_InvertInElevation2":
                        invertElevationMap = BoundaryNodeIdInvertElevation2Map;
                        break;

                    case "GVFGravityNodeInvertResults_InvertInElevation3":
                        invertElevationMap = BoundaryNodeIdInvertElevation3Map;
                        break;

                    case "GVFGravityNodeInvertResults_InvertInElevation4":
                        invertElevationMap = BoundaryNodeIdInvertElevation4Map;
                        break;

                    case "GVFGravityNodeInvertResults_InvertInElevation5":
                        invertElevationMap = BoundaryNodeIdInvertElevation5Map;
                        break;

                    default:
                        break;
                }
            }

            // An unmatched element type or field name ends here with NaN, before any map is
            // touched or loaded.
            if (invertElevationMap == null)
            {
                return double.NaN;
            }

            // Unboxing needs a stored double. An element id absent from the map gives null, and
            // the cast throws.
            return (double)invertElevationMap[elementId];
        }

        /// <summary>
        /// Builds a map from pressure node id to population on first access and returns that same
        /// instance on later calls. Each entry is one 4-byte float at the block start plus 4 times
        /// the node's index; for example, index 3 reads bytes start+12 through start+15 and widens
        /// them to double. Keys and values of PressureNodeIdToIndexMap must be boxed ints, or the
        /// casts throw.
        /// </summary>
        public IDictionary PressureNodeIdPopulationMap
        {
            get
            {
                if (m_PressureNodeIdPopulationMap == null)
                {
                    // The cache field is assigned before the loop runs. An exception part way
                    // through leaves a partly filled map, and later calls return it as it is.
                    m_PressureNodeIdPopulationMap = new Hashtable(NumberOfPressureNodes);
                    long offset = CalculateOffsetFor_PressureNodeIdToPopulationMap();

                    IDictionaryEnumerator pressureNodeIdToIndexMapEnumerator = PressureNodeIdToIndexMap.GetEnumerator();
                    while (pressureNodeIdToIndexMapEnumerator.MoveNext())
                    {
                        int pressureNodeId = (int)pressureNodeIdToIndexMapEnumerator.Key;
                        int pressureNodeIndex = (int)pressureNodeIdToIndexMapEnumerator.Value;

                        // The 4L operand makes the product long, so a large index cannot overflow
                        // int before it is added to the offset.
                        long fileOffset = offset + pressureNodeIndex * 4L;
                        // Each entry gets its own seek because the id map's enumeration order need
                        // not follow index order in the file.
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        // Widening the float to double is exact, but the value keeps only
                        // single-precision digits.
                        double pressureNodePopulation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

                        m_PressureNodeIdPopulationMap[pressureNodeId] = pressureNodePopulation;
                    }
                }

                return m_PressureNodeIdPopulationMap;
            }
        }

        /// <summary>
        /// Follows the same lazy, seek-per-entry read as the population map, over the service area
        /// block that comes right after it.
        /// </summary>
        public IDictionary PressureNodeIdServiceAreaMap
        {
            get
            {
                if (m_PressureNodeIdServiceAreaMap == null)
                {
                    m_PressureNodeIdServiceAreaMap = new Hashtable(NumberOfPressureNodes);
                    long offset = CalculateOffsetFor_PressureNodeIdToServiceAreaMap();

                    IDictionaryEnumerator pressureNodeIdToIndexMapEnumerator = PressureNodeIdToIndexMap.GetEnumerator();
                    while (pressureNodeIdToIndexMapEnumerator.MoveNext())
                    {
                        int pressureNodeId = (int)pressureNodeIdToIndexMapEnumerator.Key;
                        int pressureNodeIndex = (int)pressureNodeIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + pressureNodeIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double pressureNodeServiceArea = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

                        m_PressureNodeIdServiceAreaMap[pressureNodeId] = pressureNodeServiceArea;
                    }
                }

                return m_PressureNodeIdServiceAreaMap;
            }
        }

        /// <summary>
        /// Reads the base load block, one pressure-node block after service area, in the same way.
        /// </summary>
        public IDictionary PressureNodeIdBaseLoadMap
        {
            get
            {
                if (m_PressureNodeIdBaseLoadMap == null)
                {
                    m_PressureNodeIdBaseLoadMap = new Hashtable(NumberOfPressureNodes);
                    long offset = CalculateOffsetFor_PressureNodeIdToBaseLoadMap();

                    IDictionaryEnumerator pressureNodeIdToIndexMapEnumerator = PressureNodeIdToIndexMap.GetEnumerator();
                    while (pressureNodeIdToIndexMapEnumerator.MoveNext())
                    {
                        int pressureNodeId = (int)pressureNodeIdToIndexMapEnumerator.Key;
                        int pressureNodeIndex = (int)pressureNodeIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + pressureNodeIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double pressureNodeBaseLoad = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

                        m_PressureNodeIdBaseLoadMap[pressureNodeId] = pressureNodeBaseLoad;
                    }
                }

                return m_PressureNodeIdBaseLoadMap;
            }
        }

        /// <summary>
        /// Reads the adjusted population block, the last of the five pressure-node blocks.
        /// </summary>
        public IDictionary PressureNodeIdAdjustedPopulationMap
        {
            get
            {
                if (m_PressureNodeIdAdjustedPopulationMap == null)
                {
                    m_PressureNodeIdAdjustedPopulationMap = new Hashtable(NumberOfPressureNodes);
                    long offset = CalculateOffsetFor_PressureNodeIdToAdjustedPopulationMap();

                    IDictionaryEnumerator pressureNodeIdToIndexMapEnumerator = PressureNodeIdToIndexMap.GetEnumerator();
                    while (pressureNodeIdToIndexMapEnumerator.MoveNext())
                    {
                        int pressureNodeId = (int)pressureNodeIdToIndexMapEnumerator.Key;
                        int pressureNodeIndex = (int)pressureNodeIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + pressureNodeIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double pressureNodeAdjustedPopulation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

                        m_PressureNodeIdAdjustedPopulationMap[pressureNodeId] = pressureNodeAdjustedPopulation;
                    }
                }

                return m_PressureNodeIdAdjustedPopulationMap;
            }
        }

        /// <summary>
        /// Loads the first inlet invert block for gravity nodes with the same lazy, seek-per-entry
        /// pattern as the pressure maps. The loop variables carry conduit names but walk
        /// GravityNodeIdToIndexMap, so the keys are gravity node ids and the map has
        /// NumberOfGravityNodes entries.
        /// </summary>
        public IDictionary GravityNodeIdInvertElevation1Map
        {
            get
            {
                if (m_GravityNodeIdInvertElevation1Map == null)
                {
                    m_GravityNodeIdInvertElevation1Map = new Hashtable(NumberOfGravityNodes);
                    long offset = CalculateOffsetFor_GravityNodeIdInvertElevation1Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = GravityNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int conduitId = (int)conduitIdToIndexMapEnumerator.Key;
                        int conduitIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + conduitIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_GravityNodeIdInvertElevation1Map[conduitId] = invertElevation;
                    }
                }

                return m_GravityNodeIdInvertElevation1Map;
            }
        }

        /// <summary>
        /// Second inlet invert block, one gravity-node block after the first. Loading and caching
        /// match the first.
        /// </summary>
        public IDictionary GravityNodeIdInvertElevation2Map
        {
            get
            {
                if (m_GravityNodeIdInvertElevation2Map == null)
                {
                    m_GravityNodeIdInvertElevation2Map = new Hashtable(NumberOfGravityNodes);
                    long offset = CalculateOffsetFor_GravityNodeIdInvertElevation2Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = GravityNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int conduitId = (int)conduitIdToIndexMapEnumerator.Key;
                        int conduitIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + conduitIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_GravityNodeIdInvertElevation2Map[conduitId] = invertElevation;
                    }
                }

                return m_GravityNodeIdInvertElevation2Map;
            }
        }

        /// <summary>
        /// Third inlet invert block, read and cached the same way.
        /// </summary>
        public IDictionary GravityNodeIdInvertElevation3Map
        {
            get
            {
                if (m_GravityNodeIdInvertElevation3Map == null)
                {
                    m_GravityNodeIdInvertElevation3Map = new Hashtable(NumberOfGravityNodes);
                    long offset = CalculateOffsetFor_GravityNodeIdInvertElevation3Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = GravityNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int conduitId = (int)conduitIdToIndexMapEnumerator.Key;
                        int conduitIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + conduitIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_GravityNodeIdInvertElevation3Map[conduitId] = invertElevation;
                    }
                }

                return m_GravityNodeIdInvertElevation3Map;
            }
        }

        /// <summary>
        /// Fourth inlet invert block, read and cached the same way.
        /// </summary>
        public IDictionary GravityNodeIdInvertElevation4Map
        {
            get
            {
                if (m_GravityNodeIdInvertElevation4Map == null)
                {
                    m_GravityNodeIdInvertElevation4Map = new Hashtable(NumberOfGravityNodes);
                    long offset = CalculateOffsetFor_GravityNodeIdInvertElevation4Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = GravityNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int conduitId = (int)conduitIdToIndexMapEnumerator.Key;
                        int conduitIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + conduitIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_GravityNodeIdInvertElevation4Map[conduitId] = invertElevation;
                    }
                }

                return m_GravityNodeIdInvertElevation4Map;
            }
        }

        /// <summary>
        /// Fifth inlet invert block, read and cached the same way.
        /// </summary>
        public IDictionary GravityNodeIdInvertElevation5Map
        {
            get
            {
                if (m_GravityNodeIdInvertElevation5Map == null)
                {
                    m_GravityNodeIdInvertElevation5Map = new Hashtable(NumberOfGravityNodes);
                    long offset = CalculateOffsetFor_GravityNodeIdInvertElevation5Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = GravityNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int conduitId = (int)conduitIdToIndexMapEnumerator.Key;
                        int conduitIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + conduitIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_GravityNodeIdInvertElevation5Map[conduitId] = invertElevation;
                    }
                }

                return m_GravityNodeIdInvertElevation5Map;
            }
        }

        /// <summary>
        /// Outlet invert block, which comes right after the fifth inlet block. It is the only
        /// gravity invert with no boundary counterpart in GetCalculatedInvertStation.
        /// </summary>
        public IDictionary GravityNodeIdInvertElevationOutMap
        {
            get
            {
                if (m_GravityNodeIdInvertElevationOutMap == null)
                {
                    m_GravityNodeIdInvertElevationOutMap = new Hashtable(NumberOfGravityNodes);
                    long offset = CalculateOffsetFor_GravityNodeIdInvertElevationOutMap();

                    IDictionaryEnumerator gravityNodeIdToIndexMapEnumerator = GravityNodeIdToIndexMap.GetEnumerator();
                    while (gravityNodeIdToIndexMapEnumerator.MoveNext())
                    {
                        int gravityNodeId = (int)gravityNodeIdToIndexMapEnumerator.Key;
                        int gravityNodeIndex = (int)gravityNodeIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + gravityNodeIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_GravityNodeIdInvertElevationOutMap[gravityNodeId] = invertElevation;
                    }
                }

                return m_GravityNodeIdInvertElevationOutMap;
            }
        }

        /// <summary>
        /// Uses the same layout and lookup as the invert blocks, but each 4 bytes are read as
        /// Int32, so every station in the map is a whole number stored as double.
        /// </summary>
        public IDictionary GravityNodeIdCalculatedStationMap
        {
            get
            {
                if (m_GravityNodeIdCalculatedStationMap == null)
                {
                    m_GravityNodeIdCalculatedStationMap = new Hashtable(NumberOfGravityNodes);
                    long offset = CalculateOffsetFor_GravityNodeIdCalculatedStationMap();

                    IDictionaryEnumerator gravityNodeIdToIndexMapEnumerator = GravityNodeIdToIndexMap.GetEnumerator();
                    while (gravityNodeIdToIndexMapEnumerator.MoveNext())
                    {
                        int gravityNodeId = (int)gravityNodeIdToIndexMapEnumerator.Key;
                        int gravityNodeIndex = (int)gravityNodeIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + gravityNodeIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        // Reading this block as a float instead would reinterpret the integer bits
                        // and give wrong values.
                        double calculatedStation = Convert.ToDouble(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                        m_GravityNodeIdCalculatedStationMap[gravityNodeId] = calculatedStation;
                    }
                }

                return m_GravityNodeIdCalculatedStationMap;
            }
        }

        /// <summary>
        /// Boundary invert blocks are sized by NumberOfBoundaryNodes and indexed through
        /// BoundaryNodeIdToIndexMap. Whatever the enumerator's name, the keys are boundary ids.
        /// </summary>
        public IDictionary BoundaryNodeIdInvertElevation1Map
        {
            get
            {
                if (m_BoundaryNodeIdInvertElevation1Map == null)
                {
                    m_BoundaryNodeIdInvertElevation1Map = new Hashtable(NumberOfBoundaryNodes);
                    long offset = CalculateOffsetFor_BoundaryNodeIdToInvertElevation1Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = BoundaryNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int boundaryId = (int)conduitIdToIndexMapEnumerator.Key;
                        int boundaryIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + boundaryIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_BoundaryNodeIdInvertElevation1Map[boundaryId] = invertElevation;
                    }
                }

                return m_BoundaryNodeIdInvertElevation1Map;
            }
        }

        /// <summary>
        /// Second boundary inlet block, one boundary block after the first, loaded the same way.
        /// </summary>
        public IDictionary BoundaryNodeIdInvertElevation2Map
        {
            get
            {
                if (m_BoundaryNodeIdInvertElevation2Map == null)
                {
                    m_BoundaryNodeIdInvertElevation2Map = new Hashtable(NumberOfBoundaryNodes);
                    long offset = CalculateOffsetFor_BoundaryNodeIdToInvertElevation2Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = BoundaryNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int boundaryId = (int)conduitIdToIndexMapEnumerator.Key;
                        int boundaryIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + boundaryIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_BoundaryNodeIdInvertElevation2Map[boundaryId] = invertElevation;
                    }
                }

                return m_BoundaryNodeIdInvertElevation2Map;
            }
        }

        /// <summary>
        /// Third boundary inlet block, loaded the same way.
        /// </summary>
        public IDictionary BoundaryNodeIdInvertElevation3Map
        {
            get
            {
                if (m_BoundaryNodeIdInvertElevation3Map == null)
                {
                    m_BoundaryNodeIdInvertElevation3Map = new Hashtable(NumberOfBoundaryNodes);
                    long offset = CalculateOffsetFor_BoundaryNodeIdToInvertElevation3Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = BoundaryNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int boundaryId = (int)conduitIdToIndexMapEnumerator.Key;
                        int boundaryIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + boundaryIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_BoundaryNodeIdInvertElevation3Map[boundaryId] = invertElevation;
                    }
                }

                return m_BoundaryNodeIdInvertElevation3Map;
            }
        }

        /// <summary>
        /// Fourth boundary inlet block, loaded the same way.
        /// </summary>
        public IDictionary BoundaryNodeIdInvertElevation4Map
        {
            get
            {
                if (m_BoundaryNodeIdInvertElevation4Map == null)
                {
                    m_BoundaryNodeIdInvertElevation4Map = new Hashtable(NumberOfBoundaryNodes);
                    long offset = CalculateOffsetFor_BoundaryNodeIdToInvertElevation4Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = BoundaryNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int boundaryId = (int)conduitIdToIndexMapEnumerator.Key;
                        int boundaryIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + boundaryIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_BoundaryNodeIdInvertElevation4Map[boundaryId] = invertElevation;
                    }
                }

                return m_BoundaryNodeIdInvertElevation4Map;
            }
        }

        /// <summary>
        /// Fifth boundary inlet block. It is the last boundary block before the pressure-node
        /// blocks.
        /// </summary>
        public IDictionary BoundaryNodeIdInvertElevation5Map
        {
            get
            {
                if (m_BoundaryNodeIdInvertElevation5Map == null)
                {
                    m_BoundaryNodeIdInvertElevation5Map = new Hashtable(NumberOfBoundaryNodes);
                    long offset = CalculateOffsetFor_BoundaryNodeIdToInvertElevation5Map();

                    IDictionaryEnumerator conduitIdToIndexMapEnumerator = BoundaryNodeIdToIndexMap.GetEnumerator();
                    while (conduitIdToIndexMapEnumerator.MoveNext())
                    {
                        int boundaryId = (int)conduitIdToIndexMapEnumerator.Key;
                        int boundaryIndex = (int)conduitIdToIndexMapEnumerator.Value;

                        long fileOffset = offset + boundaryIndex * 4L;
                        FileStream.Seek(fileOffset, SeekOrigin.Begin);

                        double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);
                        m_BoundaryNodeIdInvertElevation5Map[boundaryId] = invertElevation;
                    }
                }

                return m_BoundaryNodeIdInvertElevation5Map;
            }
        }

        /// <summary>
        /// Reads one 4-byte int the first time and reports true only when that int is zero. Any
        /// other stored value, including 1, gives false.
        /// </summary>
        public bool HasHeadlossDetails
        {
            get
            {
                if (m_HasHeadlossDetails == -1)
                {
                    long offset = CalculateOffsetFor_HasHeadlossDetails();
                    FileStream.Seek(offset, SeekOrigin.Begin);

                    m_HasHeadlossDetails = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                }

                return m_HasHeadlossDetails == 0 ? true : false;
            }
        }

        /// <summary>
        /// The hydraulic count sits 4 bytes after the hydrologic count. It is read once and then
        /// served from the field.
        /// </summary>
        public int NumberOfHydraulicTimeSteps
        {
            get
            {
                if (m_NumberofHydraulicTimeSteps == -1)
                {
                    long offset = CalculateOffsetFor_NumberOfHydraulicTimeSteps();
                    FileStream.Seek(offset, SeekOrigin.Begin);

                    m_NumberofHydraulicTimeSteps = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                }

                return m_NumberofHydraulicTimeSteps;
            }
        }

        /// <summary>
        /// The hydrologic count is the int stored directly after the headloss flag. It is read once
        /// and then cached.
        /// </summary>
        public int NumberOfHydrologicTimeSteps
        {
            get
            {
                if (m_NumberofHydrologicTimeSteps == -1)
                {
                    long offset = CalculateOffsetFor_NumberOfHydrologicTimeSteps();
                    FileStream.Seek(offset, SeekOrigin.Begin);

                    m_NumberofHydrologicTimeSteps = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
                }

                return m_NumberofHydrologicTimeSteps;
            }
        }

        /// <summary>
        /// Fixed number of per-conduit header result blocks reported to the base class.
        /// </summary>
        protected override int NUMBER_OF_CONDUIT_HEADER_RESULTS
        {
            get { return 8; }
        }

        /// <summary>
        /// Matches the ten gravity-node blocks from the index map through the station map.
        /// CalculateOffsetFor_BoundaryNodeIdToIndexMap multiplies by it to skip all ten in one
        /// step, so adding a block means changing both.
        /// </summary>
        protected override int NUMBER_OF_GRAVITYNODE_HEADER_RESULTS
        {
            get { return 10; }
        }

        /// <summary>
        /// Six boundary blocks: the index map and five inlet inverts.
        /// </summary>
        protected override int NUMBER_OF_BOUNDARY_HEADER_RESULTS
        {
            get { return 6; }
        }

        /// <summary>
        /// Element counts are consecutive 4-byte ints from byte 12: conduits at 12, gravity nodes
        /// at 16, boundaries at 20, pressure nodes at 24, diversion links at 28 and lateral links
        /// at 32.
        /// </summary>
        protected override long NUMBER_OF_CONDUITS_OFFSET
        {
            get { return 12; }
        }

        protected override long NUMBER_OF_NODES_OFFSET
        {
            get { return NUMBER_OF_CONDUITS_OFFSET + 4; }
        }

        protected override long NUMBER_OF_BOUNDARIES_OFFSET
        {
            get { return NUMBER_OF_NODES_OFFSET + 4; }
        }

        protected override long NUMBER_OF_PRESSURENODES_OFFSET
        {
            get { return NUMBER_OF_BOUNDARIES_OFFSET + 4; }
        }

        protected override long NUMBER_OF_DIVERSIONLINKS_OFFSET
        {
            get { return NUMBER_OF_PRESSURENODES_OFFSET + 4; }
        }
        
        protected override long NUMBER_OF_LATERALLINKS_OFFSET
        {
            get { return NUMBER_OF_DIVERSIONLINKS_OFFSET + 4; }
        }

        /// <summary>
        /// Five pressure-node blocks: the index map plus population, service area, base load and
        /// adjusted population.
        /// </summary>
        protected override int NUMBER_OF_PRESSURENODE_HEADER_RESULTS
        {
            get { return 5; }
        }

        /// <summary>
        /// From VersionNumber % 1000 of 15, the header is read as holding the lateral link count,
        /// so the conduit index map moves 4 bytes later. For example, version 2015 starts it at 36,
        /// while version 2014 starts it at 32, right after the diversion count.
        /// </summary>
        protected override long CalculateOffsetFor_ConduitIdToIndexMap()
        {
            if (base.VersionNumber % 1000 >= 15)
            {
                return NUMBER_OF_LATERALLINKS_OFFSET + 4;
            }
            else
            {
                return NUMBER_OF_DIVERSIONLINKS_OFFSET + 4;
            }
        }

        /// <summary>
        /// Conduit blocks follow one another at 4 bytes per conduit: index map, boundary id, branch
        /// id, bend angle, full capacity, max capacity, upstream node, downstream node, reversed
        /// flag.
        /// </summary>
        protected override long CalculateOffsetFor_ConduitIdBoundaryIdMap()
        {
            return CalculateOffsetFor_ConduitIdToIndexMap() + 4L * base.NumberOfConduits;
        }

        protected override long CalculateOffsetFor_ConduitIdBranchIdMap()
        {
            return CalculateOffsetFor_ConduitIdBoundaryIdMap() + 4L * base.NumberOfConduits;
        }

        protected override long CalculateOffsetFor_ConduitIdBendAngleMap()
        {
            return CalculateOffsetFor_ConduitIdBranchIdMap() + 4L * base.NumberOfConduits;
        }

        protected override long CalculateOffsetFor_ConduitFullCapacity()
        {
            return CalculateOffsetFor_ConduitIdBendAngleMap() + 4L * base.NumberOfConduits;
        }
        
        protected override long CalculateOffsetFor_ConduitMaxCapacity()
        {
            return CalculateOffsetFor_ConduitFullCapacity() + 4L * base.NumberOfConduits;
        }
        
        protected override long CalculateOffsetFor_ConduitUpstreamNodeIdMap()
        {
            return CalculateOffsetFor_ConduitMaxCapacity() + 4L * base.NumberOfConduits;
        }
        
        protected override long CalculateOffsetFor_ConduitDownstreamNodeIdMap()
        {
            return CalculateOffsetFor_ConduitUpstreamNodeIdMap() + 4L * base.NumberOfConduits;
        }

        /// <summary>
        /// The reversed block counts toward the layout only when VersionNumber % 1000 is above 5;
        /// for older files the gravity index map starts where it would begin.
        /// </summary>
        protected override long CalculateOffsetFor_ConduitIsReversedMap()
        {
            return CalculateOffsetFor_ConduitDownstreamNodeIdMap() + 4L * base.NumberOfConduits;
        }
        
        /// <summary>
        /// Lateral link blocks follow the diversion index block, which itself follows the
        /// pressure-node blocks, so these offsets depend on every earlier element count.
        /// </summary>
        protected override long CalculateOffsetFor_LateralLinkIdToIndexMap()
        {
            return CalculateOffsetFor_DiversionLinkIdToIndexMap() + 4L * NumberOfDiversionLinks;
        }

        protected override long CalculateOffsetFor_LateralLinkIdToStartNodeIdMap()
        {
            return CalculateOffsetFor_LateralLinkIdToIndexMap() + 4L * NumberOfLateralLinks;
        }

        protected override long CalculateOffsetFor_LateralLinkIdToStopNodeIdMap()
        {
            return CalculateOffsetFor_LateralLinkIdToStartNodeIdMap() + 4L * NumberOfLateralLinks;
        }

        /// <summary>
        /// With two conduits and VersionNumber % 1000 of 15, the conduit index map is at 36 and
        /// nine 8-byte blocks follow, so gravity nodes start at 108. At 5 it starts at 32 and the
        /// reversed block is skipped, giving 32 + 8 * 8 = 96.
        /// </summary>
        protected override long CalculateOffsetFor_GravityNodeIdToIndexMap()
        {
            if (base.VersionNumber % 1000 > 5)
            {
                return CalculateOffsetFor_ConduitIsReversedMap() + (4L * base.NumberOfConduits);
            }
            else
            {
                return CalculateOffsetFor_ConduitDownstreamNodeIdMap() + (4L * base.NumberOfConduits);
            }
        }

        protected override long CalculateOffsetFor_GravityNodeIdDownstreamConduitMap()
        {
            return CalculateOffsetFor_GravityNodeIdToIndexMap() + 4L * base.NumberOfGravityNodes;
        }

        /// <summary>
        /// Gravity node blocks run at 4 bytes per node from the index map: boundary id, branch id,
        /// five inlet inverts, outlet invert, station.
        /// </summary>
        protected override long CalculateOffsetFor_GravityNodeIdBoundaryIdMap()
        {
            return CalculateOffsetFor_GravityNodeIdToIndexMap() + 4L * base.NumberOfGravityNodes;
        }
                
        protected override long CalculateOffsetFor_GravityNodeIdBranchIdMap()
        {
            return CalculateOffsetFor_GravityNodeIdBoundaryIdMap() + 4L * base.NumberOfGravityNodes;
        }

        /// <summary>
        /// Each invert block starts at the previous one plus 4 bytes per gravity node. With 10
        /// nodes, for example, inlet 2 starts 40 bytes after inlet 1.
        /// </summary>
        protected long CalculateOffsetFor_GravityNodeIdInvertElevation1Map()
        {
            return CalculateOffsetFor_GravityNodeIdBranchIdMap() + 4L * base.NumberOfGravityNodes;
        }

        protected long CalculateOffsetFor_GravityNodeIdInvertElevation2Map()
        {
            return CalculateOffsetFor_GravityNodeIdInvertElevation1Map() + 4L * base.NumberOfGravityNodes;
        }

        protected long CalculateOffsetFor_GravityNodeIdInvertElevation3Map()
        {
            return CalculateOffsetFor_GravityNodeIdInvertElevation2Map() + 4L * base.NumberOfGravityNodes;
        }

        protected long CalculateOffsetFor_GravityNodeIdInvertElevation4Map()
        {
            return CalculateOffsetFor_GravityNodeIdInvertElevation3Map() + 4L * base.NumberOfGravityNodes;
        }

        protected long CalculateOffsetFor_GravityNodeIdInvertElevation5Map()
        {
            return CalculateOffsetFor_GravityNodeIdInvertElevation4Map() + 4L * base.NumberOfGravityNodes;
        }

        protected long CalculateOffsetFor_GravityNodeIdInvertElevationOutMap()
        {
            return CalculateOffsetFor_GravityNodeIdInvertElevation5Map() + 4L * base.NumberOfGravityNodes;
        }

        /// <summary>
        /// The station block is the last of the ten gravity-node blocks, nine blocks past the index
        /// map.
        /// </summary>
        protected long CalculateOffsetFor_GravityNodeIdCalculatedStationMap()
        {
            return CalculateOffsetFor_GravityNodeIdInvertElevationOutMap() + 4L * base.NumberOfGravityNodes;
        }

        /// <summary>
        /// Skips all ten gravity-node blocks at once. With 10 nodes that is 400 bytes past the
        /// gravity index map, which is exactly the end of the station block.
        /// </summary>
        protected override long CalculateOffsetFor_BoundaryNodeIdToIndexMap()
        {
            return CalculateOffsetFor_GravityNodeIdToIndexMap() + NUMBER_OF_GRAVITYNODE_HEADER_RESULTS * 4L * base.NumberOfGravityNodes;
        }

        /// <summary>
        /// Boundary blocks run at 4 bytes per boundary node: index map, then inlets 1 through 5.
        /// </summary>
        protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation1Map()
        {
            return CalculateOffsetFor_BoundaryNodeIdToIndexMap() + 4L * base.NumberOfBoundaryNodes;
        }

        protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation2Map()
        {
            return CalculateOffsetFor_BoundaryNodeIdToInvertElevation1Map() + 4L * base.NumberOfBoundaryNodes;
        }

        protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation3Map()
        {
            return CalculateOffsetFor_BoundaryNodeIdToInvertElevation2Map() + 4L * base.NumberOfBoundaryNodes;
        }

        protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation4Map()
        {
            return CalculateOffsetFor_BoundaryNodeIdToInvertElevation3Map() + 4L * base.NumberOfBoundaryNodes;
        }

        protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation5Map()
        {
            return CalculateOffsetFor_BoundaryNodeIdToInvertElevation4Map() + 4L * base.NumberOfBoundaryNodes;
        }

        /// <summary>
        /// Pressure-node blocks begin right after the fifth boundary inlet block.
        /// </summary>
        protected override long CalculateOffsetFor_PressureNodeIdToIndexMap()
        {
            return CalculateOffsetFor_BoundaryNodeIdToInvertElevation5Map() + 4L * base.NumberOfBoundaryNodes;
        }

        /// <summary>
        /// Each pressure-node data block starts one block of 4 bytes per pressure node after the
        /// one before it.
        /// </summary>
        protected long CalculateOffsetFor_PressureNodeIdToPopulationMap()
        {
            return CalculateOffsetFor_PressureNodeIdToIndexMap() + 4L * NumberOfPressureNodes;
        }

        protected long CalculateOffsetFor_PressureNodeIdToServiceAreaMap()
        {
            return CalculateOffsetFor_PressureNodeIdToPopulationMap() + 4L * NumberOfPressureNodes;
        }

        protected long CalculateOffsetFor_PressureNodeIdToBaseLoadMap()
        {
            return CalculateOffsetFor_PressureNodeIdToServiceAreaMap() + 4L * NumberOfPressureNodes;
        }

        protected long CalculateOffsetFor_PressureNodeIdToAdjustedPopulationMap()
        {
            return CalculateOffsetFor_PressureNodeIdToBaseLoadMap() + 4L * NumberOfPressureNodes;
        }

        /// <summary>
        /// The diversion index block follows the last pressure-node block, so it and everything
        /// after it shift with NumberOfPressureNodes.
        /// </summary>
        protected override long CalculateOffsetFor_DiversionLinkIdToIndexMap()
        {
            return CalculateOffsetFor_PressureNodeIdToAdjustedPopulationMap() + 4L * NumberOfPressureNodes;
        }

        /// <summary>
        /// From VersionNumber % 1000 of 15 and up, the flag comes after the last lateral link
        /// block. Older files use the diversion index offset plus one 4-byte value per diversion
        /// link.
        /// </summary>
        protected long CalculateOffsetFor_HasHeadlossDetails()
        {
            if (base.VersionNumber % 1000 >= 15)
            {
                return CalculateOffsetFor_LateralLinkIdToStopNodeIdMap() + 4L * NumberOfLateralLinks;
            }
            else
            {
                return CalculateOffsetFor_DiversionLinkIdToIndexMap() + 4L * NumberOfDiversionLinks;
            }

        }

        /// <summary>
        /// The two time-step counts are consecutive ints right after the 4-byte headloss flag.
        /// </summary>
        protected long CalculateOffsetFor_NumberOfHydrologicTimeSteps()
        {
            return CalculateOffsetFor_HasHeadlossDetails() + 4L;
        }

        protected long CalculateOffsetFor_NumberOfHydraulicTimeSteps()
        {
            return CalculateOffsetFor_NumberOfHydrologicTimeSteps() + 4L;
        }        
	}
}
