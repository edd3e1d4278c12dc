/*
 * Validates one catch basin's input data for a scenario and reports each problem as a user
 * notification. A caller passes an element id and a notification list to Validate(int, IList),
 * which stores both in shared instance state and runs a fixed sequence of checks: structure size,
 * elevations, surface storage, inflows, inlet type, sanitary flow, head loss and catalog inlet
 * data. The instance checks read values from the network input by that id and hand them to shared
 * static validators. Many public static methods here can also run during a calculation: when
 * inCalculation is true they add the notification and then throw ValidationException. The
 * intercept gutter checks fill a GVFInlet passed by ref as they read each gutter field, so later
 * steps can read what earlier steps stored.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.LicensingFacade;

namespace Syrofen.Garvivik.Validation
{
	/// <summary>
	/// This class is reponsible for validating Catchbasins.
	/// </summary>
	public class CatchbasinValidation : HydraulicValidationBase
	{
		/// <summary>
		/// Cached catch basin element for the current id. Validate resets it to null, so the
		/// CatchbasinElement property reloads it after the id changes.
		/// </summary>
		private CatchBasinElement catchbasinEle = null;
		/// <summary>
		/// Catch basin being validated. It is set by Validate(int, IList) and read by every
		/// instance check, so those checks are meaningful only after that call has run.
		/// </summary>
		private int id;
		/// <summary>
		/// Backing field for the lazily created InflowValidation property.
		/// </summary>
		protected InflowValidation inflowValidate;
		/// <summary>
		/// Cached field definition for the inflow count. It is not reset per element because it
		/// holds the field, not a value; the value is read per ID in ValidateInflow.
		/// </summary>
		private IField inflowCountField;

		/// <summary>
		/// Passes all inputs to the base class, then selects the manhole and catch basin
		/// notification group used by this validator.
		/// </summary>
		public CatchbasinValidation(DomainNetworkElementInput networkinput,
			SupportElementElementInput supportinput,
			InputData inputData,
			IUserNotificationManager userNotificationMan,
			IDictionary numericFormatterMap,
			License license)
			:base(networkinput, supportinput, inputData,
			userNotificationMan, numericFormatterMap, license)
		{
			InitializeNotifications( (int)ComponentNotification.MANHOLE_CATCHBASIN );
		}
		
		/// <summary>
		/// Reads the label through CatchbasinElement, so the element is loaded for the current id
		/// on first use.
		/// </summary>
		string Label
		{
			get
			{
				return CatchbasinElement.Label;
			}
		}

		/// <summary>
		/// Lazily looks up the element by id in the catch basin manager. The cached value is valid
		/// only for the id in use when it was loaded, which is why Validate clears it before
		/// switching ids.
		/// </summary>
		CatchBasinElement CatchbasinElement
		{
			get
			{
				if( catchbasinEle == null )
					catchbasinEle = (CatchBasinElement)networkinput.DomainDataSet.CatchBasinElementManager.Element( id );

				return catchbasinEle;
			}
		}

		/// <summary>
		/// The parameterless override has an empty body. All checks run through Validate(int,
		/// IList), which supplies the element id they need.
		/// </summary>
		public override void Validate()
		{
		}

		/// <summary>
		/// Entry point for one catch basin. Notifications accumulate in the caller's list, so a
		/// caller can pass the same list for many elements.
		/// </summary>
		public void Validate( int id, IList userNotificationList )
		{
			// The list is assigned before any check runs because every check adds to
			// UserNotifications.
			UserNotifications = userNotificationList;
			// Clears the cache before the id changes; otherwise CatchbasinElement would keep
			// returning the previous element's data.
			catchbasinEle = null;

			this.id = id;
			// The checks run in a fixed order and each reads the shared id. In the code shown,
			// every check passes false as the inCalculation flag to the validators it calls.
			ValidateSizes();
			ValidateElevations();
			ValidateSurfaceStorage();
			ValidateInflow();
			ValidateInletType();
			// Empty in this class. Subclasses can override it to add their own flow checks to the
			// sequence.
			ValidateSanitaryFlow();
			ValidateHeadLoss();
			ValidateCatalogInletData();
		}

		/// <summary>
		/// Checks dimensions according to the structure shape. Shapes other than circular and box
		/// get no size check.
		/// </summary>
		private void ValidateSizes()
		{
			double lengthOrDiameter;
			double width;
			// For a circular structure both outputs hold the diameter. For a box they hold the
			// length and the width.
			GetMaholeCatchBasinNodeLength(out lengthOrDiameter, out width);

			// The shape is read again here to choose the validator that matches the meaning of
			// lengthOrDiameter.
			GravityStructureType type = networkinput.GravityStructureInput().GravityStructureType(id);
			
			if (type == GravityStructureType.Circular)
			{
				ManholeCatchbasinPhysicalValidation.ValidateCircularDiameter(scenarioId, id, 
					lengthOrDiameter, ManholeCatchbasinTypeEnum.Catchbasin, inputData, UserNotifications, 
					NumericFormatterMap, false);
			}
			else if (type == GravityStructureType.Box)
			{
				ManholeCatchbasinPhysicalValidation.ValidateBoxLengthAndWidth(scenarioId, id, lengthOrDiameter, 
					width, ManholeCatchbasinTypeEnum.Catchbasin, inputData, UserNotifications,
					NumericFormatterMap, false);
			}
		}

		/// <summary>
		/// Returns the plan dimensions for the current id. For example, a circular structure with
		/// diameter 4 gives (4, 4), a 5 by 3 box gives (5, 3), and any other shape gives (0, 0).
		/// </summary>
		private void GetMaholeCatchBasinNodeLength(out double lengthOrDiameter, out double width)
		{
			GravityStructureType type = NetworkInput.GravityStructureInput().GravityStructureType(id);
			
			if (type == GravityStructureType.Circular)
			{
				lengthOrDiameter = NetworkInput.GravityStructureInput().CircularStructureType_Diameter(id);

				// The width mirrors the diameter, so callers always receive a consistent pair for
				// a circular structure.
				width = lengthOrDiameter;
				return;
			}
			else if (type == GravityStructureType.Box)
			{
				lengthOrDiameter = NetworkInput.GravityStructureInput().BoxStructureType_Length(id);

				width = NetworkInput.GravityStructureInput().BoxStructureType_Width(id);
				return;
			}
			// Fallback for other shapes. Both out parameters must be assigned before the method
			// returns, and ValidateSizes does not use these values for such shapes.
			lengthOrDiameter = 0;
			width = 0; 
		}

		/// <summary>
		/// Collects invert, ground and rim elevations and validates them together, so their
		/// relationships can be checked in one place.
		/// </summary>
		private void ValidateElevations()
		{
			double invertElevation = networkinput.GravityNodeInput().Physical_InvertElevation(id);

			double groundElevation = networkinput.BaseNodeInput().Physical_GroundElevation(id);

			double rimElevation;
			// When the set-rim-to-ground flag is on, the stored rim value is ignored. For example,
			// ground 100.5 gives rim 100.5 whatever rim elevation is stored.
			if (networkinput.GravitySurfaceStructureInput().Physical_SetRimToGroundElevation(id))
				rimElevation = groundElevation;
			else
				rimElevation = networkinput.GravitySurfaceStructureInput().Physical_RimElevation(id);

			ManholeCatchbasinPhysicalValidation.ValidateElevations(scenarioId, id, 
				invertElevation, rimElevation, 
				groundElevation, ManholeCatchbasinTypeEnum.Catchbasin, inputData, 
				UserNotifications, NumericFormatterMap, false);
		}

		/// <summary>
		/// Only the depth-area storage type has a list to check. Other storage types pass without
		/// notifications from this method.
		/// </summary>
		private void ValidateSurfaceStorage()
		{
			if (networkinput.GravityStructureInput().SurfaceStorageType(id) == 
				SurfaceStorageTypeEnum.SurfaceDepthAreaType)
			{
				// The depth-area list comes from the element itself, which is loaded through the
				// lazy CatchbasinElement property.
				ICollectionFieldListManager depthAreaListManager = CatchbasinElement.SurfaceDepthAreaList;
				SurfaceStorageValidation.Validate(scenarioId, depthAreaListManager, id, 
					inputData, UserNotifications, NumericFormatterMap, false);
			}
		}

		/// <summary>
		/// Validates the element's inflow list only when its count is positive. A count of zero
		/// skips the check entirely.
		/// </summary>
		private void ValidateInflow()
		{
			if ((int)InflowCountField.GetValue( ID ) > 0)
			{
				ICollectionFieldListManager inflowList = CatchbasinElement.InflowList;

				// Passes the catch basin manager's inflow list field, cast to the inflow
				// collection interface, together with this element's own list.
				InflowValidation.Validate( scenarioId, (IInflowListCollectionField)networkinput.DomainDataSet.CatchBasinElementManager.InflowListField,
					inflowList, DomainElementType.CatchBasinElementManager, id, inputData, UserNotifications, 
					NumericFormatterMap, false );
			}
		}

		/// <summary>
		/// Validates the catalog inlet referenced by the catch basin. First it confirms that the
		/// catalog record exists. Then it checks the structure length and width and the data that
		/// belongs to the inlet type. Finally it validates the intercept gutter into a new
		/// GVFInlet. Nothing past the existence check runs when the reference is missing.
		/// </summary>
		protected virtual void ValidateCatalogInletType()
		{
			bool catalogExists = false;

			int catalogInletId = 0;
			IField catalogInletField = networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField( "CatalogInletType_InletID", "Physical" );
			// The stored value is taken only when it is a boxed int. A null or any other value
			// leaves the id at 0, which the existence check reports as catalog inlet data not set.
			object inletValueObject = catalogInletField.GetValue( id );

			if (inletValueObject != null && inletValueObject is int)
				catalogInletId = (int)inletValueObject;

			catalogExists = ValidateIfReferencedCatalogInletExists( scenarioId, networkinput, 
				id, catalogInletId, UserNotifications, false );

			// The remaining checks index catalog records by catalogInletId, so they run only once
			// that record is known to exist.
			if (catalogExists)
			{
				// The inlet location comes from the catch basin, not the catalog. The curb checks
				// use it to choose their throat-angle rules.
				InletLocation inletLocation = (InletLocation)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField( "InletLocation", "Physical" ).GetValue( id );

				ISupportElementManager catalogInletManager = networkinput.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager);
				// Inlet type and structure dimensions are read from the catalog inlet support
				// element by its catalog id.
				SupportInletTypeEnum inletType = (SupportInletTypeEnum)catalogInletManager.SupportElementField("InletType").GetValue(catalogInletId);
				double inletLength = (double)catalogInletManager.SupportElementField("Inlet_StructureLength").GetValue(catalogInletId);
				double inletWidth = (double)catalogInletManager.SupportElementField("Inlet_StructureWidth").GetValue(catalogInletId);

				// A non-positive structure length or width is reported at Information level and
				// does not stop the type-specific checks below.
				if (inletLength <= 0)
				{
					IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Information, MessageKeys.CatalogInlet_StructureLength_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.CATALOG_INLET_DATA).ToString(CultureInfo.InvariantCulture), scenarioId);
					UserNotifications.Add(notification);
				}

				if (inletWidth <= 0)
				{
					IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Information, MessageKeys.CatalogInlet_StructureWidth_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.CATALOG_INLET_DATA).ToString(CultureInfo.InvariantCulture), scenarioId);
					UserNotifications.Add(notification);
				}

				//Intercept Gutter Shape Object must be constructed for all type of inlets, 
				//this GVFInlet is related to all GVF based methods.
				GVFInlet inlet = new GVFInlet();

				// A combination inlet runs both the curb and the grate checks. A ditch inlet
				// reuses the grate checks. Inlet types not listed here get no type-specific check.
				switch (inletType)
				{
					case SupportInletTypeEnum.Combination:
						ValidateCurbInletSupportData(catalogInletManager, catalogInletId, inletLocation);
						ValidateGrateInletSupportData(catalogInletManager, catalogInletId);
						break;
					case SupportInletTypeEnum.CurbInlet:
						ValidateCurbInletSupportData(catalogInletManager, catalogInletId, inletLocation);
						break;
					case SupportInletTypeEnum.DitchInlet:
						ValidateDitchInletSupportData(catalogInletManager, catalogInletId);
						break;
					case SupportInletTypeEnum.GrateInlet:
						ValidateGrateInletSupportData(catalogInletManager, catalogInletId);
						break;
					case SupportInletTypeEnum.Slot:
						ValidateSlotInletSupportData(catalogInletManager, catalogInletId);
						break;
					case SupportInletTypeEnum.GenericInletType:
						ValidateGenericInletTypeSupportData(catalogInletManager, catalogInletId, false);
						break;
					case SupportInletTypeEnum.DepthCapturedFlowInletType:
						ValidateDepthCapturedFlowTypeSupportData(catalogInletManager, catalogInletId, false);
						break;
				}

				// Runs after the inlet-type checks and fills the new inlet by reference with the
				// gutter values it reads.
				ValidateCatchBasinInterceptGutterShapeData(ScenarioId, NetworkInput, ref inlet,
						id, UserNotifications, NumericFormatterMap, false);
			}
		}

		#region Intercept Gutter Shape Related Validation

		/// <summary>
		/// Handles user-defined gutters. It stores the shape on the inlet, then reads and validates
		/// the fields for that shape.
		/// </summary>
		private static void ValidateInterceptGutterUserDefinedData(int scenarioID, DomainNetworkElementInput networkInput, 
			ref GVFInlet inlet, int catchBasinID, IList userNotifications, IDictionary numericFormatterMap, 
			bool inCalculation)
		{
			GutterShapeTypeEnum gutterShapeType
				= (GutterShapeTypeEnum)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField("GutterShape", "Physical").GetValue(catchBasinID);
			// The shape is stored first because later checks, including the irregular-gutter test
			// in the caller, read it from the inlet.
			inlet.InterceptGutter.GutterShapeType = gutterShapeType;

			switch( gutterShapeType )
			{
				// The curb cross slope is read with the working unit set to percent, so the value
				// is in percent.
				case GutterShapeTypeEnum.VShapedGutter:
					IUnitizedField unitizedCrossSlope = (IUnitizedField)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField("VShapedGutterType_CurbCrossSlope", "Physical");
					unitizedCrossSlope.WorkingUnitIndex = UnitConversionManager.UnitIndex.PercentPercent;
					double curbCrossSlope = unitizedCrossSlope.GetDoubleValue(catchBasinID);
					inlet.InterceptGutter.CurbCrossSlope = curbCrossSlope;
					// The conventional gutter reader runs first so that RoadCrossSlope is on the
					// inlet before the V-shaped check compares it with the curb cross slope.
					ValidateUserDefinedConventionalGutterData(scenarioID, networkInput, ref inlet, catchBasinID, 
						userNotifications, numericFormatterMap, inCalculation);
					GutterLinkValidation.ValidateVShapedGutterData(scenarioID, catchBasinID, 
						inlet.InterceptGutter.CurbCrossSlope, inlet.InterceptGutter.RoadCrossSlope,
						userNotifications, numericFormatterMap, inCalculation);
					break;
				case GutterShapeTypeEnum.ConventionalGutter:
					ValidateUserDefinedConventionalGutterData(scenarioID, networkInput, ref inlet, catchBasinID, 
						userNotifications, numericFormatterMap, inCalculation);
					break;
				case GutterShapeTypeEnum.TrapezoidalDitch:
					ValidateUserDefinedTrapezoidalShapeData(scenarioID, networkInput, ref inlet, catchBasinID, 
						userNotifications, numericFormatterMap, inCalculation);
					break;
				case GutterShapeTypeEnum.ParabolicGutter:
					ValidateUserDefinedParabolicGutterData(scenarioID, networkInput, ref inlet, catchBasinID, 
						userNotifications, numericFormatterMap, inCalculation);
					break;
				default:
					int catalogGutterId = 0;
					GutterLinkValidation.ValidateIfReferencedGutterCatalogExists( scenarioID, networkInput, catchBasinID, 
						catalogGutterId, userNotifications, inCalculation );
					break;
			}
		}

		/// <summary>
		/// Reads the ditch bottom width and both side slopes into the inlet, then checks them
		/// against the inlet width and the general trapezoid rules.
		/// </summary>
		private static void ValidateUserDefinedTrapezoidalShapeData(int scenarioID, DomainNetworkElementInput networkInput,
			ref GVFInlet inlet, int catchBasinID, IList userNotificationList, IDictionary numericFormatterMap, 
			bool inCalculation)
		{
			double leftSlope = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "GutterShapeType_LeftSideSlope", "Physical" ).GetValue(catchBasinID);
			inlet.InterceptGutter.LeftSideSlope = leftSlope;

			double rightSlope = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "GutterShapeType_RightSideSlope", "Physical" ).GetValue(catchBasinID);
			inlet.InterceptGutter.RightSideSlope = rightSlope;

			double bottomWidth = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_DitchBottomWidth", "Physical" ).GetValue(catchBasinID);
			inlet.InterceptGutter.DitchBottomWidth = bottomWidth;

			// The ditch bottom must be at least as wide as the inlet. For example, a bottom width
			// of 2 with an inlet width of 3 adds an error and throws during calculation.
			if (bottomWidth < inlet.InletWidth)
			{
				IUserNotification notification = new CalculationUserNotification(0,
					NotificationLevel.Error,
					MessageKeys.Inlet_BottomWidthLessThanInletWidth.ToString(),
					"HydraulicsValidationSource",
					catchBasinID,
					((int)ComponentNotification.INLET_BOTTOM_WIDTH).ToString(
					CultureInfo.InvariantCulture),
					scenarioID);
				userNotificationList.Add(notification);

				if (inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}

			// Validates the stored bottom width and side slopes through the shared trapezoidal
			// cross-section check, under the catch basin element type.
			LinkValidation.ValidateTrapezoidalCrossSectionData(scenarioID, catchBasinID, DomainElementType.CatchBasinElementManager,
				inlet.InterceptGutter.DitchBottomWidth, 
				1.0, inlet.InterceptGutter.LeftSideSlope, inlet.InterceptGutter.RightSideSlope,
				userNotificationList, numericFormatterMap, inCalculation);
		}

		private static void ValidateUserDefinedParabolicGutterData(int scenarioID, DomainNetworkElementInput networkInput,
			ref GVFInlet inlet, int catchBasinID, IList userNotificationList, IDictionary numericFormatterMap, 
			bool inCalculation)
		{
			// For parabolic gutters, we only care about the downstream gutter, if it's the same type.
			// In this case, that means that the upstream gutter is parabolic as well.
			if (!inlet.InterceptGutter.UseUpInletGutterData  )
				return;

			// Height and width are copied onto the inlet before validation, so the inlet holds
			// them even when they fail the check.
			double height = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "ParabolicGutterType_Height", "Physical" ).GetValue(catchBasinID);
			inlet.InterceptGutter.ParabolicHeight = height;

			double width = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "ParabolicGutterType_Width", "Physical" ).GetValue(catchBasinID);
			inlet.InterceptGutter.ParabolicWidth = width;

			GutterLinkValidation.ValidateParabolicGutterData(scenarioID, catchBasinID, 
				inlet.InterceptGutter.ParabolicHeight, inlet.InterceptGutter.ParabolicWidth, 
				userNotificationList, numericFormatterMap, inCalculation);
		}

		/// <summary>
		/// Reads the road slope and the depressed-gutter settings into the inlet. The gutter cross
		/// slope defaults to the road slope and is replaced only for a depressed gutter.
		/// </summary>
		private static void ValidateUserDefinedConventionalGutterData(int scenarioID, DomainNetworkElementInput networkInput,
			ref GVFInlet inlet, int catchBasinID, IList userNotificationList,
			IDictionary numericFormatterMap, bool inCalculation)
		{
			double roadCrossSlope = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_RoadCrossSlope", "Physical" ).GetValue(catchBasinID);

			inlet.InterceptGutter.RoadCrossSlope = roadCrossSlope;

			bool isDepressed = (bool)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_DepressedGutter", "Physical" ).GetValue(catchBasinID);
			// Default for a gutter that is not depressed. For example, a road slope of 0.02 with
			// no depression leaves the gutter slope at 0.02, and GutterWidth keeps whatever value
			// the inlet already held.
			inlet.InterceptGutter.GutterCrossSlope = roadCrossSlope;
			inlet.InterceptGutter.IsGutterDepressed = isDepressed;

			if (isDepressed) 
			{
				double gutterCrossSlope = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_GutterCrossSlope", "Physical" ).GetValue(catchBasinID);

				inlet.InterceptGutter.GutterCrossSlope = gutterCrossSlope;

				double gutterWidth = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_GutterWidth", "Physical" ).GetValue(catchBasinID);

				inlet.InterceptGutter.GutterWidth = gutterWidth;
			}

			// Passes the values now on the inlet, so a depressed gutter is validated with its own
			// slope and width and any other gutter with the defaults.
			GutterLinkValidation.ValidateConventionalGutterData( scenarioID, catchBasinID, 
				inlet.InterceptGutter.RoadCrossSlope, inlet.InterceptGutter.IsGutterDepressed,
				inlet.InterceptGutter.GutterWidth, inlet.InterceptGutter.GutterCrossSlope,
				userNotificationList, numericFormatterMap, inCalculation);
		}

		/// <summary>
		/// Validates the intercept gutter of a catch basin, either from a catalog gutter or from
		/// user-defined shape fields. After either branch it applies the irregular-gutter check and
		/// the ditch-inlet shape check to whatever the inlet now holds.
		/// </summary>
		public static void ValidateCatchBasinInterceptGutterShapeData( int scenarioID, DomainNetworkElementInput networkInput,
			ref GVFInlet inlet, int elementID, IList userNotifications, IDictionary numericFormatterMap,
			bool inCalculation )
		{
			// Only the value 1 selects the catalog branch. Every other value goes to the
			// user-defined branch.
			int gutterType = (int)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "InletGutterType", "Physical" ).GetValue(elementID); //InletGutterTypeEnum

			if (gutterType == 1) // catalog gutter
			{
				int catalogIndex = 0;
				IField gutterCatalogField = networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField("CatalogGutterType_CatalogGutterID", "Physical");
				object gutterCatalogIDObject = gutterCatalogField.GetValue(elementID);

				// Like the catalog inlet id, a null or non-int value leaves the index at 0.
				if (gutterCatalogIDObject != null && gutterCatalogIDObject is int)
					catalogIndex = (int)gutterCatalogIDObject;

				// Reports a missing catalog gutter. With an index of 0 the method then returns,
				// which also skips the irregular and ditch checks at the end.
				GutterLinkValidation.ValidateIfReferencedGutterCatalogExists(scenarioID, networkInput, elementID, catalogIndex,
					userNotifications, inCalculation);

				if (catalogIndex == 0)
					return;

				// A fresh gutter is filled by the catalog validation and then replaces the inlet's
				// intercept gutter as a whole, so any gutter values set earlier are discarded.
				GVFGutter theGutter = new GVFGutter();

				GutterLinkValidation.ValidateGutterReferencedCatalogData(scenarioID, 
					networkInput, inlet, ref theGutter, catalogIndex, 
					userNotifications, numericFormatterMap, inCalculation);
				inlet.InterceptGutter = theGutter;

				//In the end, look at sump state to check on longitudinal slope (we need slope) and Bottom Width (for ditch inlet)
				//These two pieces of information is defined by onGrade object.
				if (inlet.InletLoc == InletLoc.OnGrade)
				{
					// The slope comes from the catch basin, not the catalog. It is stored on the
					// gutter even when it fails the check and no exception was thrown.
					double longSlope = (double)networkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "OnGradeType_LongitudinalSlope", "Physical" ).GetValue(elementID);
					if (longSlope <= 0) 
					{
						IUserNotification notification = new CalculationUserNotification( 0,
							NotificationLevel.Error,
							MessageKeys.Inlet_LongSlopeError.ToString(),
							"HydraulicsValidationSource",
							elementID,
							((int)ComponentNotification.OPEN_INLET_LONG_SLOPE).ToString(
								CultureInfo.InvariantCulture),
							scenarioID);

						userNotifications.Add(notification);

						if (inCalculation)
							throw new ValidationException(TextManager.Current[notification.MessageKey]);
					}

					inlet.InterceptGutter.GutterLongSlope = longSlope;

					// Manning's n comes from the catalog gutter record selected by catalogIndex,
					// read as a double through the unitized field.
					ISupportElementManager catalogGutterMan = networkInput.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter);
					double manningsN = ((IUnitizedField)catalogGutterMan.SupportElementField("CatalogGutter_ManningsN")).GetDoubleValue( catalogIndex );
					if (manningsN <= 0)
					{
						IUserNotification notification = new CalculationUserNotification(0,
							NotificationLevel.Error,
							MessageKeys.Inlet_ManningsNError.ToString(),
							"HydraulicsValidationSource",
							elementID,
							((int)ComponentNotification.INLET_MANNINGS_N).ToString(
							CultureInfo.InvariantCulture),
							scenarioID);

						userNotifications.Add(notification);

						if (inCalculation)
							throw new ValidationException(TextManager.Current[notification.MessageKey]);
					}

					inlet.InterceptGutter.GutterManning = manningsN;
				}
			}
			else
			{
				ValidateInterceptGutterUserDefinedData(scenarioID, networkInput, ref inlet, elementID, userNotifications, numericFormatterMap,
					inCalculation);
			}

			// Checked after both branches because either the catalog data or the user-defined
			// shape can set the shape to irregular.
			if (inlet.InterceptGutter.GutterShapeType == GutterShapeTypeEnum.IrregularGutter)
			{
				GutterLinkValidation.IrregularInterceptGutterNotSupported(scenarioID, elementID,
					userNotifications, numericFormatterMap, inCalculation);
			}

			// All three conditions must hold: a valid inlet method, inlet type 2 (marked as a
			// ditch inlet), and a gutter that is not trapezoidal. This notification uses literal
			// strings for its message key and component id.
			if (inlet.aInletMethod == InletMethod.Valid_Inlet)
				if(inlet.InletType == 2)	// ditch inlet
					if (inlet.InterceptGutter.GutterShapeType != GutterShapeTypeEnum.TrapezoidalDitch)
					{
						IUserNotification notification = new CalculationUserNotification( 0,
							NotificationLevel.Error,
							"DitchInletRequiresDitchShapedGutter",
							"HydraulicsValidationSource",
							elementID,
							"DitchInletRequiresDitchShapedGutter",
							scenarioID);
						userNotifications.Add(notification);

						if (inCalculation)
							throw new ValidationException(TextManager.Current[notification.MessageKey]);
					}
		}

		#endregion

		#region Catalog Inlet Type Related Validation

		/// <summary>
		/// Copies the catalog inflow versus captured flow curve into two arrays and passes them to
		/// the static rating-curve validator for the current catch basin.
		/// </summary>
		protected void ValidateGenericInletTypeSupportData( ISupportElementManager catalogInletElementManager, 
			int catalogInletID, bool isInCalculation )
		{
			IField rateingCurveField = catalogInletElementManager.SupportElementField("InletInflowCaptureCurve");
			// The curve field's value for this catalog inlet is a list manager, and the two
			// columns are read through it.
			ICollectionFieldListManager listManager = (ICollectionFieldListManager)rateingCurveField.GetValue( catalogInletID );
			IField flowToInlet = listManager.Field("InletInflowCaptureCurve_FlowToInlet");
			IField inletInterceptedFlow = listManager.Field("InletInflowCaptureCurve_FlowCaptured");

			//There are other places which are unit sensitive the inflow and captured inflow in Catalog Inlet data set is in CFS unit, 
			//unit should be forced to be CFS
			((IUnitizedField)flowToInlet).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			((IUnitizedField)inletInterceptedFlow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IField listCountField = catalogInletElementManager.SupportElementField("InletInflowCaptureCurveCount");
			// The stored point count, not the dictionary size, sets the array length. The loop
			// therefore expects both dictionaries to hold entries keyed 0 through numberOfPoint -
			// 1.
			int numberOfPoint = (int)listCountField.GetValue( catalogInletID );

			IDictionary inflowDictionary = flowToInlet.GetValues();
			IDictionary capturedFlowDictionary = inletInterceptedFlow.GetValues();

			double[] inflow = new double[numberOfPoint];
			double[] capturedFlows = new double[numberOfPoint];

			for (int i = 0; i < numberOfPoint; i++)
			{
				inflow[i] = (double)inflowDictionary[i];
				capturedFlows[i] = (double)capturedFlowDictionary[i];
			}

			//Unit converted now, throw the rating curve in.
			ValidateCatalogInletInflowCapturedRatingCurve(catalogInletElementManager, 
				scenarioId, id, inflow, capturedFlows, inputData, UserNotifications, 
				NumericFormatterMap, isInCalculation);
		}

		/// <summary>
		/// Builds depth and captured flow arrays from the catalog curve, with depth in feet and
		/// flow in cubic feet per second, and validates them. The catalog id is passed on so that a
		/// curve with too few points can be reported under the catalog inlet's label.
		/// </summary>
		public void ValidateDepthCapturedFlowTypeSupportData( ISupportElementManager InletManager, 
			int catalogInletID, bool isInCalculation )
		{
			IField rateingCurveField = InletManager.SupportElementField("DepthCapturedFlowCurve");
			ICollectionFieldListManager listManager = (ICollectionFieldListManager)rateingCurveField.GetValue( catalogInletID );
			IField depth = listManager.Field("DepthCapturedFlowCurve_Depth");
			IField capturedFlow = listManager.Field("DepthCapturedFlowCurve_CapturedFlow");

			((IUnitizedField)depth).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			((IUnitizedField)capturedFlow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IField listCountField = InletManager.SupportElementField("DepthCapturedFlowCurveCount");
			// As in the generic inlet method, the count field sizes the arrays, and both
			// dictionaries must have keys 0 through count - 1.
			int numberOfPoint = (int) listCountField.GetValue( catalogInletID );
			IDictionary depthDictionary = depth.GetValues();
			IDictionary capturedFlowDictionary = capturedFlow.GetValues();

			double[] dep = new double[numberOfPoint];
			double[] capturedF = new double[numberOfPoint];

			for (int i = 0; i < numberOfPoint; i++)
			{
				dep[i] = (double)depthDictionary[i];
				capturedF[i] = (double)capturedFlowDictionary[i];
			}

			ValidateCatalogInletDepthCapturedRatingCurve(InletManager, scenarioId, id, catalogInletID,
				dep, capturedF, inputData, UserNotifications, NumericFormatterMap, isInCalculation);
		}

		/// <summary>
		/// The slot width comes from the catalog inlet, while the slot length comes from the catch
		/// basin itself. Each must be positive.
		/// </summary>
		protected void ValidateSlotInletSupportData( ISupportElementManager catalogInletElementManager, int catalogInletID )
		{
			double slotWidth = (double)catalogInletElementManager.SupportElementField("SlotType_SlotWidth").GetValue(catalogInletID);

			if (slotWidth <= 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.SlotInlet_SlotWidth_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_SLOT_WIDTH).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}

			double cbSlotLength = (double)NetworkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_SlotLength", "Physical" ).GetValue(ID);
			if (cbSlotLength <= 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.SlotInlet_SlotLength_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_SLOT_LENGTH).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}
		}

		/// <summary>
		/// A ditch inlet uses exactly the grate checks.
		/// </summary>
		protected void ValidateDitchInletSupportData( ISupportElementManager catalogInletElementManager, int catalogInletID )
		{
			ValidateGrateInletSupportData(catalogInletElementManager, catalogInletID);
		}

		/// <summary>
		/// The grate width comes from the catalog, and the grate length and clogging factor come
		/// from the catch basin. No branch throws; every problem is added as an Error notification.
		/// </summary>
		protected void ValidateGrateInletSupportData( ISupportElementManager catalogInletElementManager, int catalogInletID )
		{
			double grateWidth = (double)catalogInletElementManager.SupportElementField("InletType_GrateWidth").GetValue(catalogInletID);
			if (grateWidth <= 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.GrateInlet_GrateWidth_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_GRATE_WIDTH).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}

			//Grate length is in cb element.
			double cbGrateLength = (double)NetworkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_GrateLength", "Physical" ).GetValue(id);
			if (cbGrateLength <= 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.GrateInlet_GrateLength_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_GRATE_LENGTH).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}

			double cloggingFactor = (double)NetworkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_GrateCloggingFactor", "Physical" ).GetValue(id);
			// The clogging factor must lie in the range 0 to 100 inclusive. For example, 100
			// passes, while 101 and -1 are each reported.
			if (cloggingFactor < 0 || cloggingFactor > 100)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.GrateInlet_ClogggingFactor_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_GRATE_CLOGGING_FACTOR).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}
		}

		/// <summary>
		/// Checks the curb-opening data. Depression widths may be zero but not negative, the
		/// opening height and length must be positive, and the throat angle is checked only for
		/// some throat types.
		/// </summary>
		protected void ValidateCurbInletSupportData( ISupportElementManager catalogInletElementManager, int catalogInletID, 
			InletLocation inletLocation )
		{
			double depression = (double)catalogInletElementManager.SupportElementField("InletType_DepressionWidth").GetValue(catalogInletID);
			// Zero is accepted here, so only a negative depression width is an error. The local
			// depression check below follows the same rule.
			if (depression < 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.CurbInlet_GutterDepression_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_CURB_DEPRESSION_WIDTH).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}

			double curbDepression = (double)catalogInletElementManager.SupportElementField("InletType_LocalDepression").GetValue(catalogInletID);
			if (curbDepression < 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.CurbInlet_CurbDepression_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_CURB_DEPRESSION).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}

			double variableThroatHeight = (double)catalogInletElementManager.SupportElementField("InletType_CurbOpeningHeight").GetValue(catalogInletID);
			// Unlike the depressions, an opening height of zero is reported.
			if (variableThroatHeight <= 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.CurbInlet_CurbOpeningHeight_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_CURB_OPENING_HEIGHT).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}

			double throatAngle = (double)catalogInletElementManager.SupportElementField("InletType_ThroatAngle").GetValue(catalogInletID);
			CurbInletThroatTypeEnum catInletType = (CurbInletThroatTypeEnum)catalogInletElementManager.SupportElementField("CurbInletThroatType").GetValue(catalogInletID);

			// Configured and custom throat types skip the throat-angle checks entirely.
			if (catInletType != CurbInletThroatTypeEnum.ConfiguredInlet && catInletType != CurbInletThroatTypeEnum.CustomInlet)
			{
				//First make sure that non variable throat angle type inlet has throat angle either configured in catalog or manualled
				//typed in by user.
				//This is only required for an on-grade inlet, but not for an in-sump inlet
				if (throatAngle < 0 && inletLocation == InletLocation.OnGrade)
				{
					// On grade, a negative angle is only a Warning.
					IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Warning, MessageKeys.ThroatAngleNoDefined.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_CURB_THROAT_ANGLE).ToString(CultureInfo.InvariantCulture), scenarioId);
					UserNotifications.Add(notification);
				}
				else if ((throatAngle < 0 || throatAngle > 90) &&  inletLocation == InletLocation.InSag)
				{
					// In sag, any angle outside 0 to 90 is an Error. For example, 95 in sag is
					// reported, but 95 on grade is not.
					IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.ThroatAngleNoDefined.ToString(), "HydraulicsValidationSource", id, 
						((int)ComponentNotification.INLET_CURB_THROAT_ANGLE).ToString(CultureInfo.InvariantCulture), scenarioId);
					UserNotifications.Add(notification);
				}
			}

			// The opening length is read from the catch basin, not the catalog.
			double cbCurbOpeningLength = (double)NetworkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "Physical_CurbOpeningLength", "Physical" ).GetValue(id);
			if (cbCurbOpeningLength <= 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, NotificationLevel.Error, MessageKeys.CurbInlet_CurbOpeningLength_Error.ToString(), "HydraulicsValidationSource", id, ((int)ComponentNotification.INLET_OPENING_LENGTH).ToString(CultureInfo.InvariantCulture), scenarioId);
				UserNotifications.Add(notification);
			}
		}

		#endregion

		#region Validate Overriding Inlet Flows

		/// <summary>
		/// Reports each positive override value as an Information notification. Zero or negative
		/// values add nothing, and no branch throws.
		/// </summary>
		public static void ValidateSTMCCatchbasinFlows( double additionalCarryover, double knownFlow, 
			double additionalSubsurface, int scenarioId, int catchBasinId, 
			IList userNotificationList, bool inCalculation )
		{
			if (additionalCarryover > 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, 
					NotificationLevel.Information,
					MessageKeys.Inlet_AdditionalCarryover.ToString(),
					"HydraulicsValidationSource",
					catchBasinId,
					((int)ComponentNotification.INLET_ADDITIONAL_CARRYOVER).ToString(CultureInfo.InvariantCulture),
					scenarioId );
				userNotificationList.Add(notification);
			}

			if (knownFlow > 0)
			{
				IUserNotification notification = new CalculationUserNotification(0, 
					NotificationLevel.Information,
					MessageKeys.Inlet_Flow.ToString(),
					"HydraulicsValidationSource",
					catchBasinId,
					((int)ComponentNotification.INLET_OVERRIDE_FLOW).ToString(CultureInfo.InvariantCulture),
					scenarioId );
				userNotificationList.Add(notification);
			}

			if (additionalSubsurface > 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, 
					NotificationLevel.Information,
					MessageKeys.Inlet_AdditionalSubsurface.ToString(),
					"HydraulicsValidationSource",
					catchBasinId,
					((int)ComponentNotification.INLET_ADDITIONAL_SUBSURFACE).ToString(CultureInfo.InvariantCulture),
					scenarioId );
				userNotificationList.Add(notification);
			}
		}

		#endregion

		#region Validation

		/// <summary>
		/// Returns true only when the id is nonzero and the inlet manager contains it. An id of 0
		/// fails at once without querying the manager.
		/// </summary>
		public static bool ValidateIfReferencedCatalogInletExists(  int scenarioId, DomainNetworkElementInput networkinput, 
			int catchBasinId, int catalogInletId, IList userNotificationList, bool inCalculation )
		{
			if ( catalogInletId == 0 || !networkinput.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager).Exists(catalogInletId) )
			{
				IUserNotification notification = new CalculationUserNotification( 0, 
					NotificationLevel.Error,
					MessageKeys.CatalogInletDataNotSet.ToString(),
					"HydraulicsValidationSource",
					catchBasinId,
					((int)ComponentNotification.CATALOG_INLET_TYPE).ToString(CultureInfo.InvariantCulture),
					scenarioId);

				userNotificationList.Add(notification);

				// During calculation the notification is added before the throw, so the list still
				// records the failure.
				if (inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);

				return false;
			}
			return true;
		}

		/// <summary>
		/// Validates the data for the catch basin's inlet type. Types not matched by any branch get
		/// no inlet check here.
		/// </summary>
		public void ValidateInletType()
		{
			InletTypeEnum inletType = NetworkInput.CatchBasinElementInput().InletType(id);

			if (inletType == InletTypeEnum.MaximumCapacityType)
			{
				// The maximum inflow is passed unconverted to the static capacity check, which
				// reports only negative values.
				double maximumInflow = NetworkInput.CatchBasinElementInput().MaximumCapacityType_MaximumInflow(id);
				ValidateCatchbasinInletCapacity( scenarioId, id, maximumInflow, inputData, UserNotifications, NumericFormatterMap, false );
			}
			else if (inletType == InletTypeEnum.HydrologicRatingCurveType)
			{
				int totalPoints = NetworkInput.CatchBasinElementInput().HydologicRatingCurveListItemCount(id);
				// A curve needs at least two points. For example, a one-point curve adds the
				// missing rating curve error and skips the per-point checks.
				if (totalPoints < 2)
				{
					ValidateNoInletRatingCurve(scenarioId, id, inputData, UserNotifications, NumericFormatterMap, false);
				}
				else 
				{
					IField field = networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField( "HydologicRatingCurveListItem", "Physical" );
					ICollectionFieldListManager listManager = (ICollectionFieldListManager)field.GetValue( id );
					IField totalInlerFlow = listManager.Field("HydologicRatingCurveListItem_TotalInletInflow");
					IField inletCapture = listManager.Field("HydologicRatingCurveListItem_InletCapture");

					IDictionary inflowDic = totalInlerFlow.GetValues();
					IDictionary capturedDic = inletCapture.GetValues();

					// Values come through ValidationUtility.GetValuesFromHashtable rather than the
					// count-driven loop used for catalog curves.
					double[] inflow = ValidationUtility.GetValuesFromHashtable(inflowDic);
					double[] capturedFlow = ValidationUtility.GetValuesFromHashtable(capturedDic);

					ValidateCatchbasinInletRatingCurve(scenarioId, id, inflow, capturedFlow, 
						inputData, UserNotifications, NumericFormatterMap, false);
				}
			}
			else if( inletType == InletTypeEnum.HEC22CatalogInletType)
			{
				double[] catalogCapturedInflow = null;
				double[] catalogIntercepted = null;
				double[] catalogCapturedInflow_2 = null;
				double[] catalogIntercepted_2 = null;
				double[] catalogInflow_2 = null;
				double[] catalogCapturedFlow_2 = null;

				//SupportInlet(type), InletLoc(onGrade or InSump), longitudinal slope, manning N
				InletLocation inletLocation = ((InletLocation)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField( "InletLocation", "Physical" ).GetValue(id));
				switch (inletLocation)
				{
					case InletLocation.OnGrade:
					{
						//longitudinal Slope validation.
						double longSlope = (double)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField( "OnGradeType_LongitudinalSlope", "Physical" ).GetValue( ID );
						// These two checks read the catch basin's own on-grade values and add
						// notifications without throwing.
						if (longSlope <= 0)
						{
							IUserNotification notification = new CalculationUserNotification( 0,
								NotificationLevel.Error,
								MessageKeys.Inlet_LongSlopeError.ToString(),
								"HydraulicsValidationSource",
								id,
								((int)ComponentNotification.OPEN_INLET_LONG_SLOPE).ToString(
							CultureInfo.InvariantCulture),
						scenarioId);
							UserNotifications.Add(notification);
						}
						//manningsN
						double manningsN = (double)networkinput.DomainDataSet.CatchBasinElementManager.DomainElementField( "OnGradeType_ManningsN", "Physical" ).GetValue(ID);
						if (manningsN <= 0)
						{
							IUserNotification notification = new CalculationUserNotification( 0,
								NotificationLevel.Error,
								MessageKeys.Inlet_ManningsNError.ToString(),
								"HydraulicsValidationSource",
								id,
								((int)ComponentNotification.INLET_MANNINGS_N).ToString(
							CultureInfo.InvariantCulture),
						scenarioId);
							UserNotifications.Add(notification);
						}

						break;
					}
					default:
						break;
				}
				// Reads the catalog rating curves for this id with the notification list attached
				// and false for the calculation flag.
				SupportInletTypeEnum catInletType = InputData.GetCatchBasinInletRatingCurveFromCatalogInlet( id, out catalogCapturedInflow_2, out catalogIntercepted_2, 
					out catalogCapturedInflow, out catalogIntercepted, out catalogInflow_2, out catalogCapturedFlow_2, false, UserNotifications );

			}
			else if (inletType == InletTypeEnum.PercentCapture)
			{
				// The percent capture is read through inputData and then range-checked by the
				// static validator.
				double percentCapture = inputData.GetInletPercentCapture(id);
				ValidateCatchbasinInletPercentCapture( ScenarioId, id, percentCapture, inputData, UserNotifications, NumericFormatterMap, false );
			}
		}

		/// <summary>
		/// Validates the head loss values for the structure's chosen method. The generic method
		/// checks its upstream and downstream coefficients separately, and other methods get no
		/// check.
		/// </summary>
		private void ValidateHeadLoss()
		{
			switch( NetworkInput.GravityStructureInput().HeadlossMethod( ID ) )
			{
				case HeadlossMethodTypeEnum.AbsoluteHeadlossTypeType:
					double absoluteLoss = NetworkInput.GravityStructureInput().AbsoluteType_AbsoluteHeadloss( ID );
					ManholeCatchbasinPhysicalValidation.ValidateAbsoluteHeadLoss( ScenarioId, ID, 
						absoluteLoss, UserNotifications, NumericFormatterMap, false );
					break;
				case HeadlossMethodTypeEnum.StandardHeadlossType:
					double standardLoss = NetworkInput.GravityStructureInput().StandardType_StandardHeadlossCoefficient( ID );
					ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient( ScenarioId, ID, 
						standardLoss, UserNotifications, false );
					break;
				case HeadlossMethodTypeEnum.GenericHeadlossTypeType:
					double upstreamLoss = NetworkInput.GravityStructureInput().GenericType_UpstreamHeadlossCoefficient( ID );
					double downstreamLoss = NetworkInput.GravityStructureInput().GenericType_DownstreamHeadlossCoefficient( ID );
					ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient( ScenarioId, ID, upstreamLoss, UserNotifications, false );
					ManholeCatchbasinPhysicalValidation.ValidateHeadLossCoefficient( ScenarioId, ID, downstreamLoss, UserNotifications, false );
					break;
			}
		}

		/// <summary>
		/// Runs only for HEC-22 catalog inlets, building the GVF inlet from the referenced catalog
		/// record with the notification list attached.
		/// </summary>
		private void ValidateCatalogInletData()
		{
			if (NetworkInput.CatchBasinElementInput().InletType(id) == InletTypeEnum.HEC22CatalogInletType
				)
				InputData.GetGVFInletFromReferencedCatalogInlet( id, false, UserNotifications );
		}

		/// <summary>
		/// Always adds one Error for the node and, during calculation, throws after adding it.
		/// </summary>
		public static void ValidateNoInletRatingCurve( int scenarioId, int nodeId, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation )
		{
			IUserNotification notification = new CalculationUserNotification( 0, 
				NotificationLevel.Error,
				MessageKeys.InletRatingCurveNotSet.ToString(),
				"HydraulicsValidationSource",
				nodeId,
				36123.ToString(CultureInfo.InvariantCulture),
				scenarioId );

			userNotificationList.Add(notification);

			if (inCalculation)
				throw new ValidationException(TextManager.Current[notification.MessageKey]);
		}

		/// <summary>
		/// Same pattern as the missing rating curve check, with its own message key and component
		/// code.
		/// </summary>
		public static void ValidateNoCatalogInletsSupported( int scenarioId, int nodeId, InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation )
		{
			IUserNotification notification = new CalculationUserNotification( 0, 
				NotificationLevel.Error,
				MessageKeys.CalculationTypeDoesNotSupportCatalogInlets.ToString(),
				"HydraulicsValidationSource",
				nodeId,
				36219.ToString(CultureInfo.InvariantCulture),
				scenarioId );

			userNotificationList.Add(notification);

			if (inCalculation)
				throw new ValidationException(TextManager.Current[notification.MessageKey]);
		}

		/// <summary>
		/// Only a negative capacity is an error, so zero passes. The value is attached in cubic
		/// feet per second with the maximum inflow formatter.
		/// </summary>
		public static void ValidateCatchbasinInletCapacity( int scenarioId, int catchbasinId, 
			double inletCapacity, InputData inputData, IList userNotificationList, 
			IDictionary numericFormatterMap, bool inCalculation )
		{
			if ( inletCapacity < 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0,
					NotificationLevel.Error,
					MessageKeys.InletMaximumInflow_Error.ToString(),
					"HydraulicsValidationSource",
					catchbasinId,
					((int)ComponentNotification.INLET_MAXIMUM_INFLOW).ToString(CultureInfo.InvariantCulture),
					scenarioId,
					new object[] { inletCapacity },
					new Unit[] { Unit.CFS },
					new string[] { DataValidation.FormatterNamed( "MaximumCapacityType_MaximumInflow", numericFormatterMap ) }
					);

				userNotificationList.Add(notification);

				if (inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
		}

		/// <summary>
		/// Each point is checked for negative inflow or captured flow, with a small tolerance, and
		/// then both series must ascend. For example, -0.0000005 passes while -0.00001 is reported.
		/// </summary>
		public static void ValidateCatalogInletInflowCapturedRatingCurve( 
			ISupportElementManager catalogInletManager, int scenarioId, 
			int catchbasinId, double[] inflows, double[] capturedFlows, 
			InputData inputData, IList userNotificationList, 
			IDictionary numericFormatterMap, 
			bool inCalculation )
		{
			InletLocation inletLocation = (InletLocation)catalogInletManager.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField( "InletLocation", "Physical" ).GetValue(catchbasinId);

			// The loop runs over inflows.Length and indexes capturedFlows in step, so
			// capturedFlows must be at least as long.
			for (int i = 0; i < inflows.Length; i++)
			{
				double inflow = inflows[i];
				double capturedFlow = capturedFlows[i];

				if (inflow < -0.000001)
				{
					IUserNotification notification = new CalculationUserNotification( 0, 
						NotificationLevel.Error,
						MessageKeys.InletDemandFlow_Error.ToString(),
						"HydraulicsValidationSource",
						catchbasinId,
						36246.ToString(CultureInfo.InvariantCulture),
						scenarioId,
						new object[] { inflow },
						new Unit[] { Unit.CFS },
						new string[] { DataValidation.FormatterNamed( "HydologicRatingCurveListItem_TotalInletInflow", numericFormatterMap ) }
						);

					userNotificationList.Add(notification);

					if (inCalculation)
						throw new ValidationException(TextManager.Current[notification.MessageKey]);
				}

				if (capturedFlow < -0.000001)
				{
					IUserNotification notification = new CalculationUserNotification( 0, 
						NotificationLevel.Error,
						MessageKeys.InletCapturedFlow_Error.ToString(),
						"HydraulicsValidationSource",
						catchbasinId,
						36245.ToString(CultureInfo.InvariantCulture),
						scenarioId,
						new object[] { capturedFlow },
						new Unit[] { Unit.CFS },
						new string[] { DataValidation.FormatterNamed( "HydologicRatingCurveListItem_InletCapture", numericFormatterMap ) }
						);

					userNotificationList.Add(notification);

					if (inCalculation)
						throw new ValidationException(TextManager.Current[notification.MessageKey]);
				}
			}

			// Both series must be in ascending order and non-empty. For example, inflows {0, 1, 3}
			// with captured {0, 0.8, 2.5} passes, while inflows {0, 3, 1} or an empty array is
			// reported.
			if (!(ValidationUtility.CheckDataInAscendingOrder(inflows) && ValidationUtility.CheckDataInAscendingOrder(capturedFlows) && inflows.Length != 0 && capturedFlows.Length != 0)) 
			{
				IUserNotification notification = new CalculationUserNotification( 0, 
					NotificationLevel.Error,
					MessageKeys.InletInflowNotInIncrementalOrder.ToString(),
					"HydraulicsValidationSource",
					catchbasinId,
					36244.ToString(CultureInfo.InvariantCulture),
					scenarioId );

				userNotificationList.Add(notification);

				if (inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
		}

		/// <summary>
		/// Checks a depth versus captured flow curve. An on-grade location is reported first. A
		/// curve with fewer than two points is then reported; otherwise each point is checked for
		/// negatives and both series must ascend.
		/// </summary>
		public static void ValidateCatalogInletDepthCapturedRatingCurve( 
			ISupportElementManager catalogInletManager, int scenarioId,
			int catchbasinId, int catalogInletID, double[] depths, double[] capturedFlows,
			InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			InletLocation inletLocation = (InletLocation)catalogInletManager.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField( "InletLocation", "Physical" ).GetValue(catchbasinId);
			if(inletLocation == InletLocation.OnGrade)
			{
				IUserNotification notification = new CalculationUserNotification(2, 
					NotificationLevel.Error,
					MessageKeys.InletLocationInSump.ToString(),
					"HydraulicsValidationSource",
					catchbasinId,
					36243.ToString(CultureInfo.InvariantCulture),
					scenarioId);

				userNotificationList.Add(notification);

				if (inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}

			// This notification is raised against the catalog inlet id rather than the catch
			// basin. Its arguments are the required count 2 and the catalog label, for example a
			// one-point curve on a labelled catalog inlet.
			if (depths.Length < 2)
			{
				IField labelField = catalogInletManager.ModelingElementField("Label");
				string label = (string)labelField.GetValue(catalogInletID);

				IUserNotification notification = new CalculationUserNotification( 0, 
					NotificationLevel.Error,
					MessageKeys.Inlet_LessThanTwoPointsOnDepthCapturedFlowGraph.ToString(),
					"HydraulicsValidationSource", catalogInletID,
					string.Empty,
					scenarioId, new object[]{2,
											 label});

				userNotificationList.Add(notification);

				if (inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
			else 
			{
				for (int i = 0; i < depths.Length; i++)
				{
					double depth = depths[i];
					double capturedFlow = capturedFlows[i];

					// Depth uses a tolerance of -0.0001, while captured flow below uses -0.001. A
					// depth of -0.00005 passes but a captured flow of -0.002 is reported.
					if(depth < -0.0001)
					{
						IUserNotification notification = new CalculationUserNotification( 0, 
							NotificationLevel.Error,
							MessageKeys.InletDepth_Error.ToString(),
							"HydraulicsValidationSource",
							catchbasinId,
							36241.ToString(CultureInfo.InvariantCulture),
							scenarioId,
							new object[] { depth },
							new Unit[] { Unit.CFS },
							new string[] { DataValidation.FormatterNamed( "HydologicRatingCurveListItem_TotalInletInflow", numericFormatterMap ) }
							);

						userNotificationList.Add(notification);

						if (inCalculation)
							throw new ValidationException(TextManager.Current[notification.MessageKey]);
					}
					
					if(capturedFlow < -0.001)
					{
						IUserNotification notification = new CalculationUserNotification( 0, 
							NotificationLevel.Error,
							MessageKeys.InletDepthCapturedFlow_Error.ToString(),
							"HydraulicsValidationSource",
							catchbasinId,
							36242.ToString(CultureInfo.InvariantCulture),
							scenarioId,
							new object[] { capturedFlow },
							new Unit[] { Unit.CFS },
							new string[] { DataValidation.FormatterNamed( "HydologicRatingCurveListItem_InletCapture", numericFormatterMap ) }
							);

						userNotificationList.Add(notification);

						if (inCalculation)
							throw new ValidationException(TextManager.Current[notification.MessageKey]);
					}
				}

				// The empty-array conditions cannot fail on this path, since the outer branch
				// already requires at least two depths. The order test therefore decides the
				// result.
				if (!(ValidationUtility.CheckDataInAscendingOrder(depths) && ValidationUtility.CheckDataInAscendingOrder(capturedFlows) && depths.Length != 0 && capturedFlows.Length != 0)) 
				{
					IUserNotification notification = new CalculationUserNotification( 0, 
						NotificationLevel.Error,
						MessageKeys.InletDepthCapturedFlowNotInIncrementalOrder.ToString(),
						"HydraulicsValidationSource",
						catchbasinId,
						36240.ToString(CultureInfo.InvariantCulture),
						scenarioId );

					userNotificationList.Add(notification);

					if (inCalculation)
						throw new ValidationException(TextManager.Current[notification.MessageKey]);
				}
			}
		}

		/// <summary>
		/// The lower and upper limits have separate messages, and both 0 and 100 pass. For example,
		/// -5 raises the first error and 105 the second.
		/// </summary>
		public static void ValidateCatchbasinInletPercentCapture( int scenarioId, int catchbasinId, double percentCapture, 
			InputData inputData, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation )
		{
			if ( percentCapture < 0)
			{
				IUserNotification notification = new CalculationUserNotification( 0, 
					NotificationLevel.Error,
					MessageKeys.InletPercentCapture_Error.ToString(),
					"HydraulicsValidationSource",
					catchbasinId,
					string.Empty,
					scenarioId,
					new object[] { percentCapture },
					new Unit[] { Unit.PercentPercent },
					new string[] { 
									 DataValidation.FormatterNamed( "PercentCaptureType_PercentCaptureEfficiency", numericFormatterMap ),
									 DataValidation.FormatterNamed( "PercentCaptureType_PercentCaptureEfficiency", numericFormatterMap )
								 }
					);

				userNotificationList.Add(notification);

				if (inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}

			if ( percentCapture > 100 )
			{
				IUserNotification notification = new CalculationUserNotification( 0,
					NotificationLevel.Error,
					MessageKeys.InletPercentCapture_Error2.ToString(),
					"HydraulicsValidationSource",
					catchbasinId,
					string.Empty,
					scenarioId,
					new object[] { percentCapture },
					new Unit[] { Unit.PercentPercent },
					new string[] { 
									 DataValidation.FormatterNamed( "PercentCaptureType_PercentCaptureEfficiency", numericFormatterMap ),
									 DataValidation.FormatterNamed( "PercentCaptureType_PercentCaptureEfficiency", numericFormatterMap )
								 }
					);

				userNotificationList.Add(notification);

				if( inCalculation )
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
		}

		/// <summary>
		/// Checks each point of a hydrologic rating curve. Captured flow may not exceed inflow
		/// beyond a small tolerance, and neither value may be negative. Finally the inflows must
		/// ascend and the captured values must all be non-negative.
		/// </summary>
		public static void ValidateCatchbasinInletRatingCurve( int scenarioId, int catchbasinId, 
			double[] inflows, double[] capturedFlows, InputData inputData, 
			IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation )
		{
			for (int i = 0; i < inflows.Length; i++)
			{
				double inflow = inflows[i];
				double capturedFlow = capturedFlows[i];

				// A 0.0001 tolerance applies. For example, inflow 2.0 with captured 2.00005
				// passes, while captured 2.001 is reported.
				if (inflow < capturedFlow - 0.0001)
				{
					IUserNotification notification = new CalculationUserNotification( 0, 
						NotificationLevel.Error,
						MessageKeys.IntakeFlowLessThanCapturedFlow_Error.ToString(),
						"HydraulicsValidationSource",
						catchbasinId,
						string.Empty,
						scenarioId,
						new object[] { inflow, capturedFlow },
						new Unit[] { Unit.CFS, Unit.CFS },
						new string[] { DataValidation.FormatterNamed( "HydologicRatingCurveListItem_TotalInletInflow", numericFormatterMap ), DataValidation.FormatterNamed( "HydologicRatingCurveListItem_InletCapture", numericFormatterMap ) }
						);

					userNotificationList.Add(notification);

					if (inCalculation)
						throw new ValidationException(TextManager.Current[notification.MessageKey]);
				}

				if (inflow < -0.0001)
				{
					IUserNotification notification = new CalculationUserNotification( 0, 
						NotificationLevel.Error,
						MessageKeys.InletInflow_Error.ToString(),
						"HydraulicsValidationSource",
						catchbasinId,
						36119.ToString(CultureInfo.InvariantCulture),
						scenarioId,
						new object[] { inflow },
						new Unit[] { Unit.CFS },
						new string[] { DataValidation.FormatterNamed( "HydologicRatingCurveListItem_TotalInletInflow", numericFormatterMap ) }
						);

					userNotificationList.Add(notification);

					if (inCalculation)
						throw new ValidationException(TextManager.Current[notification.MessageKey]);
				}

				if (capturedFlow < -0.001)
				{
					IUserNotification notification = new CalculationUserNotification( 0, 
						NotificationLevel.Error,
						MessageKeys.IntakeCapture_Error.ToString(),
						"HydraulicsValidationSource",
						catchbasinId,
						36121.ToString(CultureInfo.InvariantCulture),
						scenarioId,
						new object[] { capturedFlow },
						new Unit[] { Unit.CFS },
						new string[] { DataValidation.FormatterNamed( "HydologicRatingCurveListItem_InletCapture", numericFormatterMap ) }
						);

					userNotificationList.Add(notification);

					if (inCalculation)
						throw new ValidationException(TextManager.Current[notification.MessageKey]);
				}
			}

			// Unlike the catalog curves, the captured values only need to be non-negative here,
			// not ascending. Empty arrays fail this check.
			if (!(ValidationUtility.CheckDataInAscendingOrder(inflows) && ValidationUtility.CheckAllNonNegtiveData(capturedFlows) && inflows.Length != 0 && capturedFlows.Length != 0)) 
			{
				IUserNotification notification = new CalculationUserNotification( 0, 
					NotificationLevel.Error,
					MessageKeys.InletInflowOrNotAllPositive.ToString(),
					"HydraulicsValidationSource",
					catchbasinId,
					36118.ToString(CultureInfo.InvariantCulture),
					scenarioId );

				userNotificationList.Add(notification);

				if (inCalculation)
					throw new ValidationException(TextManager.Current[notification.MessageKey]);
			}
		}

		#endregion

		/// <summary>
		/// Created on first use and kept for later calls. Because the property is virtual, a
		/// subclass can supply a different validator.
		/// </summary>
		protected virtual InflowValidation InflowValidation
		{
			get 
			{
				if (inflowValidate == null)
					inflowValidate = new InflowValidation();
				return inflowValidate;
			}
		}

		/// <summary>
		/// Empty here, so the sanitary step adds nothing unless a subclass overrides it.
		/// </summary>
		protected virtual void ValidateSanitaryFlow()
		{
		}

		/// <summary>
		/// Read-only access to the current element id for subclasses. It returns the same value as
		/// the id field set by Validate.
		/// </summary>
		protected int ID
		{
			get
			{
				return id;
			}
		}

		/// <summary>
		/// The field definition is looked up once in the inflow group and cached. ValidateInflow
		/// then reads its value for each ID.
		/// </summary>
		protected IField InflowCountField
		{
			get
			{
				if( inflowCountField == null )
					inflowCountField = NetworkInput.DomainDataSet.CatchBasinElementManager.DomainElementField( "InflowListCount", "InfiltrationAndInflow" );

				return inflowCountField;
			}
		}
	}


}
