/*
 * Represents one cross-section node by Id. Every property reads or writes a field handle held by
 * the node's element manager, so the element itself stores no values. Two factory methods turn the
 * current data type and roughness type into a new typed object, passing along the enumerated
 * member whose position matches the enum case. Geometry is stored as a single point, and setting X
 * or Y rewrites that whole point.
 */
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.DataObjects.Water;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class CrossSectionNodeElement : DomainElementBase
	{
		#region Constructor

		public  CrossSectionNodeElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
		: base (id, manager, domainElementDataBroker)
		{
			
		}

		#endregion


		#region Public Instance Methods

		/// <summary>
		/// Builds a new object on every call. Trapizoidal maps to member 0 and Generic to member 1
		/// of the field's enumerated members, so reordering those members would pair an enum case
		/// with the wrong member. Any other value returns null, which callers must handle.
		/// </summary>
		public CxDataTypeObject CxDataTypeObject()
		{
			switch (CxDataType)
			{
				case CxDataTypeEnum.TrapizoidalCxType:
					return new CxDataTypeObject_TrapizoidalCxType((IDomainElementManager)Manager, ((IEnumeratedField)CrossSectionNodeElementManager.CxDataTypeField).GetEnumeratedMembers()[0], Id);
				case CxDataTypeEnum.GenericCxType:
					return new CxDataTypeObject_GenericCxType((IDomainElementManager)Manager, ((IEnumeratedField)CrossSectionNodeElementManager.CxDataTypeField).GetEnumeratedMembers()[1], Id);
			}
			return null;
		}
		/// <summary>
		/// Same pattern over five cases: Single, Depth, Flow, HorizontalSegment and BankChannel
		/// take members 0 to 4 in that order. An unlisted roughness type returns null.
		/// </summary>
		public CxPhys_RoughnessTypeObject CxPhys_RoughnessTypeObject()
		{
			switch (CxPhys_RoughnessType)
			{
				case RoughnessTypeEnum.Single_RoughnessType:
					return new CxPhys_RoughnessTypeObject_CxPhys_SingleNType((IDomainElementManager)Manager, ((IEnumeratedField)CrossSectionNodeElementManager.CxPhys_RoughnessTypeField).GetEnumeratedMembers()[0], Id);
				case RoughnessTypeEnum.RoughnessDepth_RoughnessType:
					return new CxPhys_RoughnessTypeObject_CxPhys_NdepthType((IDomainElementManager)Manager, ((IEnumeratedField)CrossSectionNodeElementManager.CxPhys_RoughnessTypeField).GetEnumeratedMembers()[1], Id);
				case RoughnessTypeEnum.RoughnessFlow_RoughnessType:
					return new CxPhys_RoughnessTypeObject_CxPhys_NflowType((IDomainElementManager)Manager, ((IEnumeratedField)CrossSectionNodeElementManager.CxPhys_RoughnessTypeField).GetEnumeratedMembers()[2], Id);
				case RoughnessTypeEnum.HorizontalSegment_RoughnessType:
					return new CxPhys_RoughnessTypeObject_CxPhys_HorizontalSegmentType((IDomainElementManager)Manager, ((IEnumeratedField)CrossSectionNodeElementManager.CxPhys_RoughnessTypeField).GetEnumeratedMembers()[3], Id);
				case RoughnessTypeEnum.BankChannel_RoughnessType:
					return new CxPhys_RoughnessTypeObject_CxPhys_BankChannelType((IDomainElementManager)Manager, ((IEnumeratedField)CrossSectionNodeElementManager.CxPhys_RoughnessTypeField).GetEnumeratedMembers()[4], Id);
			}
			return null;
		}

		#endregion

		#region Properties

		public CxDataTypeEnum CxDataType { 
			get  { return (CxDataTypeEnum)CrossSectionNodeElementManager.CxDataTypeField.GetValue(Id); }
			set { CrossSectionNodeElementManager.CxDataTypeField.SetValue(Id, value); }
		}
		public Syrofen.Domain.ICollectionFieldListManager CxPhys_ManningsNDepthList { 
			get  { return (Syrofen.Domain.ICollectionFieldListManager)CrossSectionNodeElementManager.CxPhys_ManningsNDepthListField.GetValue(Id); }
			set { CrossSectionNodeElementManager.CxPhys_ManningsNDepthListField.SetValue(Id, value); }
		}
		public Syrofen.Domain.ICollectionFieldListManager CxPhys_ManningsNFlowList { 
			get  { return (Syrofen.Domain.ICollectionFieldListManager)CrossSectionNodeElementManager.CxPhys_ManningsNFlowListField.GetValue(Id); }
			set { CrossSectionNodeElementManager.CxPhys_ManningsNFlowListField.SetValue(Id, value); }
		}
		public Syrofen.Domain.StormSewer.RoughnessTypeEnum CxPhys_RoughnessType { 
			get  { return (Syrofen.Domain.StormSewer.RoughnessTypeEnum)CrossSectionNodeElementManager.CxPhys_RoughnessTypeField.GetValue(Id); }
			// The setter stores the value as an int rather than as the enum, unlike CxDataType,
			// whose setter passes the enum itself.
			set { CrossSectionNodeElementManager.CxPhys_RoughnessTypeField.SetValue(Id, (int)value); }
		}
		public Syrofen.Domain.ICollectionFieldListManager GenericCxList { 
			get  { return (Syrofen.Domain.ICollectionFieldListManager)CrossSectionNodeElementManager.GenericCxListField.GetValue(Id); }
			set { CrossSectionNodeElementManager.GenericCxListField.SetValue(Id, value); }
		}
		public bool HMIActiveTopologyIsActive { 
			get  { return (bool)CrossSectionNodeElementManager.HMIActiveTopologyIsActiveField.GetValue(Id); }
			set { CrossSectionNodeElementManager.HMIActiveTopologyIsActiveField.SetValue(Id, value); }
		}
		public Syrofen.Domain.ICollectionFieldListManager InflowList { 
			get  { return (Syrofen.Domain.ICollectionFieldListManager)CrossSectionNodeElementManager.InflowListField.GetValue(Id); }
			set { CrossSectionNodeElementManager.InflowListField.SetValue(Id, value); }
		}
		public string Physical_CxMaterial { 
			get  { return (string)CrossSectionNodeElementManager.Physical_CxMaterialField.GetValue(Id); }
			set { CrossSectionNodeElementManager.Physical_CxMaterialField.SetValue(Id, value); }
		}
		public global::TransitionTypeEnum TransitionType { 
			get  { return (global::TransitionTypeEnum)CrossSectionNodeElementManager.TransitionTypeField.GetValue(Id); }
			set { CrossSectionNodeElementManager.TransitionTypeField.SetValue(Id, value); }
		}
		public double X { 
			get  { return (double)CrossSectionNodeElementManager.GeometryField.GetPoint(Id).X; }
			// Reads the current Y and writes a new point, so setting X keeps Y. For example, a
			// point at (3, 4) becomes (10, 4) after X = 10. This takes one read and one write, so
			// the point must be readable before X can be set.
			set { CrossSectionNodeElementManager.GeometryField.SetPoint(Id, new GeometryPoint(value, Y)); }
		}
		public double Y { 
			get  { return (double)CrossSectionNodeElementManager.GeometryField.GetPoint(Id).Y; }
			// Keeps X in the same way, so setting X and then Y makes two separate point writes.
			set { CrossSectionNodeElementManager.GeometryField.SetPoint(Id, new GeometryPoint(X, value)); }
		}

		#endregion

		#region Private Properties

		private CrossSectionNodeElementManager CrossSectionNodeElementManager
		{
			// Every property reaches its field handles through this cast. An element built with a
			// manager of another type throws InvalidCastException on its first property access.
			get { return (CrossSectionNodeElementManager)Manager; }
		}
		
		#endregion

	}
}
