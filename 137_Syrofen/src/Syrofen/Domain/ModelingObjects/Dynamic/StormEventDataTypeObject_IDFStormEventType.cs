
/*
 * Exposes the IDF curve of the IDF storm event choice. It provides an editable list manager and a
 * read-only item count, both read by this object's Id from support element fields looked up by
 * name.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class StormEventDataTypeObject_IDFStormEventType : StormEventDataTypeObject
	{
		#region Constructors

		public StormEventDataTypeObject_IDFStormEventType(ISupportElementManager manager, Syrofen.Domain.IEnumeratedMember member,int id) : base (manager, member,id)
		{
			AssignFields();
		}

		#endregion

		#region Properties

		public Syrofen.Domain.ICollectionFieldListManager IDFCurve
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)idfcurvefield.GetValue(Id);
			}
			set
			{
				idfcurvefield.SetValue(Id,value);
			}
		}

		public int IDFCurveCount
		{
			get
			{
				// There is no setter because the count field is a plain IField. The getter throws
				// if the field returns null.
				return (int)idfcurvecountfield.GetValue(Id);
			}
		}

		#endregion

		#region Methods


		protected override void AssignFields()
		{
			// The IEditField cast makes IDFCurve writable and throws if the looked-up field is not
			// editable.
			idfcurvefield = (Syrofen.Support.Support.IEditField) ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("IDFCurve");
			idfcurvecountfield = ((Syrofen.Domain.ISupportElementManager)Manager).SupportElementField("IDFCurveCount");
		} 
		#endregion

		private Syrofen.Support.Support.IField idfcurvecountfield = null;
		private Syrofen.Support.Support.IEditField idfcurvefield = null;

	}
}
