/*
 * Provides the shared steps for importing LandXML element rows into a domain data set.
 * ImportElements walks each row of an element collection; for rows that pass IsValid the subclass
 * creates an element and then fills in its data. Creating an element assigns a new domain ID, sets
 * label, active topology and notes, and records the label under its network, which GetElementID
 * and ContainsElementID query and which blocks duplicate names. Field objects are gathered at
 * construction into a label-keyed dictionary, and values are written through them for the current
 * element ID. Duplicate names add warnings to the shared notification list.
 */
using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.LandXML.Data;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.LandXml.Import
{
    /// <summary>
    /// Subclasses supply the element type, creation, data and units. The current ID, label and
    /// element type held here are overwritten each time an element is created.
    /// </summary>
    public abstract class StormSewerLandXmlDomainElementImporter
    {
        private PipeNetworkElement m_PipeNetwork;
        /// <summary>
        /// ID of the most recently created element; CurrentID and every SetValue write to it, so it
        /// only has meaning after CreateDomainElement succeeds.
        /// </summary>
        private int m_intCurrentID;
        private string m_CurrentLabel;
        private IDomainDataSet m_DomainDataSet;
        private DomainElementLandXmlElement m_el;
        private IEditField m_LabelField;
        private IEditField m_NotesField;
        private IEditField m_ActiveTopologyField;
        private DomainElementType m_currentDomainElementType;
        private List<IUserNotification> m_notifications;

        /// <summary>
        /// Keys are network names, the value is a dictionary whose keys are element labels and value is element domain ID
        /// </summary>
        private Dictionary<string, Dictionary<string, int>> m_NetworkToIDMap = new Dictionary<string, Dictionary<string, int>>();

        /// <summary>
        /// Fields keyed by label, filled by InitializeFields and AddField and read by SetValue and
        /// SetUnit.
        /// </summary>
        private Dictionary<string, IEditField> _AlternativeFields = new Dictionary<string, IEditField>();

        /// <summary>
        /// The data set must be stored before InitializeFields runs, because field lookups and
        /// GetAlternativeID go through it. InitializeFields is virtual, so subclass overrides run
        /// here before the subclass constructor bodies.
        /// </summary>
        public StormSewerLandXmlDomainElementImporter(IDomainDataSet dataSet, List<IUserNotification> notificationList)
        {
            m_notifications = notificationList;
            m_DomainDataSet = dataSet;
            InitializeFields();
        }

        /// <summary>
        /// Creates the inner map for a network on first use. The label is normalized by CheckLabel,
        /// and a repeated label overwrites the earlier ID without throwing.
        /// </summary>
        public void AddNetworkElementID(string network, string label, int id)
        {
            Dictionary<string, int> dict = null;
            if (NetworkMap.ContainsKey(network))
            {
                dict = NetworkMap[network];
            }
            else
            {
                dict = new Dictionary<string, int>();
                NetworkMap.Add(network, dict);
            }
            dict[this.CheckLabel(label)] = id;
        }

        /// <summary>
        /// Returns -1 when the network or label is unknown. An empty network name resolves to the
        /// single mapped network when exactly one exists; for example, with only N1 mapped, an
        /// empty name searches N1. Otherwise the name is looked up exactly as given.
        /// </summary>
        public int GetElementID(string network, string label)
        {
            Dictionary<string, int> dic = null;

            //Check to see that the network name refrenced in an element is in the list of networks. If its empty, and there is only one network, it should refer to that one network.
            if (network.Length == 0 && this.NetworkMap.Count == 1)
            {
                Dictionary<string, Dictionary<string, int>>.Enumerator enumerator = this.NetworkMap.GetEnumerator();
                if (enumerator.MoveNext())
                {
                    dic = enumerator.Current.Value;
                }
            }
            else
            {
                NetworkMap.TryGetValue(network, out dic);
            }

            if (dic == null)
            {
                return -1;
            }
            if (!dic.ContainsKey(CheckLabel(label)))
            {
                return -1;
            }
            return dic[CheckLabel(label)];
        }

        /// <summary>
        /// Unlike GetElementID, an empty network name gets no fallback here and matches only a
        /// network stored under the empty name.
        /// </summary>
        public bool ContainsElementID(string network, string label)
        {
            if (NetworkMap.ContainsKey(network))
            {
                if (NetworkMap[network].ContainsKey(CheckLabel(label)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Stores the network element before EstablishUnits, because Units reads from it. Rows are
        /// handled in index order, and SetData runs only when IsValid passes and CreateElement
        /// returns true.
        /// </summary>
        public void ImportElements(DomainElementLandXmlElement elements, PipeNetworkElement networkEl)
        {
            m_PipeNetwork = networkEl;
            m_el = elements;
            EstablishUnits();
            int numElements = m_el.ElementCount;
            for (int i = 0; i < numElements; ++i)
            {
                m_el.SetCurrentRow(i);
                if (IsValid())
                {
                    bool bSuccess = CreateElement();
                    if (bSuccess)
                    {
                        SetData();
                    }
                }
            }
        }

        protected abstract bool CreateElement();

        protected abstract void SetData();

        protected virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Builds a calculation notification from element type, level and message key, excludes it
        /// from duplicate processing and appends it to the shared list.
        /// </summary>
        public void CreateUserNotification(int eleType, NotificationLevel level, int elementID, string messageKey)
        {
            CalculationUserNotification note = new CalculationUserNotification(eleType, level, messageKey, "LandXmlExportInfo");
            note.ExcludeFromDuplicateProcessing = true;
            NotificationList.Add(note);
        }

        /// <summary>
        /// Adds the element ID, help ID, active scenario ID and message format values, and is
        /// otherwise handled the same way.
        /// </summary>
        public void CreateUserNotification(int elType, NotificationLevel level, int elementId, string messageKey, string helpId, params object[] valueObjs)
        {
            IUserNotification user = new CalculationUserNotification(elType, level,
                messageKey, "LandXmlExportInfo", elementId, helpId, this.DomainDataSet.ScenarioManager.ActiveScenarioID, valueObjs);
            user.ExcludeFromDuplicateProcessing = true;

            this.NotificationList.Add(user);
        }

        /// <summary>
        /// When the row's name is already mapped in its network, adds a duplicate warning for the
        /// existing element and returns false. Otherwise it creates the element, records its ID,
        /// type and normalized label, sets label and active state, maps the name, and copies the
        /// desc attribute into Notes. The ID must be stored before SetLabel and SetValue, which
        /// write to it.
        /// </summary>
        protected bool CreateDomainElement(DomainElementType domtype)
        {
            string name = (string)m_el.GetValue("name");
            string networkName = (string)m_el.GetValue("networkname");
            if (this.ContainsElementID(networkName, name))
            {
                // Format argument for the warning text.
                object[] os = new object[] { name };
                int eleId = this.GetElementID(networkName, name);
                CreateUserNotification(DomainDataSet.DomainElementTypeID(eleId),
                                                NotificationLevel.Warning, eleId, MessageKeys.LANDXMLDuplicateElement.ToString(), ((int)MessageKeys.LANDXMLDuplicateElement).ToString(), os);
                return false;
            }
            m_currentDomainElementType = domtype;
            m_intCurrentID = m_DomainDataSet.DomainElementManager((int)domtype).Add();
            m_CurrentLabel = CheckLabel((string)m_el.GetValue("name"));
            SetLabel();
            // The raw name is passed because AddNetworkElementID applies CheckLabel itself.
            AddNetworkElementID(networkName, name, m_intCurrentID);
            SetIsActive();
            SetValue("Notes", "desc");
            return true;
        }

        /// <summary>
        /// Marks the element active in the active-topology alternative of the active scenario.
        /// </summary>
        protected virtual void SetIsActive()
        {
            m_ActiveTopologyField.SetValue(CurrentID, true);
        }

        protected virtual void SetLabel()
        {
            m_LabelField.SetValue(m_intCurrentID, m_CurrentLabel);
        }

        /// <summary>
        /// Copies an attribute into a field of the given dictionary for the current element. Null
        /// attributes are skipped, and strings pass through CheckLabel first. The indexer throws if
        /// the label is not a key.
        /// </summary>
        protected void SetValue(string fieldLabel, string attName, Dictionary<string, IEditField> dictionary)
        {
            object val = m_el.GetValue(attName);
            if (val != null)
            {
                if (val is string)
                {
                    string s = CheckLabel((string)val);
                    dictionary[fieldLabel].SetValue(CurrentID, s);
                }
                else
                {
                    dictionary[fieldLabel].SetValue(CurrentID, val);
                }
            }
        }

        /// <summary>
        /// Works like the overload above but uses AlternativeFields. It returns the raw attribute
        /// before CheckLabel, so callers can use it as a value, and returns null when the attribute
        /// is absent.
        /// </summary>
        protected object SetValue(string fieldLabel, string attName)
        {
            object val = m_el.GetValue(attName);
            if (val != null)
            {
                if (val is string)
                {
                    string s = CheckLabel((string)val);
                    AlternativeFields[fieldLabel].SetValue(CurrentID, s);
                }
                else
                {
                    AlternativeFields[fieldLabel].SetValue(CurrentID, val);
                }
            }
            return val;
        }

        /// <summary>
        /// Labels that are not registered are ignored; registered fields must be unitized for the
        /// cast to work.
        /// </summary>
        protected virtual void SetUnit(string fieldLabel, UnitConversionManager.UnitIndex unit)
        {
            if (AlternativeFields.ContainsKey(fieldLabel))
            {
                ((IUnitizedField)AlternativeFields[fieldLabel]).WorkingUnitIndex = unit;
            }
        }

        /// <summary>
        /// Looks up the field in the given alternative and element type; Dictionary.Add throws if
        /// the label is already present.
        /// </summary>
        protected void AddField(string fieldLabel, DomainElementType domType, AlternativeType altType, int altID, Dictionary<string, IEditField> dictionary)
        {
            IEditField field = (IEditField)DomainDataSet.FieldManager.AlternativeField(fieldLabel, (int)altType, (int)domType, altID);
            dictionary.Add(fieldLabel, field);
        }

        protected void AddField(string fieldLabel, DomainElementType domType, AlternativeType altType, int altID)
        {
            IEditField field = (IEditField)DomainDataSet.FieldManager.AlternativeField(fieldLabel, (int)altType, (int)domType, altID);
            _AlternativeFields.Add(fieldLabel, field);
        }

        /// <summary>
        /// Returns the ID of the alternative of this type that the active scenario uses when the
        /// call is made.
        /// </summary>
        protected int GetAlternativeID(AlternativeType alttype)
        {
            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
            return scenario.AlternativeID((int)alttype);
        }

        /// <summary>
        /// Collapses each pair of single quotes into one, so a''b becomes a'b.
        /// </summary>
        protected string CheckLabel(string label)
        {
            if (label.Contains(@"''"))
            {
                return label.Replace(@"''", "'");
            }
            return label;
        }

        protected abstract DomainElementType BaseDomainElementType { get; }

        /// <summary>
        /// Label and Notes are registered in AlternativeFields so SetValue can write them.
        /// Overrides need this base call, because CreateDomainElement relies on these fields and on
        /// the active-topology field.
        /// </summary>
        protected virtual void InitializeFields()
        {
            m_LabelField = (IEditField)m_DomainDataSet.FieldManager.ModelingElementField("Label",  ModelingElementType.DomainElement, (int)this.BaseDomainElementType);
            m_NotesField = (IEditField)m_DomainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.DomainElement, (int)this.BaseDomainElementType);

            _AlternativeFields.Add("Label", m_LabelField);
            _AlternativeFields.Add("Notes", m_NotesField);

            int hmiAltID =GetAlternativeID(AlternativeType.HMIActiveTopologyAlternative);
            m_ActiveTopologyField = (IEditField)m_DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)this.BaseDomainElementType, hmiAltID);

        }

        protected abstract void EstablishUnits();

        protected Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get { return m_DomainDataSet; }
        }

        protected Syrofen.Domain.DomainElementType CurrentDomainElementType
        {
            get { return m_currentDomainElementType; }
            set { m_currentDomainElementType = value; }
        }

        protected int CurrentID
        {
            get { return m_intCurrentID; }
        }

        protected List<IUserNotification> NotificationList
        {
            get { return m_notifications; }
        }

        protected DomainElementLandXmlElement LandXmlElement
        {
            get { return m_el; }
        }

        protected PipeNetworkElement NetworkElement
        {
            get { return m_PipeNetwork; }
        }

        /// <summary>
        /// Units of the current pipe network; this has a value only after ImportElements has stored
        /// the network element.
        /// </summary>
        protected virtual UnitsLandXmlElement Units
        {
            get
            {
                return m_PipeNetwork.UnitsElement;
            }
        }

        protected Dictionary<string, IEditField> AlternativeFields
        {
            get { return _AlternativeFields; }
        }

        protected Dictionary<string, Dictionary<string, int>> NetworkMap
        {
            get
            {
                return m_NetworkToIDMap;
            }
        }

        /// <summary>
        /// Label of the most recently created element after CheckLabel.
        /// </summary>
        protected string CurrentLabel
        {
            get { return m_CurrentLabel; }
        }
    }
}
