/*
 * Base class for exporting one kind of domain element to LandXML. Export walks the element IDs of
 * the chosen type and skips those that the active-topology field marks inactive. For each
 * remaining element it sets that element as current and lets the subclass pick its LandXML
 * element. It then adds a labelled entry carrying the ID and notes, and finally lets the subclass
 * fill in data through LoadData. Subclasses reach the current ID, results flag, engine names, data
 * set and notification list through protected properties. Labels that the LandXML side changes are
 * reported as information notices.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML.Data;
using Syrofen.Support.User;
using Syrofen.Support.LandXML;

namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
  public abstract class LandXmlDomainElementExporter
  {
    //--------------------------------------------------

    Dictionary<int, string> _IdToLabelMap = new Dictionary<int, string>();
    private DomainElementType m_DomainElementType;
    private IDomainDataSet m_domainDataSet;
    private DomainElementLandXmlElement m_DomEl;
    private int m_intCurrentID;
    private IField m_Label;
    private bool m_boolHasResults;
    private IField m_Notes;
    private PipeNetworkManager m_PipeNetworkManager;
    /// <summary>
    /// Set for each element in Export before the subclass hooks run.
    /// </summary>
    private PipeNetworkElement m_currentPipeNetworkElement;
    private string m_calcEngine;
    private List<IUserNotification> m_listUserNotification;
    /// <summary>
    /// Active flags for every element of this type, read on first use and kept for the life of the
    /// exporter.
    /// </summary>
    private IDictionary _IsActiveMap;

    //--------------------------------------------------

    public LandXmlDomainElementExporter(DomainElementType domType,
                                        IDomainDataSet dataSet,
                                        List<IUserNotification> listUserNotification,
                                        bool hasResults,
                                        PipeNetworkManager pipeNetworkManager,
                                        string calcEngine)
    {
      m_calcEngine = calcEngine;
      m_domainDataSet = dataSet;
      m_listUserNotification = listUserNotification;
      // A catch basin request keeps that type when the data set's type defines it; otherwise Inlet
      // is used.
      if (domType == DomainElementType.CatchBasinElementManager)
      {
        if (DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.CatchBasinElementManager))
        {
          m_DomainElementType = DomainElementType.CatchBasinElementManager;
        }
        else if (DomainDataSet.DomainDataSetType().DomainElementTypeExists((int)DomainElementType.CatchBasinElementManager))
        {
          m_DomainElementType = DomainElementType.CatchBasinElementManager;
        }
        else
        {
          m_DomainElementType = DomainElementType.Inlet;
        }
      }
      else
      {
        m_DomainElementType = domType;
      }

      // This runs before the results flag and network manager are stored. As a virtual call from a
      // base constructor, it also runs before any subclass constructor body, so overrides must not
      // rely on those values or on subclass fields.
      InitializeFieldsAndReaders();

      m_boolHasResults = hasResults;
      m_PipeNetworkManager = pipeNetworkManager;
    }

    //--------------------------------------------------

    public virtual void Export()
    {
      // IDs come from the manager of the resolved element type, so a catch basin request may walk
      // Inlet elements.
      HmIDCollection ElementsIds = DomainDataSet.DomainElementManager((int)DomainElementType).ElementIDs();

      int intCount = ElementsIds.Count;
      for (int i = 0; i < intCount; i++)
      {
        m_intCurrentID = ElementsIds[i];

        if (IsElementActive(m_intCurrentID))
        {
          // Looked up before the subclass hooks, so CurrentPipeNetworkElement matches CurrentID
          // inside them.
          m_currentPipeNetworkElement = m_PipeNetworkManager.GetPipeNetworkForElement(m_intCurrentID, DomainElementType);

          // Order matters here. The subclass sets LandXmlDomElement, CreateElement adds the entry
          // on it, and only after that can LoadData set values on the entry.
          SetXmlDomainElement();

          CreateElement();

          LoadData();
        }
      }
    }

    //--------------------------------------------------

    protected virtual bool IsElementActive(int elementID)
    {
      // The map value is unboxed to bool, so it must hold a bool for the element's ID.
      return (bool)IsActiveMap[elementID];
    }

    //--------------------------------------------------

    private IDictionary IsActiveMap
    {
      get
      {
        if (_IsActiveMap == null)
        {
          // Values come from the active-topology alternative, for all elements of this type in one
          // read.
          _IsActiveMap = DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType).GetValues();
        }
        return _IsActiveMap;
      }
    }

    //--------------------------------------------------

    protected abstract void LoadData();

    //--------------------------------------------------

    protected abstract void SetXmlDomainElement();

    //--------------------------------------------------

    protected string GetLabel()
    {
      // Before CreateElement records the ID, this falls back to the stored label field.
      if(_IdToLabelMap.ContainsKey(CurrentID))
      {
        return _IdToLabelMap[CurrentID];
      }

      return (string)m_Label.GetValue(CurrentID);
    }

    //--------------------------------------------------

    protected virtual void InitializeFieldsAndReaders()
    {
      m_Label = m_domainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType);

      m_Notes = m_domainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.DomainElement, (int)DomainElementType);
    }

    //--------------------------------------------------

    protected PipeNetworkElement CurrentPipeNetworkElement
    {
      get
      {
        return m_currentPipeNetworkElement;
      }
    }

    //--------------------------------------------------

    protected DomainElementLandXmlElement LandXmlDomElement
    {
      get
      {
        return m_DomEl;
      }
      set
      {
        m_DomEl = value;
      }
    }

    //--------------------------------------------------

    protected int CurrentID
    {
      get
      {
        return m_intCurrentID;
      }
    }

    //--------------------------------------------------

    protected DomainElementType DomainElementType
    {
      get
      {
        return m_DomainElementType;
      }
    }

    //--------------------------------------------------

    protected bool HasResults
    {
      get
      {
        return m_boolHasResults;
      }
    }

    //--------------------------------------------------
    
    protected string CalcEngine
    {
      get
      {
        return m_calcEngine;
      }
    }

    //--------------------------------------------------

    protected string NumericalEngineTypeName
    {
      get
      {
        // Resolved afresh on each read from the active scenario, so repeated reads cost a lookup
        // each time.
        int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
        CompositeNumericalEngineBase stmEngine = (CompositeNumericalEngineBase)DomainDataSet.NumericalEngine("IxsalioProductEngine");
        return stmEngine.GetActiveNumericalEngine(scenarioId).NumericalEngineTypeName;
      }
    }

    //--------------------------------------------------

    protected IDomainDataSet DomainDataSet
    {
      get
      {
        return m_domainDataSet;
      }
    }

    //--------------------------------------------------

    protected PipeNetworkManager NetworkManager
    {
      get
      {
        return m_PipeNetworkManager;
      }
    }

    //--------------------------------------------------

    protected List<IUserNotification> UserNotifications
    {
      get
      {
        return m_listUserNotification;
      }
    }

    //--------------------------------------------------

    private void CreateElement()
    {
      string oldLabel = GetLabel();
      // AddElement may return a label other than the one requested; the returned label is the one
      // recorded and reported.
      string newLabel = LandXmlDomElement.AddElement(oldLabel);
      
      AddUserNotificationIfLabelChanged(oldLabel, newLabel);
      
      // Dictionary.Add throws on a repeated key, so each ID must reach this point only once per
      // exporter instance.
      _IdToLabelMap.Add(CurrentID, newLabel);

      LandXmlDomElement.SetValue("oID", CurrentID);

      string strNotes = (string)m_Notes.GetValue(CurrentID);
      // Empty notes produce no desc value.
      if (strNotes != string.Empty)
      {
        LandXmlDomElement.SetValue("desc", strNotes);
      }
    }

    //--------------------------------------------------

    private void AddUserNotificationIfLabelChanged(string strOldLabel, string strNewLabel)
    {
      // Case-only differences do not count: P-1 returned as p-1 raises no notice, while P-1
      // returned as P-2 does.
      if (strOldLabel.Equals(strNewLabel, StringComparison.OrdinalIgnoreCase))
      {
        return;
      }

      string descriptionKey = "LandXmlExportInfo";
      // An information-level notice tied to the element type, ID and active scenario, with the new
      // label as its message argument.
      StandardUserNotification userNotification = new StandardUserNotification((int)DomainElementType,
                                                                                NotificationLevel.Information,
                                                                                MessageKeys.LANDXMLElementLabelChanged.ToString(),
                                                                                descriptionKey,
                                                                                CurrentID,
                                                                                string.Empty,
                                                                                DomainDataSet.ScenarioManager.ActiveScenarioID,
                                                                                new object[] { strNewLabel });
      UserNotifications.Add(userNotification);
    }

    //--------------------------------------------------

    
  }
}
