/*
 * Keeps an in-memory model of an InRoads storm sewer project bound to one domain data set: keyed
 * maps of manholes, inlets, outfalls, pumps, links, channels, transitions and other elements, plus
 * unit settings, notifications and a stored project database reference. Most maps are created on
 * first access through their properties, while three are built in the constructor. Label lookups
 * walk a fixed chain of maps. Transitions between pipe ends are created on demand and shared
 * through keys made of a pipe label plus "-Start" or "-Stop". The database reference is kept as a
 * text field on the domain data set, and that field is added to the schema when missing.
 */
namespace Syrofen.StormSewer.Support.InRoads
{
	/// <summary>
	/// Subclasses can widen GetNodeForLabel and NodeExists by overriding them and then falling back
	/// to these versions, as InRoadsExporterProject does.
	/// </summary>
	public abstract class InRoadsProjectBase
    {
        /// <summary>
        /// Every notification and every project-data read or write goes through this data set, so
        /// it has to be set before any of those calls are made.
        /// </summary>
        private Syrofen.Domain.IDomainDataSet m_pDomainDataSet;

        private int m_InRoadsAlternativeId;

        /// <summary>
        /// Stays null until the first AddNotification call or the first read of Notifications, and
        /// each of these creates it on demand.
        /// </summary>
        private System.Collections.ArrayList m_pNotifications;

        private bool m_isMetric;

        private bool m_isSurveyFeet;

        /// <summary>
        /// This and the other InRoadsCollection fields are created on first access by their
        /// properties. The exceptions are the pipe-to-transition and channel-to-cross-section maps,
        /// which the constructor builds.
        /// </summary>
        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsNode> m_pNodeMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsArea> m_pAreaMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink> m_pLinkMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilities> m_pUtilityMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsOutlet> m_pOutfallMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole> m_pManholeMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilityNode> m_pUtilityNodeMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsHeadwall> m_pHeadwallMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition> m_pPropertyConnectionMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsChannel> m_pChannelMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition> m_pTransitionMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsGutter> m_pGutterMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCulvert> m_pCulvertMap;

        /// <summary>
        /// Keys are a pipe label plus "-Start" or "-Stop". The two pipe ends that meet at one
        /// transition point to the same transition object. Built in the constructor because
        /// PipeToTransitionMap returns the field without a null check.
        /// </summary>
        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition> m_PipeToTransitionMap;

        /// <summary>
        /// Built in the constructor and returned as-is by BoundaryLinks, so callers add boundary
        /// links straight into this list.
        /// </summary>
        private System.Collections.Generic.List<Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink> m_pBoundaryList;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole> m_pPumpMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCrossSection> m_pCrossSectionMap;

        /// <summary>
        /// Built in the constructor and exposed without a null check. Labels stored here resolve as
        /// nodes in GetNodeForLabel and are also tried by the three-argument GetTransitionForPipe
        /// before a new transition is made.
        /// </summary>
        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCrossSection> m_ChannelToCrossSectionMap;

        private Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet> m_pInletMap;

        private System.Collections.Hashtable m_ChannelChannelMap;

        private System.Collections.Hashtable m_InletLibraryMap;

        private System.Collections.Hashtable m_ConduitLibraryMap;

        /// <summary>
        /// Created on the first read of Units with the metric and survey-feet flags in force at
        /// that moment.
        /// </summary>
        private InRoadsUnits m_pUnits;

        private string m_Name;

        private string m_Notes;

        /// <summary>
        /// Created empty on the first read of UDXFieldReference; there is no setter, so it is only
        /// filled in place.
        /// </summary>
        private System.Collections.Hashtable m_UDXFieldReference;

        public static string VERSION = "08.08.00.00";

        public static string UNIT_SYSTEM_IMPERIAL = "Imperial";

        public static string UNIT_SYSTEM_METRIC = "Metric";

        /// <summary>
        /// Leaves the notification list and the node, area, link and gutter maps null for lazy
        /// creation. It eagerly builds the pipe-to-transition map, the boundary list and the
        /// channel-to-cross-section map, whose getters return the fields directly.
        /// </summary>
        public InRoadsProjectBase(Syrofen.Domain.IDomainDataSet pDomainDataSet)
        {
            this.m_pNotifications = null;
            this.m_isMetric = false;
            this.m_isSurveyFeet = false;
            this.m_pNodeMap = null;
            this.m_pAreaMap = null;
            this.m_pLinkMap = null;
            this.m_pGutterMap = null;
            this.m_PipeToTransitionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition>();
            this.m_pBoundaryList = new System.Collections.Generic.List<Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink>();
            this.m_ChannelToCrossSectionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCrossSection>();
            this.m_pDomainDataSet = pDomainDataSet;
        }

        /// <summary>
        /// Builds a StandardUserNotification tagged with the source "InRoads", the given level,
        /// message key and element id. The active scenario id is read at the time of the call, so
        /// each notification records the scenario that was active when it was added. Notifications
        /// are appended in call order to a list that is created here if absent.
        /// </summary>
        public void AddNotification(int elType, int hmid, Syrofen.Support.User.NotificationLevel level, string messageKey)
        {
            Syrofen.Support.User.IUserNotification item = new Syrofen.Support.User.StandardUserNotification(6, level, messageKey, "InRoads", hmid, "", this.m_pDomainDataSet.ScenarioManager.ActiveScenarioID);
            if (this.m_pNotifications == null)
            {
                this.m_pNotifications = new System.Collections.ArrayList();
            }
            this.m_pNotifications.Add(item);
        }

        /// <summary>
        /// Builds the notification as the four-argument overload does, but with the source
        /// "InRoadsIO".
        /// </summary>
        public void AddNotification(int elType, int hmid, Syrofen.Support.User.NotificationLevel level, string messageKey, string sourceKey)
        {
            Syrofen.Support.User.IUserNotification item = new Syrofen.Support.User.StandardUserNotification(6, level, messageKey, "InRoadsIO", hmid, "", this.m_pDomainDataSet.ScenarioManager.ActiveScenarioID);
            if (this.m_pNotifications == null)
            {
                this.m_pNotifications = new System.Collections.ArrayList();
            }
            this.m_pNotifications.Add(item);
        }

        /// <summary>
        /// Same as the "InRoadsIO" overload above, with the parameters array passed on to the
        /// notification as well.
        /// </summary>
        public void AddNotification(int elType, int hmid, Syrofen.Support.User.NotificationLevel level, string messageKey, string sourceKey, object[] parameters)
        {
            Syrofen.Support.User.IUserNotification item = new Syrofen.Support.User.StandardUserNotification(6, level, messageKey, "InRoadsIO", hmid, "", this.m_pDomainDataSet.ScenarioManager.ActiveScenarioID, parameters);
            if (this.m_pNotifications == null)
            {
                this.m_pNotifications = new System.Collections.ArrayList();
            }
            this.m_pNotifications.Add(item);
        }

        /// <summary>
        /// The flags are stored before Units is read. If Units has not been created yet, the lazy
        /// getter builds it with the new values, and SetUnits then applies them to the existing or
        /// new object. The metric flag is also written to Module1.zk.
        /// </summary>
        public void SetProjectUnits(bool isMetric, bool isUSSurveyFeet)
        {
            this.m_isMetric = isMetric;
            this.m_isSurveyFeet = isUSSurveyFeet;
            global::Module1.zk = isMetric;
            this.Units.SetUnits(isMetric, isUSSurveyFeet);
        }

        /// <summary>
        /// Returns null at once for a null or empty label. Otherwise it checks manholes, inlets,
        /// outfalls, pumps and channel-to-cross-section entries in that order and returns the first
        /// hit, cast to InRoadsElement. For example, a label present in both ManholeMap and
        /// InletMap yields the manhole. A label found nowhere gives null.
        /// </summary>
        public virtual Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement GetNodeForLabel(string label)
        {
            if (label == null)
            {
                return null;
            }
            if (label.Length <= 0)
            {
                return null;
            }
            // The manhole map is created here because the field is used directly. The inlet,
            // outfall and pump maps below are reached through properties that create them on
            // demand.
            if (this.m_pManholeMap == null)
            {
                this.m_pManholeMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole>();
            }
            if (this.m_pManholeMap.ContainsKey(label))
            {
                return this.ManholeMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            if (this.InletMap.ContainsKey(label))
            {
                return this.InletMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            if (this.OutfallMap.ContainsKey(label))
            {
                return this.OutfallMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            if (this.PumpMap.ContainsKey(label))
            {
                return this.PumpMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            if (this.m_ChannelToCrossSectionMap.ContainsKey(label))
            {
                return this.m_ChannelToCrossSectionMap[label] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement;
            }
            return null;
        }

        /// <summary>
        /// Returns true when the label is a key in the manhole, inlet, outfall or pump map. Each
        /// missing map is created empty first, so the call can be made on a fresh project.
        /// </summary>
        public virtual bool NodeExists(string label)
        {
            if (this.m_pManholeMap == null)
            {
                this.m_pManholeMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole>();
            }
            if (this.m_pManholeMap.ContainsKey(label))
            {
                return true;
            }
            if (this.m_pInletMap == null)
            {
                this.m_pInletMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet>();
            }
            if (this.m_pInletMap.ContainsKey(label))
            {
                return true;
            }
            if (this.m_pOutfallMap == null)
            {
                this.m_pOutfallMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsOutlet>();
            }
            if (this.m_pOutfallMap.ContainsKey(label))
            {
                return true;
            }
            return this.PumpMap.ContainsKey(label);
        }

        /// <summary>
        /// Finds or creates the transition at a junction between a boundary pipe and the current
        /// pipe. With isStop true and pipes "P1" and "P2", the lookup key is "P1-Stop" and the
        /// partner key is "P2-Start". With isStop false they are "P1-Start" and "P2-Stop". The
        /// pipe-to-transition map is tried first, then the channel-to-cross-section map under the
        /// same key, and only then is a new transition made.
        /// </summary>
        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition GetTransitionForPipe(string boundarypipe, string currentPipe, bool isStop)
        {
            Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition inRoadsTransition;
            string text;
            string key;
            if (isStop)
            {
                text = boundarypipe + "-Stop";
                key = currentPipe + "-Start";
            }
            else
            {
                text = boundarypipe + "-Start";
                key = currentPipe + "-Stop";
            }
            if (this.m_PipeToTransitionMap.ContainsKey(text))
            {
                inRoadsTransition = (this.m_PipeToTransitionMap[text] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition);
            }
            else if (this.m_ChannelToCrossSectionMap.Contains(text))
            {
                // The as cast gives null when the entry stored under this key is not an
                // InRoadsTransition.
                inRoadsTransition = (this.m_ChannelToCrossSectionMap[text] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition);
            }
            else
            {
                // A new transition is named after the current size of TransitionMap, registered
                // there by name, and stored under the lookup key. That key is known to be absent
                // at this point, so this Add cannot hit a duplicate.
                inRoadsTransition = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition();
                if (this.m_pTransitionMap == null)
                {
                    this.m_pTransitionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition>();
                }
                // Numbering is one past the current count: with three transitions already in
                // TransitionMap, the new one is named "Transition-4".
                string text2 = "Transition-" + (this.m_pTransitionMap.Count + 1);
                inRoadsTransition.Name = text2;
                if (this.m_pTransitionMap == null)
                {
                    this.m_pTransitionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition>();
                }
                this.m_pTransitionMap.Add(text2, inRoadsTransition);
                this.m_PipeToTransitionMap.Add(text, inRoadsTransition);
                // The partner key is added only if free. If "P2-Start" already points to an
                // earlier transition, that one is kept, and the new transition is reachable from
                // "P1-Stop" alone.
                if (!this.m_PipeToTransitionMap.ContainsKey(key))
                {
                    this.m_PipeToTransitionMap.Add(key, inRoadsTransition);
                }
            }
            return inRoadsTransition;
        }

        /// <summary>
        /// Looks only at currentPipe plus "-Start". For pipe "P2" it returns whatever "P2-Start"
        /// holds, including a transition created earlier as the partner of a three-argument call.
        /// Otherwise it creates a numbered transition registered only under that start key, never
        /// under a "-Stop" key.
        /// </summary>
        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition GetTransitionForPipe(string currentPipe)
        {
            Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition inRoadsTransition;
            string key = currentPipe + "-Start";
            if (this.m_PipeToTransitionMap.ContainsKey(key))
            {
                inRoadsTransition = (this.m_PipeToTransitionMap[key] as Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition);
            }
            else
            {
                inRoadsTransition = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition();
                if (this.m_pTransitionMap == null)
                {
                    this.m_pTransitionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition>();
                }
                // Uses the same count-plus-one naming as the three-argument overload, so both
                // overloads draw from one sequence of transition names.
                string text = "Transition-" + (this.m_pTransitionMap.Count + 1);
                inRoadsTransition.Name = text;
                if (this.m_pTransitionMap == null)
                {
                    this.m_pTransitionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition>();
                }
                this.m_pTransitionMap.Add(text, inRoadsTransition);
                this.m_PipeToTransitionMap.Add(key, inRoadsTransition);
            }
            return inRoadsTransition;
        }

        /// <summary>
        /// Returns false when the dataset type has no "InRoadsSDBName" field type, without adding
        /// one. Otherwise it returns true when a non-null value is stored for this data set's id.
        /// </summary>
        public bool HasProjectData()
        {
            string fieldTypeName = "InRoadsSDBName";
            if (!this.m_pDomainDataSet.DomainDataSetType().FieldTypeExists(fieldTypeName))
            {
                return false;
            }
            string fieldValue = "InRoadsSDBName";
            return this.m_pDomainDataSet.FieldManager.DomainDataSetField(fieldValue).GetValue(this.m_pDomainDataSet.Id) != null;
        }

        /// <summary>
        /// Writes the file name through SetDomainFieldValue, which adds the text field to the
        /// schema first if it does not exist.
        /// </summary>
        public void AddProjectData(string SDBFileName)
        {
            this.SetDomainFieldValue("InRoadsSDBName", SDBFileName);
        }

        /// <summary>
        /// Both sources share the single "InRoadsSDBName" field: a ProjectWise import stores its
        /// ProjectWise path, and anything else stores the plain file name.
        /// </summary>
        public void AddProjectData(Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData projectData)
        {
            if (projectData.IsImportedFromProjectWise)
            {
                this.SetDomainFieldValue("InRoadsSDBName", projectData.SDBProjectWisePath);
            }
            else
            {
                this.SetDomainFieldValue("InRoadsSDBName", projectData.SDBFileName);
            }
        }

        /// <summary>
        /// Reverses AddProjectData using only the stored text, because the field does not record
        /// which kind of value was saved. A missing field or a null value gives a result whose
        /// SDBFileName is null.
        /// </summary>
        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData GetProjectData()
        {
            string domainFieldName = "InRoadsSDBName";
            string domainFieldValue = this.GetDomainFieldValue(domainFieldName);
            Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData result = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsProjectData();
            // The prefix test is case-insensitive: "PW:\Folder\x.sdb" is returned as
            // SDBProjectWisePath. A ProjectWise path that does not start with pw:\ comes back as
            // SDBFileName instead.
            if (domainFieldValue != null && domainFieldValue.ToLower().StartsWith("pw:\\"))
            {
                result.SDBProjectWisePath = domainFieldValue;
            }
            else
            {
                result.SDBFileName = domainFieldValue;
            }
            return result;
        }

        public bool IsMetric
        {
            get
            {
                return this.m_isMetric;
            }
        }

        public bool IsSurveyFeet
        {
            get
            {
                return this.m_isSurveyFeet;
            }
        }

        public Syrofen.Domain.IDomainDataSet DomainDataSet
        {
            get
            {
                return this.m_pDomainDataSet;
            }
            set
            {
                this.m_pDomainDataSet = value;
            }
        }

        public int InRoadsAlternativeTypeId
        {
            get
            {
                return this.m_InRoadsAlternativeId;
            }
            set
            {
                this.m_InRoadsAlternativeId = value;
            }
        }

        /// <summary>
        /// Creates the list on first read, so callers always receive a list, empty if nothing was
        /// added. It is the same list that AddNotification appends to.
        /// </summary>
        public System.Collections.ArrayList Notifications
        {
            get
            {
                if (this.m_pNotifications == null)
                {
                    this.m_pNotifications = new System.Collections.ArrayList();
                }
                return this.m_pNotifications;
            }
        }

        public System.Collections.Generic.List<Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink> BoundaryLinks
        {
            get
            {
                return this.m_pBoundaryList;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink> LinkMap
        {
            get
            {
                if (this.m_pLinkMap == null)
                {
                    this.m_pLinkMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsLink>();
                }
                return this.m_pLinkMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilities> UtilityMap
        {
            get
            {
                if (this.m_pUtilityMap == null)
                {
                    this.m_pUtilityMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilities>();
                }
                return this.m_pUtilityMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCrossSection> CrossSectionMap
        {
            get
            {
                if (this.m_pCrossSectionMap == null)
                {
                    this.m_pCrossSectionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCrossSection>();
                }
                return this.m_pCrossSectionMap;
            }
        }

        /// <summary>
        /// Holds manhole-typed entries keyed by label. It is searched by GetNodeForLabel and
        /// NodeExists after outfalls.
        /// </summary>
        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole> PumpMap
        {
            get
            {
                if (this.m_pPumpMap == null)
                {
                    this.m_pPumpMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole>();
                }
                return this.m_pPumpMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet> InletMap
        {
            get
            {
                if (this.m_pInletMap == null)
                {
                    this.m_pInletMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsInlet>();
                }
                return this.m_pInletMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsHeadwall> HeadwallMap
        {
            get
            {
                if (this.m_pHeadwallMap == null)
                {
                    this.m_pHeadwallMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsHeadwall>();
                }
                return this.m_pHeadwallMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition> PropertyConnectionMap
        {
            get
            {
                if (this.m_pPropertyConnectionMap == null)
                {
                    this.m_pPropertyConnectionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition>();
                }
                return this.m_pPropertyConnectionMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsArea> AreaMap
        {
            get
            {
                if (this.m_pAreaMap == null)
                {
                    this.m_pAreaMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsArea>();
                }
                return this.m_pAreaMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsOutlet> OutfallMap
        {
            get
            {
                if (this.m_pOutfallMap == null)
                {
                    this.m_pOutfallMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsOutlet>();
                }
                return this.m_pOutfallMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsNode> NodeMap
        {
            get
            {
                if (this.m_pNodeMap == null)
                {
                    this.m_pNodeMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsNode>();
                }
                return this.m_pNodeMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole> ManholeMap
        {
            get
            {
                if (this.m_pManholeMap == null)
                {
                    this.m_pManholeMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsManhole>();
                }
                return this.m_pManholeMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilityNode> UtilityNodeMap
        {
            get
            {
                if (this.m_pUtilityNodeMap == null)
                {
                    this.m_pUtilityNodeMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsUtilityNode>();
                }
                return this.m_pUtilityNodeMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsChannel> ChannelMap
        {
            get
            {
                if (this.m_pChannelMap == null)
                {
                    this.m_pChannelMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsChannel>();
                }
                return this.m_pChannelMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition> TransitionMap
        {
            get
            {
                if (this.m_pTransitionMap == null)
                {
                    this.m_pTransitionMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition>();
                }
                return this.m_pTransitionMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsGutter> GutterMap
        {
            get
            {
                if (this.m_pGutterMap == null)
                {
                    this.m_pGutterMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsGutter>();
                }
                return this.m_pGutterMap;
            }
        }

        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCulvert> CulvertMap
        {
            get
            {
                if (this.m_pCulvertMap == null)
                {
                    this.m_pCulvertMap = new Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCulvert>();
                }
                return this.m_pCulvertMap;
            }
        }

        /// <summary>
        /// The flags are captured only when the object is first built. Later changes should go
        /// through SetProjectUnits, which also updates this object.
        /// </summary>
        public InRoadsUnits Units
        {
            get
            {
                if (this.m_pUnits == null)
                {
                    this.m_pUnits = new InRoadsUnits(this.m_isMetric, this.m_isSurveyFeet);
                }
                return this.m_pUnits;
            }
        }

        public string Name
        {
            get
            {
                return this.m_Name;
            }
            set
            {
                this.m_Name = value;
            }
        }

        /// <summary>
        /// Returns UNIT_SYSTEM_METRIC when the metric flag is set and UNIT_SYSTEM_IMPERIAL
        /// otherwise. The survey-feet flag does not affect this value.
        /// </summary>
        public string UnitsSystem
        {
            get
            {
                if (this.m_isMetric)
                {
                    return InRoadsProjectBase.UNIT_SYSTEM_METRIC;
                }
                return InRoadsProjectBase.UNIT_SYSTEM_IMPERIAL;
            }
        }
        public string Notes
        {
            get
            {
                return this.m_Notes;
            }
            set
            {
                this.m_Notes = value;
            }
        }
        /// <summary>
        /// The setter replaces the whole table. Assigning null makes the next read create a fresh
        /// empty table, so the getter never returns null.
        /// </summary>
        public System.Collections.Hashtable InletLibraryMap
        {
            get
            {
                if (this.m_InletLibraryMap == null)
                {
                    this.m_InletLibraryMap = new System.Collections.Hashtable();
                }
                return this.m_InletLibraryMap;
            }
            set
            {
                this.m_InletLibraryMap = value;
            }
        }

        /// <summary>
        /// Behaves like InletLibraryMap: it is replaceable through the setter, and a null table is
        /// recreated empty on the next read.
        /// </summary>
        public System.Collections.Hashtable ConduitLibraryMap
        {
            get
            {
                if (this.m_ConduitLibraryMap == null)
                {
                    this.m_ConduitLibraryMap = new System.Collections.Hashtable();
                }
                return this.m_ConduitLibraryMap;
            }
            set
            {
                this.m_ConduitLibraryMap = value;
            }
        }

        /// <summary>
        /// Created empty on first read; it has no setter, so callers only fill it in place.
        /// </summary>
        public System.Collections.Hashtable ChannelChannelMap
        {
            get
            {
                if (this.m_ChannelChannelMap == null)
                {
                    this.m_ChannelChannelMap = new System.Collections.Hashtable();
                }
                return this.m_ChannelChannelMap;
            }
        }

        public System.Collections.Hashtable UDXFieldReference
        {
            get
            {
                if (this.m_UDXFieldReference == null)
                {
                    this.m_UDXFieldReference = new System.Collections.Hashtable();
                }
                return this.m_UDXFieldReference;
            }
        }

        /// <summary>
        /// The same map GetTransitionForPipe fills, keyed by pipe label plus "-Start" or "-Stop".
        /// Entries added here directly are found by both overloads.
        /// </summary>
        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsTransition> PipeToTransitionMap
        {
            get
            {
                return this.m_PipeToTransitionMap;
            }
        }

        /// <summary>
        /// The same map that GetNodeForLabel searches and that the three-argument
        /// GetTransitionForPipe falls back to.
        /// </summary>
        public Syrofen.StormSewer.Support.InRoads.Data.InRoadsCollection<string, Syrofen.StormSewer.Support.InRoads.Data.InRoadsCrossSection> ChannelToCrossSectionMap
        {
            get
            {
                return this.m_ChannelToCrossSectionMap;
            }
        }

        /// <summary>
        /// When the field type is missing, it is added as a Text field inside a schema edit.
        /// BeginSchemaEdit is called only if no edit is already open, and EndSchemaEdit follows
        /// once the field is added. The value is then written for this data set's id through the
        /// field's IEditField interface. Writing again replaces the previous value.
        /// </summary>
        protected void SetDomainFieldValue(string fieldName, string value)
        {
            if (!this.m_pDomainDataSet.DomainDataSetType().FieldTypeExists(fieldName))
            {
                Syrofen.Domain.IDataSourceConnection dataSourceConnection = this.m_pDomainDataSet.DomainDataSetManager.DataSource as Syrofen.Domain.IDataSourceConnection;
                // The data source is reached through the data set's manager and used as an
                // IDataSourceConnection for the schema change.
                if (!dataSourceConnection.IsSchemaEditing)
                {
                    dataSourceConnection.BeginSchemaEdit();
                }
                this.m_pDomainDataSet.DomainDataSetType().AddFieldType(fieldName, Syrofen.Support.Support.FieldDataType.Text);
                dataSourceConnection.EndSchemaEdit();
            }
            (this.m_pDomainDataSet.FieldManager.DomainDataSetField(fieldName) as Syrofen.Support.Support.IEditField).SetValue(this.m_pDomainDataSet.Id, value);
        }

        /// <summary>
        /// Returns null when the field type is not defined, when no value is stored, or when the
        /// stored value is not a string, since the as cast gives null in that case. It never adds
        /// the field, so reading leaves the schema unchanged.
        /// </summary>
        protected string GetDomainFieldValue(string fieldName)
        {
            if (!this.m_pDomainDataSet.DomainDataSetType().FieldTypeExists(fieldName))
            {
                return null;
            }
            object value = this.m_pDomainDataSet.FieldManager.DomainDataSetField(fieldName).GetValue(this.m_pDomainDataSet.Id);
            if (value == null)
            {
                return null;
            }
            return value as string;
        }
	}
}
