/*
 * Holds the state of one import on top of InRoadsProjectBase: the parsed .xin data and a
 * culvert-to-inlet map. It offers the helpers importers call to create domain elements, look up
 * nodes and links by name and add fixed inflow loads. Validate runs first: a missing .sdb file
 * stops the import with an IOException, while a bad .xin, .idf or .dat file clears that file name
 * and adds a warning so the import goes on without it.
 */
using System;
using System.Collections.Generic;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using System.IO;
using System.Diagnostics;


namespace Syrofen.StormSewer.Support.InRoads.Import
{
  public class InRoadsImportProject
       : InRoadsProjectBase
  {
    #region Fields

    // Some imported data isn't stored in the import objects,
    // such as values that are calculated from .sdb data in the (.xin) file.
    private InRoadsXinData m_XinData;

    // A list or pairs for inverting inlet-culvert relationships once
    // culverts are imported.
    private Dictionary<string, InRoadsInlet> m_CulvertToInletMap;

    #endregion

    #region Constructors

    public InRoadsImportProject(IDomainDataSet pDomainDataSet)
      : base(pDomainDataSet)
    {

    }

    #endregion

    #region Methods

    public bool Validate(InRoadsProjectData prjData)
    {
      if (!File.Exists(prjData.SDBFileName))
      {
        string msg = TextManager.Current["InRoadsDrainage_FileNotExists", prjData.SDBFileName];
        throw new IOException(msg);
      }

      if (prjData.HasXINFile())
      {
        if (!InitializeXinData(prjData.XINFileName))
        {
          prjData.XINFileName = string.Empty;
          AddNotification(-1, -1, NotificationLevel.Warning, "InRoadsInvalidXinData", "InRoads");
        }
      }

      if (prjData.HasIDFFile())
      {
        if (!File.Exists(prjData.IDFFileName))
        {
          prjData.IDFFileName = string.Empty;
          AddNotification(-1, -1, NotificationLevel.Warning, "InRoadsInvalidIDFData", "InRoads");
        }
      }

      if (prjData.HasDATFile())
      {
        if (!File.Exists(prjData.DATFileName))
        {
          prjData.DATFileName = string.Empty;
          AddNotification(-1, -1, NotificationLevel.Warning, "InRoadsInvalidDATData", "InRoads");
        }
      }

      // True whenever the .sdb file exists; the optional files never make this false.
      return true;
    }

    public int CreateDomainElement(DomainElementType domType)
    {
      // Returns the id of the new element, which CreateAllElements stores in the element's HMId.
      return DomainDataSet.DomainElementManager((int)domType).Add();
    }

    public InRoadsNode Node(string pName)
    {
      // The result is null when the entry is not an InRoadsNode.
      return this.NodeMap[pName] as InRoadsNode;
    }

    public InRoadsLink Link(string pName)
    {
      return this.LinkMap[pName] as InRoadsLink;
    }

    /// <summary>
    /// Appends one fixed-load row to the element's inflow list. Each call adds a new row, so two
    /// calls with 2.5 leave two rows of 2.5 rather than one row of 5.
    /// </summary>
    public virtual void AddInjStormFlow(double injFlow,
      IDomainElementManager elementManager, int CurrentId)
    {
      ICollectionFieldListManager colFieldListMgr;
      int coll;
      IEditField flowType, flow;

      IEditField inflowList = (elementManager.DomainElementField("InflowList",
        "InfiltrationAndInflow") as IEditField);
      colFieldListMgr = inflowList.GetValue(CurrentId) as ICollectionFieldListManager;

      flowType = (colFieldListMgr.Field("InflowType") as IEditField);
      flow = (colFieldListMgr.Field("FixedLoadType_FixedLoad") as IEditField);

      coll = colFieldListMgr.Add();

      flowType.SetValue(coll, (int)InflowTypeEnum.FixedLoadType);
      (flow as IUnitizedField).WorkingUnitIndex = Units.DischargeUnit;
      flow.SetValue(coll, injFlow);

      // The collection is written back to the element after the row is added.
      inflowList.SetValue(CurrentId, colFieldListMgr);
    }

    public bool InitializeXinData(string fileName)
    {
      bool result = true;

      try
      {
        // Any exception while reading the file is caught and turned into false; its message goes
        // only to debug output.
        m_XinData = new InRoadsXinData(fileName);
      }
      catch (Exception ex)
      {
        result = false;
        Debug.WriteLine(ex.Message);
      }
      return result;
    }
    #endregion

    #region Properties

    public InRoadsXinData XinData
    {
      get { return m_XinData; }
    }

    public Dictionary<string, InRoadsInlet> CulvertToInletMap
    {
      get
      {
        // Created on first access and kept in the field, so every caller gets the same map.
        if (m_CulvertToInletMap == null)
        {
          m_CulvertToInletMap = new Dictionary<string, InRoadsInlet>();
        }

        return m_CulvertToInletMap;
      }
    }

    #endregion
  }
}
