/*
 * Exposes one gutter link element's stored attributes as typed properties, each reading or writing
 * the value for this element's Id through a field object held by the element's manager. The
 * manager passed to the constructor is reached through the base Manager and cast to
 * GutterLinkElementManager on every access, so it must be of that type. Most getters unbox the
 * stored value directly and need it to be present. The start and stop node IDs and the gutter link
 * type instead fall back to 0 or UserDefined when the stored value is null. MaxGutterDepth reads a
 * different field depending on the gutter shape.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Summary description for GutterLinkElement.
	/// </summary>
	public class GutterLinkElement : DomainElementBase
	{
		#region constructor

        /// <summary>
        /// The id selects this element's value in every field the properties below read and write.
        /// </summary>
        public GutterLinkElement(int id, IDomainElementManager manager, IDomainElementManagerDataBroker domainElementDataBroker)
			:base(id, manager, domainElementDataBroker)
		{
		}

		#endregion

		#region Direct Field Access Properties

		
		/// <summary>
		/// 	Gets or sets the Geometry.
		/// </summary>
		public GeometryPoint[] Geometry
		{
			// Geometry uses point-specific accessors instead of GetValue and SetValue.
			get { return GutterLinkElementManager.GeometryField.GetPoints(Id); }
			set { GutterLinkElementManager.GeometryField.SetPoints(Id, value); }
		}
		
		/// <summary>
		/// 	Gets or sets the GutterPhysical_GenericChannelList.
		/// </summary>
		public ICollectionFieldListManager GutterPhysical_GenericChannelList
		{
			// The stored value is cast to ICollectionFieldListManager, so it must be of that type
			// or null.
			get { return (ICollectionFieldListManager)GutterLinkElementManager.GutterPhysical_GenericChannelListField.GetValue(Id); }
			set { GutterLinkElementManager.GutterPhysical_GenericChannelListField.SetValue(Id, value); }
		}

		/// <summary>
		/// 	Gets or sets the GutterShapeType.
		/// </summary>
		public GutterPhysical_GutterShapeTypeEnum GutterShapeType
		{
			get { return (GutterPhysical_GutterShapeTypeEnum)GutterLinkElementManager.GutterShapeTypeField.GetValue(Id); }
			set { GutterLinkElementManager.GutterShapeTypeField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// 	Gets or sets the HMIActiveTopologyIsActive.
		/// </summary>
		public bool HMIActiveTopologyIsActive
		{
			get { return (bool)GutterLinkElementManager.HMIActiveTopologyIsActiveField.GetValue(Id); }
			set { GutterLinkElementManager.HMIActiveTopologyIsActiveField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// 	Gets the HMIGeometryScaledLength.
		/// </summary>
		public double HMIGeometryScaledLength
		{
			// Read-only: no setter is exposed for the scaled length.
			get { return (double)GutterLinkElementManager.HMIGeometryScaledLengthField.GetValue(Id); }
		}

		/// <summary>
		/// 	Gets or sets the HMITopologyStartNodeID.
		/// </summary>
		public int HMITopologyStartNodeID
		{
			// A null stored value reads as 0; the field is queried twice, once for the null test
			// and once for the value.
			get { return (GutterLinkElementManager.HMITopologyStartNodeIDField.GetValue(Id) == null) ? 0 : ((int)GutterLinkElementManager.HMITopologyStartNodeIDField.GetValue(Id)); }
			set { GutterLinkElementManager.HMITopologyStartNodeIDField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// 	Gets or sets the HMITopologyStopNodeID.
		/// </summary>
		public int HMITopologyStopNodeID
		{
			// Follows the same null-to-0 rule as the start node.
			get { return (GutterLinkElementManager.HMITopologyStopNodeIDField.GetValue(Id) == null) ? 0 : ((int)GutterLinkElementManager.HMITopologyStopNodeIDField.GetValue(Id)); }
			set { GutterLinkElementManager.HMITopologyStopNodeIDField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// 	Gets or sets the GutterLinkGutterType.
		/// </summary>
		public GutterPhysical_GutterLinkGutterTypeEnum GutterLinkGutterType
		{
			// A null value reads as UserDefined. Otherwise the stored object is unboxed to the
			// enum, so it must be a boxed value of that enum or of its underlying integer type.
			get { return (GutterPhysical_GutterLinkGutterTypeEnum)((GutterLinkElementManager.GutterLinkGutterTypeField.GetValue(Id) == null) ? GutterPhysical_GutterLinkGutterTypeEnum.UserDefined : GutterLinkElementManager.GutterLinkGutterTypeField.GetValue(Id)); }
			set { GutterLinkElementManager.GutterLinkGutterTypeField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// 	Gets or sets the Physical_GutterManningsN.
		/// </summary>
		public double Physical_GutterManningsN
		{
			get { return (double)GutterLinkElementManager.Physical_GutterManningsNField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_GutterManningsNField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// 	Gets or sets the Physical_GutterMaterial.
		/// </summary>
		public string Physical_GutterMaterial
		{
			// A string cast passes null through, so a missing material reads as null rather than
			// throwing.
			get { return (string)GutterLinkElementManager.Physical_GutterMaterialField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_GutterMaterialField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// 	Gets or sets the Physical_IsUserDefined.
		/// </summary>
		public bool Physical_IsUserDefined
		{
			get { return (bool)GutterLinkElementManager.Physical_IsUserDefinedField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_IsUserDefinedField.SetValue(Id, value); }
		}
		
		/// <summary>
		/// 	Gets or sets the Physical_UserDefinedLength.
		/// </summary>
		public double Physical_UserDefinedLength
		{
			get { return (double)GutterLinkElementManager.Physical_UserDefinedLengthField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_UserDefinedLengthField.SetValue(Id, value); }
		}

		/// <summary>
		/// Bottom width is stored in the ditch bottom width field.
		/// </summary>
		public double BottomWidth
		{
			get { return (double)GutterLinkElementManager.Physical_DitchBottomWidthField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_DitchBottomWidthField.SetValue(Id, value); }
		}

		public double RoadCrossSlope
		{
			get { return (double)GutterLinkElementManager.Physical_RoadCrossSlopeField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_RoadCrossSlopeField.SetValue(Id, value); }
		}

		public double GutterCrossSlope
		{
			get { return (double)GutterLinkElementManager.Physical_GutterCrossSlopeField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_GutterCrossSlopeField.SetValue(Id, value); }
		}

		public bool HasGutterDepression
		{
			get { return (bool)GutterLinkElementManager.Physical_DepressedGutterField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_DepressedGutterField.SetValue(Id, value); }
		}

		public double GutterWidth
		{
			get { return (double)GutterLinkElementManager.Physical_GutterWidthField.GetValue(Id); }
			set { GutterLinkElementManager.Physical_GutterWidthField.SetValue(Id, value); }
		}

		/// <summary>
		/// For a parabolic gutter the depth is the parabolic height. With a height of 0.15 and a
		/// stored maximum depth of 0.10, a parabolic gutter reads 0.15 and any other shape reads
		/// 0.10.
		/// </summary>
		public double MaxGutterDepth
		{
			get 
			{ 
				if (GutterShapeType == GutterPhysical_GutterShapeTypeEnum.ParabolicGutter) 
				{
					return ParabolicHeight; 
				}
				else
				{
					return (double)GutterLinkElementManager.Physical_MaximumGutterDepthField.GetValue(Id); 
				} 
			}
			// The setter always writes the stored maximum depth, even for a parabolic gutter,
			// whose getter keeps returning ParabolicHeight.
			set { GutterLinkElementManager.Physical_MaximumGutterDepthField.SetValue(Id, value); }
		}

			public int CatalogID
		{
			// Unboxed to int, so a null catalog ID throws instead of reading 0 as the node IDs do.
			get { return (int)GutterLinkElementManager.CatalogGutterType_CatalogGutterIDField.GetValue(Id); }
			set { GutterLinkElementManager.CatalogGutterType_CatalogGutterIDField.SetValue(Id, value); }
		}
			public double LeftSideSlope
			{
				get { return (double)GutterLinkElementManager.GutterShapeType_LeftSideSlopeField.GetValue(Id); }
				set { GutterLinkElementManager.GutterShapeType_LeftSideSlopeField.SetValue(Id, value); }
			}

			public double RightSideSlope
			{
				get { return (double)GutterLinkElementManager.GutterShapeType_RightSideSlopeField.GetValue(Id); }
				set { GutterLinkElementManager.GutterShapeType_RightSideSlopeField.SetValue(Id, value); }
			}

			/// <summary>
			/// Stored in the V-shaped gutter type field, while the left and right side slopes come
			/// from the shape-type fields.
			/// </summary>
			public double CurbCrossSlope
			{
				get { return (double)GutterLinkElementManager.VShapedGutterType_CurbCrossSlopeField.GetValue(Id); }
				set { GutterLinkElementManager.VShapedGutterType_CurbCrossSlopeField.SetValue(Id, value); }
			}

			/// <summary>
			/// This is also the value MaxGutterDepth reports for parabolic gutters.
			/// </summary>
			public double ParabolicHeight
			{
				get { return (double)GutterLinkElementManager.ParabolicGutterType_HeightField.GetValue(Id); }
				set { GutterLinkElementManager.ParabolicGutterType_HeightField.SetValue(Id, value); }
			}

			public double ParabolicWidth
			{
				get { return (double)GutterLinkElementManager.ParabolicGutterType_WidthField.GetValue(Id); }
				set { GutterLinkElementManager.ParabolicGutterType_WidthField.SetValue(Id, value); }
			}

		#endregion

		#region Non Field Accessor Properties

		
		private GutterLinkElementManager GutterLinkElementManager
		{
			// The cast runs on every access and throws InvalidCastException if Manager is another
			// manager type.
			get { return (GutterLinkElementManager)Manager; }
		}
		
		#endregion

	}
}
