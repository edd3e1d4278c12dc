using System;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;


namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	///  Catalog Conduit element class.  This element is managed by a 
	///  CatalogConduitElementManager.
	/// </summary>
	public class CatalogConduitElement : SupportElementBase
	{
		/// <summary>
		///  CatalogConduitElement constructor
		/// </summary>
		public CatalogConduitElement( int id, ISupportElementManager manager, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker supportElementDataBroker ) : base( id, manager, supportElementDataBroker )
		{}

		/// <summary>
		/// Builds the roughness helper that matches the stored roughness type. Each helper gets
		/// this element's manager, its id and one member of the roughness type field's enumerated
		/// member list, picked by position. The positions used are 0, 5, 2 and 4, so they do not
		/// follow the order of the cases. Reordering or inserting members in that list changes
		/// which member each helper receives. A stored value that matches no case returns null, so
		/// callers must handle null.
		/// </summary>
		public CatalogConduitRoughnessTypeObject CatalogConduitRoughnessTypeObject()
		{
			// Reads the stored value through the enum-typed property. If the stored value is not a
			// boxed CatalogConduitRoughnessTypeEnum, the unboxing cast throws before any case is
			// tried.
			switch( CatalogConduitRoughnessType )
			{
				// Constant Roughness
				case CatalogConduitRoughnessTypeEnum.Constant:
					// The cast to IEnumeratedField throws InvalidCastException if the roughness
					// type field is not an enumerated field. Indexing throws if the member list is
					// shorter than the position used.
					return new CatalogConduitRoughnessTypeObject_ConstantRoughnessType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitRoughnessTypeField ).GetEnumeratedMembers()[0], Id );
				// Roughness Depth Curve
				case CatalogConduitRoughnessTypeEnum.Depth:
					return new CatalogConduitRoughnessTypeObject_RoughnessDepthType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitRoughnessTypeField ).GetEnumeratedMembers()[5], Id );
				// Roughness Flow Curve
				case CatalogConduitRoughnessTypeEnum.Flow:
					return new CatalogConduitRoughnessTypeObject_RoughnessFlowType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitRoughnessTypeField ).GetEnumeratedMembers()[2], Id );
				// Bank Channel Equation
				case CatalogConduitRoughnessTypeEnum.BankChannel:
					return new CatalogConduitRoughnessTypeObject_BankChannelType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitRoughnessTypeField ).GetEnumeratedMembers()[4], Id );
				// Any roughness type without a case here yields null rather than an exception.
				default:
					return null;
			}
		}

		/// <summary>
		/// Builds the shape helper that matches the stored shape. As with roughness, each helper
		/// gets one member of the shape field's enumerated member list, picked by a fixed position.
		/// Positions 0 to 4 run in order, then skip to 6 through 11, then jump to 22 and 23. The
		/// member list must keep at least 24 entries in this order or the later cases throw or pick
		/// the wrong member. A shape with no case returns null.
		/// </summary>
		public CatalogConduitShapeObject CatalogConduitShapeObject()
		{
			switch( CatalogConduitShape )
			{
				// Circular Pipe
				case CatalogConduitShapeEnum.CircularPipe:
					return new CatalogConduitShapeObject_CircularPipeType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[0], Id );
				// Pipe Arch
				case CatalogConduitShapeEnum.PipeArch:
					return new CatalogConduitShapeObject_PipeArchType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[1], Id );
				// Elliptical Pipe
				case CatalogConduitShapeEnum.EllipticalPipe:
					return new CatalogConduitShapeObject_EllipticalPipeType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[2], Id );
				// Box Pipe
				case CatalogConduitShapeEnum.BoxPipe:
					return new CatalogConduitShapeObject_BoxPipeType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[3], Id );
				// Trapezoidal Channel
				case CatalogConduitShapeEnum.TrapezoidalChannel:
					return new CatalogConduitShapeObject_TrapezoidalChannelType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[4], Id );
				// Triangular Channel
				case CatalogConduitShapeEnum.TriangularChannel:
					// This position is 6, not 5, so position 5 is never handed to a shape helper
					// here.
					return new CatalogConduitShapeObject_TriangularChannelType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[6], Id );
				// Box Channel
				case CatalogConduitShapeEnum.BoxChannel:
					return new CatalogConduitShapeObject_BoxChannelType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[7], Id );
				// Basket Handle Pipe
				case CatalogConduitShapeEnum.BasketHandlePipe:
					return new CatalogConduitShapeObject_BasketHandlePipeType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[8], Id );
				// Horseshoe Pipe
				case CatalogConduitShapeEnum.HorseshoePipe:
					return new CatalogConduitShapeObject_HorseshoePipeType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[9], Id );
				// Egg Pipe
				case CatalogConduitShapeEnum.EggPipe:
					return new CatalogConduitShapeObject_EggPipeType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[10], Id );
				// Semi-Elliptical Pipe
				case CatalogConduitShapeEnum.SemiEllipticalPipe:
					return new CatalogConduitShapeObject_SemiEllipticalPipeType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[11], Id );
				// Parabolic Channel
				case CatalogConduitShapeEnum.ParabolicChannel:
					// Positions 12 to 21 are not used by any case. The parabolic and irregular
					// helpers depend on the list reaching positions 22 and 23.
					return new CatalogConduitShapeObject_ParabolicChannelType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[22], Id );
				// Irregular Channel
				case CatalogConduitShapeEnum.IrregularChannel:
					return new CatalogConduitShapeObject_IrregularChannelType( (ISupportElementManager)Manager, ( (IEnumeratedField)CatalogConduitElementManager.CatalogConduitShapeField ).GetEnumeratedMembers()[23], Id );
				// Returning null here means a newly added shape value silently produces no helper
				// until a case is added.
				default:
					return null;
			}
		}

		/// <summary>
		///  Accesses the Catalog Conduit Available for Design field value.
		/// </summary>
		public bool CatalogConduit_AvailableForDesign
		{
			get
			{
				// Each getter unboxes the stored object with a direct cast. A null or differently
				// typed stored value throws rather than converting, e.g. a boxed int 1 cast to
				// bool or double fails.
				return (bool)CatalogConduitElementManager.CatalogConduit_AvailableForDesignField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.CatalogConduit_AvailableForDesignField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Catalog Conduit Manufacturer field value.
		/// </summary>
		public string CatalogConduit_Manufacturer
		{
			get
			{
				// A string cast lets a stored null through as null. The value-type casts in this
				// class do not.
				return (string)CatalogConduitElementManager.CatalogConduit_ManufacturerField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.CatalogConduit_ManufacturerField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Catalog Conduit Material field value.
		/// </summary>
		public string CatalogConduit_Material
		{
			get
			{
				return (string)CatalogConduitElementManager.CatalogConduit_MaterialField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.CatalogConduit_MaterialField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Catalog Conduit Diameter field value.
		/// </summary>
		public double CatalogConduitDiameter
		{
			get
			{
				return (double)CatalogConduitElementManager.CatalogConduitDiameterField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.CatalogConduitDiameterField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Catalog Conduit Rise field value.
		/// </summary>
		public double CatalogConduitRise
		{
			get
			{
				return (double)CatalogConduitElementManager.CatalogConduitRiseField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.CatalogConduitRiseField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Catalog Conduit Roughness Type field value.
		/// </summary>
		public CatalogConduitRoughnessTypeEnum CatalogConduitRoughnessType
		{
			get
			{
				return (CatalogConduitRoughnessTypeEnum)CatalogConduitElementManager.CatalogConduitRoughnessTypeField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.CatalogConduitRoughnessTypeField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Catalog Conduit Shape field value.
		/// </summary>
		public CatalogConduitShapeEnum CatalogConduitShape
		{
			get
			{
				return (CatalogConduitShapeEnum)CatalogConduitElementManager.CatalogConduitShapeField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.CatalogConduitShapeField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Catalog Conduit Span field value.
		/// </summary>
		public double CatalogConduitSpan
		{
			get
			{
				return (double)CatalogConduitElementManager.CatalogConduitSpanField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.CatalogConduitSpanField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Irregular Channel Collection field value.
		/// </summary>
		public ICollectionFieldListManager IrregularChannelCollection
		{
			get
			{
				// The value is cast to ICollectionFieldListManager. A stored null comes back as
				// null, and an object of another type throws.
				return (ICollectionFieldListManager)CatalogConduitElementManager.IrregularChannelCollectionField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.IrregularChannelCollectionField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Pipe Arch Type Bottom Distance field value.
		/// </summary>
		public double PipeArchType_BottomDistance
		{
			get
			{
				return (double)CatalogConduitElementManager.PipeArchType_BottomDistanceField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.PipeArchType_BottomDistanceField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Pipe Arch Type Bottom Radius field value.
		/// </summary>
		public double PipeArchType_BottomRadius
		{
			get
			{
				return (double)CatalogConduitElementManager.PipeArchType_BottomRadiusField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.PipeArchType_BottomRadiusField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Pipe Arch Type Corner Radius field value.
		/// </summary>
		public double PipeArchType_CornerRadius
		{
			get
			{
				return (double)CatalogConduitElementManager.PipeArchType_CornerRadiusField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.PipeArchType_CornerRadiusField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Pipe Arch Type Full Area field value.
		/// </summary>
		public double PipeArchType_FullArea
		{
			get
			{
				return (double)CatalogConduitElementManager.PipeArchType_FullAreaField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.PipeArchType_FullAreaField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Pipe Arch Type Top Radius field value.
		/// </summary>
		public double PipeArchType_TopRadius
		{
			get
			{
				return (double)CatalogConduitElementManager.PipeArchType_TopRadiusField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.PipeArchType_TopRadiusField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Roughness Depth Curve field value.
		/// </summary>
		public ICollectionFieldListManager RoughnessDepthCurve
		{
			get
			{
				return (ICollectionFieldListManager)CatalogConduitElementManager.RoughnessDepthCurveField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.RoughnessDepthCurveField.SetValue( Id, value );
			}
		}
		/// <summary>
		/// Read-only: the count comes from its own field and has no setter. It cannot be assigned
		/// to change the curve, which is edited through RoughnessDepthCurve.
		/// </summary>
		public int RoughnessDepthCurveCount
		{
			get
			{
				// The unboxing cast to int throws if the count field stores null or a non-int
				// type.
				return (int)CatalogConduitElementManager.RoughnessDepthCurveCountField.GetValue( Id );
			}
		}

		/// <summary>
		///  Accesses the Roughness Flow Curve field value.
		/// </summary>
		public ICollectionFieldListManager RoughnessFlowCurve
		{
			get
			{
				return (ICollectionFieldListManager)CatalogConduitElementManager.RoughnessFlowCurveField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.RoughnessFlowCurveField.SetValue( Id, value );
			}
		}
		/// <summary>
		/// Read-only like RoughnessDepthCurveCount. The count is read from a separate field, not
		/// computed from RoughnessFlowCurve here.
		/// </summary>
		public int RoughnessFlowCurveCount
		{
			get
			{
				return (int)CatalogConduitElementManager.RoughnessFlowCurveCountField.GetValue( Id );
			}
		}

		/// <summary>
		///  Accesses the Trapezoidal Channel Type Bottom Width field value.
		/// </summary>
		public double TrapezoidalChannelType_BottomWidth
		{
			get
			{
				return (double)CatalogConduitElementManager.TrapezoidalChannelType_BottomWidthField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.TrapezoidalChannelType_BottomWidthField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Trapezoidal Channel Type Left Side Slope field value.
		/// </summary>
		public double TrapezoidalChannelType_LeftSideSlope
		{
			get
			{
				return (double)CatalogConduitElementManager.TrapezoidalChannelType_LeftSideSlopeField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.TrapezoidalChannelType_LeftSideSlopeField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Accesses the Trapezoidal Channel Type Right Side Slope field value.
		/// </summary>
		public double TrapezoidalChannelType_RightSideSlope
		{
			get
			{
				return (double)CatalogConduitElementManager.TrapezoidalChannelType_RightSideSlopeField.GetValue( Id );
			}
			set
			{
				CatalogConduitElementManager.TrapezoidalChannelType_RightSideSlopeField.SetValue( Id, value );
			}
		}

		/// <summary>
		///  Convenience method for casting the ElementManager refer to the concrete type.
		/// </summary>
		private CatalogConduitElementManager CatalogConduitElementManager
		{
			get
			{
				// Every property in this class depends on this cast. An element created with a
				// manager of another type throws InvalidCastException on first field access, not
				// at construction.
				return (CatalogConduitElementManager)(Manager);
			}
		}
	}
}
