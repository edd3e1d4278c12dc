/*
 * Wraps one catalog pipe record, identified by Id, so callers can read and write its values as
 * properties. Each property forwards to a field object held by the element's manager and passes
 * Id, so the values live in those fields and not in this object. The two factory methods read the
 * current roughness or cross-section enum value. They then build a new type-specific object that
 * exposes only the fields for that choice, handing it the manager, the matching enumerated member
 * and the same Id. Setting an enum property therefore changes which subtype the next factory call
 * returns.
 */
using Syrofen.Domain.DataObjects;
using System;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CatalogPipeElement : SupportElementBase
	{
		#region Constructors

		public CatalogPipeElement(int id, ISupportElementManager manager, ISupportElementManagerDataBroker supportElementDataBroker) : base (id, manager, supportElementDataBroker)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Builds a new wrapper on every call, so two calls give two distinct objects over the same
		/// stored values. Each case passes the enumerated member at the position that matches its
		/// enum value; for example, CatalogPipe_NflowType takes member [2]. The order of
		/// GetEnumeratedMembers must therefore follow the case order here.
		/// </summary>
		public CatalogPipe_RoughnessTypeObject CatalogPipe_RoughnessTypeObject() 
		{
			switch(CatalogPipe_RoughnessType)
			{
				case CatalogPipe_RoughnessTypeEnum.CatalogPipe_SingleNType:
					return new CatalogPipe_RoughnessTypeObject_CatalogPipe_SingleNType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CatalogPipe_RoughnessTypeField).GetEnumeratedMembers()[0], Id);
				case CatalogPipe_RoughnessTypeEnum.CatalogPipe_NdepthType:
					return new CatalogPipe_RoughnessTypeObject_CatalogPipe_NdepthType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CatalogPipe_RoughnessTypeField).GetEnumeratedMembers()[1], Id);
				case CatalogPipe_RoughnessTypeEnum.CatalogPipe_NflowType:
					return new CatalogPipe_RoughnessTypeObject_CatalogPipe_NflowType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CatalogPipe_RoughnessTypeField).GetEnumeratedMembers()[2], Id);
				case CatalogPipe_RoughnessTypeEnum.CatalogPipe_HorizontalSegmentType:
					return new CatalogPipe_RoughnessTypeObject_CatalogPipe_HorizontalSegmentType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CatalogPipe_RoughnessTypeField).GetEnumeratedMembers()[3], Id);
				case CatalogPipe_RoughnessTypeEnum.CatalogPipe_BankChannelType:
					return new CatalogPipe_RoughnessTypeObject_CatalogPipe_BankChannelType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CatalogPipe_RoughnessTypeField).GetEnumeratedMembers()[4], Id);
			}

			// Reached when the stored value matches none of the five cases, so callers must handle
			// a null result.
			return null;			
		}

		/// <summary>
		/// Uses the same scheme as the roughness factory over eight cross-section kinds, indices 0
		/// through 7; for example, EggCxType gets member [6].
		/// </summary>
		public CrossSectionTypeObject CrossSectionTypeObject() 
		{
			switch(CrossSectionType)
			{
				case CrossSectionTypeEnum.CircularCxType:
					return new CrossSectionTypeObject_CircularCxType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CrossSectionTypeField).GetEnumeratedMembers()[0], Id);
				case CrossSectionTypeEnum.ArchCxType:
					return new CrossSectionTypeObject_ArchCxType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CrossSectionTypeField).GetEnumeratedMembers()[1], Id);
				case CrossSectionTypeEnum.EllipseCxType:
					return new CrossSectionTypeObject_EllipseCxType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CrossSectionTypeField).GetEnumeratedMembers()[2], Id);
				case CrossSectionTypeEnum.BoxCxType:
					return new CrossSectionTypeObject_BoxCxType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CrossSectionTypeField).GetEnumeratedMembers()[3], Id);
				case CrossSectionTypeEnum.BasketHandleCxType:
					return new CrossSectionTypeObject_BasketHandleCxType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CrossSectionTypeField).GetEnumeratedMembers()[4], Id);
				case CrossSectionTypeEnum.HorseshoeCxType:
					return new CrossSectionTypeObject_HorseshoeCxType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CrossSectionTypeField).GetEnumeratedMembers()[5], Id);
				case CrossSectionTypeEnum.EggCxType:
					return new CrossSectionTypeObject_EggCxType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CrossSectionTypeField).GetEnumeratedMembers()[6], Id);
				case CrossSectionTypeEnum.SemiEllipseCxType:
					return new CrossSectionTypeObject_SemiEllipseCxType((ISupportElementManager)Manager, ((IEnumeratedField)CatalogPipeElementManager.CrossSectionTypeField).GetEnumeratedMembers()[7], Id);
			}

			// Returned when the stored value is outside the eight cases.
			return null;			
		}


		#endregion

		#region Properties

		/// <summary>
		/// The getter casts whatever the field holds for this Id, so a stored value of another type
		/// throws InvalidCastException.
		/// </summary>
		public Syrofen.Domain.ICollectionFieldListManager CatalogPipe_ManningsNDepthList
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)CatalogPipeElementManager.CatalogPipe_ManningsNDepthListField.GetValue(Id);
			}
			set
			{
				CatalogPipeElementManager.CatalogPipe_ManningsNDepthListField.SetValue(Id,value);
			}
		}

		public Syrofen.Domain.ICollectionFieldListManager CatalogPipe_ManningsNFlowList
		{
			get
			{
				return (Syrofen.Domain.ICollectionFieldListManager)CatalogPipeElementManager.CatalogPipe_ManningsNFlowListField.GetValue(Id);
			}
			set
			{
				CatalogPipeElementManager.CatalogPipe_ManningsNFlowListField.SetValue(Id,value);
			}
		}

		public String CatalogPipe_Manufacturer
		{
			get
			{
				return (string)CatalogPipeElementManager.CatalogPipe_ManufacturerField.GetValue(Id);
			}
			set
			{
				CatalogPipeElementManager.CatalogPipe_ManufacturerField.SetValue(Id,value);
			}
		}
		public String CatalogPipe_Material
		{
			get
			{
				return (string)CatalogPipeElementManager.CatalogPipe_MaterialField.GetValue(Id);
			}
			set
			{
				CatalogPipeElementManager.CatalogPipe_MaterialField.SetValue(Id,value);
			}
		}
		/// <summary>
		/// Setting this decides which subtype CatalogPipe_RoughnessTypeObject builds on its next
		/// call.
		/// </summary>
		public CatalogPipe_RoughnessTypeEnum CatalogPipe_RoughnessType
		{
			get
			{
				return (CatalogPipe_RoughnessTypeEnum)CatalogPipeElementManager.CatalogPipe_RoughnessTypeField.GetValue(Id);
			}
			set
			{
				CatalogPipeElementManager.CatalogPipe_RoughnessTypeField.SetValue(Id,value);
			}
		}
		/// <summary>
		/// Drives CrossSectionTypeObject in the same way.
		/// </summary>
		public CrossSectionTypeEnum CrossSectionType
		{
			get
			{
				return (CrossSectionTypeEnum)CatalogPipeElementManager.CrossSectionTypeField.GetValue(Id);
			}
			set
			{
				CatalogPipeElementManager.CrossSectionTypeField.SetValue(Id,value);
			}
		}
		/// <summary>
		/// Every property in the class goes through this cast, so the element must have been built
		/// with a CatalogPipeElementManager, or each access throws InvalidCastException.
		/// </summary>
		private CatalogPipeElementManager CatalogPipeElementManager
		{
			get
			{
				return (CatalogPipeElementManager)Manager;
			}
		}
		#endregion

	}
}
