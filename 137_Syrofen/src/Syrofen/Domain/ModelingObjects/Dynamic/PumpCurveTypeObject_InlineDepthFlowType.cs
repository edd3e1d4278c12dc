/*
 * Gives typed access to the depth-flow curve of an InlineDepthFlowType pump curve. The constructor
 * calls AssignFields, which resolves the curve field and its count field by name from the support
 * element manager. The curve property reads or replaces the list manager at this object's Id. The
 * count is read-only because its field is a plain IField.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PumpCurveTypeObject_InlineDepthFlowType : PumpCurveTypeObject
	{
		private IField depthflowcurvecountfield = null;
		private IEditField depthflowcurvefield = null;

		public PumpCurveTypeObject_InlineDepthFlowType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			this.AssignFields();
		}

		public ICollectionFieldListManager DepthFlowCurve
		{
			get
			{
				return (ICollectionFieldListManager) this.depthflowcurvefield.GetValue(this.Id);
			}
			set
			{
				this.depthflowcurvefield.SetValue(this.Id, value);
			}
		}

		public int DepthFlowCurveCount
		{
			get
			{
				return (int) this.depthflowcurvecountfield.GetValue(this.Id);
			}
		}

		protected override void AssignFields()
		{
			this.depthflowcurvefield = (IEditField) ((ISupportElementManager) this.Manager).SupportElementField("DepthFlowCurve");
			this.depthflowcurvecountfield = ((ISupportElementManager) this.Manager).SupportElementField("DepthFlowCurveCount");
		}
	}
}
