/*
 * Represents one pump curve support element. Its curve lists and curve type are stored in fields
 * owned by PumpCurveElementManager, and each is read or written at this element's Id.
 * PumpCurveTypeObject turns the current PumpCurveType into a typed variant object for that type.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

using Syrofen.Domain.ModelingObjects.Dynamic;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class PumpCurveElement : SupportElementBase 
	{

		public PumpCurveElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker)
			: base(id, manager, supportElementDataBroker) 
		{
		}

        /// <summary>
        /// Builds a new variant object on each call. Each case passes the type field's enumerated
        /// member at a fixed position, 0 to 3, so the order of GetEnumeratedMembers must match
        /// these cases; for example, InlineHeadFlowType takes member 2.
        /// </summary>
        public PumpCurveTypeObject PumpCurveTypeObject()
        {
            switch (PumpCurveType)
            {
				case PumpCurveTypeEnum.OfflineVolumeFlowType:
                    return new PumpCurveTypeObject_OfflineVolumeFlowType((ISupportElementManager)Manager, ((IEnumeratedField)PumpCurveElementManager.PumpCurveTypeField).GetEnumeratedMembers()[0], Id);
				case PumpCurveTypeEnum.InlineDepthFlowType:
                    return new PumpCurveTypeObject_InlineDepthFlowType((ISupportElementManager)Manager, ((IEnumeratedField)PumpCurveElementManager.PumpCurveTypeField).GetEnumeratedMembers()[1], Id);
				case PumpCurveTypeEnum.InlineHeadFlowType:
                    return new PumpCurveTypeObject_InlineHeadFlowType((ISupportElementManager)Manager, ((IEnumeratedField)PumpCurveElementManager.PumpCurveTypeField).GetEnumeratedMembers()[2], Id);
				case PumpCurveTypeEnum.InlineVSDType:
                    return new PumpCurveTypeObject_InlineVSDType((ISupportElementManager)Manager, ((IEnumeratedField)PumpCurveElementManager.PumpCurveTypeField).GetEnumeratedMembers()[3], Id);
                default:
                    // Any other curve type value yields null, so callers must check the result.
                    return null;
            }
        }

		/// <summary>
		/// PumpCurveType does not gate access: each curve list can be read or set whatever type is
		/// selected.
		/// </summary>
		public ICollectionFieldListManager DepthFlowCurve
		{
			get
			{
				return (ICollectionFieldListManager)(PumpCurveElementManager.DepthFlowCurveField.GetValue(Id));
			}

			set
			{
				PumpCurveElementManager.DepthFlowCurveField.SetValue(Id, value);
			}
		}

		public ICollectionFieldListManager HeadFlowCurve
		{
			get
			{
				return (ICollectionFieldListManager)(PumpCurveElementManager.HeadFlowCurveField.GetValue(Id));
			}

			set
			{
				PumpCurveElementManager.HeadFlowCurveField.SetValue(Id, value);
			}
		}

		public PumpCurveTypeEnum PumpCurveType
		{
			get
			{
				// Unboxes the stored value as PumpCurveTypeEnum, the value PumpCurveTypeObject
				// switches on.
				return (PumpCurveTypeEnum)(PumpCurveElementManager.PumpCurveTypeField.GetValue(Id));
			}

			set
			{
				PumpCurveElementManager.PumpCurveTypeField.SetValue(Id, value);
			}
		}

		public ICollectionFieldListManager VolumeFlowCurve
		{
			get
			{
				return (ICollectionFieldListManager)(PumpCurveElementManager.VolumeFlowCurveField.GetValue(Id));
			}

			set
			{
				PumpCurveElementManager.VolumeFlowCurveField.SetValue(Id, value);
			}
		}

		public ICollectionFieldListManager VSDDepthFlowCurve
		{
			get
			{
				return (ICollectionFieldListManager)(PumpCurveElementManager.VSDDepthFlowCurveField.GetValue(Id));
			}

			set
			{
				PumpCurveElementManager.VSDDepthFlowCurveField.SetValue(Id, value);
			}
		}

		/// <summary>
		/// Casts the inherited Manager on each access; all field access here depends on it being a
		/// PumpCurveElementManager.
		/// </summary>
		private PumpCurveElementManager PumpCurveElementManager
		{
			get
			{
				return (PumpCurveElementManager)(Manager);
			}
		}
	}
}
