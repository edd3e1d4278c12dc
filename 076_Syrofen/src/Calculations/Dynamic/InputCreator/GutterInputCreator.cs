/*
 * Writes the gutter block of a hydraulic model input text file. For each gutter link whose
 * topology is active, it finds the end nodes, swaps them when the direction check fails, and gets
 * upstream and downstream control and section numbers from the network parser, negating the
 * downstream control for channel and headwall controls. It writes a fixed-width record and reports
 * the link's direction back to the parser, then writes a six-point depth and top-width table. The
 * table's dimensions come from a catalog gutter, from the catch basin at one end, or from the
 * link's own fields. Validation problems are added to the file creator's notification list, and
 * some of them stop the run with a ValidationException.
 */
using System.IO;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.LicensingFacade;

using Syrofen.Hydraulics.UniformFlowSections;

using Syrofen.Garvivik.Validation;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
	public class GutterInputCreator : InputCreatorBase
	{		
		/// <summary>
		/// Built once in the constructor and reused for the cross-section check of every gutter
		/// written.
		/// </summary>
		private GutterLinkValidation gutterValidate;

		public GutterInputCreator(FileCreatorBase fileCreator, InputData inputData,
							 DomainNetworkElementInput networkInput,
							 SupportElementElementInput supportInput,
							 int scenarioId,
							 System.IO.StreamWriter sw, IHFLDNetworkParser networkParser, License license) :
			base(fileCreator, inputData, networkInput, supportInput, scenarioId,
							sw, networkParser,
							license)
		{
			// Shares the file creator's notification list and numeric formatter map, so its
			// messages go to the same place as every other validation in this writer.
			gutterValidate = new GutterLinkValidation(networkInput, supportInput, inputData, fileCreator.UserNotifications, fileCreator.NumericFormatterMap, license);
		}

		/// <summary>
		/// Writes the whole gutter block to SW in a single pass.
		/// </summary>
		public override void CreateInput()
		{
			InputGutterData();
		}

		private void InputGutterData()
		{			
			HmIDCollection ids = this.NetworkInput.DomainDataSet.GutterLinkElementManager.ElementIDs();

			// The header is written only before the first active gutter, and each later gutter
			// starts with a blank line; if no gutter is active, nothing at all is written.
			bool first = true;
			for (int i = 0; i < ids.Count; i++)
			{
				if (this.NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(ids[i]) == false)
					continue;

				if (first)
				{
					SW.WriteLine("Gutter data (JU/IU/JD/ID/XL,N /Y-B)");
					first = false;
				}
				else
					SW.WriteLine();

				//For Ordering the Gutter Structs using the connectivity.
				//So the order of the upstream downstream nodes are reversed in gutter InputData values
				int upstrNodeId = this.NetworkInput.GutterLinkElementInput().HMITopologyStartNodeID(ids[i]);
				// An inactive end node only raises a notification; the gutter record is still
				// written below.
				if (InputData.IsNodeLinkActive(upstrNodeId) == false)
				{
					LinkValidation.CreateLinkStartNodeInActiveNotification(ScenarioId, ids[i], FileCreator.UserNotificationList, true);
				}

				int downstrNodeId = this.NetworkInput.GutterLinkElementInput().HMITopologyStopNodeID(ids[i]);
				if (InputData.IsNodeLinkActive(downstrNodeId) == false)
				{
					LinkValidation.CreateLinkEndNodeInActiveNotification(ScenarioId, ids[i], FileCreator.UserNotificationList, true);
				}

				//check to see if gutters are backwards.
				bool sysDirectionCorrect = InputData.CheckIfGutterUpstreamAndDownstreamAreCorrect(ids[i], upstrNodeId, downstrNodeId, FileCreator.UserNotificationList, true);

				// When the check reports the stored direction as wrong, the nodes are swapped so
				// the upstream side feeds the upstream numbers; the same flag goes to
				// AddGutterLinkIDDirection further down.
				if (sysDirectionCorrect == false)
				{
					int tempNodeId = upstrNodeId;
					upstrNodeId = downstrNodeId;
					downstrNodeId = tempNodeId;
				}

				int upControlSectionNumber;

				// The upstream control is always the branch that holds the upstream node, with no
				// sign change, unlike the downstream control below.
				upControlSectionNumber = NetworkParser.GetBranchNumberOfNode(upstrNodeId);
				int upSectionNumber = NetworkParser.GetNodeUpStreamSectionNumber(upstrNodeId);

				int downControlSectionNumber;
				int downSectionNumber;			// physical downstream section number


				// Zero for both downstream numbers is the fallback for weir-type headwalls or weir
				// outfalls that don't resolve to a control element.
				downSectionNumber = 0;

				bool isWeir;

				
				downControlSectionNumber = 0;
				isWeir = false;


				// if downstream is a headwall / Weir and its bc type is 4, then weir/ headwall downstream
				if (InputData.GetDomainElementType(downstrNodeId) == DomainElementType.Headwall)
				{
					IDomainElementManager weirHeadwallMan = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
					IField weirHeadwallTypeField = weirHeadwallMan.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");

					// A headwall boundary type of 1 or 4 sends it down the weir path; any other
					// headwall skips it and reaches the channel-or-headwall branch, which gives it
					// a negated branch number.
					int weirWingWallType = (int)weirHeadwallTypeField.GetValue(downstrNodeId);

					if (weirWingWallType == 1 || weirWingWallType == 4)
						isWeir = true;
				}

				if (isWeir)
				{
					IDomainElementManager weirHeadwallMan = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
					IField bcObjectTypeField = weirHeadwallMan.DomainElementField("BoundaryConditionType", "BoundaryCondition");

					int bc = (int)bcObjectTypeField.GetValue(downstrNodeId);
					// Only boundary condition type 4 points at another element whose branch
					// becomes the downstream control; other types leave both numbers at zero.
					if (bc == 4)        // if downstream is a headwall with Bc type 4, then weir/ headwall downstream
					{
						IField weirHWIDField = weirHeadwallMan.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");

						object objWeirHWid = weirHWIDField.GetValue(downstrNodeId);
						// The referenced element ID is used only when the field holds a boxed int;
						// otherwise both downstream numbers are zero.
						if (objWeirHWid != null && objWeirHWid is int)
						{
							int weirHWId = (int)objWeirHWid;
							downControlSectionNumber = NetworkParser.GetBranchNumberOfNode(weirHWId);

							// The sign is flipped when the referenced element is a channel or
							// headwall; for example, branch 3 is written as -3.
							if (InputData.GetDomainElementType(weirHWId) == DomainElementType.ChannelElementManager ||
								InputData.GetDomainElementType(weirHWId) == DomainElementType.Headwall)
								downControlSectionNumber = -1 * downControlSectionNumber;

							downSectionNumber = NetworkParser.GetNodeUpStreamSectionNumber(weirHWId);
						}
						else
						{
							downControlSectionNumber = 0;
							downSectionNumber = 0;
						}
					}
					else                // if downstream is a headwall with other than Bc type 4, then treated as normal downstream with BC
					{
						downControlSectionNumber = 0;
						downSectionNumber = 0;
					}
				}

				// if downstream has BC and bc type 4, then weir / headwall downstream normally.
				else if (InputData.GetDomainElementType(downstrNodeId) == DomainElementType.OutfallElementManager)
				{
					// An outfall counts as a downstream control only when its boundary condition
					// is a weir; any other outfall gets zeros.
					if (this.NetworkInput.OutfallElementInput().BoundaryConditionType(downstrNodeId) !=
						BoundaryConditionTypeEnum.Weir)
					{
						// if not weir just treat as normal
						downControlSectionNumber = 0;
						downSectionNumber = 0;
					}
					else
					{
						// for weir treated normally as a link
						OutfallElement outfallElement = (Syrofen.Domain.ModelingObjects.Dynamic.OutfallElement)this.NetworkInput.DomainDataSet.OutfallElementManager.Element(downstrNodeId);

						BoundaryConditionTypeObject_BoundaryElementType NodeBCObject =
							(BoundaryConditionTypeObject_BoundaryElementType)outfallElement.BoundaryConditionTypeObject();
						// The weir outfall's boundary object names the element whose branch and
						// upstream section are used, with the same channel/headwall sign rule as
						// above.
						int weirHWId = NodeBCObject.BoundaryElementType_ElementID;

						downControlSectionNumber = NetworkParser.GetBranchNumberOfNode(weirHWId);

						if (InputData.GetDomainElementType(weirHWId) == DomainElementType.ChannelElementManager ||
							InputData.GetDomainElementType(weirHWId) == DomainElementType.Headwall)
							downControlSectionNumber = -1 * downControlSectionNumber;

						downSectionNumber = NetworkParser.GetNodeUpStreamSectionNumber(weirHWId);
					}
				}
				else if ((InputData.GetDomainElementType(downstrNodeId) == DomainElementType.ChannelElementManager ||
					InputData.GetDomainElementType(downstrNodeId) == DomainElementType.Headwall) &&
					InputData.GetDomainElementType(downstrNodeId) != DomainElementType.CatchBasinElementManager)
				{
					// A channel, or a headwall that didn't take the weir path, writes its own
					// branch number negated; for example, branch 7 becomes -7.
					downControlSectionNumber = -1 * NetworkParser.GetBranchNumberOfNode(downstrNodeId);
					downSectionNumber = NetworkParser.GetNodeUpStreamSectionNumber(downstrNodeId);
				}
				else
				{
					// Every other node type, such as a catch basin, writes its branch number
					// unchanged.
					downControlSectionNumber = NetworkParser.GetBranchNumberOfNode(downstrNodeId);
					downSectionNumber = NetworkParser.GetNodeUpStreamSectionNumber(downstrNodeId);
				}

				double gutterLength = InputData.GetLenghOfGutter(ids[i]);
				double mannings = this.NetworkInput.GutterLinkElementInput().Physical_GutterManningsN(ids[i]);

				// The Manning's n check runs only when detailed validation is switched on, but the
				// cross-section check on the next step always runs.
				if (FileCreator.ValidateDetailedData)
				{
					LinkValidation.ValidateManningN(ScenarioId, ids[i], mannings, FileCreator.UserNotificationList, true);
				}

				gutterValidate.ValidateGutterCrossSectionData(ids[i], FileCreator.UserNotificationList);

				// Six fields of width 7 in general format, each with a leading space: four
				// integers, then length and Manning's n.
				SW.Write(" {0, 7:G}", upControlSectionNumber);
				SW.Write(" {0, 7:G}", upSectionNumber);
				SW.Write(" {0, 7:G}", downControlSectionNumber);
				SW.Write(" {0, 7:G}", downSectionNumber);
				WriteDouble(" {0, 7:G}", gutterLength);
				WriteDouble(" {0, 7:G}", mannings);
				SW.WriteLine();

				// Reports whether the stored direction was kept (true) or reversed (false).
				NetworkParser.AddGutterLinkIDDirection(ids[i], sysDirectionCorrect);

				// The depth and width table comes straight after the record, so its lines belong
				// to this gutter.
				WriteGutterDepthWidth(ids[i]);
			}
		}

		/// <summary>
		/// Builds six depth/top-width pairs, with index 0 at zero depth, and writes a blank line,
		/// the six depths, two blank lines and the six widths. An early return leaves all of these
		/// lines out.
		/// </summary>
		private void WriteGutterDepthWidth(int gutterId)
		{
			GutterLinkElement gutterElement = (GutterLinkElement) NetworkInput.DomainDataSet.GutterLinkElementManager.Element(gutterId);

			// The link's own shape is the default; a catalog gutter or an embedding catch basin
			// replaces it below.
			GutterPhysical_GutterShapeTypeEnum gutterShapeType = this.NetworkInput.GutterLinkElementInput().GutterShape(gutterId);

			// Both arrays have exactly six entries; a shape not handled by the switch leaves them
			// all zero, and the zeros are still written.
			double[] yVals = new double[6];
			double[] topWidths = new double[6];

			int catalogGutterId = 0;
			
			GutterLinkGutterType gutterLinkGutterType =
					(GutterLinkGutterType)NetworkInput.GutterLinkElementInput().GutterLinkGutterType(gutterId);

			CatalogGutterElement catalogGutter = null;
			CatchBasinElement catchBasinElement = null;

			// isCatalog takes dimensions from a catalog entry, and isInlet takes them from the
			// catch basin's own fields. When neither is set, the link's fields are used.
			// isEmbedded makes maximum depth and the irregular section come from the catch basin.
			bool isCatalog = false;
			bool isInlet = false;
			bool isEmbedded = false;

			if (gutterLinkGutterType == GutterLinkGutterType.CatalogGutter)
			{
				isCatalog = true;

				catalogGutterId = this.NetworkInput.GutterLinkElementInput().CatalogGutterType_CatalogGutterID(gutterId);

				GutterLinkValidation.ValidateIfReferencedGutterCatalogExists(ScenarioId, NetworkInput, 
							gutterId, catalogGutterId, FileCreator.UserNotificationList, true);

				catalogGutter = (CatalogGutterElement)NetworkInput.DomainDataSet.CatalogGutterElementManager.Element(catalogGutterId);
				gutterShapeType = catalogGutter.GutterShapeType;
			}
			else if (gutterLinkGutterType == GutterLinkGutterType.InletSection
					|| gutterLinkGutterType == GutterLinkGutterType.NodePoint)
			{
				// An inlet section looks at the start node and a node-point gutter at the stop
				// node; only a catch basin there changes where the data comes from.
				int CBId = gutterLinkGutterType == GutterLinkGutterType.InletSection ? 
					NetworkInput.GutterLinkElementInput().HMITopologyStartNodeID(gutterId) :
					NetworkInput.GutterLinkElementInput().HMITopologyStopNodeID(gutterId);

				// Only a CB has Embedded, Catalog.. all the other has EmbeddedGutterType == Specified always.
				if (NetworkInput.DomainDataSet.DomainElementTypeID(CBId) == (int)DomainElementType.CatchBasinElementManager)
				{
					// Every catch basin gutter is embedded, whether it is catalog or inlet, so its
					// maximum depth always comes from the catch basin.
					isEmbedded = true;
					catchBasinElement = (CatchBasinElement)NetworkInput.DomainDataSet.CatchBasinElementManager.Element(CBId);
					InletGutterTypeEnum inletGutterType = catchBasinElement.InletGutterType;

					gutterShapeType = (GutterPhysical_GutterShapeTypeEnum)catchBasinElement.GutterShapeType;

					if (inletGutterType == InletGutterTypeEnum.CatalogGutter)
					{
						isCatalog				  = true;
						isInlet                   = false;

						// An ID that isn't a boxed int leaves catalogGutterId at 0; the gutter is
						// validated and then returns at the check below, without writing its
						// table.
						if (catchBasinElement.CatalogGutterType_CatalogGutterID != null &&
							catchBasinElement.CatalogGutterType_CatalogGutterID is int)

							catalogGutterId = (int)catchBasinElement.CatalogGutterType_CatalogGutterID;

						// validate if the catalog exists..
						GutterLinkValidation.ValidateIfReferencedGutterCatalogExists(ScenarioId, NetworkInput,
						gutterId, catalogGutterId, FileCreator.UserNotificationList, true);

						if (catalogGutterId == 0)
							return;


						catalogGutter = (CatalogGutterElement)NetworkInput.DomainDataSet.CatalogGutterElementManager.Element(catalogGutterId);
						gutterShapeType = catalogGutter.GutterShapeType;
					}
					else
					{
						isInlet = true;
					}
				}
				else if (gutterLinkGutterType == GutterLinkGutterType.NodePoint)
				{
					// A node-point gutter whose stop node isn't a catch basin aborts the whole
					// run. An inlet section with a non-catch-basin start node just falls through
					// and uses the link's own fields.
					GutterLinkValidation.CreateStopNodeNotCatchBasinMessage(gutterId, FileCreator.UserNotificationList, ScenarioId);
					throw new ValidationException(TextManager.Current["HydraulicsValidationFlowMustEnterScenario"]);
				}
			}

			switch (gutterShapeType)
			{
				case GutterPhysical_GutterShapeTypeEnum.TrapezoidalGutter:
					// Trapezoid: width grows linearly with depth on both side slopes.
					double bottomWidth = 0, maxDepth = 0, leftSideSlope = 0, rightSideSlope = 0;
					if (isCatalog)
					{
						bottomWidth = catalogGutter.BottomWidth;

						leftSideSlope = catalogGutter.LeftSideSlope;
						rightSideSlope = catalogGutter.RightSideSlope;
					}
					else
					{
						if (isInlet)
						{
							bottomWidth = catchBasinElement.Physical_DitchBottomWidth;
							leftSideSlope = catchBasinElement.GutterShapeType_LeftSideSlope;
							rightSideSlope = catchBasinElement.GutterShapeType_RightSideSlope;
						}
						else
						{
							bottomWidth = NetworkInput.GutterLinkElementInput().Physical_DitchBottomWidth(gutterId);
							leftSideSlope = NetworkInput.GutterLinkElementInput().GutterShapeType_LeftSideSlope(gutterId);
							rightSideSlope = NetworkInput.GutterLinkElementInput().GutterShapeType_RightSideSlope(gutterId);
						}
					}

					if (isEmbedded)
						maxDepth = catchBasinElement.Physical_MaximumGutterDepth;
					else
						maxDepth = NetworkInput.GutterLinkElementInput().Physical_MaximumGutterDepth(gutterId);

					GutterLinkValidation.ValidateMaxGutterLinkDepth(ScenarioId, gutterId, maxDepth, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

					// A non-positive depth returns before any table is written for this gutter.
					if (maxDepth <= 0)
						return;

					// For example, bottom 2, slopes 3 and 4, and depth 0.5 give 2 + 1.5 + 2 = 5.5.
					double topWidth	= bottomWidth + leftSideSlope * maxDepth + rightSideSlope * maxDepth; 

					if (isCatalog)
					{
						// The trapezoidal cross-section check runs only for catalog gutters.
						LinkValidation.ValidateTrapezoidalCrossSectionData(ScenarioId, gutterId, Syrofen.Domain.DomainElementType.GutterSection,
							bottomWidth, maxDepth, leftSideSlope, rightSideSlope, FileCreator.UserNotificationList, this.FileCreator.NumericFormatterMap, true);
					}

					yVals[0] = 0;
					yVals[5] = maxDepth;

					topWidths[0] = bottomWidth;
					topWidths[5] = topWidth;

					double increment;

					increment = maxDepth / 5;

					// Fills points 1 to 4 at equal depth steps with linearly interpolated widths;
					// with the numbers above, depths are 0.1 to 0.4 and widths 2.7, 3.4, 4.1 and
					// 4.8.
					for (int div = 1; div < 5; div++)
					{
						yVals[div] = div * increment;

						topWidths[div] = (bottomWidth) + (((topWidth - bottomWidth) * div) / 5.0);
					}

					break;

				case GutterPhysical_GutterShapeTypeEnum.ConventionalGutter:
					double roadCrossSlope = 0, gutterWidth = 0, gutterCrossSlope = 0;
					bool hasGutterDepression = false;

					if (isEmbedded)
					{
						maxDepth = catchBasinElement.Physical_MaximumGutterDepth;
					}
					else
					{
						maxDepth = NetworkInput.GutterLinkElementInput().Physical_MaximumGutterDepth(gutterId);
					}

					GutterLinkValidation.ValidateMaxGutterLinkDepth(ScenarioId, gutterId, maxDepth, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap , true);

					if (maxDepth <= 0)
						return;

					if (isCatalog)
					{
						roadCrossSlope = catalogGutter.RoadCrossSlope;
						hasGutterDepression = catalogGutter.HasGutterDepression;
						gutterCrossSlope = catalogGutter.GutterCrossSlope;
						gutterWidth = catalogGutter.GutterWidth;
					}
					else
					{
						if (isInlet)
						{
							roadCrossSlope = catchBasinElement.Physical_RoadCrossSlope;
							hasGutterDepression = catchBasinElement.Physical_DepressedGutter;
							gutterCrossSlope = catchBasinElement.Physical_GutterCrossSlope;
							gutterWidth = catchBasinElement.Physical_GutterWidth;
						}
						else
						{
							roadCrossSlope = NetworkInput.GutterLinkElementInput().Physical_RoadCrossSlope(gutterId);
							hasGutterDepression = NetworkInput.GutterLinkElementInput().Physical_DepressedGutter(gutterId);
							gutterCrossSlope = NetworkInput.GutterLinkElementInput().Physical_GutterCrossSlope(gutterId);
							gutterWidth = NetworkInput.GutterLinkElementInput().Physical_GutterWidth(gutterId);
						}
					}

					GutterLinkValidation.ValidateConventionalGutterData(ScenarioId, gutterId, roadCrossSlope, hasGutterDepression,
						gutterWidth, gutterCrossSlope, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

					// Without a depression the section is a single road slope, so the gutter slope
					// takes the road slope and the gutter width is zero.
					if (hasGutterDepression == false)
					{
						gutterCrossSlope = roadCrossSlope;
						gutterWidth = 0;
					}

					ConventionalGutterSection conventionalGutter = new ConventionalGutterSection();

					yVals[0] = 0;
					topWidths[0] = 0;

					double increment1;

					increment1 = maxDepth / 5;

					// Unlike the trapezoid, the width at zero depth is 0 and all five upper
					// points, including the top, come from the section's spread calculation.
					for (int div = 1; div <= 5; div++)
					{
						yVals[div] = div * increment1;
						topWidths[div] = conventionalGutter.CalculateSpreadUsingDepth(yVals[div], 0, 0, gutterCrossSlope, roadCrossSlope, gutterWidth);
					}

					break;

				case GutterPhysical_GutterShapeTypeEnum.ParabolicGutter:
					double parabolicWidth = 0, parabolicHeight = 0;

					if (isCatalog)
					{
						parabolicWidth = catalogGutter.ParabolicWidth;
						parabolicHeight = catalogGutter.ParabolicHeight;
					}
					else
					{
						if (isInlet)
						{
							parabolicWidth = catchBasinElement.ParabolicGutterType_Width;
							parabolicHeight = catchBasinElement.ParabolicGutterType_Height;
						}
						else
						{
							parabolicWidth = NetworkInput.GutterLinkElementInput().ParabolicGutterType_Width(gutterId);
							parabolicHeight = NetworkInput.GutterLinkElementInput().ParabolicGutterType_Height(gutterId);
						}
					}

					GutterLinkValidation.ValidateParabolicGutterData(ScenarioId, gutterId, parabolicHeight, parabolicWidth, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

					ParabolicGutterSection parabolicGutter = new ParabolicGutterSection();

					yVals[0] = 0;
					topWidths[0] = 0;

					double increment2;


					// The parabola's height, not the maximum gutter depth, sets the table's top
					// depth; there is no positive-depth return, so a zero height writes all zeros.
					increment2 = parabolicHeight / 5;

					for (int div = 1; div <= 5; div++)
					{
						yVals[div] = div * increment2;

						topWidths[div] = parabolicGutter.CalculateSpreadUsingDepth(yVals[div], parabolicHeight, parabolicWidth, 0, 0);
					}

					break;

				case GutterPhysical_GutterShapeTypeEnum.VShapedGutter:
					double vRoadCrossSlope = 0, vGutterWidth = 0, vGutterCrossSlope = 0;
					bool vHasGutterDepression = false;
					double vCurbCrossSlope = 0;

					if (isCatalog)
					{
						vRoadCrossSlope = catalogGutter.RoadCrossSlope;
						vCurbCrossSlope = catalogGutter.CurbCrossSlope;

						vHasGutterDepression = catalogGutter.HasGutterDepression;
						vGutterCrossSlope = catalogGutter.GutterCrossSlope;
						vGutterWidth = catalogGutter.GutterWidth;
					}
					else
					{
						if (isInlet)
						{
							vRoadCrossSlope = catchBasinElement.Physical_RoadCrossSlope;
							vHasGutterDepression = catchBasinElement.Physical_DepressedGutter;
							vGutterCrossSlope = catchBasinElement.Physical_GutterCrossSlope;
							vGutterWidth = catchBasinElement.Physical_GutterWidth;
							vCurbCrossSlope = catchBasinElement.VShapedGutterType_CurbCrossSlope;
						}
						else
						{
							vRoadCrossSlope = NetworkInput.GutterLinkElementInput().Physical_RoadCrossSlope(gutterId);
							vHasGutterDepression = NetworkInput.GutterLinkElementInput().Physical_DepressedGutter(gutterId);
							vGutterCrossSlope = NetworkInput.GutterLinkElementInput().Physical_GutterCrossSlope(gutterId);
							vGutterWidth = NetworkInput.GutterLinkElementInput().Physical_GutterWidth(gutterId);
							vCurbCrossSlope = NetworkInput.GutterLinkElementInput().VShapedGutterType_CurbCrossSlope(gutterId);
						}
					}

					if (isEmbedded)
						maxDepth = catchBasinElement.Physical_MaximumGutterDepth;
					else
						maxDepth = NetworkInput.GutterLinkElementInput().Physical_MaximumGutterDepth(gutterId);

					GutterLinkValidation.ValidateMaxGutterLinkDepth(ScenarioId, gutterId, maxDepth, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

					if (maxDepth <= 0)
						return;

					GutterLinkValidation.ValidateVShapedGutterData(ScenarioId, gutterId, vCurbCrossSlope, vRoadCrossSlope,
						FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

					GutterLinkValidation.ValidateConventionalGutterData(ScenarioId, gutterId, vRoadCrossSlope, vHasGutterDepression,
						vGutterWidth, vGutterCrossSlope, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

					if (vHasGutterDepression == false) 
					{
						vGutterCrossSlope = vRoadCrossSlope;
						vGutterWidth = 0;
					}

					// The V-shaped spread calculation adds the curb cross slope to the
					// conventional inputs and takes its arguments in a different order from
					// ConventionalGutterSection.
					VShapedConventionalGutterSection vShapedGutter = new VShapedConventionalGutterSection();

					yVals[0] = 0;
					topWidths[0] = 0;

					double vIncrement;

					vIncrement = maxDepth / 5;

					for (int div = 1; div <= 5; div++)
					{
						yVals[div] = div * vIncrement;

						topWidths[div] = vShapedGutter.CalculateSpreadUsingDepth(yVals[div], vGutterWidth, vCurbCrossSlope,
							vRoadCrossSlope, vGutterCrossSlope, 0, 0);
					}

					break;

				case GutterPhysical_GutterShapeTypeEnum.IrregularGutter:
					IField irregularCrossSectionField = null;
					ICollectionFieldListManager irregularCrossSectionFieldListMgr = null;

					// retrieve the irregular Gutter field...
					if (isCatalog)
					{
						int gtrCatalogId = catalogGutter.Id;

						// A catalog irregular section is read from the catalog support element,
						// keyed by the catalog entry's ID.
						irregularCrossSectionField = this.NetworkInput.DomainDataSet.SupportElementManager((int)SupportElementType.CatalogGutter).SupportElementField("IrregularGutterCrossSection");
						irregularCrossSectionFieldListMgr = (ICollectionFieldListManager)irregularCrossSectionField.GetValue(gtrCatalogId);
					}
					else
					{
						if (isEmbedded)
						{
							irregularCrossSectionField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField
								("IrregularGutterCrossSection", "Physical", DomainElementType.CatchBasinElementManager.ToString());

							irregularCrossSectionFieldListMgr = (ICollectionFieldListManager)irregularCrossSectionField.GetValue(catchBasinElement.Id);
						}
						else
						{
							irregularCrossSectionField = this.NetworkInput.DomainDataSet.FieldManager.DomainElementField
								("IrregularGutterCrossSection", "Physical", "GutterLink");

							irregularCrossSectionFieldListMgr = (ICollectionFieldListManager)irregularCrossSectionField.GetValue(gutterId);
						}
					}

					ChannelCrossSectionData_Generic crossSectionManager = new ChannelCrossSectionData_Generic(ScenarioId, FileCreator.UserNotificationList); 

					// The catch basin's ID is passed when the section is embedded; otherwise the
					// gutter's ID is used.
					int elemId = 0;
					if (isEmbedded)
						elemId = catchBasinElement.Id;					// if catch basin get CB id
					else
						elemId = gutterId;														// if catalog / compositive gutter.. get that.

					bool mustContainFlowCalc = true;
					crossSectionManager.SetDataForPrismaticChannel(irregularCrossSectionFieldListMgr, elemId, mustContainFlowCalc, true);

					double[] elevations;
					double[] topWttArray;

					crossSectionManager.GetElevationWidthCurve(out elevations, out topWttArray, 0.0);

					int numPts = elevations.Length;

					// With fewer than two points no depth range exists, so an error notification
					// is added and the run stops.
					if (numPts < 2)
					{
						IUserNotification notification = new CalculationUserNotification((int)DomainID.Hydraulics, NotificationLevel.Error,
							Syrofen.Support.User.MessageKeys.HydraulicsValidationGutterCrossSectionMinimunTwo.ToString(),
							"HydraulicsValidationSource", gutterId, string.Empty, ScenarioId);

						FileCreator.UserNotificationList.Add(notification);
						throw new ValidationException (TextManager.Current[notification.MessageKey]);
					}
					else
					{
						// Depths are measured from the first elevation, so point 0 is always at
						// depth 0.
						double startElev = elevations[0];		// calculations are done with starting depth as zero..

						// With fewer than six points, all but the last are copied, the last goes
						// into slot 5, and the gap is filled evenly. For example, with 4 points,
						// points 0 to 2 are copied, and slots 3 and 4 get one and two thirds of
						// the step from point 2 to the last point.
						if (numPts < 6)
						{
							// copy existing values..

							int topCount = numPts - 1;			// last already taken care of in next for statement..

							for (int i = 0; i < numPts - 1; i++)
							{
								yVals[i] = elevations[i] - startElev;
								topWidths[i] = topWttArray[i];
							}

							yVals[5] = elevations[numPts - 1] - startElev;
							topWidths[5] = topWttArray[numPts - 1];

							// for dummy values.. last 6-numPts values will have dummy values..
							int count = 6 - numPts;
							double evlIncrement = (yVals[5] - yVals[numPts - 2]) / (count + 1);

							double lastWidth = topWttArray[numPts - 2];
							double widthIncrement = (topWidths[5] - lastWidth) / (count + 1);

							for (int i = topCount; i < 5; i++)
							{
								yVals[i] = yVals[numPts - 2] + (i - topCount + 1) * evlIncrement;
								topWidths[i] = lastWidth    + (i - topCount + 1) * widthIncrement;
							}
						}
						else if (numPts == 6)                 // just take the values
						{
							for (int i = 0; i < numPts; i++)
							{
								yVals[i] = elevations[i] - startElev;
								topWidths[i] = topWttArray[i];
							}
						}
						else
						{
							// copy the first five values...
							for (int i = 0; i < 5; i++)
							{
								// With more than six points, the first five and the last are kept
								// and the points in between are dropped.
								yVals[i] = elevations[i] - startElev;
								topWidths[i] = topWttArray[i];
							}

							yVals[5] = elevations[numPts - 1] - startElev;
							topWidths[5] = topWttArray[numPts - 1];
						}
					}

					break;
				default:
					break;
			}

			// Depths and widths are written in the same fixed-width format as the record line.
			SW.WriteLine();

			for (int div = 0; div < 6; div++)
				WriteDouble(" {0, 7:G}", yVals[div]);

			SW.WriteLine();
			SW.WriteLine();

			for (int div = 0; div < 6; div++)
				WriteDouble(" {0, 7:G}", topWidths[div]);

			SW.WriteLine();
		}

		/// <summary>
		/// Counts the same active gutters that InputGutterData writes, which gives the number of
		/// gutter records in the block.
		/// </summary>
		public int GetNumberOfGutters()
		{
			HmIDCollection ids = this.NetworkInput.DomainDataSet.GutterLinkElementManager.ElementIDs();

			int count = 0;
			for(int i=0; i<ids.Count; i++)
			{
				if (this.NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(ids[i]))
					count++;
			}

			return count;
		}

		/// <summary>
		/// Adds nothing of its own; it only calls the base Dispose.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose ();
		}
	}
}
