
/*
 * Exposes the depth-based roughness list of one conduit, taken from domain element fields rather
 * than support element fields. The list is editable and the count is read-only. Each field is
 * fetched by name with the "Physical" argument and read or written by this object's Id.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitPhysical_RoughnessTypeObject_ConduitPhysical_NdepthType : ConduitPhysical_RoughnessTypeObject
	{
		#region Constructors

		public ConduitPhysical_RoughnessTypeObject_ConduitPhysical_NdepthType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public Syrofen.Domain.ICollectionFieldListManager ConduitPhysical_ManningsNDepthList
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)conduitphysical_manningsndepthlistfield.GetValue(Id);
			}
			set
			{
				conduitphysical_manningsndepthlistfield.SetValue(Id,value);
			}
		}

		/// <summary>
		/// The count field is a plain IField, so there is no setter. The unboxing to int throws if
		/// the stored value is null.
		/// </summary>
		public int ConduitPhysical_ManningsNDepthListCount
		{
			get
			{
				return (int)conduitphysical_manningsndepthlistcountfield.GetValue(Id);
			}
		}

		#endregion

		#region Methods


		/// <summary>
		/// Each lookup passes the field name together with "Physical" to DomainElementField, and
		/// both strings must match what the manager holds.
		/// </summary>
		protected override void AssignFields()
		{
			conduitphysical_manningsndepthlistfield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.IDomainElementManager)Manager).DomainElementField("ConduitPhysical_ManningsNDepthList", "Physical");
			conduitphysical_manningsndepthlistcountfield = ((Syrofen.Domain.IDomainElementManager)Manager).DomainElementField("ConduitPhysical_ManningsNDepthListCount", "Physical");
		} 
		#endregion

		private Syrofen.Support.Support.IField conduitphysical_manningsndepthlistcountfield = null;
		private Syrofen.Support.Support.IEditField conduitphysical_manningsndepthlistfield = null;

	}
}
