/*
 * Storm event data stored as depths. AssignFields fetches three fields by name from the owning
 * support element manager. The properties then read and write through those fields using this
 * object's Id. The fields stay null until AssignFields runs, which the constructor does after the
 * base constructor.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Represents a StormEventDataTypeObject object.
	/// </summary>
	public class StormEventDataTypeObject_DepthStormEventType : StormEventDataTypeObject
	{
		#region Instance Data
		private IField stormeventdepthscountfield = null;
		private IEditField stormeventdepthsfield = null;
		private IEditField stormeventdepthtypefield = null;
		#endregion
		#region Construction
		public StormEventDataTypeObject_DepthStormEventType(ISupportElementManager manager, IEnumeratedMember member, int id) :
			base(manager, member, id)
		{
			AssignFields();	
		}

		#endregion
		#region Properties
		public ICollectionFieldListManager StormEventDepths
		{
			get
			{
				
				
				// The depths field holds a list manager per Id. Setting the property replaces it
				// through SetValue.
				return (ICollectionFieldListManager)(stormeventdepthsfield.GetValue(Id));
				
				
			}
			set
			{
				stormeventdepthsfield.SetValue(Id, value);
			}
		}
		/// <summary>
		/// This comes from a plain IField rather than an edit field, so it has a getter and no
		/// setter.
		/// </summary>
		public int StormEventDepthsCount
		{
			get
			{
				
				return (int)stormeventdepthscountfield.GetValue(Id);
				
			}
		}
		public StormEventDepthTypeEnum StormEventDepthType
		{
			get
			{
				
				// The stored value is cast directly to StormEventDepthTypeEnum, so it must hold
				// one of that enum's values.
				return (StormEventDepthTypeEnum)(stormeventdepthtypefield.GetValue(Id));
				
				
			}
			set
			{
				stormeventdepthtypefield.SetValue(Id, value);
			}
		}
		#endregion
		#region Overrides
		protected override void AssignFields() {
			
			stormeventdepthtypefield = (IEditField)((ISupportElementManager)Manager).SupportElementField("StormEventDepthType");
			
			stormeventdepthsfield = (IEditField)((ISupportElementManager)Manager).SupportElementField("StormEventDepths");
			
			stormeventdepthscountfield = ((ISupportElementManager)Manager).SupportElementField("StormEventDepthsCount");
			
		}
		#endregion
	}
}
