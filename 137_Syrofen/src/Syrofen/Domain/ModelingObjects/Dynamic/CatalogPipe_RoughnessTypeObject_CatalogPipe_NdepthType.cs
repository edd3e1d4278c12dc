
/*
 * Gives access to the depth-based roughness list of one catalog pipe. It exposes an editable list
 * manager and a read-only item count, both read by this object's Id from fields fetched from the
 * support element manager.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogPipe_RoughnessTypeObject_CatalogPipe_NdepthType : CatalogPipe_RoughnessTypeObject
	{
		#region Constructors

		public CatalogPipe_RoughnessTypeObject_CatalogPipe_NdepthType(ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public Syrofen.Domain.ICollectionFieldListManager CatalogPipe_ManningsNDepthList
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)catalogpipe_manningsndepthlistfield.GetValue(Id);
			}
			set
			{
				catalogpipe_manningsndepthlistfield.SetValue(Id,value);
			}
		}

		/// <summary>
		/// Backed by a plain IField rather than an IEditField, so it has no setter. The getter
		/// unboxes to int and throws if the field returns null.
		/// </summary>
		public int CatalogPipe_ManningsNDepthListCount
		{
			get
			{
				return (int)catalogpipe_manningsndepthlistcountfield.GetValue(Id);
			}
		}

		#endregion

		#region Methods


		/// <summary>
		/// Both lookups are by name; the count field is left uncast because it is only ever read.
		/// </summary>
		protected override void AssignFields()
		{
			catalogpipe_manningsndepthlistfield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("CatalogPipe_ManningsNDepthList");
			catalogpipe_manningsndepthlistcountfield = ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("CatalogPipe_ManningsNDepthListCount");
		} 
		#endregion

		private Syrofen.Support.Support.IField catalogpipe_manningsndepthlistcountfield = null;
		private Syrofen.Support.Support.IEditField catalogpipe_manningsndepthlistfield = null;

	}
}
