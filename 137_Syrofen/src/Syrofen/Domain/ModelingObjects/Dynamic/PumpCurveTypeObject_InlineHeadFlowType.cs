/*
 * Typed view of a pump curve element in the inline head-flow case, exposing its head-flow curve
 * list and a read-only count. AssignFields, called from the constructor, fetches both
 * support-element fields by name, and each property works at this object's Id.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PumpCurveTypeObject_InlineHeadFlowType : PumpCurveTypeObject 
	{
		private IField headflowcurvecountfield = null;
		private IEditField headflowcurvefield = null;

		public PumpCurveTypeObject_InlineHeadFlowType(ISupportElementManager manager, IEnumeratedMember member, int id)
			: base(manager, member, id)
		{
			AssignFields();
		}

		public ICollectionFieldListManager HeadFlowCurve
		{
			get
			{
				return (ICollectionFieldListManager)(headflowcurvefield.GetValue(Id));
			}

			set
			{
				headflowcurvefield.SetValue(Id, value);
			}
		}

		public int HeadFlowCurveCount
		{
			get
			{
				// Unboxes to int; a null or non-int stored value throws.
				return (int)(headflowcurvecountfield.GetValue(Id));
			}
		}

		protected override void AssignFields()
		{
			this.headflowcurvefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("HeadFlowCurve");
			// No IEditField cast here, since the count is never written through this object.
			this.headflowcurvecountfield = ((ISupportElementManager)Manager).SupportElementField("HeadFlowCurveCount");
		}
	}
}
