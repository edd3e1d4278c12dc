/*
 * Gives a flow-based roughness variant a list property and its count. AssignFields fetches both
 * fields from the domain element manager; the list is bound as an IEditField with getter and
 * setter, while the count is only an IField, so ConduitPhysical_ManningsNFlowListCount has no
 * setter and can change only through the list field.
 */
using System.Data;
using System.Data.OleDb;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class ConduitPhysical_RoughnessTypeObject_ConduitPhysical_NflowType : ConduitPhysical_RoughnessTypeObject 
	{
		private IField conduitphysical_manningsnflowlistcountfield = null;
		private IEditField conduitphysical_manningsnflowlistfield = null;
		public ConduitPhysical_RoughnessTypeObject_ConduitPhysical_NflowType(IDomainElementManager manager, Syrofen.Domain.IEnumeratedMember member, int id) : base(manager, member, id)
		{
			AssignFields();
		}

        public Syrofen.Domain.ICollectionFieldListManager ConduitPhysical_ManningsNFlowList
		{
			get
			{
				return (ICollectionFieldListManager)conduitphysical_manningsnflowlistfield.GetValue(Id);
			}
			set
			{
				conduitphysical_manningsnflowlistfield.SetValue(Id, value);
			}
		}
        public int ConduitPhysical_ManningsNFlowListCount
		{
			get
			{
				return (int)conduitphysical_manningsnflowlistcountfield.GetValue(Id);
			}
		}

        protected override void AssignFields()
		{
			conduitphysical_manningsnflowlistfield = (IEditField)((IDomainElementManager)Manager).DomainElementField("ConduitPhysical_ManningsNFlowList", "Physical");
			// No IEditField cast here, so a read-only field is accepted.
			conduitphysical_manningsnflowlistcountfield = ((IDomainElementManager)Manager).DomainElementField("ConduitPhysical_ManningsNFlowListCount", "Physical");
		}
	}
}
