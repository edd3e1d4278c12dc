/*
 * Reads node data that gravity network design needs for one node element type: ground elevations
 * in meters and a set of per-node design constraint maps. ReadNodeDesignLocalConstraints fills all
 * eight constraint maps in one pass, and only the LocalPipeMatchingConstraintsMap getter triggers
 * it; the other getters just return whatever was stored. SetNodeLocalConstraint reads that getter
 * first, so one call loads everything before the other maps are indexed. It then builds a
 * NodeLocalConstraint per node, clamps negative values to zero with an error notification, and
 * attaches the result to manhole, junction chamber or outfall nodes.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.GVFSolver.Design;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.StormSewer
{
  public abstract class GravityNodeDataReaderBase
    : NodeDataReaderBase, IGravityNodeDataReader
  {
    #region Member Variables
    /// <summary>
    /// Null until GravityNodeGroundElevationMap is first read, then cached.
    /// </summary>
    private IHmIDToDoubleDictionary m_gravityNodeGroundElevMap;
    private IHmIDToObjectDictionary m_localPipeMatchingConstraintsMap;
    private IHmIDToDoubleDictionary m_localMatchingOffsetMap;
    private IHmIDToObjectDictionary m_allowDropStructureMap;
    private IHmIDToObjectDictionary m_useDropStructureToMinimizeCoverMap;
    private IHmIDToDoubleDictionary m_minimumDropDepthMap;
    private IHmIDToObjectDictionary m_designStructureElevationMap;
    private IHmIDToDoubleDictionary m_desiredSumpDepthMap;
    private IHmIDToObjectDictionary m_localPipeMatchTypeMap;
    #endregion

    #region Constructors

    public GravityNodeDataReaderBase(
      IEngineDataLoader engineDataReader,
      INumericalEngineInput engineInput,
      int elementTypeId) :
      base(engineDataReader, engineInput, elementTypeId)
    {
    }
    #endregion


    #region Public Methods
    #region Properties
    public IHmIDToDoubleDictionary GravityNodeGroundElevationMap
    {
      get
      {
        if (m_gravityNodeGroundElevMap == null)
        {
          // The working unit is switched to meters before GetValues, so the cached elevations are
          // in meters whatever unit the field otherwise uses; the IUnitizedField cast throws if
          // the field does not implement that interface.
          IField fieldGroundElevation = GetAlternativeField(
            "Physical_GroundElevation",//field name
            4,
            ElementTypeId);
          ((IUnitizedField)fieldGroundElevation).WorkingUnitIndex =
            UnitConversionManager.UnitIndex.Meters;

          m_gravityNodeGroundElevMap =
            (IHmIDToDoubleDictionary)fieldGroundElevation.GetValues();
        }
        return m_gravityNodeGroundElevMap;
      }
    }

    public virtual IHmIDToObjectDictionary LocalPipeMatchingConstraintsMap
    {
      get
      {
        // The null check makes the read happen once; assigning null through the setter forces a
        // reload on the next read.
        if (m_localPipeMatchingConstraintsMap == null)
        {
          //it also reads MatchLineOffsetMap and LocalPipeMatchTypeMap
          ReadNodeDesignLocalConstraints();
        }

        return m_localPipeMatchingConstraintsMap;
      }
      set
      {
        m_localPipeMatchingConstraintsMap = value;
      }
    }

    /// <summary>
    /// Like the maps below, this has no lazy load: it stays null until
    /// ReadNodeDesignLocalConstraints or a caller assigns it.
    /// </summary>
    public virtual IHmIDToDoubleDictionary LocalMatchingOffsetMap
    {
      get
      {
        return m_localMatchingOffsetMap;
      }
      set
      {
        m_localMatchingOffsetMap = value;
      }
    }

    public virtual IHmIDToObjectDictionary AllowDropStructureMap
    {
      get
      {
        return m_allowDropStructureMap;
      }
      set
      {
        m_allowDropStructureMap = value;
      }
    }

    public virtual IHmIDToObjectDictionary UseDropStructureToMinimizeCoverMap
    {
      get
      {
        return m_useDropStructureToMinimizeCoverMap;
      }
      set
      {
        m_useDropStructureToMinimizeCoverMap = value;
      }
    }

    public virtual IHmIDToDoubleDictionary MinimumDropDepthMap
    {
      get
      {
        return m_minimumDropDepthMap;
      }
      set
      {
        m_minimumDropDepthMap = value;
      }
    }

    public virtual IHmIDToObjectDictionary DesignStructureElevationMap
    {
      get
      {
        return m_designStructureElevationMap;
      }
      set
      {
        m_designStructureElevationMap = value;
      }
    }

    public virtual IHmIDToDoubleDictionary DesiredSumpDepthMap
    {
      get
      {
        return m_desiredSumpDepthMap;
      }
      set
      {
        m_desiredSumpDepthMap = value;
      }
    }

    public virtual IHmIDToObjectDictionary LocalPipeMatchTypeMap
    {
      get
      {
        return m_localPipeMatchTypeMap;
      }
      set
      {
        m_localPipeMatchTypeMap = value;
      }
    }
    #endregion

    /// <summary>
    /// This method reads design local constraints for node elements.
    /// </summary>
    protected void ReadNodeDesignLocalConstraints()
    {
        // One field reader serves all eight fields, using the "Design" and "GravityNode" names
        // whatever ElementTypeId is; each name passed to GetValues below must appear in this list.
        IFieldCollectionDataReader fieldReader =
          EngineInput.GetDomainElementDataReader("Design","GravityNode",new string[]{
                  "Design_LocalPipeMatchingConstraints",
                  "Design_LocalMatchlineOffset",
                  "Design_LocalAllowDropStructure",
                  "Design_LocalUseDropStructureToMinimizeCover",
                  "Design_LocalMinimumDropDepth",
                  "Design_DesignStructureElevation",
                  "Design_DesiredSumpDepth",
                  "LocalPipeMatching" });
        // Assigned through the virtual setters so that derived overrides see the values; each cast
        // requires the reader to return the matching dictionary type.
        LocalPipeMatchingConstraintsMap = (IHmIDToObjectDictionary)
					fieldReader.GetValues("Design_LocalPipeMatchingConstraints");
        LocalMatchingOffsetMap = (IHmIDToDoubleDictionary)
					fieldReader.GetValues("Design_LocalMatchlineOffset");
        AllowDropStructureMap = (IHmIDToObjectDictionary)
					fieldReader.GetValues("Design_LocalAllowDropStructure");
        UseDropStructureToMinimizeCoverMap = (IHmIDToObjectDictionary)
					fieldReader.GetValues("Design_LocalUseDropStructureToMinimizeCover");
        MinimumDropDepthMap = (IHmIDToDoubleDictionary)
					fieldReader.GetValues("Design_LocalMinimumDropDepth");
        DesignStructureElevationMap = (IHmIDToObjectDictionary)
					fieldReader.GetValues("Design_DesignStructureElevation");
        // Only the sump depth is requested in meters; the other values come back in the reader's
        // default unit.
        DesiredSumpDepthMap = (IHmIDToDoubleDictionary)
					fieldReader.GetValues("Design_DesiredSumpDepth",UnitConversionManager.UnitIndex.Meters);
        LocalPipeMatchTypeMap = (IHmIDToObjectDictionary)
					fieldReader.GetValues("LocalPipeMatching");
    }

    protected virtual void SetNodeLocalConstraint(GVFNodeBase node,
      bool isValidating)
    {
      // Every map is indexed by this HmiID, and the (bool) and (double) casts unbox the stored
      // objects, so stored values must be of exactly those types.
      int hmiId = node.HmiID;
      NodeLocalConstraint nodeLocalConstraint = new NodeLocalConstraint();
      // Reading this property first loads all the constraint maps if they are not loaded yet.
      nodeLocalConstraint.LocalConduitMatchingConstraints =
        (bool)LocalPipeMatchingConstraintsMap[hmiId];

      // Offset, match type and drop structure settings are read only when local matching is on;
      // otherwise they keep NodeLocalConstraint's defaults.
      if (nodeLocalConstraint.LocalConduitMatchingConstraints)
      {
        double dMatchlineOffset =
          LocalMatchingOffsetMap[hmiId];
        nodeLocalConstraint.MatchlineOffset = dMatchlineOffset;
        string fieldName;
        // A negative offset is reported as an Error under the localized "MatchingOffset" field
        // name and replaced by 0.0, so -0.25 is stored as 0.0 and loading continues.
        if (dMatchlineOffset < 0.0)
        {
          fieldName = Syrofen.Support.Support.TextManager.Current[
            "MatchingOffset", new string[0]];
          EngineDataReader.StandardValidation.CreateValueNegativeNotification(
            NotificationLevel.Error, 
            hmiId,
            fieldName, isValidating);
          nodeLocalConstraint.MatchlineOffset = 0.0;
        }
        nodeLocalConstraint.ConduitMatchingType =
          (ConduitMatchingType)LocalPipeMatchTypeMap[hmiId];
        nodeLocalConstraint.AllowDropStructure =
          (bool)AllowDropStructureMap[hmiId];
        nodeLocalConstraint.UseDropStructureToMinimizeCover =
          (bool)UseDropStructureToMinimizeCoverMap[hmiId];
        nodeLocalConstraint.MinimumDropDepth =
          (double)MinimumDropDepthMap[hmiId];
      }
      // Read for every node, whether or not local matching is on.
      nodeLocalConstraint.DesignStructureElevation =
        (bool)DesignStructureElevationMap[hmiId];

      if (nodeLocalConstraint.DesignStructureElevation)
      {
        double dDesiredSumpDepth = DesiredSumpDepthMap[hmiId];
        nodeLocalConstraint.DesiredSumpDepth = dDesiredSumpDepth;
        // Same clamp as the offset: a negative sump depth such as -0.1 raises an Error
        // notification and is stored as 0.0.
        if (dDesiredSumpDepth < 0.0)
        {
          string fieldName = Syrofen.Support.Support.TextManager.Current[
            "DesiredSumpDepth", new string[0]];
          EngineDataReader.StandardValidation.CreateValueNegativeNotification(
            NotificationLevel.Error,
            hmiId,
            fieldName, isValidating);
          nodeLocalConstraint.DesiredSumpDepth = 0.0;
        }
      }

      // The constraint is attached according to this reader's element type: manhole and junction
      // chamber nodes are cast to GVFManhole and outfalls to GVFBoundary, and each cast throws if
      // the node is of another class; for any other type the constraint is built and then dropped.
      GVFNodeBase nodeApplicable = node;
      switch ((DomainElementType)ElementTypeId)
      {
        case DomainElementType.ManholeElementManager:
        case DomainElementType.JunctionChamberElementManager:
          ((GVFManhole)nodeApplicable).NodeConstraint = nodeLocalConstraint;
          break;
        case DomainElementType.OutfallElementManager:
          ((GVFBoundary)nodeApplicable).NodeConstraint = nodeLocalConstraint;
          break;
      }
    }
    #endregion
	}
}
