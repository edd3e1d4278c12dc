// Stand-in for the maker's XFM working storage (continued): the storage side the model builder (177)
// reads and writes its map EC tables through. The features live in the CAD host's XFM project, and
// there is no CAD host here: a query finds no feature, and inserting, updating or deleting one is
// refused (XFM is not running).
using System;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage.InstanceCursor;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Storage.Xfm
{
    public partial class ECObjectToXfmWorkingStorage : IECQueryableStorage
    {
        private const string NoXfm = "XFM is not running: there is no CAD host and no XFM project here.";
        private readonly Hashtable m_applicationAttributes = new Hashtable();

        public string Name { get; set; }
        public string Description { get; set; }
        public string Type { get; set; }
        public IDictionary ApplicationAttributes { get { return m_applicationAttributes; } }
        public IECStorageContext Context { get { return null; } }
        public IOgcSpatialReference DefaultSpatialReference { get; set; }

        /// <summary>Only the classes of the storage's schema are queried.</summary>
        public bool IsQueryable(IECClass ecClass)
        {
            return ecClass != null && ECSchema != null && ECSchema.GetClass(ecClass.Name) != null;
        }

        public bool SupportsQueryType(Type criteriaType)
        {
            return typeof(IECCriteria).IsAssignableFrom(criteriaType);
        }

        /// <summary>No XFM project holds features here, so no instance is found.</summary>
        public IECInstanceCursor ExecuteQuery(IECCriteria criteria)
        {
            return EmptyInstanceCursor.Singleton;
        }

        public IECInstanceCursor ExecuteQuery(IECCriteria criteria, ECCursorModifiers modifiers)
        {
            return EmptyInstanceCursor.Singleton;
        }

        public void InsertObject(IECInstance newObject)
        {
            throw new InvalidOperationException(NoXfm);
        }

        public void UpdateObject(IECInstance updatedObject)
        {
            throw new InvalidOperationException(NoXfm);
        }

        public void DeleteObject(IECInstanceReference instanceToDelete)
        {
            throw new InvalidOperationException(NoXfm);
        }
    }
}
