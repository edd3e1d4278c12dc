/*
 * Manages gutter link elements. Each stored attribute is exposed as a field object, resolved
 * lazily by DomainElementField from a field name and a group name, then cached in a private
 * member. Most properties have a setter that replaces the cached field; assigning null makes the
 * next get resolve it again. The plural methods return every element's value for one field as an
 * IDictionary from GetValues. NewModelingElement builds a GutterLinkElement for an id, passing
 * this manager and the data broker, so elements read through these same fields.
 */
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public class GutterLinkElementManager : DomainElementManagerBase
	{

		/// <summary>
		/// The three arguments go straight to the base class. AssignFields has an empty body, so no
		/// field is resolved here; each one resolves on its first property access.
		/// </summary>
		public GutterLinkElementManager(
			IDomainDataSet domainDataSet,
			int domainElementTypeID,
			Syrofen.Domain.DataObjects.IDomainElementManagerDataBroker domainElementManagerDataBroker ) : base( domainDataSet, domainElementTypeID, domainElementManagerDataBroker ) { AssignFields(); }

		/// <summary>
		/// The geometry field is kept as IGeometryPolylineField, so its getter casts the result of
		/// DomainElementField to that type.
		/// </summary>
		private IGeometryPolylineField geometryfield;
		private IEditField gutterphysical_genericchannellistfield;
		/// <summary>
		/// This member and guttershapetypefield both resolve "GutterShape" in "Physical". They are
		/// separate caches, so setting one property leaves the other unchanged.
		/// </summary>
		private IEditField gutterphysical_opencrosssectiontypefield;
		private IEditField hmiactivetopologyisactivefield;
		/// <summary>
		/// This field is a plain IField, not an IEditField, and its property has no setter. The
		/// cached value can only come from DomainElementField.
		/// </summary>
		private IField hmigeometryscaledlengthfield;
		private IEditField hmitopologystartnodeidfield;
		private IEditField hmitopologystopnodeidfield;
		private IEditField physical_guttermanningsnfield;
		private IEditField gutterlinkguttertypefield;
		private IEditField guttershapetypefield;
		private IEditField physical_guttermaterialfield;
		/// <summary>
		/// The property for this member resolves the field name "Physical_IsUserDefinedLength", not
		/// a name ending in IsUserDefined.
		/// </summary>
		private IEditField physical_isuserdefinedfield;
		private IEditField physical_userdefinedlengthfield;
		/// <summary>
		/// These m_ members cache the shape and catalog parameters. All of them resolve in the
		/// "Physical" group.
		/// </summary>
		private IEditField m_Physical_DitchBottomWidthField;
		private IEditField m_Physical_RoadCrossSlopeField;
		private IEditField m_Physical_GutterCrossSlopeField;
		private IEditField m_Physical_DepressedGutterField;
		private IEditField m_Physical_GutterWidthField;
		private IEditField m_Physical_MaximumGutterDepthField;
		private IEditField m_CatalogGutterType_CatalogGutterIDField;
		private IEditField m_GutterShapeType_LeftSideSlopeField;
		private IEditField m_GutterShapeType_RightSideSlopeField;
		private IEditField m_VShapedGutterType_CurbCrossSlopeField;
		private IEditField m_ParabolicGutterType_HeightField;
		private IEditField m_ParabolicGutterType_WidthField;

		/// <summary>
		/// Each of these methods goes through its property, so the first call also resolves and
		/// caches the field. It then returns GetValues for every element.
		/// </summary>
		public IDictionary GutterPhysical_OpenCrossSectionTypes() { return this.GutterPhysical_OpenCrossSectionTypeField.GetValues(); }

		/// <summary>
		/// The values come from the "HMIActiveTopology" group, through
		/// HMIActiveTopologyIsActiveField.
		/// </summary>
		public IDictionary HMIActiveTopologyIsActives() { return this.HMIActiveTopologyIsActiveField.GetValues(); }

		public IDictionary Geometrys() { return this.GeometryField.GetValues(); }

		/// <summary>
		/// The values are read through the read-only IField for "HMIGeometryScaledLength".
		/// </summary>
		public IDictionary HMIGeometryScaledLengths() { return this.HMIGeometryScaledLengthField.GetValues(); }

		public IDictionary HMITopologyStartNodeIDs() { return this.HMITopologyStartNodeIDField.GetValues(); }

		public IDictionary HMITopologyStopNodeIDs() { return this.HMITopologyStopNodeIDField.GetValues(); }

		public IDictionary Physical_GutterManningsNs() { return this.Physical_GutterManningsNField.GetValues(); }

		public IDictionary Physical_GutterMaterials() { return this.Physical_GutterMaterialField.GetValues(); }

		/// <summary>
		/// The values come from the field named "Physical_IsUserDefinedLength".
		/// </summary>
		public IDictionary Physical_IsUserDefineds() { return this.Physical_IsUserDefinedField.GetValues(); }

		public IDictionary Physical_UserDefinedLengths() { return this.Physical_UserDefinedLengthField.GetValues(); }

		/// <summary>
		/// Geometry resolves "HMIGeometry" in group "HmiDataSetGeometry". There is no setter, so
		/// the cached field cannot be replaced from outside.
		/// </summary>
		public IGeometryPolylineField GeometryField {
			get {
				if ( geometryfield == null ) {
					geometryfield = ( IGeometryPolylineField ) DomainElementField( "HMIGeometry", "HmiDataSetGeometry" );
				}

				return geometryfield;
			}
		}

		/// <summary>
		/// The generic channel list resolves the field "IrregularGutterCrossSection" in "Physical".
		/// </summary>
		public IEditField GutterPhysical_GenericChannelListField {
			get {
				if ( gutterphysical_genericchannellistfield == null ) {
					gutterphysical_genericchannellistfield = ( IEditField ) DomainElementField( "IrregularGutterCrossSection", "Physical" );
				}

				return gutterphysical_genericchannellistfield;
			}

			set { gutterphysical_genericchannellistfield = value; }
		}

		public IEditField GutterPhysical_OpenCrossSectionTypeField {
			get {
				if ( gutterphysical_opencrosssectiontypefield == null ) {
					gutterphysical_opencrosssectiontypefield = ( IEditField ) DomainElementField( "GutterShape", "Physical" );
				}

				return gutterphysical_opencrosssectiontypefield;
			}

			// A field assigned here is what GutterPhysical_OpenCrossSectionTypes then reads.
			// Assigning null sends the next get back to DomainElementField.
			set { gutterphysical_opencrosssectiontypefield = value; }
		}

		public IEditField HMIActiveTopologyIsActiveField {
			get {
				if ( hmiactivetopologyisactivefield == null ) {
					hmiactivetopologyisactivefield = ( IEditField ) DomainElementField( "HMIActiveTopologyIsActive", "HMIActiveTopology" );
				}

				return hmiactivetopologyisactivefield;
			}

			set { hmiactivetopologyisactivefield = value; }
		}

		/// <summary>
		/// This property resolves the same name and group as
		/// GutterPhysical_OpenCrossSectionTypeField, but caches the result in its own member.
		/// </summary>
		public IEditField GutterShapeTypeField {
			get {
				if ( guttershapetypefield == null ) {
					guttershapetypefield = ( IEditField ) DomainElementField( "GutterShape", "Physical" );
				}

				return guttershapetypefield;
			}

			set { guttershapetypefield = value; }
		}

		public IField HMIGeometryScaledLengthField {
			get {
				if ( hmigeometryscaledlengthfield == null ) {
					// No cast is applied, since the member is typed IField.
					hmigeometryscaledlengthfield = DomainElementField( "HMIGeometryScaledLength", "HmiDataSetGeometry" );
				}

				return hmigeometryscaledlengthfield;
			}
		}

		public IEditField HMITopologyStartNodeIDField {
			get {
				if ( hmitopologystartnodeidfield == null ) {
					// Start and stop node ids use the group "HMIDataSetTopology", written with
					// that exact casing.
					hmitopologystartnodeidfield = ( IEditField ) DomainElementField( "HMITopologyStartNodeID", "HMIDataSetTopology" );
				}

				return hmitopologystartnodeidfield;
			}

			set { hmitopologystartnodeidfield = value; }
		}

		public IEditField HMITopologyStopNodeIDField {
			get {
				if ( hmitopologystopnodeidfield == null ) {
					hmitopologystopnodeidfield = ( IEditField ) DomainElementField( "HMITopologyStopNodeID", "HMIDataSetTopology" );
				}

				return hmitopologystopnodeidfield;
			}

			set { hmitopologystopnodeidfield = value; }
		}

		public IEditField GutterLinkGutterTypeField {
			get {
				if ( gutterlinkguttertypefield == null ) {
					// The gutter type resolves "GutterLinkGutterType" in "Physical". It is
					// separate from the shape field that resolves "GutterShape".
					gutterlinkguttertypefield = ( IEditField ) DomainElementField( "GutterLinkGutterType", "Physical" );
				}

				return gutterlinkguttertypefield;
			}

			set { gutterlinkguttertypefield = value; }
		}

		public IEditField Physical_GutterManningsNField {
			get {
				if ( physical_guttermanningsnfield == null ) {
					physical_guttermanningsnfield = ( IEditField ) DomainElementField( "Physical_GutterManningsN", "Physical" );
				}

				return physical_guttermanningsnfield;
			}

			set { physical_guttermanningsnfield = value; }
		}

		public IEditField Physical_GutterMaterialField {
			get {
				if ( physical_guttermaterialfield == null ) {
					physical_guttermaterialfield = ( IEditField ) DomainElementField( "Physical_GutterMaterial", "Physical" );
				}

				return physical_guttermaterialfield;
			}

			set { physical_guttermaterialfield = value; }
		}

		public IEditField Physical_IsUserDefinedField {
			get {
				if ( physical_isuserdefinedfield == null ) {
					physical_isuserdefinedfield = ( IEditField ) DomainElementField( "Physical_IsUserDefinedLength", "Physical" );
				}

				return physical_isuserdefinedfield;
			}

			set { physical_isuserdefinedfield = value; }
		}

		public IEditField Physical_DitchBottomWidthField {
			get {
				if ( m_Physical_DitchBottomWidthField == null ) {
					m_Physical_DitchBottomWidthField = ( IEditField ) DomainElementField( "Physical_DitchBottomWidth", "Physical" );
				}

				return m_Physical_DitchBottomWidthField;
			}

			set { m_Physical_DitchBottomWidthField = value; }
		}

		public IEditField Physical_RoadCrossSlopeField {
			get {
				if ( m_Physical_RoadCrossSlopeField == null ) {
					m_Physical_RoadCrossSlopeField = ( IEditField ) DomainElementField( "Physical_RoadCrossSlope", "Physical" );
				}

				return m_Physical_RoadCrossSlopeField;
			}

			set { m_Physical_RoadCrossSlopeField = value; }
		}

		public IEditField Physical_GutterCrossSlopeField {
			get {
				if ( m_Physical_GutterCrossSlopeField == null ) {
					m_Physical_GutterCrossSlopeField = ( IEditField ) DomainElementField( "Physical_GutterCrossSlope", "Physical" );
				}

				return m_Physical_GutterCrossSlopeField;
			}

			set { m_Physical_GutterCrossSlopeField = value; }
		}

		public IEditField Physical_DepressedGutterField {
			get {
				if ( m_Physical_DepressedGutterField == null ) {
					m_Physical_DepressedGutterField = ( IEditField ) DomainElementField( "Physical_DepressedGutter", "Physical" );
				}

				return m_Physical_DepressedGutterField;
			}

			set { m_Physical_DepressedGutterField = value; }
		}

		public IEditField Physical_GutterWidthField {
			get {
				if ( m_Physical_GutterWidthField == null ) {
					m_Physical_GutterWidthField = ( IEditField ) DomainElementField( "Physical_GutterWidth", "Physical" );
				}

				return m_Physical_GutterWidthField;
			}

			set { m_Physical_GutterWidthField = value; }
		}

		public IEditField Physical_MaximumGutterDepthField {
			get {
				if ( m_Physical_MaximumGutterDepthField == null ) {
					m_Physical_MaximumGutterDepthField = ( IEditField ) DomainElementField( "Physical_MaximumGutterDepth", "Physical" );
				}

				return m_Physical_MaximumGutterDepthField;
			}

			set { m_Physical_MaximumGutterDepthField = value; }
		}

		public IEditField CatalogGutterType_CatalogGutterIDField {
			get {
				if ( m_CatalogGutterType_CatalogGutterIDField == null ) {
					// The catalog gutter id is resolved like the other shape parameters, through
					// an IEditField in "Physical".
					m_CatalogGutterType_CatalogGutterIDField = ( IEditField ) DomainElementField( "CatalogGutterType_CatalogGutterID", "Physical" );
				}

				return m_CatalogGutterType_CatalogGutterIDField;
			}

			set { m_CatalogGutterType_CatalogGutterIDField = value; }
		}

		public IEditField GutterShapeType_LeftSideSlopeField {
			get {
				if ( m_GutterShapeType_LeftSideSlopeField == null ) {
					m_GutterShapeType_LeftSideSlopeField = ( IEditField ) DomainElementField( "GutterShapeType_LeftSideSlope", "Physical" );
				}

				return m_GutterShapeType_LeftSideSlopeField;
			}

			set { m_GutterShapeType_LeftSideSlopeField = value; }
		}

		public IEditField GutterShapeType_RightSideSlopeField {
			get {
				if ( m_GutterShapeType_RightSideSlopeField == null ) {
					m_GutterShapeType_RightSideSlopeField = ( IEditField ) DomainElementField( "GutterShapeType_RightSideSlope", "Physical" );
				}

				return m_GutterShapeType_RightSideSlopeField;
			}

			set { m_GutterShapeType_RightSideSlopeField = value; }
		}

		/// <summary>
		/// The curb cross slope resolves "VShapedGutterType_CurbCrossSlope", with the prefix kept
		/// as shown.
		/// </summary>
		public IEditField VShapedGutterType_CurbCrossSlopeField {
			get {
				if ( m_VShapedGutterType_CurbCrossSlopeField == null ) {
					m_VShapedGutterType_CurbCrossSlopeField = ( IEditField ) DomainElementField( "VShapedGutterType_CurbCrossSlope", "Physical" );
				}

				return m_VShapedGutterType_CurbCrossSlopeField;
			}

			set { m_VShapedGutterType_CurbCrossSlopeField = value; }
		}

		/// <summary>
		/// The field name passed here is the one shown, "ParabolicGutterType_Height". Check
		/// it against the schema before relying on this property.
		/// </summary>
		public IEditField ParabolicGutterType_HeightField {
			get {
				if ( m_ParabolicGutterType_HeightField == null ) {
					m_ParabolicGutterType_HeightField = ( IEditField ) DomainElementField( "ParabolicGutterType_Height", "Physical" );
				}

				return m_ParabolicGutterType_HeightField;
			}

			set { m_ParabolicGutterType_HeightField = value; }
		}

		public IEditField ParabolicGutterType_WidthField {
			get {
				if ( m_ParabolicGutterType_WidthField == null ) {
					m_ParabolicGutterType_WidthField = ( IEditField ) DomainElementField( "ParabolicGutterType_Width", "Physical" );
				}

				return m_ParabolicGutterType_WidthField;
			}

			set { m_ParabolicGutterType_WidthField = value; }
		}

		/// <summary>
		/// This field uses the same name, "Physical_UserDefinedLength", that BaseLinkInput reads
		/// through GetFieldValues.
		/// </summary>
		public IEditField Physical_UserDefinedLengthField {
			get {
				if ( physical_userdefinedlengthfield == null ) {
					physical_userdefinedlengthfield = ( IEditField ) DomainElementField( "Physical_UserDefinedLength", "Physical" );
				}

				return physical_userdefinedlengthfield;
			}

			set { physical_userdefinedlengthfield = value; }
		}

		/// <summary>
		/// One GutterLinkElement is created for the given id, with this manager and the broker held
		/// by the base class.
		/// </summary>
		protected override IModelingElement NewModelingElement( int aid ) { return new GutterLinkElement( aid, this, DomainElementManagerDataBroker ); }

		/// <summary>
		/// The body is empty, so the constructor call has no effect and every field stays lazily
		/// resolved.
		/// </summary>
		private void AssignFields() { }
	}
}
