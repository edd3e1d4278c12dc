/*
 * Turns each structure's chosen headloss method into settings on a GVFManhole, drawing on
 * per-element values from the headloss alternative. Each map property reads its field only while
 * its cache is null and keeps the dictionary it gets for later calls. Derived readers call
 * LoadHeadlossData once per element id. It looks up the method code and then reads only what that
 * method needs: an absolute loss, coefficients, a benching or shaping option, a flow-headloss
 * curve, or a link-connectivity check. Bad input is reported through the engine data loader's
 * validation objects rather than thrown.
 */
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.HeadLossMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer
{
  /// <summary>
  /// The map properties are virtual, so a subclass can supply its own dictionaries. Every map
  /// except HmiGeometryMap reads from the headloss alternative.
  /// </summary>
  public abstract class GravityStructureDataReaderBase : GravityNodeDataReaderBase, IGravityStructureDataReader, IGravityNodeDataReader, INodeDataReader, IElementDataReader, System.IDisposable
  {
    /// <summary>
    /// Cache fields for the map properties below. Each stays null until its property is first read,
    /// and only that property's getter assigns it.
    /// </summary>
    private System.Collections.IDictionary m_headlossMethodMap;
    private IHmIDToDoubleDictionary m_absoluteHeadlossMap;
    private System.Collections.IDictionary m_hec22BenchingMethodMap;
    private IHmIDToDoubleDictionary m_downstreamHeadlossCoeffMap;
    private IHmIDToDoubleDictionary m_upstreamHeadlossCoeffMap;
    private IHmIDToDoubleDictionary m_standardHeadlossCoeffMap;
    private System.Collections.IDictionary m_aashtoShapingMethodMap;

    public override System.Collections.IDictionary HmiGeometryMap
    {
      get
      {
        // The field is read only while the inherited cache is null. The first call pays for the
        // read, and later calls return the same dictionary.
        if (m_hmiGeometryMap == null)
        {
          IField alternativeField = GetAlternativeField("HMIGeometry", 1, 203);
          m_hmiGeometryMap = alternativeField.GetValues();
        }
        return m_hmiGeometryMap;
      }
    }

    public virtual System.Collections.IDictionary HeadlossMethodMap
    {
      get
      {
        if (m_headlossMethodMap == null)
        {
          IField alternativeField = GetAlternativeField("HeadlossMethod", AlternativeType.HeadlossAlternative, 203);
          m_headlossMethodMap = alternativeField.GetValues();
        }
        return m_headlossMethodMap;
      }
    }

    public virtual IHmIDToDoubleDictionary AbsoluteHeadlossMap
    {
      get
      {
        if (m_absoluteHeadlossMap == null)
        {
          // The working unit is set before GetValues so that the absolute headloss values come
          // back in feet.
          IField alternativeField = GetAlternativeField("AbsoluteType_AbsoluteHeadloss", AlternativeType.HeadlossAlternative, 203);
          ((IUnitizedField) alternativeField).WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
          m_absoluteHeadlossMap = ((IHmIDToDoubleDictionary) alternativeField.GetValues());
        }
        return m_absoluteHeadlossMap;
      }
    }

    public virtual System.Collections.IDictionary Hec22BenchingMethodMap
    {
      get
      {
        if (m_hec22BenchingMethodMap == null)
        {
          IField alternativeField = GetAlternativeField("Hec22BenchingMethod", AlternativeType.HeadlossAlternative, 203);
          m_hec22BenchingMethodMap = alternativeField.GetValues();
        }
        return m_hec22BenchingMethodMap;
      }
    }

    public virtual IHmIDToDoubleDictionary DownstreamHeadlossCoeffMap
    {
      get
      {
        if (m_downstreamHeadlossCoeffMap == null)
        {
          IField alternativeField = GetAlternativeField("GenericType_DownstreamHeadlossCoefficient", AlternativeType.HeadlossAlternative, 203);
          m_downstreamHeadlossCoeffMap = ((IHmIDToDoubleDictionary) alternativeField.GetValues());
        }
        return m_downstreamHeadlossCoeffMap;
      }
    }

    public virtual IHmIDToDoubleDictionary UpstreamHeadlossCoeffMap
    {
      get
      {
        if (m_upstreamHeadlossCoeffMap == null)
        {
          IField alternativeField = GetAlternativeField("GenericType_UpstreamHeadlossCoefficient", AlternativeType.HeadlossAlternative, 203);
          m_upstreamHeadlossCoeffMap = ((IHmIDToDoubleDictionary) alternativeField.GetValues());
        }
        return m_upstreamHeadlossCoeffMap;
      }
    }

    public virtual IHmIDToDoubleDictionary StandardHeadlossCoeffMap
    {
      get
      {
        if (m_standardHeadlossCoeffMap == null)
        {
          IField alternativeField = GetAlternativeField("StandardType_StandardHeadlossCoefficient", AlternativeType.HeadlossAlternative, 203);
          m_standardHeadlossCoeffMap = ((IHmIDToDoubleDictionary) alternativeField.GetValues());
        }
        return m_standardHeadlossCoeffMap;
      }
    }

    public virtual System.Collections.IDictionary AashtoShapingMethodMap
    {
      get
      {
        if (m_aashtoShapingMethodMap == null)
        {
          IField alternativeField = GetAlternativeField("AashtoShapingMethod", AlternativeType.HeadlossAlternative, 203);
          m_aashtoShapingMethodMap = alternativeField.GetValues();
        }
        return m_aashtoShapingMethodMap;
      }
    }

    public GravityStructureDataReaderBase(IEngineDataLoader engineDataReader, INumericalEngineInput engineInput, int elementTypeId)
      : base(engineDataReader, engineInput, elementTypeId)
    {
    }

    protected virtual void LoadHeadlossData(GVFManhole headlossNode, int id, bool isValidating)
    {
      // The method code decides which other maps are consulted for this id. Maps that no loaded
      // element's method needs are never read.
      HeadlossMethodType headlossMethodType = (HeadlossMethodType) HeadlossMethodMap[id];
      switch (headlossMethodType)
      {
        case HeadlossMethodType.Absolute:
          // For the Absolute method, HeadLossCoe carries the headloss value itself. An id missing
          // from the map gets 0.0.
          headlossNode.HeadLossType = 0;
          if (AbsoluteHeadlossMap.Contains(id))
          {
            headlossNode.HeadLossCoe = AbsoluteHeadlossMap[id];
            break;
          }
          headlossNode.HeadLossCoe = 0.0;
          break;
        case HeadlossMethodType.Manhole_HEC22:
        case HeadlossMethodType.Manhole_HEC22Energy:
          // Both HEC22 variants store the enum's own integer as HeadLossType.
          headlossNode.HeadLossType = (int) headlossMethodType;
          // A manhole with no benching entry falls back to a flat floor.
          if (Hec22BenchingMethodMap.Contains(id))
          {
            // Codes 0 to 4 map to the five benching types; any other code returns without setting
            // Hec22BenchingType. These returns exit the method just as break would, since nothing
            // follows the outer switch.
            switch ((int) Hec22BenchingMethodMap[id])
            {
              case 0:
                headlossNode.Hec22BenchingType = Hec22BenchingType.FlatFloor;
                return;
              case 1:
                headlossNode.Hec22BenchingType = Hec22BenchingType.HalfBench;
                return;
              case 2:
                headlossNode.Hec22BenchingType = Hec22BenchingType.DepressedFloor;
                return;
              case 3:
                headlossNode.Hec22BenchingType = Hec22BenchingType.FullBench;
                return;
              case 4:
                headlossNode.Hec22BenchingType = Hec22BenchingType.Improved;
                return;
              default:
                return;
            }
          }
          else
          {
            headlossNode.Hec22BenchingType = Hec22BenchingType.FlatFloor;
            break;
          }
        case HeadlossMethodType.UserDefined:
          // The downstream coefficient goes to HeadLossCoe and the upstream one to HeadLossCoeUp.
          // Both maps are indexed directly, with no Contains check like the Absolute case has.
          headlossNode.HeadLossType = 2;
          headlossNode.HeadLossCoe = DownstreamHeadlossCoeffMap[id];
          headlossNode.HeadLossCoeUp = UpstreamHeadlossCoeffMap[id];
          break;
        case HeadlossMethodType.Standard:
          headlossNode.HeadLossType = 3;
          headlossNode.HeadLossCoe = StandardHeadlossCoeffMap[id];
          break;
        case HeadlossMethodType.AASHTO:
          headlossNode.HeadLossType = 4;
          // This tells the engine data loader that the AASHTO curve is needed. Shaping code 0
          // gives None and 1 gives Full; any other code leaves AASHTOShapingMethod as it was.
          EngineDataReader.NeedAashtoCurve = true;
          int num1 = (int) AashtoShapingMethodMap[id];
          switch (num1)
          {
            case 0:
              headlossNode.AASHTOShapingMethod = "None";
              break;
            case 1:
              headlossNode.AASHTOShapingMethod = "Full";
              break;
          }
          EngineDataReader.NeedAashtoCurve = true;
          break;
        case HeadlossMethodType.Rendatia:
          headlossNode.HeadLossType = 5;
          // The curve id is read for this one element with GetValue, not cached like the maps
          // above.
          IField alternativeField = GetAlternativeField("HeadlossFlowCurveType_GenericHeadlossElementID", AlternativeType.HeadlossAlternative, (DomainElementType)ElementTypeId);
          object obj = alternativeField.GetValue(id);
          // A null value becomes 0. An id of 0, or one the curve reader does not hold under type
          // 104, raises an error notification and leaves HeadLossCurve unset.
          int num2 = obj != null ? (int) obj : 0;
          if (num2 == 0 || !EngineDataReader.CurveDataReader.ContainsCurve(104, num2))
          {
            EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id, MessageKeys.Formatmsg__2__Headloss_curve__0__is_undefined.ToString(), isValidating);
            break;
          }
          // The curve reader's result is cast to ArrayList before it is attached to the node.
          System.Collections.ArrayList arrayList = (System.Collections.ArrayList) EngineDataReader.CurveDataReader.ReadFlowHeadlossCurve(num2, isValidating);
          headlossNode.HeadLossCurve = arrayList;
          break;
        case HeadlossMethodType.HEC22MinorLossNode:
          // HeadLossType is 8 whether or not the check passes; a failed connectivity check only
          // adds an error notification.
          headlossNode.HeadLossType = 8;
          if (!this.IsValidLinkCount_ForHEC22MinorLossNode(id))
          {
            this.EngineDataReader.StandardValidation.CreateUserNotification(NotificationLevel.Error, id, MessageKeys.HEC22HeadlossNodeConnectivity.ToString(), isValidating);
            break;
          }
          break;
        default:
          // Any other method passes its enum integer straight through, and no further data is
          // read.
          headlossNode.HeadLossType = (int) headlossMethodType;
          break;
      }
    }

    /// <summary>
    /// Counts incoming links that are active in the topology and, for conduits, not marked as
    /// diverted; the node qualifies only with exactly two. Example: three active incoming links,
    /// one of them a diverted conduit, count 2 and return true. A fourth active link makes the
    /// count 3 and returns false.
    /// </summary>
    private bool IsValidLinkCount_ForHEC22MinorLossNode(int nodeID)
    {
      IField domainElementField1 = this.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager).DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      FilterContextCollection filterContextCollection = new FilterContextCollection(1);
      filterContextCollection.Add(new FilterContext(domainElementField1, ComparisonOperator.EqualTo, true));
      IField domainElementField2 = this.EngineInput.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).DomainElementField("Physical_IsDivertedLink", "Physical");
      int num = 0;
      HmIDCollection linkIdsToNode = ((IDomainDataSetSearch) this.EngineInput.DomainDataSet).GetIncomingLinkIDsToNode(nodeID);
      foreach (int linkID in linkIdsToNode)
      {
        bool flag = false;
        // Only conduit links are checked for the diverted flag; any other link type counts as not
        // diverted.
        if (this.EngineInput.DomainDataSet.DomainElementTypeID(linkID) == (int)DomainElementType.ConduitElementManager)
          flag = (bool) domainElementField2.GetValue(linkID);
        if (!flag && (bool) domainElementField1.GetValue(linkID))
          ++num;
      }
      return num == 2;
    }
  }
}
