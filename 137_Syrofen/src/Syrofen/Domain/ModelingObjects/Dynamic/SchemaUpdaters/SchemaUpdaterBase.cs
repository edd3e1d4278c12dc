/*
 * Gives schema updaters a shared base: the data set type, a progress indicator, a version window,
 * a notification list, a CanRunUpdates flag and a list of domain element maps. Subclasses
 * implement the RunPreUpdate and RunPostUpdate phases. The helpers here delete or drop alternative
 * field types by name, and they run the pre- or post-update of the registered maps in the order
 * the maps were added.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters
{
    public abstract class SchemaUpdaterBase
    {
        private IDomainDataSetType _DataSetType;
        /// <summary>
        /// This initializer is always overwritten by both constructors with whatever indicator is
        /// passed in.
        /// </summary>
        private IProgressIndicator _ProgressIndicator = new NullProgressIndicator();
        private SchemaVersion _MaxActiveVersion;
        private SchemaVersion _MinActiveVersion;
        private bool _CanRunUpdate;
        private List<DomainElementMap> _DomainElementMaps = new List<DomainElementMap>();
        private List<IUserNotification> _Notifications = new List<IUserNotification>();

        public SchemaUpdaterBase(SchemaVersion version, IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
        {
            _DataSetType = dataSetType;
            _MinActiveVersion = new SchemaVersion(0, 0, 0, 0);
            _MaxActiveVersion = version;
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
            _ProgressIndicator = progressIndicator;
        }

        public SchemaVersion MinVersion
        {
            get
            {
                return _MinActiveVersion;
            }
        }

        public SchemaVersion MaxVersion
        {
            get
            {
                return _MaxActiveVersion;
            }
        }

        public abstract void RunPreUpdate(IDomainDataSet dataSet);

        public abstract void RunPostUpdate(IDomainDataSet dataSet);

        protected IDomainDataSetType DataSetType
        {
            get
            {
                return _DataSetType;
            }
        }

        protected void DeleteFieldType(AlternativeType altType, string fieldName)
        {
            DeleteFieldType((int)altType, fieldName);
        }

        /// <summary>
        /// Removes the field type from the alternative type itself, and does nothing when no field
        /// with that name exists.
        /// </summary>
        protected void DeleteFieldType(int altType, string fieldName)
        {
            IAlternativeType alt = _DataSetType.AlternativeType(altType);
            IFieldType field = alt.FieldType(fieldName);

            if (field != null)
            {
                alt.DeleteFieldType(field.Id);
            }
        }

        /// <summary>
        /// Finds the field on the alternative type but drops it by ID from the given domain element
        /// type, unlike DeleteFieldType. It does nothing when the name is not found.
        /// </summary>
        protected void DropFieldType(AlternativeType altType, string fieldName, DomainElementType domElmType)
        {
            IAlternativeType alt = _DataSetType.AlternativeType((int)altType);
            IFieldType field = alt.FieldType(fieldName);

            if (field != null)
            {
                _DataSetType.DomainElementType((int)domElmType).DropFieldType(field.Id);
            }
        }

        protected List<DomainElementMap> DomainElementMaps
        {
            get
            {
                return _DomainElementMaps;
            }
        }

        /// <summary>
        /// Maps run in the order they were added with AddDomainElementMap; RunDomainMapsPostUpdates
        /// uses the same order.
        /// </summary>
        protected void RunDomainMapsPreUpdates(IDomainDataSet dataSet)
        {
            foreach(DomainElementMap map in _DomainElementMaps)
            {
                map.RunPreUpdate(dataSet);
            }
        }

        protected void RunDomainMapsPostUpdates(IDomainDataSet dataSet)
        {
            foreach(DomainElementMap map in _DomainElementMaps)
            {
                map.RunPostUpdate(dataSet);
            }
        }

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

        internal List<IUserNotification> Notifications
        {
            get
            {
				return _Notifications;
            }
        }

        /// <summary>
        /// The base class never sets this flag, so it stays false until a caller sets it.
        /// </summary>
        public bool CanRunUpdates
        {
            get
            {
                return _CanRunUpdate;
            }

            set
            {
                _CanRunUpdate = value;
            }
        }
    }
}
