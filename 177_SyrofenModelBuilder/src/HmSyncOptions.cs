using System;
using System.IO;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// User options for a synchronization; the field defaults below give the initial setting of
	/// each option.
	/// </summary>
	public class HmSyncOptions
	{

		public HmSyncOptions()
		{
		}
		
		/// <summary>
		/// Copy
		/// </summary>
		/// <param name="source"></param>
		public void Copy(HmSyncOptions source)
		{
			m_AddElements	= source.AddElements;
			m_PromptBeforeAddingElements	= source.PromptBeforeAddingElements;
			m_DeleteElements	= source.DeleteElements;
			m_PromptBeforeDeletingElements	= source.PromptBeforeDeletingElements;
			m_CreateReferenceElementsAutomatically  = source.CreateReferenceElementsAutomatically;
			m_PromptBeforeAddingComponents	= source.m_PromptBeforeAddingComponents;
			m_UpdateElements	= source.m_UpdateElements;
			m_PromptBeforeUpdatingElements	= source.m_PromptBeforeUpdatingElements;
			m_CascadeUpdatesOnOneToManyMappings	= source.m_CascadeUpdatesOnOneToManyMappings;
			m_PromptBeforeCascadingUpdates	= source.m_PromptBeforeCascadingUpdates;
			m_RecreateDeletedGISIDs	= source.m_RecreateDeletedGISIDs;
			m_RemoveMappedGISIDElementsOnly	= source.m_RemoveMappedGISIDElementsOnly;
			m_internalKeyField	= source.m_internalKeyField;
			m_TargetScenarioOnSyncIn	= source.m_TargetScenarioOnSyncIn;
			m_snapshotsEnabled	= source.m_snapshotsEnabled;
			m_useSnapshotToDetectChanges	= source.m_useSnapshotToDetectChanges;
			m_useLatestSnapshot	= source.m_useLatestSnapshot;
			m_userSpecifiedSnapshot	= source.m_userSpecifiedSnapshot;
			m_useCustomSnapshotBasePath	= source.m_useCustomSnapshotBasePath;
			m_userDefinedSnapshotBasePath	= source.m_userDefinedSnapshotBasePath;
			m_useSnapshotSubdirectory	= source.m_useSnapshotSubdirectory;
			m_snapshotSubdirectory	= source.m_snapshotSubdirectory;
			m_SpatialJoin	= source.m_SpatialJoin;
			m_SpatialJoinTolerance	= source.m_SpatialJoinTolerance;
		}
		
		/// <summary>
		/// Whether or not adding elements is enabled.
		/// </summary>
		public bool AddElements
		{
			get
			{
				return m_AddElements;
			}

			set
			{
				m_AddElements = value;
			}
		}
		
		/// <summary>
		/// Prompt before adding elements.
		/// </summary>
		public bool PromptBeforeAddingElements
		{
			get
			{
				return m_PromptBeforeAddingElements;
			}

			set
			{
				m_PromptBeforeAddingElements = value;
			}
		}
		
		/// <summary>
		/// Whether or not deletion of elements is enabled.
		/// Default is false.
		/// </summary>
		public bool DeleteElements
		{
			get
			{
				return m_DeleteElements;
			}

			set
			{
				m_DeleteElements = value;
			}
		}

		/// <summary>
		/// Prompt before deleting elements.
		/// Default is true to match historical behavior.
		/// </summary>
		public bool PromptBeforeDeletingElements
		{
			get
			{
				return m_PromptBeforeDeletingElements;
			}

			set
			{
				m_PromptBeforeDeletingElements = value;
			}
		}

		/// <summary>
		/// Reference elements normally are synchronized, even 
		/// if nothing is configured on the 'Reference Element'
		/// tab of the Sync Wizard.  This option allows the users
		/// to suppress this automatic synchronization, in which 
		/// case reference elements are only synchronized if mappings
		/// are configured on the 'Reference Elements' tab of the 
		/// Sync Wizard.
		/// </summary>
		public bool CreateReferenceElementsAutomatically
		{
			get
			{
				return m_CreateReferenceElementsAutomatically;
			}

			set
			{
				m_CreateReferenceElementsAutomatically = value;
			}
		}

		/// <summary>
		/// Whether or not to prompt before adding a new modeling
		/// component into an existing element.  This is the case
		/// when we have a one-to-many element mapping.  By default
		/// this is false to preserve historical behavior.
		/// </summary>
		public bool PromptBeforeAddingComponents
		{
			get
			{
				return m_PromptBeforeAddingComponents;
			}

			set
			{
				m_PromptBeforeAddingComponents = value;
			}
		}

		/// <summary>
		/// Whether or not to update model element properties
		/// that already exist.
		/// </summary>
		public bool UpdateElements
		{
			get
			{
				return m_UpdateElements;
			}

			set
			{
				m_UpdateElements = value;
			}
		}

		/// <summary>
		/// Whether or not to prompt the user before updating existing
		/// model element properties.
		/// </summary>
		public bool PromptBeforeUpdatingElements
		{
			get
			{
				return m_PromptBeforeUpdatingElements;
			}

			set
			{
				m_PromptBeforeUpdatingElements = value;
			}
		}
		
		/// <summary>
		/// Some pipe model elements will be mapped to more than one
		/// external pipe element.  When one record in the map table is
		/// associated with several modeling elements, the property
		/// is updated for all the modeling elements connected.
		/// The default is to perform this operation.
		/// </summary>
		public bool CascadeUpdatesOnOneToManyMappings
		{
			get
			{
				return m_CascadeUpdatesOnOneToManyMappings;
			}

			set
			{
				m_CascadeUpdatesOnOneToManyMappings = value;
			}
		}

		/// <summary>
		/// If CascadeUpdatesOnOneToManyMapping is true, then
		/// this should prompt the user before performing the
		/// cascaded sync operation.
		/// </summary>
		public bool PromptBeforeCascadingUpdates
		{
			get
			{
				return m_PromptBeforeCascadingUpdates;
			}

			set
			{
				m_PromptBeforeCascadingUpdates = value;
			}
		}
		
		/// <summary>
		/// Whether or not DGN GIS IDs can be recreated when missing.
		/// </summary>
		public bool RecreateDeletedGISIDs
		{
			get
			{
				return m_RecreateDeletedGISIDs;
			}

			set
			{
				m_RecreateDeletedGISIDs = value;
			}
		}

		/// <summary>
		/// This indicates when syncing by selection that an element
		/// should be removed on a synchronization if it only has one GIS ID.
		/// </summary>
		public bool RemoveMappedGISIDElementsOnly
		{
			get
			{
				return m_RemoveMappedGISIDElementsOnly;
			}

			set
			{
				m_RemoveMappedGISIDElementsOnly = value;
			}
		}
		
		/// <summary>
		/// Column used to identify records from the external data connection
		/// (e.g., features in a shapefile).
		/// The Label is the default, but can be changed
		/// by the user for link-specific behavior.
		/// </summary>
		public string InternalKeyField
		{
			get
			{
				return m_internalKeyField;
			}

			set
			{
				m_internalKeyField = value;
			}
		}

		public TargetScenarioOnSyncIn TargetScenarioOnSyncIn
		{
			get
			{
				return m_TargetScenarioOnSyncIn;
			}

			set
			{
				m_TargetScenarioOnSyncIn = value;
			}
		}
		
		public bool SnapshotsEnabled
		{
			get
			{
				return this.m_snapshotsEnabled;
			}

			set
			{
				this.m_snapshotsEnabled = value;
			}
		}

		public bool UseSnapshotToDetectChanges
		{
			get
			{
				return this.m_useSnapshotToDetectChanges;
			}

			set
			{
				this.m_useSnapshotToDetectChanges = value;
			}
		}

		public bool UseLatestSnapshot
		{
			get
			{
				return this.m_useLatestSnapshot;
			}

			set
			{
				this.m_useLatestSnapshot = value;
			}
		}

		public string UserSpecifiedSnapshot
		{
			get
			{
				// Never returns null; a null value that was set comes back as empty.
				if (m_userSpecifiedSnapshot == null)
				{
					m_userSpecifiedSnapshot = "";
				}

				return m_userSpecifiedSnapshot;
			}

			set
			{
				m_userSpecifiedSnapshot = value;
			}
		}

		/// <summary>
		/// With the latest-snapshot option on, the newest snapshot under this connection's folder
		/// is used; otherwise the user's choice is used.
		/// </summary>
		public string SnapshotForDetectingChanges(string connectionLabel)
		{
			if (this.UseLatestSnapshot)
			{
				return SnapshotLibrary.GetLatestSnapshot(this.SnapshotFullPath(connectionLabel));
			}
			else
			{
				return this.UserSpecifiedSnapshot;
			}
		}

		public bool UseCustomSnapshotBasePath
		{
			get
			{
				return m_useCustomSnapshotBasePath;
			}

			set
			{
				m_useCustomSnapshotBasePath = value;
			}
		}

		public string UserDefinedSnapshotBasePath
		{
			get
			{
				// A null value that was set falls back to the library default base path.
				if (m_userDefinedSnapshotBasePath == null)
				{
					m_userDefinedSnapshotBasePath = SnapshotLibrary.DefaultSnapshotBasePath;
				}

				return m_userDefinedSnapshotBasePath;
			}

			set
			{
				m_userDefinedSnapshotBasePath = value;
			}
		}

		public string SnapshotBasePath()
		{
			if (this.UseCustomSnapshotBasePath)
			{
				return this.UserDefinedSnapshotBasePath;
			}
			else
			{
				return SnapshotLibrary.DefaultSnapshotBasePath;
			}
		}

		public bool UseSnapshotSubdirectory
		{
			get
			{
				return this.m_useSnapshotSubdirectory;
			}

			set
			{
				this.m_useSnapshotSubdirectory = value;
			}
		}
		
		/// <summary>
		/// Write-only; the raw template is read through SnapshotSubdirectoryBare.
		/// </summary>
		public string SnapshotSubdirectory
		{
			set
			{
				m_snapshotSubdirectory = value;
			}
		}

		public string SnapshotSubdirectoryBare
		{
			get
			{
				return m_snapshotSubdirectory;
			}
		}

		private string GetSnapshotSubdirectory(string connectionLabel)
		{
			// A null label becomes empty and is made file-name safe before it replaces the token;
			// for example, template "%(ConnectionName)" with label "Main" gives "Main".
			string connectionLabelToUse = (connectionLabel == null) ? "" : connectionLabel;
			FileLibrary.EnsureIsValidFilename(ref connectionLabelToUse);
			return m_snapshotSubdirectory.Replace("%(ConnectionName)", connectionLabelToUse);
		}

		public string SnapshotFullPath(string connectionLabel)
		{
			if (!this.UseSnapshotSubdirectory)
			{
				return this.SnapshotBasePath();
			}
			return Path.Combine(this.SnapshotBasePath(), this.GetSnapshotSubdirectory(connectionLabel));
		}

		public string SnapshotFolder(string connectionLabel, string snapshotName)
		{
			return Path.Combine(this.SnapshotFullPath(connectionLabel), snapshotName);
		}

		public bool SpatialJoin
		{
			get
			{
				return this.m_SpatialJoin;
			}

			set
			{
				this.m_SpatialJoin = value;
			}
		}

		public double SpatialJoinTolerance
		{
			get
			{
				return m_SpatialJoinTolerance;
			}

			set
			{
				// Negative tolerances are stored as 0 rather than rejected.
				if (value >= 0)
				{
					m_SpatialJoinTolerance = value;
				}
				else
				{
					m_SpatialJoinTolerance = 0;
				}
			}
		}

		#region Data Members
	
		private bool m_AddElements					= true;
		private bool m_PromptBeforeAddingElements	= false;
		
		
		private bool m_DeleteElements					= false;
		private bool m_PromptBeforeDeletingElements		= true;
		
		private bool m_PromptBeforeAddingComponents		= false;

		private bool m_UpdateElements					= true;
		private bool m_PromptBeforeUpdatingElements		= false;
		
		private bool m_CascadeUpdatesOnOneToManyMappings = true;
		private bool m_PromptBeforeCascadingUpdates		 = false;

		private bool m_CreateReferenceElementsAutomatically = true;
		
		private bool m_RecreateDeletedGISIDs			= false;
		private bool m_RemoveMappedGISIDElementsOnly	= true;
		
		private string m_internalKeyField				= "Label";

		private TargetScenarioOnSyncIn m_TargetScenarioOnSyncIn;

		private bool m_snapshotsEnabled = false;
		private bool m_useSnapshotToDetectChanges = true;
		private bool m_useLatestSnapshot = true;
		private string m_userSpecifiedSnapshot = "";
		private bool m_useCustomSnapshotBasePath = false;
		private string m_userDefinedSnapshotBasePath = "";
		private bool m_useSnapshotSubdirectory = true;
		private string m_snapshotSubdirectory = "%(ConnectionName)";

		private bool m_SpatialJoin = false;
		private double m_SpatialJoinTolerance = 100;

		#endregion	
	}
}
