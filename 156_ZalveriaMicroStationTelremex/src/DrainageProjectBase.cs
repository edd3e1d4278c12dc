/*
 * Base for a project read from TELREMEX into a domain data set. The constructor marks the project
 * to scan MicroStation geometry, creates the preferences, reads them and caches the metric flag,
 * which the UDX definitions and units then use when first created. Name-keyed hash tables for
 * nodes, links, areas, profiles and networks are created on first use and feed the lookups and the
 * cover and invert passes, which derive link cover from node cover and node inverts from link
 * inverts. The project file name lives in a dataset-level text field that CheckProjectDataField
 * adds to the schema, AddProjectData writes and HasProjectData and ProjectDataFileName read.
 * Notifications are collected in a list, with project-level ones kept once per message key.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Zalveria.MicroStation.Telremex.Data;

namespace Zalveria.MicroStation.Telremex
{
	/// <summary>
	/// Base for a drainage project read from TELREMEX; holds preferences, lookup maps keyed by name
	/// and the notifications gathered while reading.
	/// </summary>
	public abstract class DrainageProjectBase
	{
		#region members

		private DrainagePreferences m_pPreferences; // TELREMEX preferences
		private IDomainDataSet m_pDomainDataSet = null;
		/// <summary>
		/// A value of 0 or below means the alternative type id has not been looked up yet;
		/// TelremexAlternativeTypeId resolves and stores it on first read.
		/// </summary>
		private int m_TelremexAlternativeId;

		// Caches - just for performance improvment
		private DrainageUdxDefs m_pRefs = null;
		private ArrayList m_pNotifications = null;
		private ArrayList m_projectNotificationKeys = null;
		private DrainageUnits m_pUnits = null;
		/// <summary>
		/// Copied from the preferences in the constructor and in InitializeUnits; Udx and Units
		/// read it only when they are first created.
		/// </summary>
		private Boolean m_metric = false;

		private Hashtable m_pProfileMap = null;
		private Hashtable m_pNodeMap = null;
		private Hashtable m_pAreaMap = null;
		private Hashtable m_pLinkMap = null;
		private Hashtable m_pNetworkMap = null;

		private string m_libraryName = null;
		#endregion

		#region constructors

		protected DrainageProjectBase(IDomainDataSet pDomainDataSet)
		{
			// always scan mstn geometry in V10
			m_projectFlags = ProjectFlags.ScanMstnGeometry;

			m_pDomainDataSet = pDomainDataSet;

			DrainagePreferences pDrainagePreferences = new DrainagePreferences();
			m_pPreferences = pDrainagePreferences;

			// Preferences must be read before IsMetric is copied on the next line, since the
			// metric flag comes from the loaded unit code.
			m_pPreferences.InitializePreferencesToRead(); 
			m_metric = m_pPreferences.IsMetric; 
		}

		#endregion

		#region public methods

		public DrainageNetworkNode Node(string pName)
		{
			if (m_pNodeMap == null)
                m_pNodeMap = new Hashtable();
			// A name with no entry returns null; a null name throws ArgumentNullException from the
			// Hashtable indexer.
			return ((DrainageNetworkNode)(m_pNodeMap[pName]));
		}

		public DrainageNetworkNode Node(int hmid)
		{
			if (m_pNodeMap == null)
                m_pNodeMap = new Hashtable();

			// Lookup by id is a linear scan over every node in the map; the first node whose HMId
			// matches is returned, and the enumeration order of a Hashtable is unspecified, so
			// with duplicate ids any one of them may come back.
			IDictionaryEnumerator it = m_pNodeMap.GetEnumerator();
			
			if (it == null)
                return null;

            while (it.MoveNext() == true)
            {
					DrainageNetworkNode pNode = it.Value as DrainageNetworkNode;
					if (pNode.HMId == hmid)
                            return pNode;
			}
			return null;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool NodeExists(string pName)
		{
			if (m_pNodeMap == null)
                m_pNodeMap = new Hashtable();

			return (m_pNodeMap.Contains(pName));
		}

		public DrainageNetworkPipe Pipe(string pName)
		{
			if (m_pLinkMap == null)
                m_pLinkMap = new Hashtable();
			return ((DrainageNetworkPipe)(m_pLinkMap[pName]));
		}

		public DrainageNetworkArea Area(string pName)
		{
			if (m_pAreaMap == null)
                m_pAreaMap = new Hashtable();
			return ((DrainageNetworkArea)(m_pAreaMap[pName]));
		}

		public static unsafe void ManagedStringCopy(sbyte* destination, string source, int maxlen)
		{
			// The string is copied to unmanaged ANSI memory, at most maxlen - 1 bytes are copied
			// into destination with strncpy, and the temporary copy is then freed; destination
			// must hold at least maxlen bytes, for example maxlen 8 copies up to 7 bytes.
			IntPtr ptr = Marshal.StringToHGlobalAnsi(source);
			
			// strncpy writes no terminator when the source fills all maxlen - 1 bytes, so in that
			// case the caller's buffer must already have a terminator in its last byte.
			Module1.strncpy(destination, (sbyte*)ptr.ToPointer(), (uint)(maxlen - 1));
			Marshal.FreeHGlobal(ptr);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool HasProjectData()
		{
			string name = TelremexFileNameField;
			// Returns false without a field lookup when the schema has no such field type.
			if (m_pDomainDataSet.DomainDataSetType().FieldTypeExists(name) == false)
                return false;

			string fieldName = TelremexFileNameField;
			IField field = m_pDomainDataSet.FieldManager.DomainDataSetField(fieldName);

			// Any non-null stored value counts as project data, whatever its text.
			if (field.GetValue(m_pDomainDataSet.Id) != null)
				return true;
			
			return false;
		}

		public string ProjectDataFileName()
		{
			string name = TelremexFileNameField;
			if (!m_pDomainDataSet.DomainDataSetType().FieldTypeExists(name))
                return null;

			string fieldName = TelremexFileNameField;
			IField field = m_pDomainDataSet.FieldManager.DomainDataSetField(fieldName);

			// The as cast returns null for a value that is not a string, as well as for a missing
			// value.
			return field.GetValue(m_pDomainDataSet.Id) as string;
		}

		public void CheckProjectDataField()
		{
			// The data source connection is needed only when the field type must be added through
			// a schema edit.
			IDataSourceConnection source = m_pDomainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;

			string name = TelremexFileNameField;
			if (!m_pDomainDataSet.DomainDataSetType().FieldTypeExists(name))
			{
				// A schema edit is begun only if one is not already open, but EndSchemaEdit below
				// runs in either case.
				if (!source.IsSchemaEditing)
					source.BeginSchemaEdit();

				string str2 = TelremexFileNameField;
				m_pDomainDataSet.DomainDataSetType().AddFieldType(str2, FieldDataType.Text);
				source.EndSchemaEdit();
			}
		}

		public void AddProjectData(string fileName)
		{
			string fieldName = TelremexFileNameField;
			// CheckProjectDataField should run first so the field type exists; the field is cast
			// with as, so a field that is not editable leaves a null here.
			IEditField field = m_pDomainDataSet.FieldManager.DomainDataSetField(fieldName) as IEditField;

			field.SetValue(m_pDomainDataSet.Id, fileName);
		}

		/// <summary>
		/// Add a notification which has element data
		/// </summary>
		/// <param name="elType"></param>
		/// <param name="hmid"></param>
		/// <param name="level"></param>
		/// <param name="messageKey"></param>
        /// <param name="parameters"></param>
		public void AddNotification(int elType, int hmid, NotificationLevel level, string messageKey, object[] parameters)
		{
			IUserNotification notification;
            notification = new StandardUserNotification
                (
                elType, 
                level, 
                messageKey, 
                "TELREMEX", 
                hmid, "", 
                m_pDomainDataSet.ScenarioManager.ActiveScenarioID,
                parameters
                );

            // Both lists are created together, so the key list exists whenever the notification
            // list does.
            if (m_pNotifications == null)
            {
                m_pNotifications = new ArrayList();
                m_projectNotificationKeys = new ArrayList();
            }

			// An hmid of 0 or below marks a project-level notice, kept only once per message key;
			// element notices are always added. For example, two project-level calls with key X
			// keep one entry, while two calls with hmid 5 keep both.
			if (hmid <= 0)
			{
				if (!m_projectNotificationKeys.Contains(messageKey))
				{
					m_projectNotificationKeys.Add(messageKey);
					m_pNotifications.Add(notification);
				}
			}
			else
			{
				m_pNotifications.Add(notification);
			}
		}

		/// <summary>
		/// Add a notification with default parameters
		/// </summary>
		/// <param name="elType"></param>
		/// <param name="hmid"></param>
		/// <param name="level"></param>
		/// <param name="messageKey"></param>
		public void AddNotification(int elType, int hmid, NotificationLevel level, string messageKey)
		{
			// Same de-duplication rules as the overload above, but the notification is built
			// without message parameters.
			IUserNotification notification;
            notification = new StandardUserNotification
                (
                elType, 
                level,
                messageKey, 
                "TELREMEX", 
                hmid, "", 
                m_pDomainDataSet.ScenarioManager.ActiveScenarioID
                );

            if (m_pNotifications == null)
            {
                m_pNotifications = new ArrayList();
                m_projectNotificationKeys = new ArrayList();
            }

			if (hmid <= 0)
			{
				if (!m_projectNotificationKeys.Contains(messageKey))
				{
					m_projectNotificationKeys.Add(messageKey);
					m_pNotifications.Add(notification);
				}
			}
			else
			{
				m_pNotifications.Add(notification);
			}
		}

		#endregion

		#region properties

		// This function is needed to get a couple of actual field names.
		public static string TelremexFileNameField
		{
			get
			{
				return "TelremexFileName";
			}
		}

		public static string TelremexLibraryNameField
		{
			get
			{
				return "TelremexLibraryName";
			}
		}

		public ProjectFlags Flags
		{
			get
			{
				return m_projectFlags;
			}
			set
			{
				m_projectFlags = value;
			}
		}
		private ProjectFlags m_projectFlags;

		/// <summary>
		/// Utility to tell if Telremex model is metric
		/// </summary>
		public bool IsMetric
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_metric;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			protected set
			{ 
				m_metric = value; 
			}
		}

		public IDomainDataSet DomainDataSet
		{
			get
			{
				return m_pDomainDataSet;
			}
			set
			{
				m_pDomainDataSet = value;
			}
		}

		public int TelremexAlternativeTypeId
		{
			get
			{
				// Resolved lazily from the user-defined extensions alternative type; setting a
				// value of 0 or below forces the lookup again on the next read.
				if (m_TelremexAlternativeId <= 0)
				{
					IAlternativeType alternativeType = m_pDomainDataSet.DomainDataSetType().AlternativeType((int)Syrofen.Domain.AlternativeType.HMIUserDefinedExtensionsAlternative);
					m_TelremexAlternativeId = alternativeType.Id;
				}
				return m_TelremexAlternativeId;
			}
			set
			{
				m_TelremexAlternativeId = value;
			}
		}

		public DrainageUdxDefs Udx
		{
			get
			{
				if (m_pRefs == null)
                {
                    bool metric = this.m_metric;
                    // The metric flag is captured at first access; a later change of m_metric does
                    // not rebuild these definitions.
                    m_pRefs = new DrainageUdxDefs(metric);
				} 
				return m_pRefs;
			}
		}

		/// <summary>
		/// Get the notifications
		/// </summary>
		public ArrayList Notifications
		{
			get
			{
				// Null until the first AddNotification call creates the list.
				return m_pNotifications;
			}
		}

		public DrainageUnits Units
		{
			get
			{
				if (m_pUnits == null)
                {
					// Like Udx, the units object keeps the metric flag it had when first created.
					m_pUnits = new DrainageUnits(m_metric);
                }
				return m_pUnits;
			}
		}

		/// <summary>
		/// Get the profiles hash table
		/// </summary>
		public Hashtable ProfileMap
		{
			get 
			{
				if (m_pProfileMap == null)
                {
                    m_pProfileMap = new Hashtable();
                }

				return m_pProfileMap;
			}
		}

		public Hashtable LinkMap
		{
			get 
			{
				if (m_pLinkMap == null)
                {
                    m_pLinkMap = new Hashtable();
                }

				return m_pLinkMap;
			}
		}

		public Hashtable AreaMap
		{
			get 
			{
				if (m_pAreaMap == null)
                {
                    m_pAreaMap = new Hashtable();
                }

				return m_pAreaMap;
			}
		}

		public Hashtable NodeMap
		{
			get 
			{
				if (m_pNodeMap == null)
                {
                    m_pNodeMap = new Hashtable();
                }

				return m_pNodeMap;
			}
		}

		public Hashtable NetworkMap
		{
			get 
			{
				if (m_pNetworkMap == null)
                {
                    m_pNetworkMap = new Hashtable();
                }

				return m_pNetworkMap;
			}
		}

		public DrainagePreferences Preferences
		{
			get 
			{
				return m_pPreferences;
			}
			set
			{
				m_pPreferences = value;
			}
		}

		public string LibraryName
		{
			get
			{
				return m_libraryName;
			}
			set
			{
				m_libraryName = value;
			}
		}

		#endregion

		#region protected helpers

		[return: MarshalAs(UnmanagedType.U1)]
		protected bool SetCover()
		{
			// For each link with both end nodes set, minimum cover takes the larger of the two
			// nodes' minimums and maximum cover the smaller of their maximums. For example, node
			// minimums 1.2 and 0.9 give 1.2, and maximums 3.0 and 2.5 give 2.5. Links missing an
			// end node keep their existing cover.
			if (m_pLinkMap == null)
                m_pLinkMap = new Hashtable();

			IDictionaryEnumerator it = m_pLinkMap.GetEnumerator();
			if (it == null)
                return false;

			DrainageNetworkPipe pDrainageLink;
			DrainageNetworkNode pDrainageNode1;
			DrainageNetworkNode pDrainageNode2;

            while (it.MoveNext() == true)
            {
                // Every map value must be a DrainageNetworkPipe; the as cast gives null for any
                // other object.
                pDrainageLink = it.Value as DrainageNetworkPipe;
                pDrainageNode1 = pDrainageLink.UpstreamNode;
                pDrainageNode2 = pDrainageLink.DownstreamNode;
                if (pDrainageNode1 != null && pDrainageNode2 != null)
                {
                    if (pDrainageNode1.MinimumCover > pDrainageNode2.MinimumCover)
                        pDrainageLink.MinimumCover = pDrainageNode1.MinimumCover;
                    else
                        pDrainageLink.MinimumCover = pDrainageNode2.MinimumCover;
                    if (pDrainageNode1.MaximumCover < pDrainageNode2.MaximumCover)
                        pDrainageLink.MaximumCover = pDrainageNode1.MaximumCover;
                    else
                        pDrainageLink.MaximumCover = pDrainageNode2.MaximumCover;
                }
            }
			return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected bool SetNodeInverts()
		{
			if (m_pLinkMap == null)
                m_pLinkMap = new Hashtable();

			IDictionaryEnumerator it = m_pLinkMap.GetEnumerator();

			if (it == null)
                return false;

			DrainageNetworkPipe pDrainageLink;
			DrainageNetworkNode pDrainageNode;

            while (it.MoveNext() == true)
            {
                pDrainageLink = it.Value as DrainageNetworkPipe;
                pDrainageNode = pDrainageLink.UpstreamNode;
                if (pDrainageNode != null)
                {
                    // A node invert of 0 is treated as unset, so each node ends with the lowest
                    // invert among the link ends that touch it. For example, a node at 0 joined by
                    // link ends at 10.5 and then 10.2 ends at 10.2; a real invert of exactly 0 is
                    // overwritten the same way.
                    if ((pDrainageNode.Invert == 0.0) || (pDrainageNode.Invert > pDrainageLink.UpstreamInvert))
                        pDrainageNode.Invert = pDrainageLink.UpstreamInvert;
                }
                pDrainageNode = pDrainageLink.DownstreamNode;
                if (pDrainageNode != null)
                {
                    if ((pDrainageNode.Invert == 0.0) || (pDrainageNode.Invert > pDrainageLink.DownstreamInvert))
                        pDrainageNode.Invert = pDrainageLink.DownstreamInvert;
                }
			}
			return true;
		}

		protected void InitializeUnits()
		{
			// Refreshes only the cached flag; Udx and Units objects that already exist keep the
			// value they were built with.
			m_metric = m_pPreferences.IsMetric;
		}

		protected void InitializePreferences()
		{
			// Replaces the preferences with a freshly read object but does not update m_metric;
			// InitializeUnits must follow for the metric flag to match.
			DrainagePreferences pDrainagePreferences = new DrainagePreferences();
			m_pPreferences = pDrainagePreferences;
			m_pPreferences.InitializePreferencesToRead();
		}

		#endregion
	}
}
