/*
 * Exposes a catalog-pipe roughness variant's list and its row count for one element. It resolves
 * two named support-element fields from the manager and reads or writes them at this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogPipe_RoughnessTypeObject_CatalogPipe_NflowType : CatalogPipe_RoughnessTypeObject 
	{
		/// <summary>
		/// Kept as a plain IField because only the count getter uses it, so no edit cast is needed.
		/// </summary>
		private IField catalogpipe_manningsnflowlistcountfield = null;
		private IEditField catalogpipe_manningsnflowlistfield = null;

		public CatalogPipe_RoughnessTypeObject_CatalogPipe_NflowType(ISupportElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			// Fields must be resolved here, after the base constructor has run; until then every
			// property would dereference null.
			AssignFields();
		}

		public ICollectionFieldListManager CatalogPipe_ManningsNFlowList
		{
			get
			{
				return (ICollectionFieldListManager)(catalogpipe_manningsnflowlistfield.GetValue(Id));
			}

			set
			{
				catalogpipe_manningsnflowlistfield.SetValue(Id, value);
			}
		}

		public int CatalogPipe_ManningsNFlowListCount
		{
			get
			{
				return (int)(catalogpipe_manningsnflowlistcountfield.GetValue(Id));
			}
		}

		protected override void AssignFields()
		{
			this.catalogpipe_manningsnflowlistfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("CatalogPipe_ManningsNFlowList");
			this.catalogpipe_manningsnflowlistcountfield = ((ISupportElementManager)Manager).SupportElementField("CatalogPipe_ManningsNFlowListCount");
		}
	}
}
