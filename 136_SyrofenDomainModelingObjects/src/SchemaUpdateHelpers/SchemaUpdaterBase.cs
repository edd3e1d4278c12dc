#region Using directives

using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

#endregion

namespace Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers
{
	/// <summary>
	/// Base class for a single schema update.  An updater is active for the schema
	/// versions from MinVersion up to (but not including) MaxVersion and provides
	/// the 'pre' and 'post' update methods that are invoked by a SchemaUpdatePath.
	/// </summary>
	public abstract class SchemaUpdaterBase
	{
		private List<DomainElementMap> _DomainElementMaps = new List<DomainElementMap>();
		private IDomainDataSetType _DataSetType;
		private List<IUserNotification> _Notifications = new List<IUserNotification>();
		private SchemaVersion _MaxActiveVersion;
		private SchemaVersion _MinActiveVersion;
		private IProgressIndicator _ProgressIndicator = new NullProgressIndicator();

	    private bool _CanRunUpdate;
		
        public SchemaUpdaterBase(SchemaVersion version, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
		{
			_DataSetType = dataSetType;
			// With only a max version the range starts at zero, so every earlier schema runs the
			// updater.
			_MinActiveVersion = new SchemaVersion(0, 0, 0, 0);
			_MaxActiveVersion = version;
            // The value passed in replaces the default null-object indicator, unless null is
            // passed.
            SetProgressIndicator(progressIndicator);
		}

        public SchemaUpdaterBase(SchemaVersion minVersion, SchemaVersion maxVersion, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
		{
			_DataSetType = dataSetType;
			_MinActiveVersion = minVersion;
			_MaxActiveVersion = maxVersion;
            SetProgressIndicator(progressIndicator);
		}

        private void SetProgressIndicator(IProgressIndicator progressIndicator)
        {
            if (progressIndicator != null)
            {
                _ProgressIndicator = progressIndicator;
            }
        }

		public SchemaVersion MinVersion
		{
			get { return _MinActiveVersion; }
		}

		public SchemaVersion MaxVersion
		{
			get { return _MaxActiveVersion; }
		}

		public abstract void RunPreUpdate(IDomainDataSet dataSet);

		public abstract void RunPostUpdate(IDomainDataSet dataSet);

		protected IDomainDataSetType DataSetType
		{
			get { return _DataSetType; }
		}

		/// <summary>
		/// Deletes the field type for a given alternative type and field name.  In the
		/// C# version this uses an enumerated type.
		/// </summary>
		/// <param name="altType">Alternative type.</param>
		/// <param name="fieldName">Field name to drop.</param>
		protected void DeleteFieldType(AlternativeType altType, string fieldName)
		{
			DeleteFieldType((int)altType, fieldName);
		}

		protected void DeleteFieldType(int altType, string fieldName)
		{
			IAlternativeType dataSetAltType = _DataSetType.AlternativeType(altType);
			IFieldType fieldType = dataSetAltType.FieldType(fieldName);
			// A field that does not exist is ignored, so deleting twice does nothing.
			if (fieldType != null)
			{
				dataSetAltType.DeleteFieldType(fieldType.Id);
			}
		}

		/// <summary>
		/// Drops the field type for a given element type.
		/// </summary>
		/// <param name="altType">The alternative type.</param>
		/// <param name="fieldName">The field name if the alt type.</param>
		/// <param name="domElmType">The domain element type wherein the field name is to be dropped.</param>
		protected void DropFieldType(AlternativeType altType, string fieldName, DomainElementType domElmType)
		{
			IAlternativeType dataSetAltType = _DataSetType.AlternativeType((int)altType);
			IFieldType fieldType = dataSetAltType.FieldType(fieldName);
			if (fieldType != null)
			{
				// The field is dropped only from the given element type; the field type stays on
				// the alternative type.
				_DataSetType.DomainElementType((int)domElmType).DropFieldType(fieldType.Id);
			}
		}

		protected List<DomainElementMap> DomainElementMaps { get { return _DomainElementMaps; } }

		/// <summary>
		/// Runs the pre update for each of the DomainElementMaps for the class.
		/// </summary>
		/// <param name="dataSet">The dataset that contains those DomainElementMaps.</param>
		protected void RunDomainMapsPreUpdates(IDomainDataSet dataSet)
		{
			// Maps run in the order added; pre-updates should complete before the matching
			// post-updates.
			foreach (DomainElementMap map in _DomainElementMaps)
			{
				map.RunPreUpdate(dataSet);
			}
		}

		/// <summary>
		/// Runs the post updates for each of the DomainElementMaps for the class.
		/// </summary>
		/// <param name="dataSet">The dataset that contains those DomainElementMaps.</param>
		protected void RunDomainMapsPostUpdates(IDomainDataSet dataSet)
		{
			foreach (DomainElementMap map in _DomainElementMaps)
			{
				map.RunPostUpdate(dataSet);
			}
		}

		/// <summary>
		/// Adds a new DomainElementMap to the object to be processed.
		/// </summary>
		/// <param name="map">DomainElementMap to use in the update procedure.</param>
		protected void AddDomainElementMap(DomainElementMap map)
		{
			_DomainElementMaps.Add(map);
		}

		protected IProgressIndicator ProgressIndicator
		{
			get
			{
				return _ProgressIndicator;
			}
		}

		/// <summary>
		/// Any notifications produced by the schema updater.
		/// </summary>
		internal List<IUserNotification> Notifications { get { return _Notifications; } }

		public bool CanRunUpdates
		{
			get { return _CanRunUpdate; }
			set { _CanRunUpdate = value; }
		}
	}
}
