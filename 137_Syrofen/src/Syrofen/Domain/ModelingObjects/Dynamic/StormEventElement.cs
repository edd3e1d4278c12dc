using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Storm event support element. Every property reads or writes a field owned by the
	/// StormEventElementManager, keyed by this element's Id, so nothing is cached on the instance.
	/// </summary>
	public class StormEventElement : SupportElementBase
	{
		#region "Public Methods"

		public StormEventElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker) : base(id, manager, supportElementDataBroker)
		{
		}

		/// <summary>
		/// Builds the type-specific object for the current StormEventDataType. The enumerated
		/// member index must match the enum case: 0 intensity, 1 depth, 2 IDF. Reordering the
		/// field's members would pair a type object with the wrong member.
		/// </summary>
		public StormEventDataTypeObject StormEventDataTypeObject()
		{

			switch (this.StormEventDataType) 
			{
				case StormEventDataTypeEnum.IntensityStormEventType:
					return new StormEventDataTypeObject_IntensityStormEventType((ISupportElementManager) ((ModelingElementBase)this).Manager, ((IEnumeratedField) this.StormEventElementManager.StormEventDataTypeField).GetEnumeratedMembers()[0], ((ModelingElementBase)this).Id);
				case StormEventDataTypeEnum.DepthStormEventType:
					return new StormEventDataTypeObject_DepthStormEventType((ISupportElementManager) ((ModelingElementBase)this).Manager, ((IEnumeratedField) this.StormEventElementManager.StormEventDataTypeField).GetEnumeratedMembers()[1], ((ModelingElementBase)this).Id);
				case StormEventDataTypeEnum.IDFStormEventType:
					return new StormEventDataTypeObject_IDFStormEventType((ISupportElementManager) ((ModelingElementBase)this).Manager, ((IEnumeratedField) this.StormEventElementManager.StormEventDataTypeField).GetEnumeratedMembers()[2], ((ModelingElementBase)this).Id);
				// Any other data type value yields null, so callers must check before use.
				default:
					return null;
			}
		}


		#endregion 
		#region "Properties"



		/// <summary>
		/// Rows of the IDF curve, used when the data type is IDF.
		/// </summary>
		public ICollectionFieldListManager IDFCurve
		{
			get
			{
				return (ICollectionFieldListManager) ((IField) this.StormEventElementManager.IDFCurveField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.IDFCurveField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public double StormEvent_EndTime
		{
			get
			{
				return (double) ((IField) this.StormEventElementManager.StormEvent_EndTimeField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_EndTimeField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public double StormEvent_Increment
		{
			get
			{
				return (double) ((IField) this.StormEventElementManager.StormEvent_IncrementField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_IncrementField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public double StormEvent_ReturnEvent
		{
			get
			{
				return (double) ((IField) this.StormEventElementManager.StormEvent_ReturnEventField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_ReturnEventField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public string StormEvent_Source
		{
			get
			{
				return (string) ((IField) this.StormEventElementManager.StormEvent_SourceField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_SourceField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public double StormEvent_StartTime
		{
			get
			{
				return (double) ((IField) this.StormEventElementManager.StormEvent_StartTimeField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_StartTimeField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public double StormEvent_StormEventDepth
		{
			get
			{
				return (double) ((IField) this.StormEventElementManager.StormEvent_StormEventDepthField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_StormEventDepthField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public double StormEvent_StormEventDuration
		{
			get
			{
				return (double) ((IField) this.StormEventElementManager.StormEvent_StormEventDurationField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_StormEventDurationField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public bool StormEvent_WasConstructed
		{
			get
			{
				return (bool) ((IField) this.StormEventElementManager.StormEvent_WasConstructedField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_WasConstructedField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		/// <summary>
		/// Selects which type object StormEventDataTypeObject returns. Changing it does not clear
		/// the depth, intensity or IDF lists.
		/// </summary>
		public StormEventDataTypeEnum StormEventDataType
		{
			get
			{
				return (StormEventDataTypeEnum) ((IField) this.StormEventElementManager.StormEventDataTypeField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEventDataTypeField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public ICollectionFieldListManager StormEventDepths
		{
			get
			{
				return (ICollectionFieldListManager) ((IField) this.StormEventElementManager.StormEventDepthsField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEventDepthsField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public StormEventDepthTypeEnum StormEventDepthType
		{
			get
			{
				return (StormEventDepthTypeEnum) ((IField) this.StormEventElementManager.StormEventDepthTypeField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEventDepthTypeField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}


		public ICollectionFieldListManager StormEventIntensities
		{
			get
			{
				return (ICollectionFieldListManager) ((IField) this.StormEventElementManager.StormEventIntensitiesField).GetValue(((ModelingElementBase)this).Id);
			}
			set
			{
				this.StormEventElementManager.StormEventIntensitiesField.SetValue(((ModelingElementBase)this).Id, value);
			}
		}
		/// <summary>
		/// Casts Manager on every access. The element must be created by a StormEventElementManager
		/// or each property throws InvalidCastException.
		/// </summary>
		private StormEventElementManager StormEventElementManager
		{
			get
			{
				return (StormEventElementManager) ((ModelingElementBase)this).Manager;
			}
		}

		#endregion 
	}
}
