/*
 * Typed view of a pump curve element in the inline VSD case. The constructor runs AssignFields,
 * which fetches the VSDDepthFlowCurve list field and its VSDDepthFlowCurveCount field by name. The
 * properties then read or write the list and read the count at this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PumpCurveTypeObject_InlineVSDType : PumpCurveTypeObject 
	{
		private IField vsddepthflowcurvecountfield = null;
		private IEditField vsddepthflowcurvefield = null;

		public PumpCurveTypeObject_InlineVSDType(ISupportElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public ICollectionFieldListManager VSDDepthFlowCurve
		{
			get
			{
				return (ICollectionFieldListManager)(vsddepthflowcurvefield.GetValue(Id));
			}

			set
			{
				vsddepthflowcurvefield.SetValue(Id, value);
			}
		}

		public int VSDDepthFlowCurveCount
		{
			get
			{
				// The count getter unboxes to int; a null or non-int value throws.
				return (int)(vsddepthflowcurvecountfield.GetValue(Id));
			}
		}

		protected override void AssignFields()
		{
			this.vsddepthflowcurvefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("VSDDepthFlowCurve");
			this.vsddepthflowcurvecountfield = ((ISupportElementManager)Manager).SupportElementField("VSDDepthFlowCurveCount");
		}
	}
}
