/*
 * Abstract base that runs an ordered list of schema updaters against a data set, choosing which
 * ones apply from the version given at construction. Subclasses fill the list in
 * InitializeSchemaUpdaters through AddSchemaUpdater. Setters store the data set type and progress
 * indicator for subclasses to read. An updater applies when the current version is at or above its
 * MinVersion and below its MaxVersion. The pre pass marks each applying updater with
 * CanRunUpdates. The post pass runs every updater that is marked or in range and gathers its
 * notifications into one shared list.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.Support
{
	public abstract class SchemaUpdatePath 
	{
		#region Fields

        IDomainDataSet _DataSet;
		SchemaVersion _CurrentSchemaVersion;
		/// <summary>
		/// Run in insertion order with no duplicate check, so an updater added twice runs twice.
		/// </summary>
		List<SchemaUpdaterBase> _SchemaUpdaters = new List<SchemaUpdaterBase>();
		IDomainDataSetType _DataSetType;
		IProgressIndicator _ProgressIndicator;
		/// <summary>
		/// Only ever appended to here, never cleared, so it accumulates across post passes.
		/// </summary>
		List<IUserNotification> _UserNotifications = new List<IUserNotification>();

		#endregion // Fields

		#region Constructor

		public SchemaUpdatePath(SchemaVersion currentVersion)
		{
			_CurrentSchemaVersion = currentVersion;
		}

		#endregion // Constructor

		#region Public Methods

		public void SetProgressIndicator(IProgressIndicator progressIndicator)
		{
			_ProgressIndicator = progressIndicator;
		}

		/// <summary>
		/// The path never calls this itself. If the owner skips it, the list stays empty and both
		/// passes do nothing.
		/// </summary>
		public abstract void InitializeSchemaUpdaters();

		protected void AddSchemaUpdater(SchemaUpdaterBase schemaUpdater)
		{
			_SchemaUpdaters.Add(schemaUpdater);
		}

		public void SetIDomainDataSetType(IDomainDataSetType dataSetType)
		{
			_DataSetType = dataSetType;
		}

		// This is a function to run the pre updates for the updaters in the update path.
		public virtual void RunPreUpdate(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
			RunSchemaUpdatersPreUpdates();
		}

        private void RunSchemaUpdatersPreUpdates()
        {
            foreach (var schemaUpdater in _SchemaUpdaters)
            {
                if (_CurrentSchemaVersion < schemaUpdater.MaxVersion && _CurrentSchemaVersion >= schemaUpdater.MinVersion)
                {
                    // The post pass reads this flag, so an updater marked here gets its post
                    // update even without a second range check.
                    schemaUpdater.CanRunUpdates = true;
                    schemaUpdater.RunPreUpdate(_DataSet);
                }
            }
        }

		//updates the dataSet with the post updates from the updaters.
		public virtual void RunPostUpdate(IDomainDataSet dataSet)
		{
			_DataSet = dataSet;
			RunSchemaUpdatersPostUpdates();
		}

        private void RunSchemaUpdatersPostUpdates()
        {
            foreach (SchemaUpdaterBase schemaUpdater in _SchemaUpdaters)
            {
                // The range test here also covers a path whose pre pass was never called, along
                // with any updater whose flag was set elsewhere.
                if (schemaUpdater.CanRunUpdates || (_CurrentSchemaVersion < schemaUpdater.MaxVersion && _CurrentSchemaVersion >= schemaUpdater.MinVersion))
                {
                    schemaUpdater.RunPostUpdate(_DataSet);
                    // Appended to the list returned by NotificationsGenerated, which gathers
                    // notifications from every updater that ran.
                    if (schemaUpdater.Notifications.Count > 0)
                        NotificationsGenerated.AddRange(schemaUpdater.Notifications);
                }
            }
        }

		#endregion // Public Methods

		#region Properties

		/// <summary>
		/// Returns the live list itself, so callers see later additions and can modify it.
		/// </summary>
		public List<IUserNotification> NotificationsGenerated
		{
			get { return _UserNotifications; }
		}

		protected IDomainDataSetType DataSetType
		{
			get { return _DataSetType; }
		}

		protected IProgressIndicator ProgressIndicator
		{
			get { return _ProgressIndicator; }
		}

		protected SchemaVersion CurrentSchemaVersion
		{
			get { return _CurrentSchemaVersion; }
		}

		#endregion // Properties

	}
}
