/*
 * Decides, per field and element, whether a storm-sewer element editor shows that field, returning
 * true to show it and false to hide it. Each filter switches on the field name, and field names it
 * does not list are shown. For some names it reads other fields or derived results of the same
 * element and compares them with fixed values. ApplyHeadwallFilter runs ApplyOutfallFilter,
 * ApplyCrossSectionFilter, its own headwall rules and then ApplyHasCrossSectionFilter, and stops
 * at the first step that returns false. Editor models that implement
 * IPrototypePropertyGridEditorModel or IAlternativeTableEditorModel often take separate branches
 * that do not read per-element values.
 */
using System;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.EditorModel.Domain
{
	#region Class GenericStormSewerDomainElementEditorModelBase

	public abstract partial class GenericStormSewerDomainElementEditorModelBase : Syrofen.Framework.Adapting.SelectableDomainElementTableEditorModelBase, Syrofen.StormSewer.EditorModel.Domain.INetworkSelectableTableEditorModel, Syrofen.Framework.Adapting.IReportEditorModelEx, Syrofen.Framework.Adapting.IReportEditorModel, Syrofen.Support.Support.INamable, System.IDisposable, Syrofen.StormSewer.EditorModel.Domain.IGlobalEditableEditorModel, Syrofen.Framework.Adapting.IFlexTableWrapperedEditorModel
	{
		#region Methods

		/// <summary>
		/// For the listed cross-section, roughness, bank-channel and irregular-channel fields,
		/// visibility follows the element's has-cross-section flag from IsHasCrossSection. Every
		/// other field returns true. The hasCustomization argument is not read here.
		/// </summary>
		protected bool ApplyHasCrossSectionFilter( Syrofen.Support.Support.IField field, int elementID, bool hasCustomization )
		{
			switch( field.Name )
			{
		
		case "CrossSectionType" :
		case "CxDataType" :
		case "TransitionType" :
		case "GradualType_TransitionLength" :
		case "TrapizoidalCxType_CxChannelDepth" :
		case "TrapizoidalCxType_CxRightSideSlope" :
		case "TrapizoidalCxType_CxLeftSideSlope" :
		case "TrapizoidalCxType_CxBottomWidth" :
		case "CatalogCrossSectionType_CatalogConduitID" :
		case "CatalogCrossSectionType_CatalogConduitSIze" :
		case "Physical_Material" :
		case "RoughnessType" :
		case "Physical_ManningsN" :
		case "Physical_DarcyWeisbachE" :
		case "Physical_HazenWilliamsC" :
		case "Physical_KuttersN" :
		case "BankChannelType_LeftManningsN" :
		case "BankChannelType_ChannelManningsN" :
		case "BankChannelType_RightManningsN" :
		case "BankChannelType_LeftHazenWilliamsC" :
		case "BankChannelType_ChannelHazenWilliamsC" :
		case "BankChannelType_RightHazenWilliamsC" :
		case "BankChannelType_LeftDarcyWeisbachE" :
		case "BankChannelType_ChannelDarcyWeisbachE" :
		case "BankChannelType_RightDarcyWeisbachE" :
		case "BankChannelType_LeftKuttersN" :
		case "BankChannelType_ChannelKuttersN" :
		case "BankChannelType_RightKuttersN" :
		case "IrregularChannelType_LeftBankStation" :
		case "IrregularChannelType_RightBankStation" :
		case "OpenChannelWeightingMethod" :
		case "IrregularChannelCollection" :
		case "IrregularChannelType_ElevationsModifier" :
		case "IrregularChannelType_StationsModifier" :
		case "IrregularChannelType_MeanderModifier" :
				// An element whose type IsHasCrossSection does not recognise gets false here, so
				// all of these fields are hidden for it.
				return IsHasCrossSection(elementID);
		}
		return true;
		}

		/// <summary>
		/// Looks up the element's type ID and reads a boolean flag field from that type's own
		/// element manager. Only types 9 and 800 have a branch, so any other type returns false.
		/// </summary>
		protected bool IsHasCrossSection(int elementID)
		{
			int elementTypeID = this.Manager.DomainDataSet.DomainElementTypeID(elementID);
			switch (elementTypeID)
			{

				case 9 :
				{
					Syrofen.Support.Support.IField field = this.Manager.DomainDataSet.DomainElementManager(
						9
						).DomainElementField(
						"Physical_CrossSectionHasCrossSection"
						,"Physical"
						);
					// The unboxing cast needs the field to return a boxed bool for this element
					// ID.
					return (bool)field.GetValue(elementID);
				}

				case 800 :
				{
					Syrofen.Support.Support.IField field = this.Manager.DomainDataSet.DomainElementManager(
						800
						).DomainElementField(
						"Physical_HeadwallHasCrossSection"
						,"Physical"
						);
					// Same lookup as the type 9 branch, but it reads the
					// "Physical_HeadwallHasCrossSection" flag.
					return (bool)field.GetValue(elementID);
				}
			}
			return false;
		}

		protected bool ApplyHeadwallFilter( Syrofen.Support.Support.IField field, int elementID, bool hasCustomization, System.Collections.Generic.IDictionary<string, bool> customizationVisibilityMap )
		{
			// The outfall rules run first. Each later stage runs only while retVal is still true,
			// so the first stage that hides a field decides the result.
			bool retVal = ApplyOutfallFilter( field, elementID );
			if (retVal)
			{
				retVal = ApplyCrossSectionFilter( field, elementID, hasCustomization, customizationVisibilityMap );
			}
			if (retVal)
			{
				// These defaults stay in place for prototype and alternative-table models: the
				// boundary stays Culverts and the inlet-link flag is forced to true without
				// reading any results.
				HeadwallNetworkBoundaryType headwallBoundary = HeadwallNetworkBoundaryType.Culverts;
				bool headwallIsInletLink = false;
				if(this is Syrofen.Framework.Adapting.IPrototypePropertyGridEditorModel || this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel)
				{
					headwallIsInletLink = true;
				} else {
					// Reads the boundary type from the headwall's derived results and casts it to
					// HeadwallNetworkBoundaryType.
					Syrofen.Support.Support.IField headwallBoundaryType		= ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
					headwallBoundary = (HeadwallNetworkBoundaryType)headwallBoundaryType.GetValue(elementID);
					Syrofen.Support.Support.IField headwallIsInlet			= ResultField("HeadwallNodeDerivedResults_HeadwallIsInlet", "HeadwallNodeDerivedResults");
					// The outgoing link IDs come from the node-search interface of the domain data
					// set, and the loop below uses them.
					Syrofen.Support.Support.HmIDCollection outcomingLinkIDs = ((Syrofen.Domain.IDomainDataSetSearch)Manager.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);
					bool headwallIsInletValue = (bool)headwallIsInlet.GetValue(elementID);

					int outcomingLinkID = 0;
					// The loop ends at the first outgoing link that has a positive ID and the
					// conduit element type. For example, links [0, 5] where 5 is a conduit set the
					// flag on the second pass, and links that are all non-conduits leave it false.
					for (int i = 0; i < outcomingLinkIDs.Count && !headwallIsInletLink; i++)
					{
						outcomingLinkID = outcomingLinkIDs[i];
						if (outcomingLinkID > 0 && Manager.DomainDataSet.DomainElementTypeID(outcomingLinkID) == (int)DomainElementType.ConduitElementManager)
						{
							headwallIsInletLink = true;
						}
					}
				}

				// Some cases return at once, which skips the final ApplyHasCrossSectionFilter.
				// Cases that only set retVal still pass through that final check when they set it
				// to true.
				switch(field.Name)
				{
					// The culvert coefficient, chart and equation-form fields are always hidden
					// for headwalls, whatever the boundary type or editor model.
					case "CulvertC" :
					case "CulvertK" :
					case "CulvertM" :
					case "CulvertY" :
					case "CulvertSlopeCorrection" :
					case "CulvertInletChart" :
					case "NomographType" :
					case "InletChart" :
					case "CulvertEquationForm" :
					case "CulvertInletEquationForm" :
					case "Physical_CulvertC" :
					case "Physical_CulvertK" :
					case "Physical_CulvertM" :
					case "Physical_CulvertY" :
					case "Physical_CulvertSlopeCorrection" :
						return false;
					// Ke and Kr depend on the same inlet-link flag in opposite ways, so exactly
					// one of each pair is shown.
					case "CulvertKe" :
					case "Physical_CulvertKe" :
						retVal = headwallIsInletLink;
						break;
					case "Physical_CulvertKr" :
					case "CulvertKr" :
						retVal = !headwallIsInletLink;
						break;
					// Known-flow fields are hidden in prototype and alternative-table models, and
					// also for a Free or Dynamic boundary. They are shown for all other boundary
					// types.
					case "GVFLocalFlowResults_LocalKnownFlow":
					case "SystemFlows_KnownFlow":
						if(this is Syrofen.Framework.Adapting.IPrototypePropertyGridEditorModel || this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel)
						{
							return false;
						}
						if( (headwallBoundary == HeadwallNetworkBoundaryType.Free) || (headwallBoundary == HeadwallNetworkBoundaryType.Dynamic) )
						{
							retVal = false;
							break;
						}
						retVal = true;
						break;
					// Returns directly in every path. The field is hidden for prototype and
					// alternative-table models and when the element's boundary condition type
					// equals PondOutlets, and shown otherwise.
					case "Physical_UpstreamPondID":

						if(this is Syrofen.Framework.Adapting.IPrototypePropertyGridEditorModel || this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel)
						{
							return false;
						}

						Syrofen.Support.Support.IField boundaryConditionType = DomainElementField("BoundaryConditionType", "BoundaryCondition");
						// This reads the elementID parameter, so the boundary condition comes
						// from the row being evaluated.
						int boundaryConditionTypeVal = (int)boundaryConditionType.GetValue(elementID);

						if (boundaryConditionTypeVal == (int)BoundaryConditionTypeEnum.PondOutlets)
						{
							return false;
						}

						return true;

					case "BoundaryElementType_ElementID":
					case "BoundaryConditionType":
						//Hide Boundary Element and Boundary Condition if "Upstream pond ID" is not equal to default value (only applies to non-prototype-property editor formats)
						if(this is Syrofen.Framework.Adapting.IPrototypePropertyGridEditorModel || this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel)
						{
							return false;
						}
						// A null value, a value that is not an int, or an int of 0 or less counts
						// as no upstream pond. For example, 17 hides both fields at once, while 0
						// moves on to the boundary check.
						Syrofen.Support.Support.IField upstreamPondField = this.DomainElementField("Physical_UpstreamPondID", "Physical");
						object idValue = upstreamPondField.GetValue(elementID);
						if(idValue != null && idValue is int && (int) idValue > 0)
						{
							return false;
						}
						// With no upstream pond set, both fields are shown only when the boundary
						// is not None, Inflow or Culverts.
						if( (headwallBoundary == HeadwallNetworkBoundaryType.None)
							|| (headwallBoundary == HeadwallNetworkBoundaryType.Inflow)
							|| (headwallBoundary == HeadwallNetworkBoundaryType.Culverts) )
						{
							retVal = false;
							break;
						}
						retVal = true;
						break;
					// The inflow list is hidden exactly when the boundary type is Inflow.
					case "InflowList":
						if ( headwallBoundary == HeadwallNetworkBoundaryType.Inflow )
						{
							retVal = false;
							break;
						}
						retVal = true;
						break;

					// These cross-section fields are shown for Culverts, None and Dynamic
					// boundaries. Any that are also on ApplyHasCrossSectionFilter's list can still
					// be hidden there. Physical_HeadwallHasCrossSection is not on that list, so
					// the flag itself stays visible whatever its own value is.
					case "Physical_HeadwallHasCrossSection" :
					case "CxDataType" :
					case "TransitionType" :
					case "CrossSectionType" :
					case "TrapizoidalCxType_CxChannelDepth" :
					case "TrapizoidalCxType_CxRightSideSlope" :
					case "TrapizoidalCxType_CxLeftSideSlope" :
					case "TrapizoidalCxType_CxBottomWidth" :
					case "CatalogCrossSectionType_CatalogConduitID" :
					case "CatalogCrossSectionType_CatalogConduitSIze" :
					case "Physical_Material" :
					case "Physical_ManningsN" :
					case "Physical_DarcyWeisbachE" :
					case "Physical_HazenWilliamsC" :
					case "Physical_KuttersN" :
					case "IrregularChannelCollection" :
					case "RoughnessType" :
						if( (headwallBoundary == HeadwallNetworkBoundaryType.Culverts) 
							|| (headwallBoundary == HeadwallNetworkBoundaryType.None) 
							|| (headwallBoundary == HeadwallNetworkBoundaryType.Dynamic) )
						{
							retVal = true;
							break;
						}
						retVal = false;
						break;
				}
			}
			if (retVal)
			{
				// This last gate ties the cross-section fields to the element's has-cross-section
				// flag. It runs only if every earlier stage kept the field visible.
				retVal = this.ApplyHasCrossSectionFilter(field,elementID,hasCustomization);
			}
			return retVal;
		}

		/// <summary>
		/// Junction-chamber rules: the pipe-matching fields depend on one boolean design field, and
		/// the inflow list depends on the product and the active solver. All other fields are
		/// shown.
		/// </summary>
		protected bool ApplyJunctionChamberFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			int					junctionID = elementID;

			Syrofen.Support.Support.IField	designMatchConstraint	= null;
			Syrofen.Support.Support.IField	allowDrop	= null;
			bool				designMatchConstraintReferValue	= true;
			bool				allowDropReferValue		= false;

			switch( field.Name )
			{
				// The matchline offset and allow-drop fields are shown only while
				// Design_LocalPipeMatchingConstraints is true for this junction. The comparison
				// itself is made by the check after the switch.
				case "LocalPipeMatching" :
				case "Design_LocalMatchlineOffset" :
				case "Design_LocalAllowDropStructure" :
					designMatchConstraint	= DomainElementField("Design_LocalPipeMatchingConstraints", "Design");
					
					designMatchConstraintReferValue = true;
					break;
				// Top elevation returns true before the check after the switch, so it is always
				// shown.
				case "Physical_TopElevation" :
					return true;
				case "InflowList" :
					// The inflow list is shown only when the product code is one of the three
					// listed and the active solver is one of the two named engines. If either
					// condition fails, it is hidden.
					if ((ApplicationModel.Description.HmiProduct == 4 ||
						ApplicationModel.Description.HmiProduct == 16 ||
						ApplicationModel.Description.HmiProduct == 2) && 
						(ActiveSolver == "CivilStormDynamicEngine" || ActiveSolver == "SwmmEngine"))
					{
						return true;
					}
					else
					{
						return false;
					}
					
			}

			// The check compares the chosen boolean field with its reference value. When a second
			// field is also set, both comparisons must hold. When no field was chosen, the method
			// returns true.
			if ((designMatchConstraint != null) && (allowDrop == null))
			{
				return ((bool) designMatchConstraint.GetValue(junctionID) == designMatchConstraintReferValue);
			}
			else if (designMatchConstraint != null && allowDrop != null)
			{
				return ((bool) designMatchConstraint.GetValue(junctionID) == designMatchConstraintReferValue) &&
					   ((bool) allowDrop.GetValue(junctionID) == allowDropReferValue);

			}

			return true;
		}

		/// <summary>
		/// Applies the same inflow-list rule as the junction chamber, but the lists are wider: one
		/// more product code and the GVFPressureEngine solver also allow the list to be shown.
		/// </summary>
		protected bool ApplyPressureJunctionFilter(Syrofen.Support.Support.IField field, int elementID)
		{		
			switch (field.Name)
			{
				case "InflowList":
					if ((ApplicationModel.Description.HmiProduct == 4 ||
						ApplicationModel.Description.HmiProduct == 16 ||
						ApplicationModel.Description.HmiProduct == 2 ||
						ApplicationModel.Description.HmiProduct == 11) &&
						(ActiveSolver == "CivilStormDynamicEngine" || ActiveSolver == "SwmmEngine" || ActiveSolver == "GVFPressureEngine"))
					{
						return true;
					}
					else
					{
						return false;
					}
			}
			return true;
		}

		/// <summary>
		/// For SCADA elements only the target storage unit field is hidden, and every other field
		/// is shown.
		/// </summary>
		protected bool ApplyScadaElementFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			switch( field.Name )
			{
				case "Scada_TargetElementStorageUnit" :

					return false;
			}

			return true;
		}

		/// <summary>
		/// The three geometry reference-node fields are always hidden for tap nodes, and every
		/// other field is shown.
		/// </summary>
		protected bool ApplyTapNodeElementFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			switch( field.Name )
			{
				case "HMIGeometryReferenceNodeIsFixed" :
				case "HMIGeometryReferenceNodeIsLeft" :
				case "HMIGeometryReferenceNodeOffsetDistance" :

					return false;
			}

			return true;
		}

		/// <summary>
		/// Shows every field, whatever the field or element ID.
		/// </summary>
		protected bool ApplyPropertyConnectionElementFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			return true;
		}

		/// <summary>
		/// Shows every field, whatever the field or element ID.
		/// </summary>
		protected bool ApplyPondOutletFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			return true;
		}

		/// <summary>
		/// Outfall rules. This filter is also the first stage of ApplyHeadwallFilter, so its rules
		/// apply to headwalls as well.
		/// </summary>
		protected bool ApplyOutfallFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			int					outfallID								= elementID;

			Syrofen.Support.Support.IField	designMatchConstraint	= null;
			Syrofen.Support.Support.IField	allowDrop				= null;
			bool				designMatchConstraintReferValue			= true;
			bool				allowDropReferValue						= false;

			switch( field.Name )
			{
				case "LocalPipeMatching" :
				case "Design_LocalMatchlineOffset" :
				case "Design_LocalAllowDropStructure" :
					designMatchConstraint	= DomainElementField("Design_LocalPipeMatchingConstraints", "Design");
					
					designMatchConstraintReferValue = true;
					break;
				// Outside alternative-table models, the sewershed and RTK hydrograph fields are
				// shown only while InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet is true.
				// Alternative-table models always show them.
				case "InfiltrationAndInflow_SewershedArea":
				case "InfiltrationAndInflow_SWMMRTKUnitHydrographSetID":
				case "RainfallRunoff_UseLocalRainfall":
					if(!(this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel))
					{
						designMatchConstraint	= DomainElementField("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet", "InfiltrationAndInflow");
					
						designMatchConstraintReferValue = true;
					}
					else
					{
						return true;
					}
					break;
				// The storm event needs both the RTK flag and RainfallRunoff_UseLocalRainfall to
				// be true. For example, RTK true with local rainfall false hides it.
				case "RainfallRunoff_StormEventID":
					if(!(this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel))
					{
						designMatchConstraint	= DomainElementField("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet", "InfiltrationAndInflow");
					
						designMatchConstraintReferValue = true;
						allowDrop				= DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff");
						allowDropReferValue		= true;
					}
					else
					{
						return true;
					}
					break;
			}

			// Both fields must be boolean for these casts. With one field, it must equal its
			// reference value; with two, both must.
			if ((designMatchConstraint != null) && (allowDrop == null))
			{
				return ((bool) designMatchConstraint.GetValue(outfallID) == designMatchConstraintReferValue);
			}
			else if (designMatchConstraint != null && allowDrop != null)
			{
				return ((bool) designMatchConstraint.GetValue(outfallID) == designMatchConstraintReferValue) &&
					((bool) allowDrop.GetValue(outfallID) == allowDropReferValue);

			}

			return true;
		}

		/// <summary>
		/// Wet-well rules. The sewershed and storm-event fields follow the same gating as in
		/// ApplyOutfallFilter. The tank fields are chosen by the OperatingRangeType value, and the
		/// alarm fields also need their use-alarm flags.
		/// </summary>
		protected bool ApplyWetWellFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			int					elementIndex							= elementID;

			Syrofen.Support.Support.IField	SewershedOrDesignField			= null;
			Syrofen.Support.Support.IField	SewershedOrDesignAllowField		= null;
			bool				SewershedOrDesignMatchValue				= true;	
			bool				SewershedOrDesignAllowValue				= false;

			switch( field.Name )
			{
				//If using sewershed 
				case "InfiltrationAndInflow_SewershedArea":
				case "InfiltrationAndInflow_SWMMRTKUnitHydrographSetID":
				case "RainfallRunoff_UseLocalRainfall":
					if(!(this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel))
					{
						SewershedOrDesignField	= DomainElementField("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet", "InfiltrationAndInflow");
						
						SewershedOrDesignMatchValue = true;
					}
					else
					{
						return true;
					}
					break;
				case "RainfallRunoff_StormEventID":
					if (!(this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel))
					{
						SewershedOrDesignField = DomainElementField("InfiltrationAndInflow_ApplySWMMRTKUnitHydrographSet", "InfiltrationAndInflow");
						SewershedOrDesignMatchValue = true;

						SewershedOrDesignAllowField = DomainElementField("RainfallRunoff_UseLocalRainfall", "RainfallRunoff");
						SewershedOrDesignAllowValue = true;	
					}
					else
					{
						return true;
					}
					break;
				// A level-based alarm is shown when OperatingRangeType is 1 and the matching
				// use-alarm flag is true. For example, type 1 with Physical_UseLowAlarm true shows
				// this field and hides Physical_TankLowAlarmElevation.
				case "Physical_TankLowAlarmLevel" :
					SewershedOrDesignField = DomainElementField(("OperatingRangeType"), "Physical");	
					int index = 1;

					SewershedOrDesignAllowField = DomainElementField("Physical_UseLowAlarm", "Physical");	
					SewershedOrDesignAllowValue = true;	
					
					return (((int)SewershedOrDesignField.GetValue(elementIndex) == index) && (bool)SewershedOrDesignAllowField.GetValue(elementIndex) == SewershedOrDesignAllowValue);
				
				case "Physical_TankAlarmLevel" :
					SewershedOrDesignField = DomainElementField(("OperatingRangeType"), "Physical");	
					int index2 = 1;

					SewershedOrDesignAllowField = DomainElementField("Physical_UseHighAlarm", "Physical");	
					SewershedOrDesignAllowValue = true;	
					
					return (((int)SewershedOrDesignField.GetValue(elementIndex) == index2) && (bool)SewershedOrDesignAllowField.GetValue(elementIndex) == SewershedOrDesignAllowValue);

				// An elevation-based alarm needs OperatingRangeType 0 and its use-alarm flag, so
				// for a given range type only the level or the elevation version of each alarm can
				// be shown.
				case "Physical_TankLowAlarmElevation" :
					SewershedOrDesignField = DomainElementField(("OperatingRangeType"), "Physical");	
					int index3 = 0;

					SewershedOrDesignAllowField = DomainElementField("Physical_UseLowAlarm", "Physical");	
					SewershedOrDesignAllowValue = true;	

					return (((int)SewershedOrDesignField.GetValue(elementIndex) == index3) && (bool)SewershedOrDesignAllowField.GetValue(elementIndex) == SewershedOrDesignAllowValue);

				case "Physical_TankAlarmElevation" :
					SewershedOrDesignField = DomainElementField(("OperatingRangeType"), "Physical");	
					int index4 = 0;

					SewershedOrDesignAllowField = DomainElementField("Physical_UseHighAlarm", "Physical");	
					SewershedOrDesignAllowValue = true;

					return (((int)SewershedOrDesignField.GetValue(elementIndex) == index4) && (bool)SewershedOrDesignAllowField.GetValue(elementIndex) == SewershedOrDesignAllowValue);

				// Outside alternative-table models, the minimum, initial and maximum elevations
				// are shown for range type 0 and the level fields for range type 1.
				// Alternative-table models show both sets.
				case "Physical_TankMinimumElevation":
				case "InitialSettings_TankInitialElevation":
				case "Physical_TankMaximumElevation":	
					if(!(this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel))
					{
						SewershedOrDesignField = DomainElementField(("OperatingRangeType"), "Physical");
						return (((int)SewershedOrDesignField.GetValue(elementIndex) == 0));
					}
					return true;

				case "Physical_TankMinimumLevel":
				case "InitialSettings_TankInitialLevel":
				case "Physical_TankMaximumLevel":
					if(!(this is Syrofen.Framework.Adapting.IAlternativeTableEditorModel))
					{
						SewershedOrDesignField = DomainElementField(("OperatingRangeType"), "Physical");
						return ((int)SewershedOrDesignField.GetValue(elementIndex) == 1);
					}
					return true;
			}

			// Only the sewershed and storm-event cases reach this point, because every tank case
			// returns inside the switch.
			if ((SewershedOrDesignField != null) && (SewershedOrDesignAllowField == null))
			{
				return ((bool) SewershedOrDesignField.GetValue(elementIndex) == SewershedOrDesignMatchValue);
			}
			else if (SewershedOrDesignField != null && SewershedOrDesignAllowField != null)
			{
				return ((bool) SewershedOrDesignField.GetValue(elementIndex) == SewershedOrDesignMatchValue) &&
					((bool) SewershedOrDesignAllowField.GetValue(elementIndex) == SewershedOrDesignAllowValue);

			}

			return true;
		}

		/// <summary>
		/// Pump rules. The variable-speed fields depend on Physical_IsVariableSpeedPump and the
		/// VSPType value, the energy-cost fields are always hidden, and the default case shows
		/// everything else.
		/// </summary>
		protected bool ApplyPumpFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			int				pumpID				= elementID;
			Syrofen.Support.Support.IField designMatchConstraint	= null;
			bool			designMatchConstraintReferValue			= true;
			Syrofen.Support.Support.IField allowDrop				= null;
			int				allowDropReferValue						= 0;
			
			switch( field.Name )
			{
				case "VSPType":
					designMatchConstraint = DomainElementField("Physical_IsVariableSpeedPump", "Physical");
					designMatchConstraintReferValue = true;

					// VSPType is shown exactly when the pump is marked variable speed.
					return (bool) designMatchConstraint.GetValue(pumpID);
				// Fixed-head fields need a variable-speed pump with VSPType 1. Pattern fields need
				// VSPType 0 and the fixed-flow target needs VSPType 2, so for VSPType values 0 to
				// 2 at most one of these groups is visible.
				case "FixedHeadType_ControlNode":
				case "FixedHeadType_IsSuctionSideVsp":
				case "FixedHeadType_MaximumRelativeSpeedFactor":
				case "FixedHeadType_TargetHead":
					designMatchConstraint = DomainElementField("Physical_IsVariableSpeedPump", "Physical");
					designMatchConstraintReferValue = true;
					allowDrop = DomainElementField("VSPType", "Physical");
					allowDropReferValue = 1;

					return ((bool) designMatchConstraint.GetValue(pumpID) && ((int)allowDrop.GetValue(pumpID) == allowDropReferValue));
				case "PatternBasedType_Pattern":
					designMatchConstraint = DomainElementField("Physical_IsVariableSpeedPump", "Physical");
					designMatchConstraintReferValue = true;
					allowDrop = DomainElementField("VSPType", "Physical");
					allowDropReferValue = 0;

					return ((bool) designMatchConstraint.GetValue(pumpID) && ((int) allowDrop.GetValue(pumpID) == allowDropReferValue));

				case "FixedFlowType_PumpFlowTarget":
					designMatchConstraint = DomainElementField("Physical_IsVariableSpeedPump", "Physical");
					designMatchConstraintReferValue = true;
					allowDrop = DomainElementField("VSPType", "Physical");
					allowDropReferValue = 2;
					
					return ((bool) designMatchConstraint.GetValue(pumpID) && ((int) allowDrop.GetValue(pumpID) == allowDropReferValue));

				// Both energy-cost fields are hidden for pumps in every case.
				case "EnergyCost_EnergyPricingID":
					return false;
				case "EnergyCost_InlcudeInEnergyCalculation":
					return false;
				default:
					return true;

			}
		}

		protected bool ApplyVSPBFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			switch( field.Name )
			{
				//If Control Node is null, hide Target Head
				case "Physical_VspbTargetHead" :
					// Wraps the control-node field in a DomainReferenceField and reads the
					// referenced element ID through it. That ID is cast to int for the checks
					// below.
					ReferenceField controlNodeReferenceField = new DomainReferenceField(this.DomainElementField("Physical_VspbControlNode" ,"Physical") as IEditField);
					int controlNodeVal = (int)controlNodeReferenceField.GetValue(elementID);

					// An ID of 0 means no control node is set, so the target head is hidden.
					if (controlNodeVal == 0)
					{
						return false;
					}

					int elementTypeVal = this.Manager.DomainDataSet.DomainElementTypeID(controlNodeVal);
					
					// A control node of element type 12 also hides the target head. Any other
					// referenced type leaves it shown.
					if( elementTypeVal == 12)
					{
						return false;
					}
					break;			
			}
		
			return true;
		}

		/// <summary>
		/// Shows every field for air valves, whatever the field or element ID.
		/// </summary>
		protected bool ApplyAirValveFilter( Syrofen.Support.Support.IField field, int elementID )
		{
			return true;
		}

		#endregion
	}
	
	#endregion //GenericStormSewerDomainElementEditorModelBase class
}
