
/*
 * Exposes the volume-flow curve of the offline pump curve choice. It provides an editable list
 * manager and a read-only count, both read by this object's Id from support element fields.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PumpCurveTypeObject_OfflineVolumeFlowType : PumpCurveTypeObject
	{
		#region Constructors

		public PumpCurveTypeObject_OfflineVolumeFlowType(ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public Syrofen.Domain.ICollectionFieldListManager VolumeFlowCurve
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)volumeflowcurvefield.GetValue(Id);
			}
			set
			{
				volumeflowcurvefield.SetValue(Id,value);
			}
		}

		public int VolumeFlowCurveCount
		{
			get
			{
				// The count field is a plain IField, so the count can only be read. The unboxing
				// to int throws if the stored value is null.
				return (int)volumeflowcurvecountfield.GetValue(Id);
			}
		}

		#endregion

		#region Methods


		protected override void AssignFields()
		{
			// The base types Manager as IModelingElementManager, so it is cast to
			// ISupportElementManager to reach SupportElementField.
			volumeflowcurvefield = (Syrofen.Support.Support.IEditField)((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("VolumeFlowCurve");
			volumeflowcurvecountfield = ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("VolumeFlowCurveCount");
		} 
		#endregion

		private Syrofen.Support.Support.IField volumeflowcurvecountfield = null;
		private Syrofen.Support.Support.IEditField volumeflowcurvefield = null;

	}
}
