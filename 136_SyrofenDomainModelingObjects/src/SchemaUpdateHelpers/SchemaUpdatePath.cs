using System.Collections.Generic;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
	/// <summary>
	/// SchemaUpdatePath handles all the updates for the domain object schema.  When the
	/// Schema is updated off all the updates currently handled in SchemaUpdateHelpers a SchemaUpdatePath 
	/// is the top level that manages the updates for domain objects.  The SchemaUpdatePath has all the current
	/// updates(SchemaUpdaterBase) which should be used to update the domain object schema.
	/// <seealso cref="Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.SchemaUpdaterBase" alt="SchemaUpdaterBase Class" />
	/// </summary>
	public abstract class SchemaUpdatePath
	{
		private List<SchemaUpdaterBase> _SchemaUpdaters = new List<SchemaUpdaterBase>();

		private IDomainDataSet _DataSet;

		private SchemaVersion _CurrentSchemaVersion;

		/// <summary>
		/// List of user notifications that might be returned from the update methods.
		/// </summary>
		private List<IUserNotification> _UserNotifications = new List<IUserNotification>();
		private IDomainDataSetType _DataSetType;
		private IProgressIndicator _ProgressIndicator;

		public SchemaUpdatePath(SchemaVersion currentVersion)
		{
			_CurrentSchemaVersion = currentVersion;
		}

		/// <summary>
		/// This method initializes all the updaters supported by this update path.  This 
		/// method should be overridden and implemented to initialize all of the contained
		/// updaters referenced by this path.  This method should be called before RunPreUpdate.
		/// </summary>
		public abstract void InitializeSchemaUpdaters();

	    public void SetProgressIndicator(IProgressIndicator progressIndicator)
	    {
	        _ProgressIndicator = progressIndicator;
	    }
	    
	    /// <summary>
		/// The notifications produced by the schema updaters that were run.
		/// </summary>
		public List<IUserNotification> NotificationsGenerated { get { return _UserNotifications; } }

		protected void AddSchemaUpdater(SchemaUpdaterBase schemaUpdater)
		{
			_SchemaUpdaters.Add(schemaUpdater);
		}

		public void SetIDomainDataSetType(IDomainDataSetType dataSetType)
		{
			_DataSetType = dataSetType;
		}

		/// <summary>
		/// This method passes in the dataSet that needs to be updated.  If a schema
		/// updater needs to track the version have the client pass in an IDomainDataSet
		/// type of a known version.  The version will scan the dataset for the version
		/// and then run the updates after that version (sequentially).
		/// </summary>
		/// <param name="dataSet">The dataset that needs to be updated.</param>
		public virtual void RunPreUpdate(IDomainDataSet dataSet)
		{
			_DataSet = dataSet;
			RunSchemaUpdatersPreUpdates();
		}

		protected IDomainDataSetType DataSetType { get { return _DataSetType; } }

		private void RunSchemaUpdatersPreUpdates()
		{
			foreach (SchemaUpdaterBase schemaUpdater in _SchemaUpdaters)
			{
				// An updater runs when MinVersion <= current < MaxVersion; for range 1.0 to 2.0,
				// version 1.5 runs and 2.0 does not.
				if (_CurrentSchemaVersion < schemaUpdater.MaxVersion && 
					_CurrentSchemaVersion >= schemaUpdater.MinVersion)

				{
					// The flag is set so the post-update still runs this updater.
					schemaUpdater.CanRunUpdates = true;
					schemaUpdater.RunPreUpdate(_DataSet);
				}
			}
		}

		/// <summary>
		/// This method passes in the dataSet that needs to be updated.  If a schema
		/// updater needs to track the version have the client pass in an IDomainDataSet
		/// type of a known version.  The version will scan the dataset for the version
		/// and then run the updates after that version (sequentially).
		/// </summary>
		/// <param name="dataSet">The dataset that needs to be updated.</param>
		public virtual void RunPostUpdate(IDomainDataSet dataSet)
		{
			_DataSet = dataSet;
			RunSchemaUpdatersPostUpdates();
		}

		private void RunSchemaUpdatersPostUpdates()
		{
			foreach (SchemaUpdaterBase schemaUpdater in _SchemaUpdaters)
			{
				// The post-update runs updaters flagged in the pre-update and also any in range,
				// so one skipped in the pre-update can still run here.
				if (schemaUpdater.CanRunUpdates || (_CurrentSchemaVersion < schemaUpdater.MaxVersion &&
					_CurrentSchemaVersion >= schemaUpdater.MinVersion))
				{
					// Updaters run in the order they were added.
					schemaUpdater.RunPostUpdate(_DataSet);

					// If the update generated any notifications add them into this path's notification
					// list so that they can be bubbled up.
					if (schemaUpdater.Notifications.Count > 0)
					{
						// Notifications are appended on every run, so a second post-update adds
						// the same ones again.
						NotificationsGenerated.AddRange(schemaUpdater.Notifications);
					}
				}
			}
		}

		protected IProgressIndicator ProgressIndicator
		{
			get
			{
				return _ProgressIndicator;
			}
		}

		protected SchemaVersion CurrentSchemaVersion
		{
			get
			{
				return _CurrentSchemaVersion;
			}
		}
	}
}
