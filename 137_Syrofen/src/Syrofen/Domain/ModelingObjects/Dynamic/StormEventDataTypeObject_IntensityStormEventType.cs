/*
 * Storm event data object for the intensity event type. Its AssignFields fetches the
 * StormEventIntensities edit field and the StormEventIntensitiesCount field from the support
 * manager by name. The two properties then read or write those fields for this object's Id.
 */
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	using Support = Syrofen.Support.Support;

	public class StormEventDataTypeObject_IntensityStormEventType : StormEventDataTypeObject
	{
		public StormEventDataTypeObject_IntensityStormEventType(ISupportElementManager manager, IEnumeratedMember member, int id) : base(manager, member, id)
		{
			// The base constructor has already run AssignFields, so this call repeats both field
			// lookups.
			AssignFields();
		}

		#region Private Member Variables

		private Support.IField stormeventintensitiescountfield = null;
		private Support.IEditField stormeventintensitiesfield = null;

		#endregion

		public ICollectionFieldListManager StormEventIntensities
		{
			get
			{
				return (ICollectionFieldListManager)stormeventintensitiesfield.GetValue(Id);
			}
			set
			{
				stormeventintensitiesfield.SetValue(Id, value);
			}
		}


		public int StormEventIntensitiesCount
		{
			get
			{
				return (int)stormeventintensitiescountfield.GetValue(Id);
			}
		}


		protected override void AssignFields()
		{
		    // The cast from Manager holds because this class's constructor only accepts an
		    // ISupportElementManager.
		    stormeventintensitiesfield = (Support.IEditField) ((ISupportElementManager)Manager).SupportElementField("StormEventIntensities");
			stormeventintensitiescountfield = ((ISupportElementManager)Manager).SupportElementField("StormEventIntensitiesCount");
		}
	}
}
