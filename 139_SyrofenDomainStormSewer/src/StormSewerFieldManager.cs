/*
 * Maps storm sewer field names and element types to specialised field objects, and hands every
 * other case to FieldManagerBase. SupportedFlexTableFields builds its per-type column lists by
 * calling FlexTableField for each name. FlexTableFieldExists answers the same question from its
 * own hard-coded lists, so the two must be edited together. NewAlternativeField and
 * NewDomainElementField choose a field class by field type name. Two caller-set flags change those
 * choices: IsSchemaUpdating makes both factories defer entirely to the base class, and
 * UseStandardField does the same for rim, ground and top elevation.
 */
using System;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.StormSewer
{
	/// <summary>Creates the storm sewer specific fields.</summary>
	public abstract class StormSewerFieldManager : FieldManagerBase, IFieldManagerEx
	{
		/// <summary>
		/// Standard field overrides the custom field handling.
		/// </summary>
		private bool m_boolUseStandardField = false;
		/// <summary>
		/// Set by callers through IsSchemaUpdating and starts false. While it is true,
		/// NewAlternativeField and NewDomainElementField pass every field type straight to the base
		/// class, so none of the storm sewer field classes are built.
		/// </summary>
		private bool m_boolIsSchemaUpdating = false;

		/// <summary>Complex Constructor</summary>
		/// <param name="domainDataSet">NA</param>
		/// <param name="dataConnection">NA</param>
		public StormSewerFieldManager( IDomainDataSet domainDataSet, IDataConnection dataConnection )
			: base( domainDataSet, dataConnection )
		{}

		/// <summary>
		/// Returns the flex table fields supported for a domain element type; a two-scenario pipe
		/// table gets the same fields.
		/// </summary>
		public Syrofen.Support.Support.FieldCollection SupportedFlexTableFields( int domainElementTyepID, bool isPipeTwoScenarioFlexTable = false )
		{
			// A new, empty collection is made on each call. An element type that matches no case
			// gets this empty collection back, not null.
			Syrofen.Support.Support.FieldCollection fields = new Syrofen.Support.Support.FieldCollection();
			// The int is cast without any range check, so a value outside the enum simply matches
			// no case.
			DomainElementType type = (DomainElementType) domainElementTyepID;

			switch ( type )
			{
				// Conduits get ten combo fields, each built by FlexTableField. A name added here
				// needs a matching case there, or FlexTableField returns null for it.
				case DomainElementType.ConduitElementManager:
				{
					fields.Add( FlexTableField( "DepthUpstreamDownstream" ) );
					fields.Add( FlexTableField( "EGLUpstreamDownstream" ) );
					fields.Add( FlexTableField( "GroundElevationUpstreamDownstream" ) );
					fields.Add( FlexTableField( "RENDATIAUpstreamDownstream" ) );
					fields.Add( FlexTableField( "InvertUpstreamDownstream" ) );
					fields.Add( FlexTableField( "NodeUpstreamDownstream" ) );
					fields.Add( FlexTableField( "SectionDischargeCapacity" ) );
					fields.Add( FlexTableField( "XUpstreamDownstream" ) );
					fields.Add( FlexTableField( "YUpstreamDownstream" ) );
					fields.Add( FlexTableField( "ConduitInvertUpstreamDownstream" ) );
					break;
				}
				// These six element types share one list of six facade fields, all built in
				// FlexTableField over conduit, modeling element or derived result data.
				case DomainElementType.IdahoPipeElementManager:
				case DomainElementType.ChannelElementManager:
				case DomainElementType.Culvert:
				case DomainElementType.Chute:
				case DomainElementType.LowFlowDiversion:
				case DomainElementType.DropManhole:
				{
					fields.Add( FlexTableField( "PipeLabel" ) );
					fields.Add( FlexTableField( "DerivedPhysicalLinkResults_UnifiedRise" ) );
					fields.Add( FlexTableField( "Physical_ConduitShapeLabel" ) );
					fields.Add( FlexTableField( "Physical_UpstreamInvert" ) );
					fields.Add( FlexTableField( "Physical_DownstreamInvert" ) );
					fields.Add( FlexTableField( "DerivedConduitSizeResults_CatalogPipeSize" ) );
					break;
				}
				// The element type table gets the same six fields, with DomainElementTypeLabel
				// added first.
				case DomainElementType.DomainElementTypeTable:
				{
					fields.Add( FlexTableField( "DomainElementTypeLabel" ) );
					fields.Add( FlexTableField( "PipeLabel" ) );
					fields.Add( FlexTableField( "DerivedPhysicalLinkResults_UnifiedRise" ) );
					fields.Add( FlexTableField( "Physical_ConduitShapeLabel" ) );
					fields.Add( FlexTableField( "Physical_UpstreamInvert" ) );
					fields.Add( FlexTableField( "Physical_DownstreamInvert" ) );
					fields.Add( FlexTableField( "DerivedConduitSizeResults_CatalogPipeSize" ) );
					break;
				}
			}

			// The collection holds only what the matched case added, in the order the cases added
			// it.
			return fields;
		}

		/// <summary>Defines when a flex table field exists.</summary>
		/// <param name="elementTypeId">NA</param>
		/// <param name="name">NA</param>
		/// <returns>When a flex table field exists.</returns>
		public bool FlexTableFieldExists( int elementTypeId, string name )
		{
			// Checks names against lists written out here rather than calling
			// SupportedFlexTableFields, so a field added to one method has to be added to the
			// other as well.
			DomainElementType type = (DomainElementType)elementTypeId;

			switch( type )
			{
				case DomainElementType.ConduitElementManager:
				{
					switch( name )
					{
						// SectionShapeSize is accepted here, though SupportedFlexTableFields never
						// adds it and FlexTableField returns null for it.
						case "DepthUpstreamDownstream" :
						case "EGLUpstreamDownstream" :
						case "GroundElevationUpstreamDownstream" :
						case "RENDATIAUpstreamDownstream" :
						case "InvertUpstreamDownstream" :
						case "NodeUpstreamDownstream" :
						case "SectionDischargeCapacity" :
						case "SectionShapeSize" :
						case "XUpstreamDownstream" :
						case "YUpstreamDownstream" :
						case "ConduitInvertUpstreamDownstream" :
							return true;
					}
					break;
				}
				case DomainElementType.DropManhole :
				case DomainElementType.IdahoPipeElementManager :
				case DomainElementType.ChannelElementManager :
				case DomainElementType.Culvert :
				case DomainElementType.Chute :
				case DomainElementType.LowFlowDiversion :
				{
					// Matching is exact, case-sensitive string equality.
					// DerivedConduitSizeResults_CatalogPipeSize, which SupportedFlexTableFields
					// lists for these types, is not among these names, so this method returns
					// false for it.
					if( name == "PipeLabel"
						|| name == "DerivedPhysicalLinkResults_UnifiedRise"
						|| name == "Physical_ConduitShapeLabel"
						|| name == "Physical_UpstreamInvert"
						|| name == "Physical_DownstreamInvert" )
						return true;
					break;
				}
				case DomainElementType.DomainElementTypeTable :
				{
					// Same five names as the pipe-like types, plus DomainElementTypeLabel.
					if( name == "DomainElementTypeLabel"
						|| name == "PipeLabel"
						|| name == "DerivedPhysicalLinkResults_UnifiedRise"
						|| name == "Physical_ConduitShapeLabel"
						|| name == "Physical_UpstreamInvert"
						|| name == "Physical_DownstreamInvert" )
						return true;
					break;
				}
			}
			// Reached for unknown element types, for names missing from a type's list, and after
			// every break.
			return false;
		}

		/// <summary>Specific flex table field for the StormSewer model elements.</summary>
		/// <param name="name">NA</param>
		/// <returns>A specific flex table field for the StormSewer model elements.</returns>
		public IField FlexTableField( string name )
		{
			// Every call builds a new field object and nothing is cached, so two calls with the
			// same name give two distinct instances.
			switch( name )
			{
				// The combo fields use fixed negative ids, -1 through -10, in no name order, and
				// DomainElementTypeLabel uses -1000. A new field needs an unused id. Display text
				// comes from TextManager.Current, keyed by the field's own name.
				case "DepthUpstreamDownstream" :
					// Result combos take an engine name and a result record type name as their
					// last two arguments.
					return new ComboResultField( -1, FieldDataType.Real, "DepthUpstreamDownstream", TextManager.Current["DepthUpstreamDownstream"],
						"IxsalioProductEngine", "GVFGravityNodeResults");
				case "EGLUpstreamDownstream" :
					return new ComboResultField( -2, FieldDataType.Real, "EGLUpstreamDownstream", TextManager.Current["EGLUpstreamDownstream"],
						"IxsalioProductEngine", "GVFGravityNodeResults");
				// Domain element combos take an alternative and an element type instead of an
				// engine and a record type; here that is Physical on BaseNode.
				case "GroundElevationUpstreamDownstream" :
					return new ComboDomainElementField( -5, FieldDataType.Real, "GroundElevationUpstreamDownstream", TextManager.Current["GroundElevationUpstreamDownstream"],
						"Physical", "BaseNode");
				case "RENDATIAUpstreamDownstream" :
					return new ComboResultField( -3, FieldDataType.Real, "RENDATIAUpstreamDownstream", TextManager.Current["RENDATIAUpstreamDownstream"],
						"IxsalioProductEngine", "GVFGravityNodeResults");
				case "InvertUpstreamDownstream" :
					return new ComboDomainElementField( -6, FieldDataType.Real, "InvertUpstreamDownstream", TextManager.Current["InvertUpstreamDownstream"],
						"Physical", "GravityNode");
				case "NodeUpstreamDownstream" :
					// The node combo is the only Text-typed field in this switch; the other combo
					// fields are Real.
					return new ComboDomainElementField( -7, FieldDataType.Text, "NodeUpstreamDownstream", TextManager.Current["NodeUpstreamDownstream"],
						"HMIDataSetTopology", "BaseNode");
				case "SectionDischargeCapacity" :
					return new ComboResultField( -4, FieldDataType.Real, "SectionDischargeCapacity", TextManager.Current["SectionDischargeCapacity"],
						"GravityDerivedEngine", "GravityDerivedConduitResults");
				case "SectionShapeSize" :
					// Returns null, like the default case. Callers must therefore handle a null
					// field for this name, even though FlexTableFieldExists reports it present.
					return null;
				case "XUpstreamDownstream" :
					return new ComboDomainElementField( -8, FieldDataType.Real, "XUpstreamDownstream", TextManager.Current["XUpstreamDownstream"],
						"HmiDataSetGeometry", "BaseNode");
				case "YUpstreamDownstream" :
					return new ComboDomainElementField( -9, FieldDataType.Real, "YUpstreamDownstream", TextManager.Current["YUpstreamDownstream"],
						"HmiDataSetGeometry", "BaseNode");
				case "ConduitInvertUpstreamDownstream" :
					return new ComboDomainElementField( -10, FieldDataType.Real, "ConduitInvertUpstreamDownstream", TextManager.Current["ConduitInvertUpstreamDownstream"],
					"Physical", "Conduit");
				case "PipeLabel" :

					// Fetches the Label field of DomainElement modeling elements with argument 3,
					// and the broker from the same pair, so the field and the broker refer to the
					// same records. The facade's id is the negated label id. The as cast gives
					// null if the lookup is not an IDomainField, and reading Id would then throw.
					IDomainField label =
						ModelingElementField( "Label", ModelingElementType.DomainElement, 3 ) as IDomainField;
					return new ModelingElementEditFieldFacade( -(label.Id), "PipeLabel", "NodeConnectedPipeFieldLabel_Label",
							this.DomainDataSet, label.FieldType, this.DataConnection.ModelingElementManagerDataBroker( ModelingElementType.DomainElement, 3 ) );
				case "DerivedPhysicalLinkResults_UnifiedRise" :
					// Result facades resolve their data in three steps: find the numerical engine
					// by the field's NumericalEngineType name, take its ResultDataConnection, then
					// ask it for the record broker of the ResultRecordType name. The facade also
					// receives the scenario manager.
					IResultNonTimeVariantField uprn = this.ResultField("DerivedPhysicalLinkResults_UnifiedRise",
						"GravityDerivedEngine", "DerivedPhysicalLinkResults") as IResultNonTimeVariantField;
					IResultDataConnection conn = this.DomainDataSet.NumericalEngine(uprn.NumericalEngineType.Name).ResultDataConnection;
					IResultRecordDataBroker recordBroker = conn.ResultRecordDataBroker( uprn.ResultRecordType.Name );
					// The rise uses the unitized facade type; the catalog size below uses the
					// non-unitized ResultNonTimeVariantFieldFacade.
					return new ResultNonTimeVariantUnitizedFieldFacade( this.DomainDataSet, (uprn as IDomainField).FieldType, this.DomainDataSet.ScenarioManager,
						uprn.NumericalEngineType, uprn.ResultRecordType, recordBroker, 
						"NodeConnectedPipeFieldLabel_UnifiedRise");
				case "Physical_ConduitShapeLabel" :
					// Physical facades read Conduit fields from the Physical alternative. The
					// broker is keyed by the alternative type id and by the base parent element
					// type id that the element type broker reports as supporting that alternative,
					// rather than by Conduit's id directly.
					IDomainElementField shape = DomainElementField("Physical_ConduitShapeLabel", "Physical", "Conduit" ) as IDomainElementField;
					IAlternativeRecordDataBroker shapeBroker = this.DataConnection.AlternativeRecordDataBroker( shape.AlternativeType.Id,
						DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( shape.DomainElementType.Id, shape.AlternativeType.Id ) );
					// The shape label uses the plain DomainElementFieldFacade, while the two
					// inverts below use the unitized DomainElementUnitizedFieldFacade.
					return new DomainElementFieldFacade(DomainDataSet, ( shape as IDomainField ).FieldType, shape.DomainElementType, shapeBroker,
						 "NodeConnectedPipeFieldLabel_ConduitShapeLabel");
			
				case "Physical_UpstreamInvert" :
					// Same broker lookup as the shape label, applied to the upstream invert field.
					IDomainElementField upin = DomainElementField("Physical_UpstreamInvert", "Physical", "Conduit" ) as IDomainElementField;
					IAlternativeRecordDataBroker upinBroker = this.DataConnection.AlternativeRecordDataBroker( upin.AlternativeType.Id,
						DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( upin.DomainElementType.Id, upin.AlternativeType.Id ) );
					return new DomainElementUnitizedFieldFacade(DomainDataSet, ( upin as IDomainField ).FieldType, upin.DomainElementType, upinBroker,
						 "NodeConnectedPipeFieldLabel_UpstreamInvert");
				case "Physical_DownstreamInvert" :
					// Same lookup again, for the downstream invert field.
					IDomainElementField ddin = DomainElementField("Physical_DownstreamInvert", "Physical", "Conduit" ) as IDomainElementField;
					IAlternativeRecordDataBroker ddinBroker = this.DataConnection.AlternativeRecordDataBroker( ddin.AlternativeType.Id,
						DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID( ddin.DomainElementType.Id, ddin.AlternativeType.Id ) );
					return new DomainElementUnitizedFieldFacade( DomainDataSet, ( ddin as IDomainField ).FieldType, ddin.DomainElementType, ddinBroker,
							"NodeConnectedPipeFieldLabel_DownstreamInvert");
				case "DerivedConduitSizeResults_CatalogPipeSize" :
					// Cast to IResultField rather than the non-time-variant interface used for the
					// rise. The engine, connection and broker steps are otherwise the same.
					IResultField csdisp = this.ResultField("DerivedConduitSizeResults_CatalogPipeSize",
						"GravityDerivedEngine", "DerivedConduitSizeResults") as IResultField;
					IResultDataConnection dconn = DomainDataSet.NumericalEngine( csdisp.NumericalEngineType.Name ).ResultDataConnection;
					IResultRecordDataBroker drecordBroker = dconn.ResultRecordDataBroker( csdisp.ResultRecordType.Name );
					return new ResultNonTimeVariantFieldFacade( DomainDataSet, ( csdisp as IDomainField ).FieldType, DomainDataSet.ScenarioManager,
						csdisp.NumericalEngineType, csdisp.ResultRecordType, drecordBroker, "NodeConnectedPipeFieldLabel_SizeDisplay");
				case "DomainElementTypeLabel":
					// Not a facade: it is built directly with id -1000, the SupportElement
					// modeling element type and the data set.
					return new DomainElementTypeLabelField( -1000, "DomainElementTypeLabel", "DomainElementTypeLabel", 204, ModelingElementType.SupportElement, DomainDataSet);
				default:
					// Any other name, including a misspelt one, gives null rather than an
					// exception.
					return null;
			}
		}

		/// <summary>
		/// Read only when the two factories run, so a change affects fields created afterwards.
		/// When true, rim, ground and top elevation come from the base class.
		/// </summary>
		public bool UseStandardField
		{
			get { return m_boolUseStandardField; }
			set { m_boolUseStandardField = value; }
		}

		/// <summary>
		/// Read at the start of each factory call; while it is true, both factories return base
		/// class fields for every name.
		/// </summary>
		public bool IsSchemaUpdating
		{
			get { return m_boolIsSchemaUpdating; }
			set { m_boolIsSchemaUpdating = value;}
		}

		/// <summary>
		/// Dispatches on fieldType.Name. Known names get a storm sewer alternative field class, and
		/// everything else gets the base field.
		/// </summary>
		protected override IField NewAlternativeField( IDomainElementFieldType fieldType, IDomainElementType deType, IAlternativeRecordDataBroker alternativeRecordDataBroker )
		{
			// The schema flag is checked before any name is matched, so no case below can run
			// while a schema update is in progress.
			if ( !IsSchemaUpdating )
			{
				switch ( fieldType.Name )
				{
					// The three collection fields get their alternative collection classes for
					// every element type, with no type check.
					case "InflowList" :
						return new InflowLisAlternativetCollectionField( DomainDataSet, fieldType, deType, alternativeRecordDataBroker );
					case "SanitaryLoads" :
						return new SanitaryLoadsAlternativeCollectionField( DomainDataSet, fieldType, deType, alternativeRecordDataBroker );
					case "GutterSectionCollection" :
						return new GutterSectionAlternativeCollectionField( DomainDataSet, fieldType, deType, alternativeRecordDataBroker );
					// Rim elevation has no element type check: every type gets
					// RimElevationAlternativeField unless UseStandardField is set.
					case "Physical_RimElevation":
						if (!UseStandardField)
						{
							return new RimElevationAlternativeField(DomainDataSet, fieldType, deType, alternativeRecordDataBroker);
						}
						else
						{
							return base.NewAlternativeField(fieldType, deType, alternativeRecordDataBroker);
						}
					// Example: for DropManhole with UseStandardField false, IsValidElementType
					// returns false, so the base field is returned. A type outside that method's
					// ten exclusions gets GroundElevationAlternativeField instead.
					case "Physical_GroundElevation":
						if (IsValidElementType(deType.Id))
						{
							if (!UseStandardField)
							{
								return new GroundElevationAlternativeField(DomainDataSet, fieldType, deType,
									alternativeRecordDataBroker);
							}
							else
							{
								return base.NewAlternativeField(fieldType, deType, alternativeRecordDataBroker);
							}
						}
						else
						{
							return base.NewAlternativeField(fieldType, deType, alternativeRecordDataBroker);
						}
                    // Uses the wider IsValidTopElevationElementType. DropManhole with
                    // UseStandardField false passes that check and gets
                    // TopElevationAlternativeField, whereas for ground elevation it fell back to
                    // the base field.
                    case "Physical_TopElevation":
                        if (IsValidTopElevationElementType(deType.Id))
                        {
                            if (!UseStandardField)
                            {
                                return new TopElevationAlternativeField(DomainDataSet, fieldType, deType,
                                    alternativeRecordDataBroker);
                            }
                            else
                            {
                                return base.NewAlternativeField(fieldType, deType, alternativeRecordDataBroker);
                            }
                        }
                        else
                        {
                            return base.NewAlternativeField(fieldType, deType, alternativeRecordDataBroker);
                        }
					// Each local design limit is given, as its last argument, the name of its
					// matching system-level field.
					case "Design_LocalMinVelocity" :
						return new DesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMinVelocity");
					case "Design_LocalMaxVelocity" :
						return new DesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMaxVelocity");
					case "Design_LocalMinCover" :
						return new DesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMinCover");
					case "Design_LocalMaxCover" :
						return new DesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMaxCover");
					case "Design_LocalMinSlope" :
						return new DesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMinSlope");
					case "Design_LocalMaxSlope" :
						return new DesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMaxSlope");
					// Inlet limits use InletDesignConstraintAlternativeField with the same
					// pairing. Design_LocalMinimumEfficiencyGrade pairs with
					// Design_SystemMinimumEfficiencyOnGrade, which is not the name obtained by
					// swapping Local for System.
					case "Design_LocalMaximumDepthInSag" :
						return new InletDesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMaximumDepthInSag");
					case "Design_LocalMaximumSpreadInSag" :
						return new InletDesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMaximumSpreadInSag");
					case "Design_LocalMinimumEfficiencyGrade" :
						return new InletDesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMinimumEfficiencyOnGrade");
					// Flag-like limits use the non-unitized constraint class; here the part-full
					// flag pairs with Design_SystemIsPartFullDesign.
					case "Design_LocalPerformPartFullDesign" :
						return new DesignNonUnitizedConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemIsPartFullDesign" );
					// Percent full takes a second name, the local part-full flag from the case
					// above, in addition to its system counterpart. The max barrels case does the
					// same with Design_LocalAllowMultipleBarrels.
					case "Design_LocalDesignPercentFull" :
						return new DesignAdditionalConstraintAlternativeField( DomainDataSet,
						    fieldType, deType,
						    alternativeRecordDataBroker,
						    "Design_SystemPercentageFull",
						    "Design_LocalPerformPartFullDesign");
					case "Design_LocalAllowMultipleBarrels" :
						return new DesignNonUnitizedConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemAllowMultipleBarrels" );
					case "Design_LocalMaxBarrels" :
						return new DesignNonUnitizedAdditionalConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMaxBarrels",
							"Design_LocalAllowMultipleBarrels");
					case "Design_LocalLimitSectionSize" :
						return new DesignNonUnitizedConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemLimitSectionSize" );
					case "Design_LocalMaxRise" :
						return new DesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemMaxRise" );
					case "Design_LocalIncludeTractiveStressDesign" :
						return new DesignNonUnitizedConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemIncludeTractiveStressDesign" );
					case "Design_LocalMinTractiveStress" :
						return new DesignConstraintAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "Design_SystemTractiveStressDesignMinimum" );
					// Built with the InletLocation field of the Physical alternative for the same
					// element type name, fetched from the base AlternativeField lookup with a last
					// argument of 0.
					case "OnGradeType_LongitudinalSlope" :
						return new LongitudinalSlopeAlternativeField(DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker, base.AlternativeField( "InletLocation", "Physical", deType.Name,
								0 ));
					// Each invert gets a topology node id field name and a flag field name: the
					// start node and Physical_SetInvertToUpstream for upstream, and the stop node
					// and Physical_SetInvertToDownstream for downstream.
					case "Physical_UpstreamInvert":
						return new ConduitPhysicalLinkAlternativeInvertField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "HMITopologyStartNodeID", "Physical_SetInvertToUpstream" );
					case "Physical_DownstreamInvert":
						return new ConduitPhysicalLinkAlternativeInvertField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker , "HMITopologyStopNodeID", "Physical_SetInvertToDownstream" );
					case "PowerChannelType_PowerExponenet" :
					case "RectTriangleChannelType_RectTriangleTriangleHeight" :
					case "RectRoundChannelType_RectBottomRadius" :
					case "TrapezoidalChannelType_BaseWidth" :
					case "TrapezoidalChannelType_RightSideSlope" :
					case "TrapezoidalChannelType_LeftSideSlope" :
					case "IrregularChannelType_LeftBankStation" :
					case "IrregularChannelType_RightBankStation" :
					case "IrregularChannelType_StationsModifier" :
					case "IrregularChannelType_ElevationsModifier" :
					case "ConduitRise" :
					case "ConduitSpan" :
					case "ConduitDiameter" :
						// Unlike NewDomainElementField, these dimension names get the custom field
						// only on ConduitElementManager; every other element type gets the base
						// field.
						if ( deType.Id == (int)DomainElementType.ConduitElementManager )
						{
							return new Syrofen.Domain.StormSewer.Domain.Physical.ConduitPhysicalAlternativeUnitizedField( DomainDataSet, fieldType, deType,
								alternativeRecordDataBroker );
						}
						else
						{
							return base.NewAlternativeField( fieldType, deType, alternativeRecordDataBroker );
						}
					// The collection, catalog reference and shape fields below have no element
					// type check.
					case "IrregularChannelCollection" :
					case "ElevationWidthCurve" :
						return new Syrofen.Domain.StormSewer.Domain.Physical.ConduitPhysicalCollectionAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker );
					case "CatalogPipeType_CatalogPipeID" :
						return new Syrofen.Domain.StormSewer.Domain.Physical.ConduitPhysicalReferenceAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker );
					case "ConduitShape" :
						return new Syrofen.Domain.StormSewer.Domain.Physical.ConduitPhysicalEnumeratedAlternativeField( DomainDataSet, fieldType, deType,
							alternativeRecordDataBroker );
					default :
						// Any name not listed falls through to the base class.
						return base.NewAlternativeField( fieldType, deType, alternativeRecordDataBroker );
				}
			}
			else
			{
				return base.NewAlternativeField( fieldType, deType, alternativeRecordDataBroker );
			}
		}

		/// <summary>
		/// Mirrors NewAlternativeField for domain element fields, with the same names and system
		/// pairings but the non-alternative classes. Differences from the alternative factory are
		/// noted at their cases.
		/// </summary>
		protected override IField NewDomainElementField( IDomainElementFieldType attributeType, IDomainElementType deType,
			IAlternativeRecordDataBroker alternativeRecordDataBroker )
		{
			if ( !IsSchemaUpdating )
			{
				switch ( attributeType.Name )
				{
					case "InflowList" :
						return new InflowListCollectionField( DomainDataSet, attributeType, deType, alternativeRecordDataBroker );
					case "SanitaryLoads" :
						return new SanitaryLoadsCollectionField( DomainDataSet, attributeType, deType, alternativeRecordDataBroker );
					case "GutterSectionCollection" :
						return new GutterSectionCollectionField( DomainDataSet, attributeType, deType, alternativeRecordDataBroker );
					case "Physical_RimElevation" :
						if (!UseStandardField)
						{
							return new RimElevationDomainElementField(DomainDataSet, attributeType, deType,
								alternativeRecordDataBroker);
						}
						else
						{
							return base.NewDomainElementField(attributeType, deType, alternativeRecordDataBroker);
						}
					case "Physical_GroundElevation":
						if (IsValidElementType(deType.Id))
						{
							if (!UseStandardField)
							{
								return new GroundElevationDomainElementField(DomainDataSet, attributeType, deType,
									alternativeRecordDataBroker);
							}
							else
							{
								return base.NewDomainElementField(attributeType, deType, alternativeRecordDataBroker);
							}
						}
						else
						{
							return base.NewDomainElementField(attributeType, deType, alternativeRecordDataBroker);
						}
					// Same node and flag field pairs as the alternative inverts, using
					// ConduitPhysicalLinkInvertField.
					case "Physical_UpstreamInvert":
						return new ConduitPhysicalLinkInvertField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "HMITopologyStartNodeID", "Physical_SetInvertToUpstream" );
					case "Physical_DownstreamInvert":
						return new ConduitPhysicalLinkInvertField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "HMITopologyStopNodeID", "Physical_SetInvertToDownstream" );
					case "Design_LocalMinVelocity" :
						return new DesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMinVelocity");
					case "Design_LocalMaxVelocity" :
						return new DesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMaxVelocity");
					case "Design_LocalMinCover" :
						return new DesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMinCover");
					case "Design_LocalMaxCover" :
						return new DesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMaxCover");
					case "Design_LocalMinSlope" :
						return new DesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMinSlope");
					case "Design_LocalMaxSlope" :
						return new DesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMaxSlope");
					case "Design_LocalMaximumDepthInSag" :
						return new InletDesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMaximumDepthInSag");
					case "Design_LocalMaximumSpreadInSag" :
						return new InletDesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMaximumSpreadInSag");
					case "Design_LocalMinimumEfficiencyGrade" :
						return new InletDesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemMinimumEfficiencyOnGrade");
					case "Design_LocalPerformPartFullDesign" :
						return new DesignNonUnitizedConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemIsPartFullDesign" );
					// As in the alternative factory, percent full and max barrels each take the
					// name of the local flag they depend on, as well as their system field.
					case "Design_LocalDesignPercentFull" :
						return new DesignAdditionalConstraintField(DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker, "Design_SystemPercentageFull", 
							"Design_LocalPerformPartFullDesign");
					case "Design_LocalAllowMultipleBarrels" :
						return new DesignNonUnitizedConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemAllowMultipleBarrels" );
					case "Design_LocalMaxBarrels" :
						return new DesignNonUnitizedAdditionalConstraintField(DomainDataSet, attributeType, deType, alternativeRecordDataBroker,
							"Design_SystemMaxBarrels", "Design_LocalAllowMultipleBarrels" );
					case "Design_LocalLimitSectionSize" :
						return new DesignNonUnitizedConstraintField( DomainDataSet, attributeType, deType, alternativeRecordDataBroker,
							"Design_SystemLimitSectionSize" );
					case "Design_LocalMaxRise" :
						return new DesignConstraintField( DomainDataSet, attributeType, deType, alternativeRecordDataBroker,
							"Design_SystemMaxRise" );
					case "Design_LocalIncludeTractiveStressDesign" :
						return new DesignNonUnitizedConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemIncludeTractiveStressDesign" );
					case "Design_LocalMinTractiveStress" :
						return new DesignConstraintField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker , "Design_SystemTractiveStressDesignMinimum" );
					// One combined condition gives the same outcomes as the nested checks in
					// NewAlternativeField: the custom field only for a valid type with
					// UseStandardField false, and the base field otherwise.
					case "Physical_TopElevation":
						if (IsValidTopElevationElementType(deType.Id) && !UseStandardField)
						{
							return new TopElevationDomainElementField( DomainDataSet, attributeType, deType, alternativeRecordDataBroker );
						}
						return base.NewDomainElementField(attributeType, deType, alternativeRecordDataBroker);
					// Gets InletLocation through base.DomainElementField, which takes no trailing
					// index argument, unlike the alternative version.
					case "OnGradeType_LongitudinalSlope" :
						return new LongitudinalSlopeDomainField(DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker, base.DomainElementField("InletLocation",
							"Physical", deType.Name));
					case "PowerChannelType_PowerExponenet" :
					case "RectTriangleChannelType_RectTriangleTriangleHeight" :
					case "RectRoundChannelType_RectBottomRadius" :
					case "TrapezoidalChannelType_BaseWidth" :
					case "TrapezoidalChannelType_RightSideSlope" :
					case "TrapezoidalChannelType_LeftSideSlope" :
					case "IrregularChannelType_LeftBankStation" :
					case "IrregularChannelType_RightBankStation" :
					case "IrregularChannelType_StationsModifier" :
					case "IrregularChannelType_ElevationsModifier" :
					// No ConduitElementManager check here: every element type with these names
					// gets ConduitPhysicalUnitizedField.
					case "ConduitRise" :
					case "ConduitSpan" :
					case "ConduitDiameter" :
						return new Syrofen.Domain.StormSewer.Domain.Physical.ConduitPhysicalUnitizedField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker );
					case "IrregularChannelCollection" :
					case "ElevationWidthCurve" :
						return new Syrofen.Domain.StormSewer.Domain.Physical.ConduitPhysicalCollectionField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker );
					case "CatalogPipeType_CatalogPipeID" :
						return new Syrofen.Domain.StormSewer.Domain.Physical.ConduitPhysicalReferenceField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker );
					case "ConduitShape" :
						return new Syrofen.Domain.StormSewer.Domain.Physical.ConduitPhysicalEnumeratedField( DomainDataSet, attributeType, deType,
							alternativeRecordDataBroker );
					default :
						return base.NewDomainElementField( attributeType, deType, alternativeRecordDataBroker );
				}
			}
			else
			{
				return base.NewDomainElementField( attributeType, deType, alternativeRecordDataBroker );
			}
		}

		/// <summary>
		/// Returns the result fields of the base class.
		/// </summary>
		/// <returns>Field collection returned from the base class</returns>
		public override Syrofen.Support.Support.FieldCollection ResultFields( string numericalEngineTypeName, string resultRecordTypeName, int domainElementTypeID )
		{
			return base.ResultFields( numericalEngineTypeName, resultRecordTypeName, domainElementTypeID );
		}

		/// <summary>
		/// Ten element types are excluded from the custom ground elevation field. Casting an int to
		/// the enum does not validate it, so the default returns true for unknown ids as well. The
		/// method is virtual, so subclasses can change the set.
		/// </summary>
		protected virtual bool IsValidElementType(int elementTypeID)
		{
			DomainElementType deType = (DomainElementType)elementTypeID;
			switch (deType)
			{
				case DomainElementType.DomainElementTypeTable :
				case DomainElementType.DropManhole :
				case DomainElementType.HTable :
				case DomainElementType.LowFlowDiversion :
				case DomainElementType.OpenWater :
				case DomainElementType.PumpElementManager :
				case DomainElementType.SanitarySewerAppurtenance :
				case DomainElementType.SanitaryTreatmentPlant :
				case DomainElementType.StormDrainAppurtenance :
				case DomainElementType.Weir_Velocity :
					return false;
				default :
					return true;
			}
		}

        /// <summary>
        /// Same exclusions as IsValidElementType except DropManhole and LowFlowDiversion, which are
        /// accepted here. NewAlternativeField and NewDomainElementField consult it.
        /// </summary>
        protected virtual bool IsValidTopElevationElementType(int elementTypeID)
        {
            DomainElementType deType = (DomainElementType)elementTypeID;
            switch (deType)
            {
                case DomainElementType.DomainElementTypeTable:
                case DomainElementType.HTable:
                case DomainElementType.OpenWater:
                case DomainElementType.PumpElementManager:
                case DomainElementType.SanitarySewerAppurtenance:
                case DomainElementType.SanitaryTreatmentPlant:
                case DomainElementType.StormDrainAppurtenance:
                case DomainElementType.Weir_Velocity:
                    return false;
                // As in IsValidElementType, any id not listed, including undefined ones, returns
                // true.
                default:
                    return true;
            }
        }

		/// <summary>
		/// Stays null until TapElevationUpdater is first read.
		/// </summary>
		private Syrofen.Domain.StormSewer.Library.TapNode.TapConnectionElevationUpdater m_TapConnectionUpdater;

		private Syrofen.Domain.StormSewer.Library.TapNode.TapConnectionElevationUpdater TapElevationUpdater
		{
			get
			{
				// Created on first read from DomainDataSet and reused by every later read; nothing
				// in this class resets it.
				if (m_TapConnectionUpdater == null)
				{
					m_TapConnectionUpdater = new Syrofen.Domain.StormSewer.Library.TapNode.TapConnectionElevationUpdater(DomainDataSet);
				}
				return m_TapConnectionUpdater;
			}
		}
	}
}
