/*
 * Serves the catalog conduit element type: each property resolves one named field through the
 * inherited SupportElementField and caches it, and each plural method returns that field's
 * GetValues dictionary. Nothing is resolved at construction. The first read of a property, or of a
 * method that uses it, performs the lookup, and later reads reuse the cached reference.
 * NewModelingElement overrides the base member to build CatalogConduitElement instances bound to
 * this manager and its data broker. The shape and roughness-type objects in this namespace ask a
 * manager's SupportElementField for some of the same keys, such as IrregularChannelCollection.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	/// Derives from SupportElementManagerBase, which supplies SupportElementField and the
	/// SupportElementManagerDataBroker that is passed to each new element.
	/// </summary>
	public class CatalogConduitElementManager : SupportElementManagerBase
	{
		/// <summary>
		/// Cache slots for the resolved fields. Each stays null until its property's getter first
		/// runs or a setter assigns it, and a null slot is looked up again on the next read.
		/// </summary>
		private IEditField catalogconduit_availablefordesignfield;
		private IEditField catalogconduit_manufacturerfield;
		private IEditField catalogconduit_materialfield;
		private IEditField catalogconduitdiameterfield;
		private IEditField catalogconduitrisefield;
		private IEditField catalogconduitroughnesstypefield;
		private IEditField catalogconduitshapefield;
		private IEditField catalogconduitspanfield;
		private IEditField irregularchannelcollectionfield;
		private IEditField pipearchtype_bottomdistancefield;
		private IEditField pipearchtype_bottomradiusfield;
		private IEditField pipearchtype_cornerradiusfield;
		private IEditField pipearchtype_fullareafield;
		private IEditField pipearchtype_topradiusfield;
		/// <summary>
		/// The two count fields are held as plain IField, not IEditField, and their properties have
		/// no setter, so they can be read but never replaced from outside.
		/// </summary>
		private IField roughnessdepthcurvecountfield;
		private IEditField roughnessdepthcurvefield;
		private IField roughnessflowcurvecountfield;
		private IEditField roughnessflowcurvefield;
		private IEditField trapezoidalchanneltype_bottomwidthfield;
		private IEditField trapezoidalchanneltype_leftsideslopefield;
		private IEditField trapezoidalchanneltype_rightsideslopefield;
		private IEditField rectroundchanneltype_rectbottomradiusfield;
		private IEditField powerchanneltype_powerexponenetfield;
		private IEditField recttrianglechanneltype_recttriangletriangleheightfield;

		/// <summary>
		/// Takes the data set and broker only to hand them to the base constructor; this class
		/// keeps no state of its own besides the field cache.
		/// </summary>
		public CatalogConduitElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker):
			base (domainDataSet, supportElementManagerDataBroker)
		{
			// Runs after the base constructor has finished; the method assigns nothing, so every
			// cache slot is still null when construction ends.
			AssignFields();
		}

		/// <summary>
		/// Like every plural method below, this reads the matching property, which triggers the
		/// cached lookup on first use, and returns that field's GetValues result unchanged.
		/// </summary>
		public IDictionary CatalogConduit_AvailableForDesigns()
		{
			return CatalogConduit_AvailableForDesignField.GetValues();
		}

		public IDictionary CatalogConduit_Manufacturers()
		{
			return CatalogConduit_ManufacturerField.GetValues();
		}

		public IDictionary CatalogConduit_Materials()
		{
			return CatalogConduit_MaterialField.GetValues();
		}

		public IDictionary CatalogConduitDiameters()
		{
			return CatalogConduitDiameterField.GetValues();
		}

		public IDictionary CatalogConduitRises()
		{
			return CatalogConduitRiseField.GetValues();
		}

		public IDictionary CatalogConduitRoughnessTypes()
		{
			return CatalogConduitRoughnessTypeField.GetValues();
		}
		
		public IDictionary CatalogConduitShapes()
		{
			return CatalogConduitShapeField.GetValues();
		}

		public IDictionary CatalogConduitSpans()
		{
			return CatalogConduitSpanField.GetValues();
		}

		public IDictionary PipeArchType_BottomDistances()
		{
			return PipeArchType_BottomDistanceField.GetValues();
		}

		public IDictionary PipeArchType_BottomRadiuss()
		{
			return PipeArchType_BottomRadiusField.GetValues();
		}

		public IDictionary PipeArchType_CornerRadiuss()
		{
			return PipeArchType_CornerRadiusField.GetValues();
		}

		public IDictionary PipeArchType_FullAreas()
		{
			return PipeArchType_FullAreaField.GetValues();
		}

		public IDictionary PipeArchType_TopRadiuss()
		{
			return PipeArchType_TopRadiusField.GetValues();
		}

		/// <summary>
		/// The count fields come back as IField, but GetValues is still called on them, so counts
		/// can be listed in bulk even though this manager cannot edit them.
		/// </summary>
		public IDictionary RoughnessDepthCurveCounts()
		{
			return RoughnessDepthCurveCountField.GetValues();
		}

		public IDictionary RoughnessFlowCurveCounts()
		{
			return RoughnessFlowCurveCountField.GetValues();
		}

		public IDictionary TrapezoidalChannelType_BottomWidths()
		{
			return TrapezoidalChannelType_BottomWidthField.GetValues();
		}

		public IDictionary TrapezoidalChannelType_LeftSideSlopes()
		{
			return TrapezoidalChannelType_LeftSideSlopeField.GetValues();
		}

		public IDictionary RectRoundChannelType_RectBottomRadiuss()
		{
			return RectRoundChannelType_RectBottomRadiusField.GetValues();
		}

		public IDictionary RectTriangleChannelType_RectTriangleTriangleHeights()
		{
			return RectTriangleChannelType_RectTriangleTriangleHeightField.GetValues();
		}

		/// <summary>
		/// The Exponenet spelling matches the property and the key string used below, so callers
		/// must use it as written.
		/// </summary>
		public IDictionary PowerChannelType_PowerExponenets()
		{
			return PowerChannelType_PowerExponenetField.GetValues();
		}

		public IDictionary TrapezoidalChannelType_RightSideSlopes()
		{
			return TrapezoidalChannelType_RightSideSlopeField.GetValues();
		}

		/// <summary>
		/// Every field property repeats this lazy pattern: the getter resolves on demand, and the
		/// setter overwrites the cache, which lets a caller substitute another IEditField for this
		/// key.
		/// </summary>
		public IEditField CatalogConduit_AvailableForDesignField
		{
			get
			{
				// Null means not yet resolved. If SupportElementField itself yields null, the cast
				// keeps it null and the lookup repeats on every read.
				if (catalogconduit_availablefordesignfield == null)
				{
					// The result is cast to IEditField; a field object that does not implement
					// IEditField makes this cast throw InvalidCastException before anything is
					// cached.
					catalogconduit_availablefordesignfield = (IEditField)SupportElementField("CatalogConduit_AvailableForDesign");
				}
				return this.catalogconduit_availablefordesignfield;
			}
			// Assigning null here clears the cache, so the next get resolves the key again; a
			// non-null value is returned as is from then on.
			set
			{
				catalogconduit_availablefordesignfield = value;
			}
		}

		public IEditField CatalogConduit_ManufacturerField
		{
			get
			{
				if (catalogconduit_manufacturerfield == null)
				{
					catalogconduit_manufacturerfield = (IEditField)SupportElementField("CatalogConduit_Manufacturer");
				}
				return this.catalogconduit_manufacturerfield;
			}
			set
			{
				catalogconduit_manufacturerfield = value;
			}
		}

		public IEditField CatalogConduit_MaterialField
		{
			get
			{
				if (catalogconduit_materialfield == null)
				{
					catalogconduit_materialfield = (IEditField)SupportElementField("CatalogConduit_Material");
				}
				return this.catalogconduit_materialfield;
			}
			set
			{
				catalogconduit_materialfield = value;
			}
		}

		public IEditField CatalogConduitDiameterField
		{
			get
			{
				if (catalogconduitdiameterfield == null)
				{
					catalogconduitdiameterfield = (IEditField)SupportElementField("CatalogConduitDiameter");
				}
				return this.catalogconduitdiameterfield;
			}
			set
			{
				catalogconduitdiameterfield = value;
			}
		}

		public IEditField CatalogConduitRiseField
		{
			get
			{
				if (catalogconduitrisefield == null)
				{
					catalogconduitrisefield = (IEditField)SupportElementField("CatalogConduitRise");
				}
				return this.catalogconduitrisefield;
			}
			set
			{
				catalogconduitrisefield = value;
			}
		}

		public IEditField CatalogConduitRoughnessTypeField
		{
			get
			{
				if (catalogconduitroughnesstypefield == null)
				{
					catalogconduitroughnesstypefield = (IEditField)SupportElementField("CatalogConduitRoughnessType");
				}
				return this.catalogconduitroughnesstypefield;
			}
			set
			{
				catalogconduitroughnesstypefield = value;
			}
		}

		public IEditField CatalogConduitShapeField
		{
			get
			{
				if (catalogconduitshapefield == null)
				{
					catalogconduitshapefield = (IEditField)SupportElementField("CatalogConduitShape");
				}
				return this.catalogconduitshapefield;
			}
			set
			{
				catalogconduitshapefield = value;
			}
		}

		public IEditField CatalogConduitSpanField
		{
			get
			{
				if (catalogconduitspanfield == null)
				{
					catalogconduitspanfield = (IEditField)SupportElementField("CatalogConduitSpan");
				}
				return this.catalogconduitspanfield;
			}
			set
			{
				catalogconduitspanfield = value;
			}
		}

		/// <summary>
		/// This field and the two roughness curve fields have no plural method, so they are reached
		/// only through their properties.
		/// </summary>
		public IEditField IrregularChannelCollectionField
		{
			get
			{
				if (irregularchannelcollectionfield == null)
				{
					irregularchannelcollectionfield = (IEditField)SupportElementField("IrregularChannelCollection");
				}
				return this.irregularchannelcollectionfield;
			}
			set
			{
				irregularchannelcollectionfield = value;
			}
		}

		public IEditField PipeArchType_BottomDistanceField
		{
			get
			{
				if (pipearchtype_bottomdistancefield == null)
				{
					pipearchtype_bottomdistancefield = (IEditField)SupportElementField("PipeArchType_BottomDistance");
				}
				return this.pipearchtype_bottomdistancefield;
			}
			set
			{
				pipearchtype_bottomdistancefield = value;
			}
		}

		public IEditField PipeArchType_BottomRadiusField
		{
			get
			{
				if (pipearchtype_bottomradiusfield == null)
				{
					pipearchtype_bottomradiusfield = (IEditField)SupportElementField("PipeArchType_BottomRadius");
				}
				return this.pipearchtype_bottomradiusfield;
			}
			set
			{
				pipearchtype_bottomradiusfield = value;
			}
		}

		public IEditField PipeArchType_CornerRadiusField
		{
			get
			{
				if (pipearchtype_cornerradiusfield == null)
				{
					pipearchtype_cornerradiusfield = (IEditField)SupportElementField("PipeArchType_CornerRadius");
				}
				return this.pipearchtype_cornerradiusfield;
			}
			set
			{
				pipearchtype_cornerradiusfield = value;
			}
		}

		public IEditField PipeArchType_FullAreaField
		{
			get
			{
				if (pipearchtype_fullareafield == null)
				{
					pipearchtype_fullareafield = (IEditField)SupportElementField("PipeArchType_FullArea");
				}
				return this.pipearchtype_fullareafield;
			}
			set
			{
				pipearchtype_fullareafield = value;
			}
		}

		public IEditField PipeArchType_TopRadiusField
		{
			get
			{
				if (pipearchtype_topradiusfield == null)
				{
					pipearchtype_topradiusfield = (IEditField)SupportElementField("PipeArchType_TopRadius");
				}
				return this.pipearchtype_topradiusfield;
			}
			set
			{
				pipearchtype_topradiusfield = value;
			}
		}

		/// <summary>
		/// Getter-only: once resolved to a non-null value, the cached IField cannot be swapped or
		/// cleared, unlike the IEditField properties.
		/// </summary>
		public IField RoughnessDepthCurveCountField
		{
			get
			{
				if (roughnessdepthcurvecountfield == null)
				{
					// No cast is needed here, since the result of SupportElementField is stored as
					// IField directly.
					roughnessdepthcurvecountfield = SupportElementField("RoughnessDepthCurveCount");
				}
				return this.roughnessdepthcurvecountfield;
			}
		}

		public IEditField RoughnessDepthCurveField
		{
			get
			{
				if (roughnessdepthcurvefield == null)
				{
					roughnessdepthcurvefield = (IEditField)SupportElementField("RoughnessDepthCurve");
				}
				return this.roughnessdepthcurvefield;
			}
			set
			{
				roughnessdepthcurvefield = value;
			}
		}

		/// <summary>
		/// Same read-only pattern as the depth curve count above.
		/// </summary>
		public IField RoughnessFlowCurveCountField
		{
			get
			{
				if (roughnessflowcurvecountfield == null)
				{
					roughnessflowcurvecountfield = SupportElementField("RoughnessFlowCurveCount");
				}
				return this.roughnessflowcurvecountfield;
			}
		}

		public IEditField RoughnessFlowCurveField
		{
			get
			{
				if (roughnessflowcurvefield == null)
				{
					roughnessflowcurvefield = (IEditField)SupportElementField("RoughnessFlowCurve");
				}
				return this.roughnessflowcurvefield;
			}
			set
			{
				roughnessflowcurvefield = value;
			}
		}

		public IEditField TrapezoidalChannelType_BottomWidthField
		{
			get
			{
				if (trapezoidalchanneltype_bottomwidthfield == null)
				{
					trapezoidalchanneltype_bottomwidthfield = (IEditField)SupportElementField("TrapezoidalChannelType_BottomWidth");
				}
				return this.trapezoidalchanneltype_bottomwidthfield;
			}
			set
			{
				trapezoidalchanneltype_bottomwidthfield = value;
			}
		}

		public IEditField TrapezoidalChannelType_LeftSideSlopeField
		{
			get
			{
				if (trapezoidalchanneltype_leftsideslopefield == null)
				{
					trapezoidalchanneltype_leftsideslopefield = (IEditField)SupportElementField("TrapezoidalChannelType_LeftSideSlope");
				}
				return this.trapezoidalchanneltype_leftsideslopefield;
			}
			set
			{
				trapezoidalchanneltype_leftsideslopefield = value;
			}
		}

		public IEditField TrapezoidalChannelType_RightSideSlopeField
		{
			get
			{
				if (trapezoidalchanneltype_rightsideslopefield == null)
				{
					trapezoidalchanneltype_rightsideslopefield = (IEditField)SupportElementField("TrapezoidalChannelType_RightSideSlope");
				}
				return this.trapezoidalchanneltype_rightsideslopefield;
			}
			set
			{
				trapezoidalchanneltype_rightsideslopefield = value;
			}
		}

		public IEditField RectRoundChannelType_RectBottomRadiusField
		{
			get
			{
				if (rectroundchanneltype_rectbottomradiusfield == null)
				{
					rectroundchanneltype_rectbottomradiusfield = (IEditField)SupportElementField("RectRoundChannelType_RectBottomRadius");
				}
				return this.rectroundchanneltype_rectbottomradiusfield;
			}
			set
			{
				rectroundchanneltype_rectbottomradiusfield = value;
			}
		}

		/// <summary>
		/// The property name can change freely, but the key string below is what
		/// SupportElementField receives and so selects the field.
		/// </summary>
		public IEditField RectTriangleChannelType_RectTriangleTriangleHeightField
		{
			get
			{
				if (recttrianglechanneltype_recttriangletriangleheightfield == null)
				{
					recttrianglechanneltype_recttriangletriangleheightfield = (IEditField)SupportElementField("RectTriangleChannelType_RectTriangleTriangleHeight");
				}
				return this.recttrianglechanneltype_recttriangletriangleheightfield;
			}
			set
			{
				recttrianglechanneltype_recttriangletriangleheightfield = value;
			}
		}

		public IEditField PowerChannelType_PowerExponenetField
		{
			get
			{
				if (powerchanneltype_powerexponenetfield == null)
				{
					powerchanneltype_powerexponenetfield = (IEditField)SupportElementField("PowerChannelType_PowerExponenet");
				}
				return this.powerchanneltype_powerexponenetfield;
			}
			set
			{
				powerchanneltype_powerexponenetfield = value;
			}
		}

		/// <summary>
		/// Overrides the base creation member: each element built here is a CatalogConduitElement
		/// carrying the given id, this manager and the inherited data broker.
		/// </summary>
		protected override IModelingElement NewModelingElement(int aid)
		{
			// Passes this manager, so each element refers back to the manager that created it.
			return new CatalogConduitElement(aid, this, SupportElementManagerDataBroker);
		}

		/// <summary>
		/// Has no body, so the constructor's call leaves all resolution to the lazy property
		/// getters.
		/// </summary>
		void AssignFields()
		{
		}
	}
}
