/*
 * Represents one storm event support element as typed properties over fields owned by its
 * StormEventElementManager. Each property casts Manager to that manager type, takes the matching
 * field and reads or writes it at this element's Id. The values therefore live in the manager's
 * fields, not in this object. StormEventDataTypeObject turns the stored data type into one of
 * three variant objects for that type.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.LibraryObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class StormEventElement : SupportElementBase
	{
		#region "Public Methods"

		public StormEventElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker) : base(id, manager, supportElementDataBroker)
		{
		}

		/// <summary>
		/// Each case picks the enumerated member by position: 0 for IntensityStormEventType, 1 for
		/// DepthStormEventType and 2 for IDFStormEventType. The member order of
		/// StormEventDataTypeField must match this mapping. A new object is built on every call,
		/// and any other data type value returns null.
		/// </summary>
		public StormEventDataTypeObject StormEventDataTypeObject()
		{

			switch (this.StormEventDataType) 
			{
				case StormEventDataTypeEnum.IntensityStormEventType:
					return new StormEventDataTypeObject_IntensityStormEventType((ISupportElementManager) this.Manager, ((IEnumeratedField) this.StormEventElementManager.StormEventDataTypeField).GetEnumeratedMembers()[0], this.Id);
				case StormEventDataTypeEnum.DepthStormEventType:
					return new StormEventDataTypeObject_DepthStormEventType((ISupportElementManager) this.Manager, ((IEnumeratedField) this.StormEventElementManager.StormEventDataTypeField).GetEnumeratedMembers()[1], this.Id);
				case StormEventDataTypeEnum.IDFStormEventType:
					return new StormEventDataTypeObject_IDFStormEventType((ISupportElementManager) this.Manager, ((IEnumeratedField) this.StormEventElementManager.StormEventDataTypeField).GetEnumeratedMembers()[2], this.Id);
				default:
					return null;
			}
		}


		#endregion 
		#region "Properties"



		/// <summary>
		/// Reads and writes the collection list manager held in IDFCurveField for this Id.
		/// </summary>
		public ICollectionFieldListManager IDFCurve
		{
			get
			{
				return (ICollectionFieldListManager) this.StormEventElementManager.IDFCurveField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.IDFCurveField.SetValue(this.Id, value);
			}
		}


		/// <summary>
		/// The start, end, increment, return event, depth and duration values are all unboxed as
		/// double, so each of those fields must hold a boxed double.
		/// </summary>
		public double StormEvent_EndTime
		{
			get
			{
				return (double) this.StormEventElementManager.StormEvent_EndTimeField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_EndTimeField.SetValue(this.Id, value);
			}
		}


		public double StormEvent_Increment
		{
			get
			{
				return (double) this.StormEventElementManager.StormEvent_IncrementField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_IncrementField.SetValue(this.Id, value);
			}
		}


		public double StormEvent_ReturnEvent
		{
			get
			{
				return (double) this.StormEventElementManager.StormEvent_ReturnEventField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_ReturnEventField.SetValue(this.Id, value);
			}
		}


		/// <summary>
		/// A null stored value comes back as null, while a non-string value throws
		/// InvalidCastException.
		/// </summary>
		public string StormEvent_Source
		{
			get
			{
				return (string) this.StormEventElementManager.StormEvent_SourceField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_SourceField.SetValue(this.Id, value);
			}
		}


		public double StormEvent_StartTime
		{
			get
			{
				return (double) this.StormEventElementManager.StormEvent_StartTimeField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_StartTimeField.SetValue(this.Id, value);
			}
		}


		public double StormEvent_StormEventDepth
		{
			get
			{
				return (double) this.StormEventElementManager.StormEvent_StormEventDepthField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_StormEventDepthField.SetValue(this.Id, value);
			}
		}


		public double StormEvent_StormEventDuration
		{
			get
			{
				return (double) this.StormEventElementManager.StormEvent_StormEventDurationField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_StormEventDurationField.SetValue(this.Id, value);
			}
		}


		/// <summary>
		/// The cast to bool requires the field to hold a boxed bool; a null value would throw.
		/// </summary>
		public bool StormEvent_WasConstructed
		{
			get
			{
				return (bool) this.StormEventElementManager.StormEvent_WasConstructedField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEvent_WasConstructedField.SetValue(this.Id, value);
			}
		}


		/// <summary>
		/// Setting this changes which variant StormEventDataTypeObject builds on its next call.
		/// </summary>
		public StormEventDataTypeEnum StormEventDataType
		{
			get
			{
				return (StormEventDataTypeEnum) this.StormEventElementManager.StormEventDataTypeField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEventDataTypeField.SetValue(this.Id, value);
			}
		}


		/// <summary>
		/// The getter and setter exchange the whole list manager, not single entries.
		/// </summary>
		public ICollectionFieldListManager StormEventDepths
		{
			get
			{
				return (ICollectionFieldListManager) this.StormEventElementManager.StormEventDepthsField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEventDepthsField.SetValue(this.Id, value);
			}
		}


		public StormEventDepthTypeEnum StormEventDepthType
		{
			get
			{
				return (StormEventDepthTypeEnum) this.StormEventElementManager.StormEventDepthTypeField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEventDepthTypeField.SetValue(this.Id, value);
			}
		}


		public ICollectionFieldListManager StormEventIntensities
		{
			get
			{
				return (ICollectionFieldListManager) this.StormEventElementManager.StormEventIntensitiesField.GetValue(this.Id);
			}
			set
			{
				this.StormEventElementManager.StormEventIntensitiesField.SetValue(this.Id, value);
			}
		}
		/// <summary>
		/// Casts Manager on every access. It throws InvalidCastException if the element was created
		/// with a manager of another type.
		/// </summary>
		private StormEventElementManager StormEventElementManager
		{
			get
			{
				return (StormEventElementManager) this.Manager;
			}
		}

		#endregion 
	}
}
