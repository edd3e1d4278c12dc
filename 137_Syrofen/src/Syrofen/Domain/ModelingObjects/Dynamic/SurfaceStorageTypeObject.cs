/*
 * Models the storage-type variants of a surface element as a small class hierarchy. The abstract
 * base keeps the manager, the enumerated member and the element Id, and each subclass binds the
 * field objects for its own variant in AssignFields. Field lookups go through the manager as an
 * IDomainElementManager with the category "Physical", and the properties then read or write the
 * value stored for Id. Two variants carry no fields; one exposes a constant area and one a
 * depth–area list with its count.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public abstract class SurfaceStorageTypeObject
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        /// <summary>
        /// Starts at -1 but is always overwritten by the constructor.
        /// </summary>
        private int id = -1;

        public SurfaceStorageTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
        {
            this.member = member;
            this.id = id;
            this.manager = manager;
            // AssignFields is virtual and runs here before any subclass constructor body, so
            // manager, member and id must be set first; overrides read Manager and Id. Each
            // subclass constructor calls AssignFields again, so the lookups run twice per object
            // and the second result replaces the first.
            AssignFields();
        }

        public int Id
        {
            get
            {
                return id;
            }
        }

        protected IModelingElementManager Manager
        {
            get
            {
                return manager;
            }
        }

        protected IEnumeratedMember Member
        {
            get
            {
                return member;
            }
        }

        #region Computed Properties

        #endregion
        /// <summary>
        /// Subclasses bind their field objects here; this must depend only on state set by the base
        /// constructor.
        /// </summary>
        protected abstract void AssignFields();
    }

    /// <summary>
    /// Variant with no fields of its own; its AssignFields is empty.
    /// </summary>
    public class SurfaceStorageTypeObject_DefaultStorageEquationType : SurfaceStorageTypeObject
    {
        public SurfaceStorageTypeObject_DefaultStorageEquationType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }
        #region Computed Properties

        #endregion

        protected override void AssignFields()
        {
        }

    }
    /// <summary>
    /// Also carries no fields; the variant is identified by its type alone.
    /// </summary>
    public class SurfaceStorageTypeObject_NoStorageType : SurfaceStorageTypeObject
    {
        public SurfaceStorageTypeObject_NoStorageType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }
        #region Computed Properties

        #endregion

        protected override void AssignFields()
        {
        }

    }
    public class SurfaceStorageTypeObject_SurfaceConstantAreaType : SurfaceStorageTypeObject
    {
        public SurfaceStorageTypeObject_SurfaceConstantAreaType(IDomainElementManager manager, IEnumeratedMember member, int id)
            : base(manager, member, id)
        {
            AssignFields();
        }

        #region Computed Properties

		private IEditField surfaceconstantareatype_surfaceconstantareafield;
        /// <summary>
        /// Unboxes the stored value, so the field must hold a boxed double for this Id.
        /// </summary>
        public double SurfaceConstantAreaType_SurfaceConstantArea
        {
            get
            {
                return (double)surfaceconstantareatype_surfaceconstantareafield.GetValue(Id);
            }
            set
            {
                surfaceconstantareatype_surfaceconstantareafield.SetValue(Id, value);
            }
        } 

        #endregion

        protected override void AssignFields()
        {
          // The cast to IDomainElementManager holds because the constructor only accepts
          // IDomainElementManager.
          surfaceconstantareatype_surfaceconstantareafield = (IEditField)((IDomainElementManager)Manager).DomainElementField("SurfaceConstantAreaType_SurfaceConstantArea", "Physical"); 

        }

    }

	public class SurfaceStorageTypeObject_SurfaceDepthAreaType : SurfaceStorageTypeObject
	{
		public SurfaceStorageTypeObject_SurfaceDepthAreaType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		#region Computed Properties

		public ICollectionFieldListManager SurfaceDepthAreaList
		{
			get
			{
				return (ICollectionFieldListManager)surfacedeptharealistfield.GetValue(Id);
			}
			set
			{
				surfacedeptharealistfield.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Read-only: the count comes from a plain IField, not an IEditField, so it has no setter.
		/// </summary>
		public int SurfaceDepthAreaListCount
		{
			get
			{
				return (int)surfacedeptharealistcountfield.GetValue(Id);
			}
		} 

		#endregion

		IField surfacedeptharealistcountfield;
		IEditField surfacedeptharealistfield;
		protected override void AssignFields()
		{
			// The list field is cast to IEditField so the list can be replaced; the count field
			// stays a plain IField.
			surfacedeptharealistfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("SurfaceDepthAreaList", "Physical");
			surfacedeptharealistcountfield = ((IDomainElementManager)Manager).DomainElementField("SurfaceDepthAreaListCount", "Physical");
		}

	}
}
