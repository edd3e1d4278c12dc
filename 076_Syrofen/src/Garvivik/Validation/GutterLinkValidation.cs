/*
 * Checks gutter links in a storm sewer network and records problems as warning notifications in a
 * caller-supplied list. The instance entry point Validate(id, list) points the shared notification
 * list and the cached element at one gutter, then checks its length, Manning's n, its end nodes
 * and its cross-section in that order. The cross-section check first picks where the shape data
 * comes from: the link's catalog gutter, the catch basin at one end, that catch basin's catalog
 * gutter, or the link's own fields. It then checks the values for that shape and builds a
 * six-point depth/spread curve. The static methods read the link's or a catalog gutter's fields
 * into a GVFGutter passed by ref and check them; with inCalculation true, a failed rule adds its
 * warning and then throws ValidationException. One static method also counts the active gutters
 * that leave each catch basin.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Framework.Manager;

using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Domain.ModelingObjects.Dynamic;

using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Calculations.GVFSolver;
using Syrofen.LicensingFacade;

using Syrofen.Hydraulics;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Garvivik.Validation
{
	/// <summary>
	/// Validator for a single gutter link at a time; the instance state (id, cached element,
	/// notification list) belongs to the gutter most recently passed to Validate or
	/// ValidateGutterCrossSectionData.
	/// </summary>
	public class GutterLinkValidation : HydraulicValidationBase
	{
		/// <summary>
		/// Element id of the gutter under validation; the private checks and the GutterLinkElement
		/// property all read it, so it must be set before any of them run.
		/// </summary>
		private int id;
		/// <summary>
		/// Cache for the GutterLinkElement property; it is set back to null whenever id changes so
		/// that the next access reloads the element for the new id.
		/// </summary>
		private GutterLinkElement gutterEle = null;

		public GutterLinkValidation(
			DomainNetworkElementInput networkinput, SupportElementElementInput supportinput,
			Syrofen.Calculations.Dynamic.InputCreator.InputData inputData,
			IUserNotificationManager userNotificationMan, IDictionary numericFormatterMap,
			License license)
			: base(networkinput, supportinput, inputData, userNotificationMan,
				numericFormatterMap, license)
		{
			InitializeNotifications(32);
		}

		private string Label
		{
			// Goes through the GutterLinkElement property, so the first access for a new id loads
			// the element.
			get { return GutterLinkElement.Label; }
		}
		private GutterLinkElement GutterLinkElement
		{
			get
			{
				// Loads the element on first use after a reset and keeps it until gutterEle is set
				// back to null.
				if (gutterEle == null)
					gutterEle =
						(GutterLinkElement)
						networkinput.DomainDataSet.GutterLinkElementManager.Element(id);

				// Returns the cached element; its id is whatever id held when it was loaded.
				return gutterEle;
			}
		}

		// **********************************************************
		// base members
		// **********************************************************

		#region HydraulicValidationBase Abstract Members

		public override void Validate()
		{
		}

		#endregion

		/// <summary>
		/// Runs all per-gutter checks for one gutter. UserNotifications is replaced by the caller's
		/// list, so every check below appends straight into it.
		/// </summary>
		public void Validate(int id, IList userNotificationList)
		{
			// Must come before the checks, because they all add through UserNotifications.
			this.UserNotifications = userNotificationList;
			// Clears the cached element before id changes, so a previous gutter's element is never
			// reused for this one.
			gutterEle = null;
			this.id = id;

			// The checks are independent and each only adds warnings; none of them throws, because
			// each passes inCalculation as false.
			ValidateGutterLength();
			ValidateManningNumber();
			ValidateActiveUpstreamAndDownStreamNodes();
			ValidateGutterPhysicalProperties();
		}

		/// <summary>
		/// Chooses the source of the gutter's shape data, checks that data for the chosen shape,
		/// and fills two six-entry curves: elevation above the bottom and spread at that elevation.
		/// Any early return leaves the remaining shape checks unrun for this gutter.
		/// </summary>
		private void ValidateGutterPhysicalProperties()
		{
			int gutterId = id;
			// Reads the element straight from the manager instead of going through the cached
			// GutterLinkElement property.
			GutterLinkElement gutterLinkElement =
				(GutterLinkElement)
				NetworkInput.DomainDataSet.GutterLinkElementManager.Element(gutterId);

			//0 is conventional,1 is trape, 2 is irregular, 3 is parabolic, 4 is vshapedconventional,5 is vshapedparabolic
			GutterShapeTypeEnum gutterShapeType =
				(GutterShapeTypeEnum)NetworkInput.GutterLinkElementInput().GutterShape(gutterId);

			// Index 0 is the gutter bottom and index 5 the top; entries a shape does not set stay
			// at 0 from array creation.
			double[] gutterElevationCurve = new double[6];
			double[] gutterDepthSpreadCurve =
				new double[gutterElevationCurve.Length];
			// A value of 0 means no catalog reference; ValidateIfReferencedGutterCatalogExists
			// treats any id <= 0 as not set.
			int catalogGutterID = 0;

			// if CatalogGutterID is not set then gutter link is invalid
			GutterLinkGutterType gutterLinkGutterType =
				(GutterLinkGutterType)NetworkInput.GutterLinkElementInput().GutterLinkGutterType(gutterId);
			CatalogGutterElement catalogGutterElement = null;
			CatchBasinElement catchBasinElement = null;
			// bIsCatalogGutterType: shape values come from catalogGutterElement.
			// bUseCatchBasinShapeData: shape values come from catchBasinElement.
			// bUseCatchBasinData: maximum depth and the reported element id come from the catch
			// basin. When all three are false, the link's own fields are used.
			bool bIsCatalogGutterType = false;
			bool bUseCatchBasinShapeData = false;
			bool bUseCatchBasinData = false;
			// A link with its own catalog gutter takes its shape from the catalog; the shape read
			// from the link above is then overwritten.
			if (gutterLinkGutterType == GutterLinkGutterType.CatalogGutter)
			{
				bIsCatalogGutterType = true;
				catalogGutterID =
					NetworkInput.GutterLinkElementInput().CatalogGutterType_CatalogGutterID(gutterId);
				// Passing false means a missing catalog only adds a warning and returns false; it
				// does not throw.
				bool linkCatalogExists = ValidateIfReferencedGutterCatalogExists(ScenarioId, NetworkInput, gutterId, catalogGutterID, this.UserNotifications, false);
				// A warning has already been added when the id is 0 or the catalog gutter no
				// longer exists. Returning here avoids reading a missing catalog element.
				if (!linkCatalogExists)
					return;
				catalogGutterElement =
					(CatalogGutterElement)
					NetworkInput.DomainDataSet.CatalogGutterElementManager.Element(catalogGutterID);

				// The catalog's shape type replaces the link's own, so the switch below follows
				// the catalog.
				gutterShapeType = (GutterShapeTypeEnum)catalogGutterElement.GutterShapeType;

			}
			else if (gutterLinkGutterType == GutterLinkGutterType.UpstreamCatchBasinGutter
				|| gutterLinkGutterType == GutterLinkGutterType.DownStreamCatchbasinGutter)
			{
				// The -1 is replaced in both switch cases; the enclosing condition only admits
				// these two gutter types.
				int gutterCatchBasinId = -1;
				switch (gutterLinkGutterType)
				{
					case GutterLinkGutterType.UpstreamCatchBasinGutter:
						// When the start node is not a catch basin, the method returns here
						// without adding a notification; the downstream case below does add one.
						if (
							networkinput.DomainDataSet.DomainElementTypeID(gutterLinkElement.HMITopologyStartNodeID)
							!= (int)DomainElementType.CatchBasinElementManager)
							return;
						gutterCatchBasinId = NetworkInput.GutterLinkElementInput().HMITopologyStartNodeID(gutterId);
						break;
					case GutterLinkGutterType.DownStreamCatchbasinGutter:
						if (
							networkinput.DomainDataSet.DomainElementTypeID(gutterLinkElement.HMITopologyStopNodeID)
							!= (int)DomainElementType.CatchBasinElementManager)
						{
							// Adds the stop-node warning to this validator's list under the active
							// scenario before giving up on the cross-section check.
							GutterLinkValidation.CreateStopNodeNotCatchBasinMessage(gutterId, this.UserNotifications, 
								NetworkInput.DomainDataSet.ScenarioManager.ActiveScenarioID); 
							return;
						}
						gutterCatchBasinId = NetworkInput.GutterLinkElementInput().HMITopologyStopNodeID(gutterId);
						break;
				}
				bUseCatchBasinData = true;
				catchBasinElement =
					(CatchBasinElement)
					NetworkInput.DomainDataSet.CatchBasinElementManager.Element(gutterCatchBasinId);
				// The catch basin's inlet gutter type decides whether its own shape fields or its
				// catalog gutter supply the shape values; the maximum depth still comes from the
				// catch basin.
				InletGutterTypeEnum catchBasinInletType = catchBasinElement.InletGutterType;
				gutterShapeType = catchBasinElement.GutterShapeType;

				if (catchBasinInletType == InletGutterTypeEnum.CatalogGutter)
				{
					bUseCatchBasinShapeData = false;
					bIsCatalogGutterType = true;
					// The catalog reference is held as an object; only an int is used. Otherwise
					// catalogGutterID stays 0 and the existence check below warns and returns.
					if (catchBasinElement.CatalogGutterType_CatalogGutterID != null &&
						catchBasinElement.CatalogGutterType_CatalogGutterID is int)
						catalogGutterID = (int)catchBasinElement.CatalogGutterType_CatalogGutterID;

					if (!ValidateIfReferencedGutterCatalogExists(scenarioId,
						NetworkInput, gutterId, catalogGutterID, this.UserNotifications, false))
						return;
					catalogGutterElement =
						(CatalogGutterElement)
						NetworkInput.DomainDataSet.CatalogGutterElementManager.Element(catalogGutterID);

					// As for a link-level catalog, the catalog's shape type overrides the catch
					// basin's.
					gutterShapeType = (GutterShapeTypeEnum)catalogGutterElement.GutterShapeType;
				}
				else
				{
					bUseCatchBasinShapeData = true;

				}
			}

			//
			switch (gutterShapeType)
			{
				// Trapezoid: spread grows linearly from the bottom width at depth 0 to the top
				// width at the maximum depth.
				case GutterShapeTypeEnum.TrapezoidalGutter:
					double gutterBottomWidth = 0;
					double gutterMaximumDepth = 0;
					double gutterLeftSlope = 0;
					double gutterRightSlope = 0;
					// Shape values come from the catalog, the catch basin or the link, in that
					// order of preference, according to the flags set above.
					if (bIsCatalogGutterType)
					{
						gutterBottomWidth = catalogGutterElement.BottomWidth;
						gutterLeftSlope = catalogGutterElement.LeftSideSlope;
						gutterRightSlope = catalogGutterElement.RightSideSlope;
					}
					else
					{
						if (bUseCatchBasinShapeData)
						{
							gutterBottomWidth = catchBasinElement.Physical_DitchBottomWidth;
							gutterLeftSlope = catchBasinElement.GutterShapeType_LeftSideSlope;
							gutterRightSlope = catchBasinElement.GutterShapeType_RightSideSlope;
						}
						else
						{
							gutterBottomWidth =
								NetworkInput.GutterLinkElementInput().Physical_DitchBottomWidth(gutterId);
							gutterLeftSlope =
								NetworkInput.GutterLinkElementInput().GutterShapeType_LeftSideSlope(gutterId);
							gutterRightSlope =
								NetworkInput.GutterLinkElementInput().GutterShapeType_RightSideSlope(gutterId);
						}
					}

					// Maximum depth follows bUseCatchBasinData, not the shape source, so a catch
					// basin that uses a catalog gutter still supplies its own depth.
					if (bUseCatchBasinData)
						gutterMaximumDepth =
							catchBasinElement.Physical_MaximumGutterDepth;
					else
						gutterMaximumDepth =
							NetworkInput.GutterLinkElementInput().Physical_MaximumGutterDepth(gutterId);

					//check max depth < 0
					ValidateMaxGutterLinkDepth(
						ScenarioId, gutterId, gutterMaximumDepth,
						this.UserNotifications, null, false);
					// The warning has already been added; stopping here avoids building a curve
					// with a zero or negative height interval.
					if (gutterMaximumDepth <= 0)
						return;

					double trapezaoidGutterSpreadAt5Depth = 0;
					// Top spread is the bottom width plus the horizontal run of each side over the
					// full depth. Example: bottom 2, slopes 3 and 3, depth 0.5 gives 2 + 1.5 + 1.5
					// = 5.
					trapezaoidGutterSpreadAt5Depth =
						gutterBottomWidth + gutterLeftSlope * gutterMaximumDepth + gutterRightSlope * gutterMaximumDepth;

					// The full trapezoid cross-section check runs here only when the values came
					// from a catalog gutter.
					if (bIsCatalogGutterType)
					{
						LinkValidation.ValidateTrapezoidalCrossSectionData(
							ScenarioId, gutterId, DomainElementType.GutterLinkElementManager, gutterBottomWidth,
							gutterMaximumDepth, gutterLeftSlope, gutterRightSlope, this.UserNotifications,
							this.NumericFormatterMap, false);
					}

					gutterElevationCurve[0] = 0;
					gutterElevationCurve[5] = gutterMaximumDepth;
					gutterDepthSpreadCurve[0] = gutterBottomWidth;
					gutterDepthSpreadCurve[5] = trapezaoidGutterSpreadAt5Depth;

					// Five equal steps between bottom and top. Example: depth 0.5 gives an
					// interval of 0.1, so elevations are 0, 0.1 … 0.5; with spreads 2 and 5, index
					// 1 gets 2 + 3·1/5 = 2.6.
					double heightInterval = gutterMaximumDepth / 5.0;
					//sharplining
					for (int m = 1; m < 5; m++)
					{
						gutterElevationCurve[m] = m * heightInterval;
						gutterDepthSpreadCurve[m] = gutterBottomWidth +
							(trapezaoidGutterSpreadAt5Depth - gutterBottomWidth) * m / 5.0;
					}

					break;
				// Conventional gutter: checks the maximum depth, then the road/gutter slopes and
				// width.
				case GutterShapeTypeEnum.ConventionalGutter:
					double roadCrossSlop = 0;
					double gutterMaxDepth = 0;
					bool hasGutterDepressedAbility = false;
					//
					double gutterWidth = 0;
					double gutterCrossSlope = 0;

					if (bUseCatchBasinData)
						gutterMaxDepth =
							catchBasinElement.Physical_MaximumGutterDepth;
					else
						gutterMaxDepth =
							NetworkInput.GutterLinkElementInput().Physical_MaximumGutterDepth(gutterId);

					//check max depth < 0
					ValidateMaxGutterLinkDepth(
						ScenarioId, gutterId, gutterMaxDepth,
						this.UserNotifications, null, false);
					// Same stop on a non-positive depth as in the trapezoid case, after its
					// warning.
					if (gutterMaxDepth <= 0)
						return;

					if (bIsCatalogGutterType)
					{
						roadCrossSlop = catalogGutterElement.RoadCrossSlope;
						hasGutterDepressedAbility = catalogGutterElement.HasGutterDepression;
						gutterCrossSlope = catalogGutterElement.GutterCrossSlope;
						gutterWidth = catalogGutterElement.GutterWidth;
					}
					else
					{
						if (bUseCatchBasinShapeData)
						{
							roadCrossSlop = catchBasinElement.Physical_RoadCrossSlope;
							hasGutterDepressedAbility =
								catchBasinElement.Physical_DepressedGutter;
							gutterCrossSlope = catchBasinElement.Physical_GutterCrossSlope;
							gutterWidth = catchBasinElement.Physical_GutterWidth;
						}
						else
						{
							roadCrossSlop =
								NetworkInput.GutterLinkElementInput().Physical_RoadCrossSlope(gutterId);
							hasGutterDepressedAbility =
								NetworkInput.GutterLinkElementInput().Physical_DepressedGutter(gutterId);
							gutterCrossSlope =
								NetworkInput.GutterLinkElementInput().Physical_GutterCrossSlope(gutterId);
							gutterWidth =
								NetworkInput.GutterLinkElementInput().Physical_GutterWidth(gutterId);
						}
					}


					// Checks the values as read, before the substitution below for a gutter
					// without depression.
					ValidateConventionalGutterData(ScenarioId,
						gutterId, roadCrossSlop, hasGutterDepressedAbility,
						gutterWidth, gutterCrossSlope, UserNotifications, null, false);

					// Without a depression the gutter uses the road cross slope over zero width,
					// the same rule ValidateConventionalCatalogGutterReferenceData applies.
					if (!hasGutterDepressedAbility)
					{
						gutterCrossSlope = roadCrossSlop;
						gutterWidth = 0;
					}

					// For this shape only index 0 of each curve is set below; indices 1 to 5 keep
					// their initial 0.
					ConventionalGutterSection gutterSectionUlitilty =
						new ConventionalGutterSection();

					//sharplining
					gutterElevationCurve[0] = 0;
					gutterDepthSpreadCurve[0] = 0;

					break;
				// Parabolic gutter: no maximum-depth check; the parabolic height is the top of the
				// curve.
				case GutterShapeTypeEnum.ParabolicGutter:
					double gutterParabolicWidth = 0;
					double gutterParabolicHeight = 0;
					if (bIsCatalogGutterType)
					{
						gutterParabolicWidth = catalogGutterElement.ParabolicWidth;
						gutterParabolicHeight = catalogGutterElement.ParabolicHeight;
					}
					else
					{
						if (bUseCatchBasinShapeData)
						{
							gutterParabolicWidth = catchBasinElement.ParabolicGutterType_Width;
							gutterParabolicHeight = catchBasinElement.ParabolicGutterType_Height;
						}
						else
						{
							gutterParabolicWidth =
								NetworkInput.GutterLinkElementInput().ParabolicGutterType_Width(gutterId);
							gutterParabolicHeight =
								NetworkInput.GutterLinkElementInput().ParabolicGutterType_Height(gutterId);
						}
					}
					// Adds warnings only; the curve below is built even if the height or width is
					// not positive.
					ValidateParabolicGutterData(ScenarioId, gutterId, gutterParabolicHeight,
						gutterParabolicWidth, this.UserNotifications, null, false);

					// dividing parabolicData section into 5 sections
					ParabolicGutterSection gutterParabolicSection =
						new ParabolicGutterSection();

					//sharplining
					gutterElevationCurve[0] = 0;
					gutterDepthSpreadCurve[0] = 0;

					// Unlike the trapezoid, the loop also fills index 5. Example: height 0.5 gives
					// elevations 0.1, 0.2 … 0.5; each spread is half the value
					// CalculateSpreadUsingDepth returns for that depth.
					double gutterParabolicHeightInterval = gutterParabolicHeight / 5.0;
					for (int m = 1; m <= 5; m++)
					{
						gutterElevationCurve[m] = m * gutterParabolicHeightInterval;
						gutterDepthSpreadCurve[m] =
							gutterParabolicSection.CalculateSpreadUsingDepth(
							gutterElevationCurve[m], gutterParabolicHeight,
							gutterParabolicWidth, 0, 0) / 2.0;
					}

					break;
				// V-shaped conventional gutter: conventional road/gutter values plus a curb cross
				// slope.
				case GutterShapeTypeEnum.VShapedConventional:
					double boxCurveComponentRoadCrossSlope = 0.0;
					double gutterMaxDepthVShapeConventional = 0.0;
					bool hasGutterDepressAbility = false;
					double gutterConventionalWidth = 0.0;
					double gutterConventionalCrossSlope = 0.0;
					double vCurveComponentCurbCrossSlope = 0.0;
					if (bIsCatalogGutterType)
					{
						boxCurveComponentRoadCrossSlope = catalogGutterElement.RoadCrossSlope;
						hasGutterDepressAbility = catalogGutterElement.HasGutterDepression;
						gutterConventionalCrossSlope = catalogGutterElement.GutterCrossSlope;
						gutterConventionalWidth = catalogGutterElement.GutterWidth;
						vCurveComponentCurbCrossSlope = catalogGutterElement.CurbCrossSlope;
					}
					else
					{
						if (bUseCatchBasinShapeData)
						{
							boxCurveComponentRoadCrossSlope = catchBasinElement.Physical_RoadCrossSlope;
							hasGutterDepressAbility =
								catchBasinElement.Physical_DepressedGutter;
							gutterConventionalWidth = catchBasinElement.Physical_GutterWidth;
							gutterConventionalCrossSlope =
								catchBasinElement.Physical_GutterCrossSlope;
							vCurveComponentCurbCrossSlope =
								catchBasinElement.VShapedGutterType_CurbCrossSlope;
						}
						else
						{
							boxCurveComponentRoadCrossSlope =
								NetworkInput.GutterLinkElementInput().Physical_RoadCrossSlope(gutterId);
							hasGutterDepressAbility =
								NetworkInput.GutterLinkElementInput().Physical_DepressedGutter(gutterId);
							gutterConventionalWidth =
								NetworkInput.GutterLinkElementInput().Physical_GutterWidth(gutterId);
							gutterConventionalCrossSlope =
								NetworkInput.GutterLinkElementInput().Physical_GutterCrossSlope(gutterId);
							vCurveComponentCurbCrossSlope =
								NetworkInput.GutterLinkElementInput().VShapedGutterType_CurbCrossSlope(gutterId);
						}
					}

					// As in the other shapes, the depth comes from the catch basin whenever the
					// gutter is taken from one.
					if (bUseCatchBasinData)
					{
						gutterMaxDepthVShapeConventional =
							catchBasinElement.Physical_MaximumGutterDepth;
					}
					else
					{
						gutterMaxDepthVShapeConventional =
							NetworkInput.GutterLinkElementInput().Physical_MaximumGutterDepth(gutterId);
					}

					//check max depth <0
					ValidateMaxGutterLinkDepth(
						ScenarioId, gutterId, gutterMaxDepthVShapeConventional,
						this.UserNotifications, null, false);
					if (gutterMaxDepthVShapeConventional <= 0)
						return;

					// The curb-slope check runs before the conventional check and compares the
					// curb slope with the road slope as read, before any substitution.
					ValidateVShapedGutterData(ScenarioId, gutterId, vCurveComponentCurbCrossSlope,
						boxCurveComponentRoadCrossSlope, this.UserNotifications, this.NumericFormatterMap, false);

					// check data
					ValidateConventionalGutterData(ScenarioId, gutterId, boxCurveComponentRoadCrossSlope,
						hasGutterDepressAbility, gutterConventionalWidth,
						gutterConventionalCrossSlope, this.UserNotifications, null, false);

					// Same non-depressed substitution as for the conventional shape.
					if (!hasGutterDepressAbility)
					{
						gutterConventionalCrossSlope = boxCurveComponentRoadCrossSlope;
						gutterConventionalWidth = 0;
					}

					VShapedConventionalGutterSection gutterVShapedSectionUlitity =
						new VShapedConventionalGutterSection();

					//sharplining
					gutterElevationCurve[0] = 0;
					gutterDepthSpreadCurve[0] = 0;

					break;
				// Irregular gutter: the curve comes from a stored list of cross-section points
				// instead of shape parameters.
				case GutterShapeTypeEnum.IrregularIntercept:

					// the cross section data comes from the catalog gutter, the catch basin
					// or the gutter link itself
					IField irregularGutterCrossSectionField = null;
					ICollectionFieldListManager eleCurveValue = null;

					if (bIsCatalogGutterType)
					{
						// Catalog irregular sections are stored on the catalog gutter support
						// element, keyed by the catalog element's id.
						int supportElementId = catalogGutterElement.Id;
						irregularGutterCrossSectionField =
							NetworkInput.DomainDataSet.SupportElementManager(
							(int)SupportElementType.CatalogGutter).
							SupportElementField(
							"IrregularGutterCrossSection");
						eleCurveValue =
							(ICollectionFieldListManager)
							irregularGutterCrossSectionField.GetValue(
							supportElementId);
					}
					else
					{
						if (bUseCatchBasinData)
						{
							// Reads the catch basin's inlet gutter type as an int: 0 selects the
							// catch basin's own irregular section, any other value selects its
							// catalog gutter reference.
							int irregularCatalogGutterTypeSectionCatchbasinID
								= (int)networkinput.DomainDataSet.FieldManager.DomainElementField(
								"InletGutterType", "Physical",
								"CatchBasin").GetValue(
								catchBasinElement.Id);

							if (irregularCatalogGutterTypeSectionCatchbasinID == 0)
							{
								irregularGutterCrossSectionField =
									NetworkInput.DomainDataSet.FieldManager.DomainElementField(
									"IrregularGutterCrossSection",
									"Physical", "CatchBasin");
								eleCurveValue =
									(ICollectionFieldListManager)irregularGutterCrossSectionField.
									GetValue(
									catchBasinElement.Id);
							}
							else
							{
								object eleCurveRefValue =
									networkinput.DomainDataSet.FieldManager.DomainElementField(
									"CatalogGutterType_CatalogGutterID",
									"Physical", "CatchBasin").
									GetValue(catchBasinElement.Id);


								int refId = 0;

								// Only an int reference is used. Otherwise refId stays 0, the
								// existence check warns (id <= 0) under the catch basin's id, and
								// the method returns.
								if (eleCurveRefValue != null && eleCurveRefValue is int)
									refId = (int)eleCurveRefValue;
								else
								{
									ValidateIfReferencedGutterCatalogExists(ScenarioId,
										NetworkInput, catchBasinElement.Id, refId,
										this.UserNotifications, false);
									// After the else branch refId is always 0, so this return
									// always runs on that path; an int reference skips the
									// existence check entirely.
									if (refId == 0)
										return;
								}

								irregularGutterCrossSectionField =
									NetworkInput.DomainDataSet.SupportElementManager(
									(int)SupportElementType.CatalogGutter).
									SupportElementField(
									"IrregularGutterCrossSection");
								eleCurveValue =
									(ICollectionFieldListManager)irregularGutterCrossSectionField.
									GetValue(
									refId);
							}
						}
						else
						{
							// A gutter with neither a catalog nor a catch basin source uses its
							// own irregular section field.
							irregularGutterCrossSectionField =
								NetworkInput.DomainDataSet.FieldManager.DomainElementField(
								"IrregularGutterCrossSection",
								"Physical", "GutterLink");
							eleCurveValue =
								(ICollectionFieldListManager)irregularGutterCrossSectionField.
								GetValue(
								gutterId);
						}
					}

					// populate the curves.
					if (eleCurveValue != null)
					{
						// The generic cross-section helper reports its own problems into this
						// validator's list under the current scenario.
						ChannelCrossSectionData_Generic gutterXSectionData =
							new ChannelCrossSectionData_Generic(ScenarioId, this.UserNotifications);
						int setElementID = 0;
						// The catch basin's id is reported whenever the gutter is taken from a
						// catch basin, even when the points come from that catch basin's catalog
						// gutter.
						if (bUseCatchBasinData)
							setElementID = catchBasinElement.Id;
						else
							setElementID = gutterId;

						gutterXSectionData.SetDataForPrismaticChannel(
							eleCurveValue, setElementID, true, false);

						// Number of elevation/width pairs the helper accepted; the check after the
						// curve block compares it with the raw entry count.
						int numberOfParis = gutterXSectionData.NumberOfElevationWidthParis;
						// With two or fewer raw entries no curve is built.
						if (eleCurveValue.Count > 2)
						{
							// six points are used; fewer points are padded by
							// interpolating towards the top point, more points
							// keep the first five and the top point.

							double widthAdjustValue;
							// elevationWidthCurve will  contains both sides
							double[] bothSideWidthValueCurve;
							double[] elevationValueCurve;
							gutterXSectionData.GetElevationWidthCurve(
								out elevationValueCurve,
								out bothSideWidthValueCurve, 0.0);

							int hmiLineCount = elevationValueCurve.Length;
							// Subtracting the lowest elevation turns elevations into depths.
							// Example: 100.0, 100.2, 100.5 become 0, 0.2, 0.5.
							widthAdjustValue = hmiLineCount > 0 ? elevationValueCurve[0] : 0.0;
							// With 2 to 5 points, all but the last go to the front, the last goes
							// to index 5, and the gap is filled by linear steps.
							if (hmiLineCount >= 2 && hmiLineCount < 6)
							{
								for (int m = 0; m < hmiLineCount - 1; m++)
								{
									gutterElevationCurve[m] =
										elevationValueCurve[m] - widthAdjustValue;
									gutterDepthSpreadCurve[m] =
										bothSideWidthValueCurve[m];
								}

								gutterElevationCurve[5] =
									elevationValueCurve[hmiLineCount - 1] - widthAdjustValue;
								gutterDepthSpreadCurve[5] =
									bothSideWidthValueCurve[hmiLineCount - 1];

								// adding value points
								// elevation differnece
								int startAddElevationPoint = hmiLineCount - 1;
								// Example with three points at depths 0, 0.2, 0.5: indices 0 and 1
								// get 0 and 0.2, index 5 gets 0.5, numberElevationToAdd is 3 and
								// elevationInterval is (0.5 − 0.2)/4 = 0.075.
								int numberElevationToAdd =
									6 - hmiLineCount;
								double elevationInterval =
									(gutterElevationCurve[5] -
									gutterElevationCurve[hmiLineCount - 2]) /
									(numberElevationToAdd + 1);

								// spread difference
								double fromDepth =
									bothSideWidthValueCurve[hmiLineCount - 2];
								double spreadInterval =
									(gutterDepthSpreadCurve[5] -
									bothSideWidthValueCurve[hmiLineCount - 2]) /
									(numberElevationToAdd + 1);

								// Fills indices hmiLineCount−1 to 4. With the three-point example
								// these are indices 2, 3 and 4, at depths 0.275, 0.35 and 0.425;
								// spreads step the same way from the second-to-last point toward
								// the top.
								for (int m = startAddElevationPoint; m < 5; m++)
								{
									gutterElevationCurve[m] =
										gutterElevationCurve[hmiLineCount - 2] +
										(m - startAddElevationPoint + 1) * elevationInterval;
									gutterDepthSpreadCurve[m] =
										fromDepth + (m - startAddElevationPoint + 1) * spreadInterval;
								}
							}
							else if (hmiLineCount == 6)
							{
								for (int m = 0; m < hmiLineCount; m++)
								{
									gutterElevationCurve[m] =
										elevationValueCurve[m] - widthAdjustValue;
									gutterDepthSpreadCurve[m] =
										bothSideWidthValueCurve[m];
								}
							}
							else if (hmiLineCount > 6)
							{
								for (int m = 0; m < 5; m++)
								{
									gutterElevationCurve[m] =
										elevationValueCurve[m] - widthAdjustValue;
									gutterDepthSpreadCurve[m] =
										bothSideWidthValueCurve[m];
								}

								gutterElevationCurve[5] =
									elevationValueCurve[hmiLineCount - 1] - widthAdjustValue;
								gutterDepthSpreadCurve[5] =
									bothSideWidthValueCurve[hmiLineCount - 1];
							}
						}

						// Warns when the raw list has more than two entries but the helper
						// accepted fewer than two elevation/width pairs.
						if (eleCurveValue.Count > 2 && numberOfParis < 2)
						{
							IUserNotification userNotification =
								new CalculationUserNotification(0,
								NotificationLevel.Warning,
								MessageKeys.Msg_Dyn_Link_InSufficien_Line_ForIrregularRegularXS.ToString(),
								"HydraulicsValidationSource",
								gutterId, string.Empty, ScenarioId);
							this.UserNotifications.Add(userNotification);
						}
					}

					break;

			}// end of shape type

		}

		/// <summary>
		/// Adds the stop-node warning to the given list. It never throws, unlike most helpers here.
		/// </summary>
		public static void CreateStopNodeNotCatchBasinMessage(int gutterID, IList userNotificationList, int scenarioID)
		{
			IUserNotification userNotification =
				new CalculationUserNotification(
				10,
				NotificationLevel.Warning, MessageKeys.NotCatchbasinStopNode.ToString(),
				"HydraulicsValidationSource",
				gutterID, "", scenarioID);
			userNotificationList.Add(userNotification);
		}

		/// <summary>
		/// Points the validator at gutterId and clears its own notification list. The finally block
		/// copies any entries still in UserNotifications into userNotificationList, and runs even
		/// if the reset throws.
		/// </summary>
		public void ValidateGutterCrossSectionData(
			int gutterId, IList userNotificationList)
		{
			try
			{
				this.UserNotifications.Clear();
				gutterEle = null;
				id = gutterId;
			}
			finally
			{
				if (UserNotifications.Count > 0)
				{
					for (int i = 0; i < UserNotifications.Count; i++)
					{
						userNotificationList.Add(UserNotifications[i]);
					}
				}
			}
		}


		/// <summary>
		/// Uses the user-defined length when the link is flagged for it, otherwise the scaled
		/// geometric length, then runs the shared link length check.
		/// </summary>
		private void ValidateGutterLength()
		{
			double calculatedGutterLength;

			if (NetworkInput.BaseLinkInput().Physical_IsUserDefinedLength(id))
				calculatedGutterLength =
					NetworkInput.BaseLinkInput().Physical_UserDefinedLength(id);
			else
				calculatedGutterLength =
					NetworkInput.GutterLinkElementInput().HMIGeometryScaledLength(id);

			LinkValidation.ValidateLength(scenarioId, id, calculatedGutterLength,
				DomainElementType.GutterLinkElementManager, this.inputData, this.UserNotifications, this.NumericFormatterMap,
				false);
		}

		/// <summary>
		/// Fills gvfGutter from the gutter link's own fields for its shape and checks the values.
		/// For shapes without a case, such as the irregular one, only GutterShapeType is set.
		/// </summary>
		public static void ValidateGutterLinkUserDefinedData(
			int scenarioID, DomainNetworkElementInput networkInput, ref GVFGutter gvfGutter,
			int gutterID, IList userNotifications, IDictionary numericFormatterMap, bool inCalculation)
		{
			IField gutterShapeFieldCollection =
				networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
				"GutterShape", "Physical");

			GutterShapeTypeEnum gutterShape =
				(GutterShapeTypeEnum)
				gutterShapeFieldCollection.GetValue(gutterID);

			gvfGutter.GutterShapeType = gutterShape;
			switch (gutterShape)
			{
				case GutterShapeTypeEnum.VShapedConventional:
					IUnitizedField curbCrossSlopeElementField =
						(IUnitizedField)networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
						"VShapedGutterType_CurbCrossSlope",
						"Physical");
					// The working unit is set before the read so the curb slope comes back in foot
					// per foot.
					curbCrossSlopeElementField.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
					double curbCrossSlope = curbCrossSlopeElementField.GetDoubleValue(gutterID);
					gvfGutter.CurbCrossSlope = curbCrossSlope;

					// Reads RoadCrossSlope into gvfGutter, which the V-shape check below then
					// uses.
					ValidateUserDefinedConventionalGutterData(
						scenarioID, networkInput, ref gvfGutter,
						gutterID, userNotifications, numericFormatterMap, inCalculation);

					// This runs after RoadCrossSlope is read from the link, so the comparison
					// uses the link's own road slope.
					ValidateVShapedGutterData(scenarioID,
						gutterID, gvfGutter.CurbCrossSlope, gvfGutter.RoadCrossSlope,
						userNotifications, numericFormatterMap, inCalculation);

					break;

				case GutterShapeTypeEnum.ConventionalGutter:
					ValidateUserDefinedConventionalGutterData(
						scenarioID, networkInput, ref gvfGutter, gutterID,
						userNotifications, numericFormatterMap, inCalculation);
					break;

				case GutterShapeTypeEnum.TrapezoidalGutter:
					ValidateUserDefinedTrapezoidalShapeData(scenarioID,
						networkInput, ref gvfGutter, gutterID,
						userNotifications, numericFormatterMap, inCalculation);
					break;

				case GutterShapeTypeEnum.ParabolicGutter:
					ValidateUserDefinedParabolicGutterData(scenarioID,
						networkInput, ref gvfGutter, gutterID,
						userNotifications, numericFormatterMap, inCalculation);
					break;
				default:
					break;

			}
		}

		/// <summary>
		/// Reads the side slopes and bottom width from gutter link fields, using the id passed as
		/// catchBasinID, which callers here supply as the gutter id. Values are cast directly,
		/// without setting a working unit.
		/// </summary>
		private static void ValidateUserDefinedTrapezoidalShapeData(
			int scenarioID, DomainNetworkElementInput networkInput, ref GVFGutter gvfGutter,
			int catchBasinID, IList userNotificationList,
			IDictionary numericFormatterMap, bool inCalculation)
		{
			IField gutterLeftSideSlopeElementField =
				networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
				"GutterShapeType_LeftSideSlope",
				"Physical");
			double leftSideSlope = (double)gutterLeftSideSlopeElementField.GetValue(catchBasinID);
			gvfGutter.LeftSideSlope = leftSideSlope;

			IField gutterRightSideSlopeElementField =
				networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
				"GutterShapeType_RightSideSlope",
				"Physical");
			double rightSideSlope = (double)gutterRightSideSlopeElementField.GetValue(catchBasinID);
			gvfGutter.RightSideSlope = rightSideSlope;


			IField gutterBottomWidthElementField =
				networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
				"Physical_DitchBottomWidth",
				"Physical");
			double bottomWidth = (double)gutterBottomWidthElementField.GetValue(catchBasinID);
			gvfGutter.DitchBottomWidth = bottomWidth;

			// The id is reported under the catch basin element type, and the literal 1 is passed
			// as the depth argument.
			LinkValidation.ValidateTrapezoidalCrossSectionData(scenarioID, catchBasinID, DomainElementType.CatchBasinElementManager,
				gvfGutter.DitchBottomWidth,
				1, gvfGutter.LeftSideSlope, gvfGutter.RightSideSlope,
				userNotificationList, numericFormatterMap, inCalculation);
		}

		private static void ValidateUserDefinedParabolicGutterData(
			int scenarioID, DomainNetworkElementInput networkInput, ref GVFGutter gvfGutter,
			int catchBasinID, IList userNotificationList, IDictionary numericFormatterMap, 
			bool inCalculation)
		{
			// Returns early when UseUpInletGutterData is false; ParabolicHeight and ParabolicWidth
			// then keep whatever gvfGutter already held.
			if (gvfGutter.UseUpInletGutterData == false)
				return;

			IField parabolicHeightElementField =
				networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
				"ParabolicGutterType_Height",
				"Physical");

			double parabolicHeight = (double)parabolicHeightElementField.GetValue(catchBasinID);
			gvfGutter.ParabolicHeight = parabolicHeight;


			IField parabolicWidthElementField =
				networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
				"ParabolicGutterType_Width",
				"Physical");

			double parabolicWidth = (double)parabolicWidthElementField.GetValue(catchBasinID);
			gvfGutter.ParabolicWidth = parabolicWidth;

			ValidateParabolicGutterData(scenarioID, catchBasinID, gvfGutter.ParabolicHeight,
				gvfGutter.ParabolicWidth, userNotificationList, numericFormatterMap, 
				inCalculation);
		}

		private static void ValidateUserDefinedConventionalGutterData(
			int scenarioID, DomainNetworkElementInput networkInput, ref GVFGutter gvfGutter,
			int catchBasinID, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			// Reads conventional values from gutter link fields, using the id passed as
			// catchBasinID.
			double roadCrossSlope = (double)networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
				"Physical_RoadCrossSlope", "Physical").GetValue(catchBasinID);
			gvfGutter.RoadCrossSlope = roadCrossSlope;

			bool hasGutterDepressedAbility = (bool)networkInput.DomainDataSet.GutterLinkElementManager.
				DomainElementField("Physical_DepressedGutter",
				"Physical").GetValue(catchBasinID);
			gvfGutter.GutterCrossSlope = roadCrossSlope; // if not depressed, gutter cross slope is the same as road cross slope
			gvfGutter.IsGutterDepressed = hasGutterDepressedAbility;

			// GutterCrossSlope and GutterWidth are overwritten only for a depressed gutter.
			// Otherwise the width already in gvfGutter is passed on, and
			// ValidateConventionalGutterData ignores width when there is no depression.
			if (hasGutterDepressedAbility)
			{
				//GutterCrossSlope = PhysicalGutterCrossSlope
				double gutterCrossSlope = (double)
					networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
					"Physical_GutterCrossSlope", "Physical").GetValue(catchBasinID);
				gvfGutter.GutterCrossSlope = gutterCrossSlope;


				//GutterWidth = PhysicalGutterWidth; 
				double gutterWidth = (double)
					networkInput.DomainDataSet.GutterLinkElementManager.DomainElementField(
					"Physical_GutterWidth", "Physical").GetValue(catchBasinID);
				gvfGutter.GutterWidth = gutterWidth;
			}

			ValidateConventionalGutterData(scenarioID, catchBasinID, gvfGutter.RoadCrossSlope,
				gvfGutter.IsGutterDepressed, gvfGutter.GutterWidth, gvfGutter.GutterCrossSlope,
				userNotificationList, numericFormatterMap, inCalculation);
		}

		/// <summary>
		/// Catalog counterpart of ValidateGutterLinkUserDefinedData: the shape and its values come
		/// from the catalog gutter support element. For shapes without a case, only GutterShapeType
		/// is set.
		/// </summary>
		public static void ValidateGutterReferencedCatalogData(
			int scenarioID, DomainNetworkElementInput networkInput, GVFInlet inlet, ref GVFGutter gvfGutter,
			int gutterCatalogID, IList userNotifications, IDictionary numericFormatterMap, bool inCalculation)
		{
			ISupportElementManager catalogGutterSupportElementManger =
				networkInput.DomainDataSet.SupportElementManager(
				(int)SupportElementType.CatalogGutter);

			GutterShapeTypeEnum gutterShapeType =
				(GutterShapeTypeEnum)catalogGutterSupportElementManger.SupportElementField(
				"GutterShape").
				GetValue(gutterCatalogID);

			gvfGutter.GutterShapeType = gutterShapeType;

			switch (gutterShapeType)
			{
				// The curb slope is read in foot per foot before the conventional values; the
				// V-shape check therefore compares it with the catalog's road slope.
				case GutterShapeTypeEnum.VShapedConventional:
					IUnitizedField curbCrossSlopeValue = (IUnitizedField)catalogGutterSupportElementManger.
						SupportElementField(
						"VShapedGutterType_CurbCrossSlope");

					curbCrossSlopeValue.WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;

					gvfGutter.CurbCrossSlope = curbCrossSlopeValue.GetDoubleValue(gutterCatalogID);

					ValidateConventionalCatalogGutterReferenceData(scenarioID,
						networkInput, ref gvfGutter, gutterCatalogID,
						userNotifications, numericFormatterMap, inCalculation);

					ValidateVShapedGutterData(scenarioID, gutterCatalogID,
						gvfGutter.CurbCrossSlope, gvfGutter.RoadCrossSlope, userNotifications,
						numericFormatterMap, inCalculation);
					break;

				case GutterShapeTypeEnum.ConventionalGutter:
					ValidateConventionalCatalogGutterReferenceData(scenarioID,
						networkInput, ref gvfGutter, gutterCatalogID,
						userNotifications, numericFormatterMap, inCalculation);
					break;

				case GutterShapeTypeEnum.TrapezoidalGutter:
					ValidateTrapezoidalCatalogGutterReferenceData(scenarioID,
						networkInput, inlet, ref gvfGutter, gutterCatalogID,
						userNotifications, numericFormatterMap, inCalculation);
					break;

				case GutterShapeTypeEnum.ParabolicGutter:
					ValidateParabolicCatalogGutterReferenceData(scenarioID,
						networkInput, ref gvfGutter, gutterCatalogID,
						userNotifications, numericFormatterMap, inCalculation);
					break;

				default:
					break;
			}
		}

		// The left/right side slopes and the bottom width of a trapezoidal
		// gutter are read from the referenced catalog gutter; the bottom width
		// must not be less than the inlet width.
		private static void ValidateTrapezoidalCatalogGutterReferenceData(int scenarioID,
			DomainNetworkElementInput networkInput, GVFInlet inlet, ref GVFGutter gvfGutter,
			int gutterCatalogID, IList userNotifications, IDictionary numericFormatterMap,
			bool inCalculation)
		{
			// The inlet type check applies only when the inlet is solving for capacity. Types 2,
			// 3, 5 and 6 pass; any other value, for example 4, adds a warning without throwing.
			if (inlet.aInletMethod == InletMethod.SolveForCapacity)
			{
				int inletType = inlet.InletType;
				if ((inletType < 2 || inletType > 3) && (inletType < 5 || inletType > 6))
				{
					IUserNotification userNotification =
						new CalculationUserNotification(
						0, NotificationLevel.Warning, "TrapezoidalGutterRequiresDitchorGrateInlet",
						"HydraulicsValidationSource", gutterCatalogID,
						"TrapezoidalGutterRequiresDitchorGrateInlet", scenarioID);
					userNotifications.Add(userNotification);
				}
			}

			// Slopes are read in horizontal per vertical and the bottom width in feet, so the
			// comparison with inlet.InletWidth below uses feet.
			ISupportElementManager catalogGutterSupportElementManger =
				networkInput.DomainDataSet.SupportElementManager(
				(int)SupportElementType.CatalogGutter);
			IUnitizedField leftSideSlopeValue = (IUnitizedField)catalogGutterSupportElementManger.SupportElementField(
				"GutterShapeType_LeftSideSlope");
			leftSideSlopeValue.WorkingUnitIndex = UnitConversionManager.UnitIndex.HorizontalPerVertical;
			gvfGutter.LeftSideSlope = leftSideSlopeValue.GetDoubleValue(gutterCatalogID);


			IUnitizedField rightSideSlopeValue = (IUnitizedField)catalogGutterSupportElementManger.
				SupportElementField("GutterShapeType_RightSideSlope");
			rightSideSlopeValue.WorkingUnitIndex = UnitConversionManager.UnitIndex.HorizontalPerVertical;
			gvfGutter.RightSideSlope = rightSideSlopeValue.GetDoubleValue(gutterCatalogID);


			IUnitizedField calculatedDitchBottomWidthValue = (IUnitizedField)catalogGutterSupportElementManger.
				SupportElementField("TrapezoidalGutterType_BottomWidth");

			calculatedDitchBottomWidthValue.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			gvfGutter.DitchBottomWidth = calculatedDitchBottomWidthValue.GetDoubleValue(gutterCatalogID);

			// A bottom width narrower than the inlet adds a warning, and during a calculation
			// throws before the cross-section check runs.
			if (gvfGutter.DitchBottomWidth < inlet.InletWidth)
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0, NotificationLevel.Warning,
					MessageKeys.Msg_Dyn_Calc_LessThan_Catch_Basin_Inlet_data.ToString(),
					"HydraulicsValidationSource",
					gutterCatalogID,
					36272.ToString(CultureInfo.InvariantCulture), scenarioID);
				userNotifications.Add(userNotification);

				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}
			}

			// validating trapezoidal gutter data : leftSlop, rightSlope, bottomWidth
			LinkValidation.ValidateTrapezoidalCrossSectionData(
				scenarioID, gutterCatalogID, DomainElementType.GutterLinkElementManager,
				gvfGutter.DitchBottomWidth, 1,
				gvfGutter.LeftSideSlope, gvfGutter.RightSideSlope, userNotifications,
				numericFormatterMap, inCalculation);
		}

		/// <summary>
		/// Reads conventional values from the catalog. Unlike the user-defined path, a gutter
		/// without depression explicitly gets the road slope and a width of 0.
		/// </summary>
		private static void ValidateConventionalCatalogGutterReferenceData(int scenarioID,
			DomainNetworkElementInput networkInput, ref GVFGutter gvfGutter,
			int gutterCatalogID, IList userNotifications, IDictionary numericFormatterMap,
			bool inCalculation)
		{
			ISupportElementManager catalogGutterSupportElementManger =
				networkInput.DomainDataSet.SupportElementManager(
				(int)SupportElementType.CatalogGutter);

			//getting conventionalGtter data from catalog gutter element
			IUnitizedField roadCrossSlopValue = (IUnitizedField)catalogGutterSupportElementManger.
				SupportElementField(
				"ConventionalGutterType_RoadCrossSlope");

			gvfGutter.RoadCrossSlope = roadCrossSlopValue.GetDoubleValue(gutterCatalogID);

			IField gutterDependValue =
				catalogGutterSupportElementManger.
				SupportElementField(
				"ConventionalGutterType_GutterDepression");
			bool hasGutterDepressedAbility = (bool)gutterDependValue.GetValue(gutterCatalogID);
			gvfGutter.IsGutterDepressed = hasGutterDepressedAbility;

			// Only a depressed catalog gutter has its own cross slope and width read.
			if (gvfGutter.IsGutterDepressed)
			{
				IUnitizedField roadCrossSlopeValue = (IUnitizedField)catalogGutterSupportElementManger.
					SupportElementField(
					"ConventionalGutterType_GutterCrossSlope");
				gvfGutter.GutterCrossSlope = roadCrossSlopeValue.GetDoubleValue(gutterCatalogID);

				IUnitizedField gutterWidthValue = (IUnitizedField)catalogGutterSupportElementManger.
					SupportElementField(
					"ConventionalGutterType_GutterWidth");
				gvfGutter.GutterWidth = gutterWidthValue.GetDoubleValue(gutterCatalogID);
			}
			else
			{
				//default value if not depressed
				gvfGutter.GutterCrossSlope = gvfGutter.RoadCrossSlope;
				gvfGutter.GutterWidth = 0;
			}

			// validating data : gvfGutter.RoadCrossSlope, gvfGutter.IsGutterDepressed,
			// gvfGutter.GutterWidth, gvfGutter.GutterCrossSlope
			ValidateConventionalGutterData(scenarioID, gutterCatalogID, gvfGutter.RoadCrossSlope,
				gvfGutter.IsGutterDepressed, gvfGutter.GutterWidth, gvfGutter.GutterCrossSlope, 
				userNotifications, numericFormatterMap, inCalculation);
		}

		private static void ValidateParabolicCatalogGutterReferenceData(int scenarioID,
			DomainNetworkElementInput networkInput, ref GVFGutter gvfGutter,
			int gutterCatalogID, IList userNotifications, IDictionary numericFormatterMap,
			bool inCalculation)
		{
			ISupportElementManager catalogGutterSupportElementManger =
				networkInput.DomainDataSet.SupportElementManager(
				(int)SupportElementType.CatalogGutter);

			IUnitizedField heightValue = (IUnitizedField)catalogGutterSupportElementManger.SupportElementField(
				"ParabolicGutterType_Height");
			heightValue.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			gvfGutter.ParabolicHeight = heightValue.GetDoubleValue(gutterCatalogID);

			IUnitizedField widthValue = (IUnitizedField)catalogGutterSupportElementManger.SupportElementField(
				"ParabolicGutterType_Width");
			widthValue.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			gvfGutter.ParabolicWidth = widthValue.GetDoubleValue(gutterCatalogID);

			ValidateParabolicGutterData(scenarioID, gutterCatalogID, gvfGutter.ParabolicHeight,
				gvfGutter.ParabolicWidth, userNotifications, numericFormatterMap, inCalculation);
		}


		/// <summary>
		/// Applies the conventional rules in order. Outside a calculation every failing rule adds a
		/// warning; during a calculation the first failure throws, so later rules do not run.
		/// Example: road 0.02, depressed, gutter slope 0.01, width 0 gives two warnings (slope
		/// below road slope, width not positive), or one warning and then an exception.
		/// </summary>
		public static void ValidateConventionalGutterData(
			int scenarioId, int gutterElementID, double roadCrossSlope, bool hasGutterDepression, 
			double gutterWidth, double gutterCrossSlope, IList userNotificationList,
			IDictionary numericFormatterMap, bool inCalculation)
		{
			// The road cross slope must be strictly positive, whether or not the gutter is
			// depressed.
			if (roadCrossSlope <= 0.0)
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0, NotificationLevel.Warning,
					MessageKeys.Msg_Dyn_GutterRoadCrossSlope_User_Error.ToString(),
					"HydraulicsValidationSource",
					gutterElementID,
					36224.ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);

				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}
			}

			// The gutter cross slope and width are checked only for a depressed gutter.
			if (hasGutterDepression)
			{
				if (gutterCrossSlope <= 0.0)
				{
					IUserNotification userNotification =
						new CalculationUserNotification(
						0, NotificationLevel.Warning,
						MessageKeys.
						Msg_Dyn_GutterCrossSlope_User_Error_Has_Depression_Depressed.ToString(),
						"HydraulicsValidationSource",
						gutterElementID,
						36225.ToString(CultureInfo.InvariantCulture), scenarioId);
					userNotificationList.Add(userNotification);

					if (inCalculation)
					{
						throw new ValidationException(TextManager.Current[userNotification.
							MessageKey]);
					}
				}

				// An equal gutter and road cross slope passes; only a smaller gutter slope is
				// rejected.
				if (gutterCrossSlope < roadCrossSlope)
				{
					IUserNotification userNotification =
						new CalculationUserNotification(
						0, NotificationLevel.Warning,
						MessageKeys.
						Msg_Dyn_GutterCrossSlope_User_Error_Greater_RoadCrossSlope_Or_Less_RoadCrossSlope.ToString(),
						"HydraulicsValidationSource",
						gutterElementID,
						36226.ToString(CultureInfo.InvariantCulture), scenarioId);
					userNotificationList.Add(userNotification);
					if (inCalculation)
					{
						throw new ValidationException(TextManager.Current[userNotification.
							MessageKey]);
					}
				}

				if (gutterWidth <= 0.0)
				{
					IUserNotification userNotification =
						new CalculationUserNotification(
						0, NotificationLevel.Warning,
						MessageKeys.Msg_Dyn_GutterWidth_User_Error_Has_Depression_Depressed.ToString(),
						"HydraulicsValidationSource",
						gutterElementID,
						36227.ToString(CultureInfo.InvariantCulture), scenarioId);
					userNotificationList.Add(userNotification);

					if (inCalculation)
					{
						throw new ValidationException(TextManager.Current[userNotification.
							MessageKey]);
					}
				}
			}
		}

		/// <summary>
		/// Always adds the unsupported-irregular warning, and throws during a calculation.
		/// </summary>
		public static void IrregularInterceptGutterNotSupported(int scenarioId,
			int catchBasinID, IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			IUserNotification userNotification =
				new CalculationUserNotification(
				0,
				NotificationLevel.Warning, MessageKeys.NotSupportedIrregularIntercept.ToString(),
				"HydraulicsValidationSource",
				catchBasinID, 36292.ToString(CultureInfo.InvariantCulture), scenarioId);
			userNotificationList.Add(userNotification);
			if (inCalculation)
			{
				throw new ValidationException(TextManager.Current[userNotification.MessageKey]);
			}
		}

		/// <summary>
		/// The curb cross slope must lie in [1e-06, 999]. It is compared with the road slope only
		/// when it is inside that range, so at most one warning is added. Example: curb 0.01 with
		/// road 0.02 fails the comparison; curb 0.5 passes.
		/// </summary>
		public static void ValidateVShapedGutterData(
			int scenarioId, int gutterElementID, double curbCrossSlope,
			double roadCrossSlope, IList userNotificationList, IDictionary numericFormatterMap,
			bool inCalculation)
		{
			if (curbCrossSlope < 1e-06 || curbCrossSlope > 999d)
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0, NotificationLevel.Warning,
					MessageKeys.Msg_Dyn_CurbCrossSlope_User_Error.ToString(),
					"HydraulicsValidationSource",
					gutterElementID,
					36287.ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);

				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}
			}
			else if (curbCrossSlope < roadCrossSlope)
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0, NotificationLevel.Warning,
					MessageKeys.
					Msg_Dyn_CurbCrossSlope_User_Error_Greater_RoadCrossSlope_Or_Less_RoadCrossSlope.ToString(),
					"HydraulicsValidationSource",
					gutterElementID,
					36297.ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);
				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}
			}
		}

		//return , TRUE = exists; FALSE = not exist
		public static bool ValidateIfReferencedGutterCatalogExists(
			int scenarioId, DomainNetworkElementInput networkInput, int gutterId, int catalogGutterId,
			IList userNotificationList, bool inCalculation)
		{
			// Returns true when the catalog id is positive and exists. An id <= 0 short-circuits,
			// so Exists is not called for it. During a calculation a missing reference throws
			// instead of returning false.
			if ((catalogGutterId <= 0) || !networkInput.DomainDataSet.CatalogGutterElementManager.Exists(catalogGutterId))
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0,
					NotificationLevel.Warning,
					"CatalogGutterReferenceNotSetOrDeleted",
					"HydraulicsValidationSource",
					gutterId, 36182.ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);

				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}

				return false;
			}
			return true;
		}

		public static void ValidateMaxGutterLinkDepth(
			int scenarioId, int gutterElementID, double maxDepth, 
			IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			// Zero counts as invalid as well as negative depths; the message carries 0.0 in feet
			// as its argument.
			if (maxDepth <= 0.0)
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0, NotificationLevel.Warning,
					MessageKeys.Msg_Dyn_CbMaximumGutterDepth_User_Error_IrregularGutterSection.ToString(),
					"HydraulicsValidationSource",
					gutterElementID, 36284.ToString(),  scenarioId,
					new object[] { 0.0 }, new Unit[] { Unit.Feet }, new string[] { "elevation" }, -1); 
				userNotificationList.Add(userNotification);

				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}
			}
		}

		/// <summary>
		/// Checks height &gt; 0, width &gt; 0, and height &lt; width. Example: height 0.5 and width
		/// 0.5 fail only the last rule. The exception rule is the same as in
		/// ValidateConventionalGutterData.
		/// </summary>
		public static void ValidateParabolicGutterData(
			int scenarioId, int gutterElementID, double parabolicHeight, double parabolicWidth,
			IList userNotificationList, IDictionary numericFormatterMap, bool inCalculation)
		{
			if (parabolicHeight <= 0.0)
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0, NotificationLevel.Warning,
					MessageKeys.Msg_Dyn_ParabolicGutterHeight_User_Error.ToString(),
					"HydraulicsValidationSource",
					gutterElementID,
					36285.ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);

				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}
			}

			if (parabolicWidth <= 0.0)
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0, NotificationLevel.Warning,
					MessageKeys.Msg_Dyn_ParabolicGutterWidth_User_Error.ToString(),
					"HydraulicsValidationSource",
					gutterElementID,
					36286.ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);

				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}
			}

			if (parabolicHeight >= parabolicWidth)
			{
				IUserNotification userNotification =
					new CalculationUserNotification(
					0, NotificationLevel.Warning,
					MessageKeys.Msg_Dyn_Parabolic_ParabolicHeight_User_Error.ToString(),
					"HydraulicsValidationSource",
					gutterElementID,
					36298.ToString(CultureInfo.InvariantCulture), scenarioId);
				userNotificationList.Add(userNotification);

				if (inCalculation)
				{
					throw new ValidationException(TextManager.Current[userNotification.
						MessageKey]);
				}
			}
		}

		/// <summary>
		/// Reads the link's Manning's n and passes it to the shared link check without throwing.
		/// </summary>
		private void ValidateManningNumber()
		{
			double gutterLinkManningsN = NetworkInput.GutterLinkElementInput().
				Physical_GutterManningsN(id);
			LinkValidation.ValidateManningN(
				scenarioId, id, gutterLinkManningsN, UserNotifications, false);
		}

		/// <summary>
		/// Each end node is checked on its own; a node that is missing from inputData or inactive
		/// adds the start-node or end-node warning.
		/// </summary>
		private void ValidateActiveUpstreamAndDownStreamNodes()
		{
			int upStreamNodeID =
				networkinput.GutterLinkElementInput().HMITopologyStartNodeID(id);
			int downStreamNodeID =
				networkinput.GutterLinkElementInput().HMITopologyStopNodeID(id);

			if (!inputData.CheckIfElementExists(upStreamNodeID) ||
				!inputData.IsNodeLinkActive(upStreamNodeID))
			{
				LinkValidation.CreateLinkStartNodeInActiveNotification(
					scenarioId, id, UserNotifications, false);
			}

			if (!inputData.CheckIfElementExists(downStreamNodeID) ||
				!inputData.IsNodeLinkActive(downStreamNodeID))
			{
				LinkValidation.CreateLinkEndNodeInActiveNotification(
					scenarioId, id, UserNotifications, false);
			}
		}

		/// <summary>
		/// Warns only when neither end is a catch basin; one catch basin at either end is enough.
		/// </summary>
		private void ValidateGutterConnectedToCatchbasin()
		{
			int upStreamNodeID =
				networkinput.GutterLinkElementInput().HMITopologyStartNodeID(id);
			int downStreamNodeID =
				networkinput.GutterLinkElementInput().HMITopologyStopNodeID(id);

			DomainElementType upstreamElementType = inputData.GetDomainElementType(upStreamNodeID);
			DomainElementType downstreamElementType = inputData.GetDomainElementType(downStreamNodeID);
			if (upstreamElementType != DomainElementType.CatchBasinElementManager &&
				!(downstreamElementType == DomainElementType.CatchBasinElementManager))
			{
				CreateGutterNotConnectedToCatchbasinNotification(
					scenarioId, id, UserNotifications, this.NumericFormatterMap, false);
			}
		}

		/// <summary>
		/// Always adds the not-connected warning, and throws during a calculation.
		/// </summary>
		public static void CreateGutterNotConnectedToCatchbasinNotification(
			int scenarioId, int gutterId, IList userNotificationList, IDictionary numericFomatterMap,
			bool inCalculation)
		{
			IUserNotification userNotification =
				new CalculationUserNotification(
				0, NotificationLevel.Warning,
				MessageKeys.Msg_Dyn_Gutter_Not_Connected_to_Catchbasin.ToString(),
				"HydraulicsValidationSource",
				gutterId, 36214.ToString(CultureInfo.InvariantCulture), scenarioId);
			userNotificationList.Add(userNotification);

			if (inCalculation)
			{
				throw new ValidationException(TextManager.Current[userNotification.
					MessageKey]);
			}
		}

		/// <summary>
		/// Counts the active gutters attached to each catch basin and warns once per catch basin
		/// with more than one, giving the count as the message argument.
		/// </summary>
		public static void ValidateOnlyOneGutterComeOutOfOneCatchbasin(
			int scenarioId, DomainNetworkElementInput networkInput,
			InputData inputData, IList userNotificationList, IDictionary numericFomatterMap, bool inCalculation)
		{
			// gets all of the gutter elements;
			HmIDCollection gutterLinks = networkInput.DomainDataSet.
				GutterLinkElementManager.ElementIDs();
			Hashtable upTable = new Hashtable();
			for (int i = 0; i < gutterLinks.Count; i++)
			{
				int gutterId = gutterLinks[i];

				// Inactive gutters are skipped, so they neither count nor trigger the direction
				// check.
				if (networkInput.BaseLinkInput().HMIActiveTopologyIsActive(gutterId) == false)
					continue;

				int upStream =
					networkInput.GutterLinkElementInput().HMITopologyStartNodeID(gutterId);
				int downStream =
					networkInput.GutterLinkElementInput().HMITopologyStopNodeID(gutterId);

				int currentCatchbasinId;
				// The direction check may add its own notifications. When it passes, the start
				// node is the catch basin counted; otherwise the stop node is counted.
				if (inputData.CheckIfGutterUpstreamAndDownstreamAreCorrect(
					gutterId, upStream, downStream, userNotificationList, inCalculation))
				{
					currentCatchbasinId = upStream;
				}
				else
				{
					currentCatchbasinId = downStream;
				}

				// Keys are node ids and values are counts. An existing entry is replaced with its
				// count plus one, so three gutters from one node end at 3.
				if (!upTable.Contains(currentCatchbasinId))
					upTable.Add(currentCatchbasinId, 1);
				else
				{
					//increment value by 1
					int tempCount = (int)upTable[currentCatchbasinId];
					upTable.Remove(currentCatchbasinId);
					upTable.Add(currentCatchbasinId, tempCount + 1);
				}
			}

			// Hashtable enumeration order is unspecified, so during a calculation it is not fixed
			// which offending catch basin throws first.
			IDictionaryEnumerator enumerator = upTable.GetEnumerator();
			while (enumerator.MoveNext())
			{
				int key = (int)enumerator.Key;
				int value = (int)enumerator.Value;
				if (value > 1)
				{
					// message "more than one gutter coming out of catchbasin %s"
					IUserNotification userNotification =
						new CalculationUserNotification(
						0, NotificationLevel.Warning,
						MessageKeys.Msg_Dyn_More_than_one_Gutter_from_CB.ToString(),
						"HydraulicsValidationSource",
						key,  36159.ToString(CultureInfo.InvariantCulture), 
						scenarioId, new object[] {value});
					userNotificationList.Add(userNotification);

					if (inCalculation)
					{
						throw new ValidationException(TextManager.Current[userNotification.
							MessageKey]);
					}
				}
			}
		}
	}
}
