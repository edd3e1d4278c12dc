/*
 * Represents the volume-type variants of an element as subclasses of an abstract base that keeps
 * manager, enumerated member and Id and calls AssignFields. Each subclass looks up its own field
 * objects through the manager as an IDomainElementManager in the "Physical" category. Its
 * properties then read or write the value stored under Id. Two variants describe volume by a
 * table, elevation–area or elevation–volume, each held as a collection field list with a read-only
 * count. The pipe variant uses upstream and downstream invert, pipe diameter, length and number of
 * barrels.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public abstract class VolumeTypeObject
    {
        private IModelingElementManager manager;
        private IEnumeratedMember member;
        /// <summary>
        /// -1 until the constructor stores the id passed in; all field reads and writes use it as
        /// the key.
        /// </summary>
        private int id = -1;

        public VolumeTypeObject(IModelingElementManager manager, IEnumeratedMember member, int id)
        {
            this.member = member;
            this.id = id;
            this.manager = manager;
            // Virtual call from the constructor: the override sees manager, member and id, which
            // is why they are assigned first. Subclass constructors then call AssignFields again.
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
        /// Binds the variant's fields; it runs twice per object.
        /// </summary>
        protected abstract void AssignFields();
    }

	public class VolumeTypeObject_ElevationAreaType : VolumeTypeObject
	{
		public VolumeTypeObject_ElevationAreaType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		#region Computed Properties

		/// <summary>
		/// Returns the list manager stored for this Id; the setter replaces the whole list.
		/// </summary>
		public ICollectionFieldListManager ElevationAreaListItem
		{
			get
			{
				return (ICollectionFieldListManager)elevationarealistitemfield.GetValue(Id);
			}
			set
			{
				elevationarealistitemfield.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Read-only: backed by a plain IField rather than an IEditField.
		/// </summary>
		public int ElevationAreaListItemCount
		{
			get
			{
				return (int)elevationarealistitemcountfield.GetValue(Id);
			}
		} 

		#endregion

		IField elevationarealistitemcountfield;
		IEditField elevationarealistitemfield;
		protected override void AssignFields()
		{
			elevationarealistitemfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ElevationAreaListItem", "Physical");
			elevationarealistitemcountfield = ((IDomainElementManager)Manager).DomainElementField("ElevationAreaListItemCount", "Physical");
		}

	}
	/// <summary>
	/// Same layout as the elevation–area variant, but with an elevation–volume list and its count.
	/// </summary>
	public class VolumeTypeObject_ElevationVolumeType : VolumeTypeObject
	{
		public VolumeTypeObject_ElevationVolumeType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		#region Computed Properties

		public ICollectionFieldListManager ElevationVolumeListItem
		{
			get
			{
				return (ICollectionFieldListManager)elevationvolumelistitemfield.GetValue(Id);
			}
			set
			{
				elevationvolumelistitemfield.SetValue(Id, value);
			}
		}

		public int ElevationVolumeListItemCount
		{
			get
			{
				return (int)elevationvolumelistitemcountfield.GetValue(Id);
			}
		} 

		#endregion

		IField elevationvolumelistitemcountfield;
		IEditField elevationvolumelistitemfield;
		protected override void AssignFields()
		{
			elevationvolumelistitemfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ElevationVolumeListItem", "Physical");
			elevationvolumelistitemcountfield = ((IDomainElementManager)Manager).DomainElementField("ElevationVolumeListItemCount", "Physical");
		}

	}
	public class VolumeTypeObject_PipeVolumeType : VolumeTypeObject
	{
		public VolumeTypeObject_PipeVolumeType(IDomainElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		#region Computed Properties

		private IEditField pipevolumetype_downstreaminvertfield;
		public double PipeVolumeType_DownstreamInvert
		{
			get
			{
				return (double)pipevolumetype_downstreaminvertfield.GetValue(Id);
			}
			set
			{
				pipevolumetype_downstreaminvertfield.SetValue(Id, value);
			}
		}

		private IEditField pipevolumetype_lengthfield;
		public double PipeVolumeType_Length
		{
			get
			{
				return (double)pipevolumetype_lengthfield.GetValue(Id);
			}
			set
			{
				pipevolumetype_lengthfield.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Unboxes to int, unlike the other pipe values, so this stored value must be a boxed int
		/// while the other four must be boxed doubles.
		/// </summary>
		private IEditField pipevolumetype_numberofbarrelsfield;
		public int PipeVolumeType_NumberOfBarrels
		{
			get
			{
				return (int)pipevolumetype_numberofbarrelsfield.GetValue(Id);
			}
			set
			{
				pipevolumetype_numberofbarrelsfield.SetValue(Id, value);
			}
		}

		private IEditField pipevolumetype_pipediameterfield;
		public double PipeVolumeType_PipeDiameter
		{
			get
			{
				return (double)pipevolumetype_pipediameterfield.GetValue(Id);
			}
			set
			{
				pipevolumetype_pipediameterfield.SetValue(Id, value);
			}
		}

		private IEditField pipevolumetype_upstreaminvertfield;
		public double PipeVolumeType_UpstreamInvert
		{
			get
			{
				return (double)pipevolumetype_upstreaminvertfield.GetValue(Id);
			}
			set
			{
				pipevolumetype_upstreaminvertfield.SetValue(Id, value);
			}
		} 

		#endregion

		/// <summary>
		/// Binds all five pipe fields, each cast to IEditField so that its property can be set.
		/// </summary>
		protected override void AssignFields()
		{
			pipevolumetype_upstreaminvertfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("PipeVolumeType_UpstreamInvert", "Physical");
			pipevolumetype_downstreaminvertfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("PipeVolumeType_DownstreamInvert", "Physical");
			pipevolumetype_pipediameterfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("PipeVolumeType_PipeDiameter", "Physical");
			pipevolumetype_lengthfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("PipeVolumeType_Length", "Physical");
			pipevolumetype_numberofbarrelsfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("PipeVolumeType_NumberOfBarrels", "Physical");
		}

	}
}
