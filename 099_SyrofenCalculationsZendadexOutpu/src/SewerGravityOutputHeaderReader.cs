/*
 * Reads the header section of a binary sewer gravity output file. It fixes the byte layout by
 * chaining offset calculations, so each block starts where the previous one ends, and it fills
 * per-node lookup tables on first access. Counts stored at fixed positions set the size of every
 * block, and the version number decides whether some blocks are present. Each property seeks the
 * shared FileStream before reading through the base BinaryReader, so no read depends on where an
 * earlier read left the stream. Results are cached in fields, where null or -1 means not yet read.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Syrofen.Support.Support;

using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
	public class SewerGravityOutputHeaderReader : GravityOutputHeaderReader
	{
    /// <summary>
    /// Tables keyed by node id, each filled from one float block of the header; null means that
    /// block has not been read yet.
    /// </summary>
    IDictionary m_GravityNodeIdInvertElevation1Map;
    IDictionary m_GravityNodeIdInvertElevation2Map;
    IDictionary m_GravityNodeIdInvertElevation3Map;
    IDictionary m_GravityNodeIdInvertElevation4Map;
    IDictionary m_GravityNodeIdInvertElevation5Map;
    IDictionary m_GravityNodeIdInvertElevationOutMap;
    IDictionary m_GravityNodeIdCalculatedStationMap;
    IDictionary m_BoundaryNodeIdInvertElevation1Map;
    IDictionary m_BoundaryNodeIdInvertElevation2Map;
    IDictionary m_BoundaryNodeIdInvertElevation3Map;
    IDictionary m_BoundaryNodeIdInvertElevation4Map;
    IDictionary m_BoundaryNodeIdInvertElevation5Map;

    /// <summary>
    /// -1 means not yet read: the integer is fetched from the file on first access and then reused,
    /// though a stored -1 would cause a read on every access.
    /// </summary>
    int m_HasHeadlossDetails = -1;
    int m_NumberofHydrologicTimeSteps = -1;
    int m_NumberofHydraulicTimeSteps = -1;

		public SewerGravityOutputHeaderReader(FileStream fileStream, IGravityOutputReader outputReader)
			: base(fileStream, outputReader)
		{
		}
		
    #region Properties

    /// <summary>
    /// Built on first access: for every entry of the gravity id-to-index map it seeks to the block
    /// start plus the node's index times FOURBYTES and reads one float, so values in the file are
    /// ordered by node index, not by id.
    /// </summary>
    public IDictionary GravityNodeIdInvertElevation1Map
    {
      get
      {
        if (m_GravityNodeIdInvertElevation1Map == null)
        {
          m_GravityNodeIdInvertElevation1Map = new System.Collections.Hashtable(NumberOfGravityNodes);
          // The offset comes from walking the whole chain of offset methods, which depends on the
          // counts and the version number.
          long currentOffset = this.CalculateOffsetFor_GravityNodeIdInvertElevation1Map();
          // Keys and indexes come from the gravity node id-to-index table, so one entry is produced
          // per gravity node.
          IDictionaryEnumerator ide = GravityNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            // Example: a node at index 3 is read three FOURBYTES strides past the block start, and
            // index 0 reads the block's first value.
            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            // The stored single-precision value is widened to double before it is put in the
            // table.
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            // Uses indexer assignment rather than Add, so a repeated key would overwrite the
            // earlier value instead of throwing.
            m_GravityNodeIdInvertElevation1Map[currentConduidId] = invertElevation;
          }
        }

        return m_GravityNodeIdInvertElevation1Map;
      }
    }

    /// <summary>
    /// Same lazy float-block read as the first elevation map, taken from the block directly after
    /// it.
    /// </summary>
    public IDictionary GravityNodeIdInvertElevation2Map
    {
      get
      {
        if (m_GravityNodeIdInvertElevation2Map == null)
        {
          m_GravityNodeIdInvertElevation2Map = new System.Collections.Hashtable(NumberOfGravityNodes);
          long currentOffset = this.CalculateOffsetFor_GravityNodeIdInvertElevation2Map();
          IDictionaryEnumerator ide = GravityNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_GravityNodeIdInvertElevation2Map[currentConduidId] = invertElevation;
          }
        }

        return m_GravityNodeIdInvertElevation2Map;
      }
    }
    
    /// <summary>
    /// Third of the chained gravity elevation blocks, read the same way.
    /// </summary>
    public IDictionary GravityNodeIdInvertElevation3Map
    {
      get
      {
        if (m_GravityNodeIdInvertElevation3Map == null)
        {
          m_GravityNodeIdInvertElevation3Map = new System.Collections.Hashtable(NumberOfGravityNodes);
          long currentOffset = this.CalculateOffsetFor_GravityNodeIdInvertElevation3Map();
          IDictionaryEnumerator ide = GravityNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_GravityNodeIdInvertElevation3Map[currentConduidId] = invertElevation;
          }
        }

        return m_GravityNodeIdInvertElevation3Map;
      }
    }
    
    /// <summary>
    /// Fourth chained gravity elevation block, read the same way.
    /// </summary>
    public IDictionary GravityNodeIdInvertElevation4Map
    {
      get
      {
        if (m_GravityNodeIdInvertElevation4Map == null)
        {
          m_GravityNodeIdInvertElevation4Map = new System.Collections.Hashtable(NumberOfGravityNodes);
          long currentOffset = this.CalculateOffsetFor_GravityNodeIdInvertElevation4Map();
          IDictionaryEnumerator ide = GravityNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_GravityNodeIdInvertElevation4Map[currentConduidId] = invertElevation;
          }
        }

        return m_GravityNodeIdInvertElevation4Map;
      }
    }

    /// <summary>
    /// Fifth chained gravity elevation block, read the same way.
    /// </summary>
    public IDictionary GravityNodeIdInvertElevation5Map
    {
      get
      {
        if (m_GravityNodeIdInvertElevation5Map == null)
        {
          m_GravityNodeIdInvertElevation5Map = new System.Collections.Hashtable(NumberOfGravityNodes);
          long currentOffset = this.CalculateOffsetFor_GravityNodeIdInvertElevation5Map();
          IDictionaryEnumerator ide = GravityNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_GravityNodeIdInvertElevation5Map[currentConduidId] = invertElevation;
          }
        }

        return m_GravityNodeIdInvertElevation5Map;
      }
    }
    
    /// <summary>
    /// Reads the block after the fifth elevation block, one float per gravity node.
    /// </summary>
    public IDictionary GravityNodeIdInvertElevationOutMap
    {
      get
      {
        if (m_GravityNodeIdInvertElevationOutMap == null)
        {
          m_GravityNodeIdInvertElevationOutMap = new System.Collections.Hashtable(NumberOfGravityNodes);
          long currentOffset = this.CalculateOffsetFor_GravityNodeIdInvertElevationOutMap();
          IDictionaryEnumerator ide = GravityNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_GravityNodeIdInvertElevationOutMap[currentConduidId] = invertElevation;
          }
        }

        return m_GravityNodeIdInvertElevationOutMap;
      }
    }
    
    /// <summary>
    /// Read and stored like the elevation blocks, one float per gravity node widened to double,
    /// from the block after the outlet elevation block.
    /// </summary>
    public IDictionary GravityNodeIdCalculatedStationMap
    {
      get
      {
        if (m_GravityNodeIdCalculatedStationMap == null)
        {
          m_GravityNodeIdCalculatedStationMap = new System.Collections.Hashtable(NumberOfGravityNodes);
          long currentOffset = this.CalculateOffsetFor_GravityNodeIdCalculatedStationMap();
          IDictionaryEnumerator ide = GravityNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_GravityNodeIdCalculatedStationMap[currentConduidId] = invertElevation;
          }
        }

        return m_GravityNodeIdCalculatedStationMap;
      }
    }
    
    /// <summary>
    /// Same pattern for boundary nodes: keys and indexes come from the boundary id-to-index map,
    /// and the table is sized by NumberOfBoundaryNodes.
    /// </summary>
    public IDictionary BoundaryNodeIdInvertElevation1Map
    {
      get
      {
        if (m_BoundaryNodeIdInvertElevation1Map == null)
        {
          m_BoundaryNodeIdInvertElevation1Map = new System.Collections.Hashtable(NumberOfBoundaryNodes);
          // The first boundary block starts right after the boundary id-to-index table.
          long currentOffset = this.CalculateOffsetFor_BoundaryNodeIdToInvertElevation1Map();
          IDictionaryEnumerator ide = BoundaryNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_BoundaryNodeIdInvertElevation1Map[currentConduidId] = invertElevation;
          }
        }

        return m_BoundaryNodeIdInvertElevation1Map;
      }
    }
    
    /// <summary>
    /// Reads the boundary block after the first one, looked up by boundary index in the same way.
    /// </summary>
    public IDictionary BoundaryNodeIdInvertElevation2Map
    {
      get
      {
        if (m_BoundaryNodeIdInvertElevation2Map == null)
        {
          m_BoundaryNodeIdInvertElevation2Map = new System.Collections.Hashtable(NumberOfBoundaryNodes);
          long currentOffset = this.CalculateOffsetFor_BoundaryNodeIdToInvertElevation2Map();
          IDictionaryEnumerator ide = BoundaryNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_BoundaryNodeIdInvertElevation2Map[currentConduidId] = invertElevation;
          }
        }

        return m_BoundaryNodeIdInvertElevation2Map;
      }
    }
    
    public IDictionary BoundaryNodeIdInvertElevation3Map
    {
      get
      {
        if (m_BoundaryNodeIdInvertElevation3Map == null)
        {
          m_BoundaryNodeIdInvertElevation3Map = new System.Collections.Hashtable(NumberOfBoundaryNodes);
          long currentOffset = this.CalculateOffsetFor_BoundaryNodeIdToInvertElevation3Map();
          IDictionaryEnumerator ide = BoundaryNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_BoundaryNodeIdInvertElevation3Map[currentConduidId] = invertElevation;
          }
        }

        return m_BoundaryNodeIdInvertElevation3Map;
      }
    }
    
    public IDictionary BoundaryNodeIdInvertElevation4Map
    {
      get
      {
        if (m_BoundaryNodeIdInvertElevation4Map == null)
        {
          m_BoundaryNodeIdInvertElevation4Map = new System.Collections.Hashtable(NumberOfBoundaryNodes);
          long currentOffset = this.CalculateOffsetFor_BoundaryNodeIdToInvertElevation4Map();
          IDictionaryEnumerator ide = BoundaryNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_BoundaryNodeIdInvertElevation4Map[currentConduidId] = invertElevation;
          }
        }

        return m_BoundaryNodeIdInvertElevation4Map;
      }
    }
    
    public IDictionary BoundaryNodeIdInvertElevation5Map
    {
      get
      {
        if (m_BoundaryNodeIdInvertElevation5Map == null)
        {
          m_BoundaryNodeIdInvertElevation5Map = new System.Collections.Hashtable(NumberOfBoundaryNodes);
          long currentOffset = this.CalculateOffsetFor_BoundaryNodeIdToInvertElevation5Map();
          IDictionaryEnumerator ide = BoundaryNodeIdToIndexMap.GetEnumerator();
          while (ide.MoveNext())
          {
            int currentConduidId = (int)ide.Key;
            int index = (int)ide.Value;

            long offset = currentOffset + (index * FOURBYTES);
            FileStream.Seek(offset, SeekOrigin.Begin);
            double invertElevation = Convert.ToDouble(BinaryReader.ReadSingle(), CultureInfo.InvariantCulture);

            m_BoundaryNodeIdInvertElevation5Map[currentConduidId] = invertElevation;
          }
        }

        return m_BoundaryNodeIdInvertElevation5Map;
      }
    }
    
    /// <summary>
    /// Reads one 32-bit integer on first access, and the property is true only when that stored
    /// integer equals 0.
    /// </summary>
    public bool HasHeadlossDetails
    {
      get
      {
        if (m_HasHeadlossDetails == -1)
        {
          long currentOffset = this.CalculateOffsetFor_HasHeadlossDetails();
          FileStream.Seek(currentOffset, SeekOrigin.Begin);
          m_HasHeadlossDetails = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
        }
        
        return m_HasHeadlossDetails == 0;
      }
     }

    /// <summary>
    /// Read from the 4-byte slot after the hydrologic count, which itself follows the headloss
    /// flag.
    /// </summary>
    public int NumberOfHydraulicTimeSteps
    {
      get
      {
        if (m_NumberofHydraulicTimeSteps == -1)
        {
          long currentOffset = this.CalculateOffsetFor_NumberOfHydraulicTimeSteps();
          FileStream.Seek(currentOffset, SeekOrigin.Begin);
          m_NumberofHydraulicTimeSteps = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
        }

        return m_NumberofHydraulicTimeSteps;
      }
     }
    
    /// <summary>
    /// Cached like the hydraulic count; the footer reader gets its time-step counts through this
    /// property.
    /// </summary>
    public int NumberOfHydrologicTimeSteps
    {
      get
      {
        if (m_NumberofHydrologicTimeSteps == -1)
        {
          long currentOffset = this.CalculateOffsetFor_NumberOfHydrologicTimeSteps();
          FileStream.Seek(currentOffset, SeekOrigin.Begin);
          m_NumberofHydrologicTimeSteps = Convert.ToInt32(BinaryReader.ReadInt32(), CultureInfo.InvariantCulture);
        }

        return m_NumberofHydrologicTimeSteps;
      }
     }
    
    protected override int NUMBER_OF_CONDUIT_HEADER_RESULTS
    {
      get { return 8; }
    }
    
    protected override int NUMBER_OF_GRAVITYNODE_HEADER_RESULTS
    {
      get { return 10; }
    }

    /// <summary>
    /// CalculateOffsetFor_HasHeadlossDetails multiplies this by 4 bytes per boundary node, since
    /// the boundary id-to-index table plus the five boundary elevation blocks make six blocks.
    /// </summary>
    protected override int NUMBER_OF_BOUNDARY_HEADER_RESULTS
    {
      get { return 6; }
    }


    #region Overridden calculation of offsets

    #region Overridden offsets for which section header begins, has the index 0 - 6


    /// <summary>
    /// The id-to-index tables start right after the header counts, and a version remainder of 15 or
    /// more means the lateral-link count is present, which moves the start 4 bytes later. Example:
    /// version 1015 gives 15, so the start is 36; version 1014 gives 14, so the start is 32 (the
    /// diversion count at 28 plus 4).
    /// </summary>
    protected override long CalculateOffsetFor_ConduitIdToIndexMap()
    {
      if(VersionNumber % 1000 >= 15)
        return NUMBER_OF_LATERALLINKS_OFFSET + 4;

      return NUMBER_OF_DIVERSIONLINKS_OFFSET + 4;
    }

    /// <summary>
    /// Each id-to-index table holds one 4-byte entry per element, so each table begins where the
    /// previous one ends. Example: a conduit table at 36 with 10 conduits puts the gravity node
    /// table at 76.
    /// </summary>
    protected override long CalculateOffsetFor_GravityNodeIdToIndexMap()
    {
      return this.CalculateOffsetFor_ConduitIdToIndexMap() + NumberOfConduits * 4;
    }

    protected override long CalculateOffsetFor_BoundaryNodeIdToIndexMap()
    {
      return this.CalculateOffsetFor_GravityNodeIdToIndexMap() + NumberOfGravityNodes * 4;
    }

    protected override long CalculateOffsetFor_PressureNodeIdToIndexMap()
    {
      return this.CalculateOffsetFor_BoundaryNodeIdToIndexMap() + NumberOfBoundaryNodes * 4;
    }

    /// <summary>
    /// Pressure, diversion and lateral tables follow in that order; a count of zero makes a table
    /// take no bytes, so the next table starts at the same offset.
    /// </summary>
    protected override long CalculateOffsetFor_DiversionLinkIdToIndexMap()
    {
      return this.CalculateOffsetFor_PressureNodeIdToIndexMap() + NumberOfPressureNodes * 4;
    }

    protected override long CalculateOffsetFor_LateralLinkIdToIndexMap()
    {
      return this.CalculateOffsetFor_DiversionLinkIdToIndexMap() + NumberOfDiversionLinks * 4;
    }
    

    #endregion

    #region Overridden offsets for which section header begins, has the index 7, 3 + n

    /// <summary>
    /// Per-element result blocks follow the last id-to-index table, each 4 bytes per element. The
    /// conduit blocks below chain in a fixed order, so moving one shifts every later offset.
    /// </summary>
    protected override long CalculateOffsetFor_ConduitFullCapacity()
    {
      return CalculateOffsetFor_LateralLinkIdToIndexMap() + NumberOfLateralLinks * 4;
    }

    protected override long CalculateOffsetFor_ConduitMaxCapacity()
    {
      return CalculateOffsetFor_ConduitFullCapacity() + 4 * NumberOfConduits;
    }

    protected override long CalculateOffsetFor_ConduitUpstreamNodeIdMap()
    {
      return CalculateOffsetFor_ConduitMaxCapacity() + 4 * NumberOfConduits;
    }

    protected override long CalculateOffsetFor_ConduitDownstreamNodeIdMap()
    {
      return CalculateOffsetFor_ConduitUpstreamNodeIdMap() + 4 * NumberOfConduits;
    }

    protected override long CalculateOffsetFor_ConduitIdBoundaryIdMap()
    {
      return CalculateOffsetFor_ConduitDownstreamNodeIdMap() + 4 * NumberOfConduits;
    }
    
    protected override long CalculateOffsetFor_ConduitIdBranchIdMap()
    {
      return CalculateOffsetFor_ConduitIdBoundaryIdMap() + 4 * NumberOfConduits;
    }

    protected override long CalculateOffsetFor_ConduitIdBendAngleMap()
    {
      return CalculateOffsetFor_ConduitIdBranchIdMap() + 4 * NumberOfConduits;
    }

    protected override long CalculateOffsetFor_ConduitIsReversedMap()
    {
      return CalculateOffsetFor_ConduitIdBendAngleMap() + 4 * NumberOfConduits;
    }

    /// <summary>
    /// With a version remainder above 5 the conduit-reversed block is present and is skipped over;
    /// at 5 or below, the gravity boundary-id block follows the bend-angle block directly. Example:
    /// version 1006 gives 6, so the extra 4 × NumberOfConduits bytes are skipped.
    /// </summary>
    protected override long CalculateOffsetFor_GravityNodeIdBoundaryIdMap()
    {
      if (this.VersionNumber % 1000 > 5) 
        return CalculateOffsetFor_ConduitIsReversedMap() + 4 * NumberOfConduits;
     
      return CalculateOffsetFor_ConduitIdBendAngleMap() + 4 * NumberOfConduits;
    }
    
    protected override long CalculateOffsetFor_GravityNodeIdBranchIdMap()
    {
      return CalculateOffsetFor_GravityNodeIdBoundaryIdMap() + 4 * NumberOfGravityNodes;
    }

    /// <summary>
    /// The lateral-link start and stop tables follow the gravity branch-id block, one 4-byte entry
    /// per lateral link each.
    /// </summary>
    protected override long CalculateOffsetFor_LateralLinkIdToStartNodeIdMap()
    {
      return CalculateOffsetFor_GravityNodeIdBranchIdMap() + 4 * NumberOfGravityNodes;
    }

    protected override long CalculateOffsetFor_LateralLinkIdToStopNodeIdMap()
    {
      return CalculateOffsetFor_LateralLinkIdToStartNodeIdMap() + 4 * NumberOfLateralLinks;
    }

    /// <summary>
    /// Placed one gravity block past the gravity id-to-index table, apart from the result-block
    /// chain above.
    /// </summary>
    protected override long CalculateOffsetFor_GravityNodeIdDownstreamConduitMap()
    {
      return CalculateOffsetFor_GravityNodeIdToIndexMap() + 4 * NumberOfGravityNodes;
    }

    /// <summary>
    /// The gravity elevation blocks start one gravity block after the branch-id block and then
    /// chain 4 × NumberOfGravityNodes bytes apart. Example: a branch-id block at 1000 with 20 nodes
    /// puts elevation 1 at 1080, elevation 2 at 1160 and the station block at 1080 + 6 × 80 = 1560.
    /// </summary>
    protected long CalculateOffsetFor_GravityNodeIdInvertElevation1Map()
    {
      return CalculateOffsetFor_GravityNodeIdBranchIdMap() + 4 * NumberOfGravityNodes;
    }
    
    protected long CalculateOffsetFor_GravityNodeIdInvertElevation2Map()
    {
      return CalculateOffsetFor_GravityNodeIdInvertElevation1Map() + 4 * NumberOfGravityNodes;
    }

    protected long CalculateOffsetFor_GravityNodeIdInvertElevation3Map()
    {
      return CalculateOffsetFor_GravityNodeIdInvertElevation2Map() + 4 * NumberOfGravityNodes;
    }

    protected long CalculateOffsetFor_GravityNodeIdInvertElevation4Map()
    {
      return CalculateOffsetFor_GravityNodeIdInvertElevation3Map() + 4 * NumberOfGravityNodes;
    }

    protected long CalculateOffsetFor_GravityNodeIdInvertElevation5Map()
    {
      return CalculateOffsetFor_GravityNodeIdInvertElevation4Map() + 4 * NumberOfGravityNodes;
    }

    protected long CalculateOffsetFor_GravityNodeIdInvertElevationOutMap()
    {
      return CalculateOffsetFor_GravityNodeIdInvertElevation5Map() + 4 * NumberOfGravityNodes;
    }

    protected long CalculateOffsetFor_GravityNodeIdCalculatedStationMap()
    {
      return CalculateOffsetFor_GravityNodeIdInvertElevationOutMap() + 4 * NumberOfGravityNodes;
    }

    /// <summary>
    /// Boundary elevation blocks start right after the boundary id-to-index table: five blocks in a
    /// row, each with one 4-byte value per boundary node.
    /// </summary>
    protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation1Map()
    {
      return CalculateOffsetFor_BoundaryNodeIdToIndexMap() + 4 * NumberOfBoundaryNodes;
    }

    protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation2Map()
    {
      return CalculateOffsetFor_BoundaryNodeIdToInvertElevation1Map() + 4 * NumberOfBoundaryNodes;
    }

    protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation3Map()
    {
      return CalculateOffsetFor_BoundaryNodeIdToInvertElevation2Map() + 4 * NumberOfBoundaryNodes;
    }

    protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation4Map()
    {
      return CalculateOffsetFor_BoundaryNodeIdToInvertElevation3Map() + 4 * NumberOfBoundaryNodes;
    }

    protected long CalculateOffsetFor_BoundaryNodeIdToInvertElevation5Map()
    {
      return CalculateOffsetFor_BoundaryNodeIdToInvertElevation4Map() + 4 * NumberOfBoundaryNodes;
    }

    protected long CalculateOffsetFor_HasHeadlossDetails()
    {
      // Skips six boundary blocks counted from the start of the boundary id-to-index table.
      // Example: a table at 500 with 3 boundary nodes puts elevation 1 at 512, elevation 5 at 560
      // and the headloss flag at 500 + 6 × 4 × 3 = 572.
      return CalculateOffsetFor_BoundaryNodeIdToIndexMap() + NUMBER_OF_BOUNDARY_HEADER_RESULTS * 4 * NumberOfBoundaryNodes;
    }


    
    /// <summary>
    /// The two time-step counts are consecutive 32-bit integers right after the headloss flag: with
    /// the flag at 572, the hydrologic count is at 576 and the hydraulic count at 580.
    /// </summary>
    protected long CalculateOffsetFor_NumberOfHydrologicTimeSteps()
    {
      return CalculateOffsetFor_HasHeadlossDetails() + 4;
    }
    
    protected long CalculateOffsetFor_NumberOfHydraulicTimeSteps()
    {
      return CalculateOffsetFor_NumberOfHydrologicTimeSteps() + 4;
    }

    

    #endregion
    #endregion

    #region Overridden offsets

    /// <summary>
    /// The counts sit in fixed 4-byte slots from byte 12: conduits at 12, nodes at 16, boundaries
    /// at 20, pressure nodes at 24, diversion links at 28 and lateral links at 32.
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

    #endregion

    #endregion
    
  }
}
