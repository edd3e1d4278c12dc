/*
 * Writes one gutter link as SWMM input: a CONDUITS row, a matching XSECTIONS row (plus a named
 * transect for non-trapezoidal shapes) and VERTICES rows for its interior geometry points.
 * BuildSwmmInputSections drives the steps, and the cross-section step must run first. It loads the
 * gutter geometry and sets _ConduitRise, which the outfall handling in the start and stop steps
 * reads. Node elevations and outfall boundary settings come from one data chunk, and gutter
 * topology and length come from another. Both chunks are prepared in the constructor. Catch basins
 * found at a gutter's start are recorded in a map that callers can read, and element code pairs
 * are registered on the shared builder.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Calculations.GVFSolver;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	public class GutterSwmmInputAdapter : GarvivikElementSwmmInputAdapter
	{
		

		/// <summary>
		/// InitializeFields runs here so both data chunks exist before any build call reads them.
		/// </summary>
		public GutterSwmmInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
			: base(domainDataSet, file, hhRunner, builder)
		{
			InitializeFields();
			_GutterBuilder = SwmmGvfGutterBuilder.Instance;
		}

		#region Fields
		/// <summary>
		/// Rows for the element currently being built; BuildSwmmInputSections creates fresh ones on
		/// each call, and the private setters below assume they already exist.
		/// </summary>
		private SwmmInputRow _CurrentConduitInputRow;
		private SwmmInputRow _CurrentSectionInputRow;

		/// <summary>
		/// Gutter chunk holds start and stop node IDs, the user-defined length flag and value, and
		/// the scaled geometry length.
		/// </summary>
		private SwmmDataHelper.DataChunk _GutterData;
		/// <summary>
		/// Node chunk holds ground and invert elevations for any node, and the boundary type and
		/// linked element for outfalls.
		/// </summary>
		private SwmmDataHelper.DataChunk _NodeData;
		/// <summary>
		/// Maps a catch basin ID to the label of the first gutter found starting at it; a later
		/// gutter starting there triggers a user notification and leaves the first entry in place.
		/// </summary>
		private Dictionary<int, string> _CatchBasinIDToGutterMap = new Dictionary<int, string>();
		private SwmmGvfGutterBuilder _GutterBuilder;
		/// <summary>
		/// Gutter geometry for the current element, fetched in SetConduitSectionData and read by
		/// every shape setter.
		/// </summary>
		private GVFGutter _CurrentGutter;
		private int _CurrentStartID;
		/// <summary>
		/// Maximum constructed gutter depth, or the parabolic height for parabolic gutters; handed
		/// to the outfall adapter when the gutter ends or starts at an outfall.
		/// </summary>
		private double _ConduitRise;
		#endregion

		#region Properties
		protected override int ElementType
		{
			get { return (int)DomainElementType.GutterLinkElementManager; }
		}
		#endregion

		/// <summary>
		/// Registers which fields each chunk loads, with the element type and alternative they come
		/// from, then materializes the chunks through the shared helper.
		/// </summary>
		private void InitializeFields()
		{
			SwmmDataHelper.DataManager nodeInitializer = new SwmmDataHelper.DataManager();
			//Physical
			nodeInitializer.AddEntry("Physical_GroundElevation", (DomainElementType)(int)DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			nodeInitializer.AddEntry("Physical_InvertElevation", (DomainElementType)(int)DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
			//Outfall
			nodeInitializer.AddEntry("BoundaryConditionType", DomainElementType.OutfallElementManager, AlternativeType.BoundaryConditionAlternative, true, DataChunkletType.Bulk);
			nodeInitializer.AddEntry("BoundaryElementType_ElementID", DomainElementType.OutfallElementManager, AlternativeType.BoundaryConditionAlternative, true, DataChunkletType.Individual);

			_NodeData = SwmmDataHelper.Instance.GetDataChunk(nodeInitializer);

			SwmmDataHelper.DataManager gutterInitializer = new SwmmDataHelper.DataManager();
			gutterInitializer.AddEntry("HMITopologyStartNodeID", DomainElementType.GutterLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, false, DataChunkletType.Bulk);
			gutterInitializer.AddEntry("HMITopologyStopNodeID", DomainElementType.GutterLinkElementManager, AlternativeType.HMIDataSetTopologyAlternative, false, DataChunkletType.Bulk);
			//Physical
			gutterInitializer.AddEntry("Physical_IsUserDefinedLength", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
			gutterInitializer.AddEntry("Physical_UserDefinedLength", DomainElementType.GutterLinkElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
			//Geometry
			gutterInitializer.AddEntry("HMIGeometryScaledLength", DomainElementType.GutterLinkElementManager, AlternativeType.HmiDataSetGeometryAlternative, false, DataChunkletType.Bulk);
			_GutterData = SwmmDataHelper.Instance.GetDataChunk(gutterInitializer);
		}

		/// <summary>
		/// Creates the conduit row and records this element on the builder's conduit list. The
		/// cross-section step precedes start and stop because GetOutfallConnectivityData reads
		/// _ConduitRise, which only SetUserDefinedDomainElementGutterSection assigns.
		/// </summary>
		public override void BuildSwmmInputSections()
		{
			SwmmConduitInputSection section = (SwmmConduitInputSection)InputFile.GetSection("CONDUITS");
			_CurrentConduitInputRow = section.NewInputRow();
			_CurrentConduitInputRow.SetValue(SwmmConduitInputSection.NAME, GetSwmmElementLabel());
			Builder.Conduits.Add(IDomainElement.Id);

			SetConduitSectionData();
			SetStartData();
			SetStopData();
			SetLength();
			ApplyVertices();
		}

		/// <summary>
		/// Resolves the upstream node, validates that it exists, and writes its label and offset to
		/// the inlet columns. The start ID is kept in _CurrentStartID.
		/// </summary>
		private void SetStartData()
		{
			string label = string.Empty;
			double offset = 0;
			_CurrentStartID = (int)_GutterData.GetValue("HMITopologyStartNodeID", IDomainElement.Id);
			DomainElementType dType = (DomainElementType)DynamicDomainDataSet.DomainElementTypeID(_CurrentStartID);
			SwmmValidatorLibrary.Instance[MessageKeys.ConduitStartDoesNotExistMessageKey].Validate(IDomainElement.Id, (int)DomainElementType.GutterLinkElementManager, dType, "HMITopologyStartNodeID");
			// Only catch basins at the upstream end take part in the gutter map and the element
			// code registration.
			if(dType == DomainElementType.CatchBasinElementManager)
			{
				if(!_CatchBasinIDToGutterMap.ContainsKey(_CurrentStartID))
				{
					_CatchBasinIDToGutterMap.Add(_CurrentStartID, GetSwmmElementLabel());
				}
				else
				{
					SwmmValidatorLibrary.Instance[MessageKeys.CatchBasinConnectedToMoreThanOneGutter].ApplyUserNotificationWithoutValidating(_CurrentStartID, (int)DomainElementType.CatchBasinElementManager);
				}

				// The catch basin is keyed to this gutter only if no earlier element already
				// claimed that key.
				if(!Builder.ElementCodes.ContainsKey(_CurrentStartID))
				{
					Builder.ElementCodes.Add(_CurrentStartID, IDomainElement.Id);
				}
			}
			// isStart is true, so the full-flow-capture registration in the helper is skipped for
			// upstream nodes.
			GetLabelAndOffsetForElementID(_CurrentStartID, out label, out offset, true);

			_CurrentConduitInputRow.SetValue(SwmmConduitInputSection.INLET_NODE, label);
			// Offset is held in feet and converted to the file's unit system on write.
			_CurrentConduitInputRow.SetValue(SwmmConduitInputSection.INLET_HEIGHT, offset, Unit.Feet, InputFile.UnitSystem);

		}

		/// <summary>
		/// Same as SetStartData for the downstream node, but with no catch basin bookkeeping, and
		/// isStart false lets the helper register full-capture catch basins.
		/// </summary>
		private void SetStopData()
		{
			int swmmStopID = (int)_GutterData.GetValue("HMITopologyStopNodeID", IDomainElement.Id);
			Syrofen.Domain.DomainElementType dType = (Syrofen.Domain.DomainElementType)DynamicDomainDataSet.DomainElementTypeID(swmmStopID);
			SwmmValidatorLibrary.Instance[MessageKeys.ConduitStopDoesNotExistMessageKey].Validate(IDomainElement.Id, (int)DomainElementType.GutterLinkElementManager, dType, "HMITopologyStopNodeID");

			string label = string.Empty;
			double offset = 0D;
			GetLabelAndOffsetForElementID(swmmStopID, out label, out offset, false);

			_CurrentConduitInputRow.SetValue(SwmmConduitInputSection.OUTLET_NODE, label);
			_CurrentConduitInputRow.SetValue(SwmmConduitInputSection.OUTLET_HEIGHT, offset, Unit.Feet, InputFile.UnitSystem);
		}

		/// <summary>
		/// Picks the SWMM node label and inlet or outlet offset by node type. A catch basin uses
		/// its surface label, with offset = ground − invert when it is one-node (ground 100, invert
		/// 94 gives 6) and 0 otherwise. A downstream non-dynamic full-flow-capture catch basin adds
		/// an element code keyed by the negated gutter ID, whereas SetStartData keys by the
		/// positive catch basin ID.
		/// </summary>
		private void GetLabelAndOffsetForElementID(int elementID, out string label, out double offset, bool isStart)
		{
			short elementType = (short)DynamicDomainDataSet.DomainElementTypeID(elementID);

			switch (elementType)
			{
				case (short)DomainElementType.CatchBasinElementManager:
					CatchbasinSwmmInputAdapter.SwmmCatchBasinData catchData = Builder.CatchBasinAdapter.GetBasicCatchBasinData(elementID);
					label = catchData.SurfaceLabel;
					double g, inv;
					offset = catchData.IsOneNode ? GetOffsetHeight(elementID, out g, out inv) : 0D;
					if (!isStart && catchData.IsNonDynamicFullFlowCapture)
					{
						Builder.ElementCodes.Add(-IDomainElement.Id, catchData.ID);
					}
					break;
				// Headwalls read a derived result for their boundary type; outfall-type headwalls
				// are resolved like outfalls, and all others get their own label and a zero
				// offset.
				case (short)DomainElementType.Headwall:
					IField outletField = DynamicDomainDataSet.DomainElementManager((int)DomainElementType.Headwall).ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
					HeadwallNetworkBoundaryType type = (HeadwallNetworkBoundaryType)outletField.GetValue(elementID);
					if (type == HeadwallNetworkBoundaryType.OutfallNode)
					{
						GetOutfallConnectivityData(elementID, out label, out offset);
						break;
					}
					else
					{
						offset = 0;
						label = GetElementLabel(elementID);
					}
					break;
				case (short)DomainElementType.OutfallElementManager:
					GetOutfallConnectivityData(elementID, out label, out offset);
					break;
				// Any other node type connects at offset 0 under its own label.
				default:
					offset = 0;
					label = GetElementLabel(elementID);
					break;
			}
		}

		/// <summary>
		/// If the outfall's boundary is another element, the conduit attaches to that element's
		/// label. The offset is the outfall ground elevation minus the element's top: ground 50 and
		/// top 48 give 2. With no linked ID, the label stays empty and the offset stays 0.
		/// Otherwise the offset is ground − invert, and the outfall adapter may adjust the outfall
		/// elevation using the ground elevation and the conduit rise.
		/// </summary>
		private void GetOutfallConnectivityData(int outfallID, out string label, out double offset)
		{
			int type = DynamicDomainDataSet.DomainElementTypeID(outfallID);
			BoundaryConditionTypeEnum cType = (BoundaryConditionTypeEnum)_NodeData.GetValue("BoundaryConditionType", outfallID);
			label = string.Empty;
			offset = 0;
			if (cType == BoundaryConditionTypeEnum.BoundaryElementType)
			{
				int? linkID = (int?)_NodeData.GetValueAndValidate("BoundaryElementType_ElementID", outfallID, type);
				if (linkID.HasValue)
				{
					label = GetElementLabel(linkID.Value);
					double topElev, botElev;
					GarvivikLibrary.GetTopAndBottomOfNode(linkID.Value, DynamicDomainDataSet, UnitConversionManager.UnitIndex.Feet, out topElev, out botElev);
					double nodeInvert = (double)_NodeData.GetValue("Physical_GroundElevation", outfallID);
					offset = nodeInvert - topElev;
				}
			}
			else
			{
				double groundElev, invertElev;
				offset = GetOffsetHeight(outfallID, out groundElev, out invertElev);
				label = GetElementLabel(outfallID);
				Builder.OutfallAdapter.ApplyElevationToOutfallIfNeeded(outfallID, groundElev, _ConduitRise);
			}
		}

		/// <summary>
		/// Returns ground minus invert for the node and hands both elevations back so callers can
		/// reuse them.
		/// </summary>
		private double GetOffsetHeight(int elementID, out double groundElevation, out double invertElevation)
		{
			double offset;
			groundElevation = (double)_NodeData.GetValue("Physical_GroundElevation", elementID);
			invertElevation = (double)_NodeData.GetValue("Physical_InvertElevation", elementID);
			offset = groundElevation - invertElevation;
			return offset;
		}

		/// <summary>
		/// A user-defined length overrides the scaled drawing length; either is stored in feet and
		/// converted on write.
		/// </summary>
		private void SetLength()
		{
			bool isUserDefined = (bool)_GutterData.GetValue("Physical_IsUserDefinedLength", IDomainElement.Id);
			double length = 0;
			if (isUserDefined)
			{
				length = (double)_GutterData.GetValue("Physical_UserDefinedLength", IDomainElement.Id);
			}
			else
			{
				length = (double)_GutterData.GetValue("HMIGeometryScaledLength", IDomainElement.Id);
			}
			_CurrentConduitInputRow.SetValue(SwmmConduitInputSection.LENGTH, length, Unit.Feet, InputFile.UnitSystem);
		}

		/// <summary>
		/// The XSECTIONS row is named after the conduit, which is how SWMM pairs the two. Manning's
		/// n is formatted with invariant culture so the decimal separator is always a period.
		/// </summary>
		private void SetConduitSectionData()
		{
			SwmmXSectionInputSection section = (SwmmXSectionInputSection)InputFile.GetSection("XSECTIONS");
			_CurrentSectionInputRow = section.NewInputRow();
			_CurrentSectionInputRow.SetValue(SwmmXSectionInputSection.LINK, GetSwmmElementLabel());
			_CurrentGutter = _GutterBuilder.GetGutterLinkData(CurrentID);
			_CurrentConduitInputRow.SetValue("ManningN", _CurrentGutter.GutterManning.ToString(System.Globalization.CultureInfo.InvariantCulture));
			SetUserDefinedDomainElementGutterSection(_CurrentGutter.GutterManning);
		}
		

		/// <summary>
		/// _ConduitRise defaults to the maximum constructed depth, and only the parabolic case
		/// replaces it with the parabola height. An unrecognized shape throws
		/// ArgumentOutOfRangeException, which aborts building this conduit.
		/// </summary>
		private void SetUserDefinedDomainElementGutterSection(double roughness)
		{
			GutterShapeTypeEnum shape = _CurrentGutter.GutterShapeType;
			_ConduitRise = _CurrentGutter.MaxConstructedGutterDepth;
			switch (shape)
			{
				case GutterShapeTypeEnum.ConventionalGutter:

					double maxDepth = _CurrentGutter.MaxConstructedGutterDepth;
					double roadSlope = _CurrentGutter.RoadCrossSlope;
					bool isDepressed = _CurrentGutter.IsGutterDepressed;
					double gutterWidth = _CurrentGutter.GutterWidth;
					double gutterSlope = _CurrentGutter.GutterCrossSlope;
					
					SetConventionalData(maxDepth, roadSlope, gutterSlope, gutterWidth, isDepressed, roughness);
					break;
				case GutterShapeTypeEnum.IrregularGutter:
					ApplyIrregularChannelData(roughness);
                    break;
				case GutterShapeTypeEnum.ParabolicGutter:
					double height = _CurrentGutter.ParabolicHeight;
					_ConduitRise = height;
					double width = _CurrentGutter.ParabolicWidth;
                    SetParabolicData(height, width, roughness);
					break;
				case GutterShapeTypeEnum.TrapezoidalGutter:
					double depth = _CurrentGutter.MaxConstructedGutterDepth;
					double bottomWidth = _CurrentGutter.DitchBottomWidth;
					double rightSlope = _CurrentGutter.RightSideSlope;
					double leftSlope = _CurrentGutter.LeftSideSlope;

					SetTrapData(bottomWidth, rightSlope, leftSlope, depth);
					break;
				case GutterShapeTypeEnum.VShapedGutter:
					double maxConstHeight = _CurrentGutter.MaxConstructedGutterDepth;
					double roadSlp = _CurrentGutter.RoadCrossSlope;
					bool isCurbDep = _CurrentGutter.IsGutterDepressed;
					double cwidth = _CurrentGutter.GutterWidth;
					double cslope = _CurrentGutter.GutterCrossSlope;
					double curbSlope = _CurrentGutter.CurbCrossSlope;

					SetVGutterData(maxConstHeight, roadSlp, cslope, cwidth, curbSlope, isCurbDep, roughness);
					break;
				default:
					throw new ArgumentOutOfRangeException("Invalid Gutter Shape");
			}
		}

        /// <summary>
        /// Points the section at a transect named "&lt;label&gt;_Transect", built from the gutter's
        /// stored stations and depths. The last and first stations serve as the bank stations, and
        /// one roughness value is used for all three zones. The transect is built only when at
        /// least one depth exists.
        /// </summary>
        private void ApplyIrregularChannelData(double roughness)
        {
            string transectLabel = GetSwmmElementLabel() + "_Transect";
            _CurrentSectionInputRow.SetValue(SwmmXSectionInputSection.GEOM_1, transectLabel);
            _CurrentSectionInputRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.IRREGULAR.ToString());
            int numDepths = _CurrentGutter.IrregularDepths.Length;
            if (numDepths > 0)
            {
			    SwmmTransectBuilder.Instance.BuildTransect(transectLabel, new List<double>(_CurrentGutter.IrregularStations), 
				    new List<double>(_CurrentGutter.IrregularDepths), _CurrentGutter.IrregularStations[numDepths - 1], _CurrentGutter.IrregularStations[0], 
				    roughness, roughness, roughness, 0, 0, 0);
            }
        }

		/// <summary>
		/// Builds a curb-and-gutter transect with elevations rising from 0 at the curb base to
		/// maxDepth at the road edge. The plain triangle applies when the gutter is not depressed
		/// and either has no width or matches the road slope within 1e-5. For example, maxDepth 0.5
		/// and roadSlope 0.02 put the edge at 25. Otherwise a gutter break is inserted: width 2 and
		/// slope 0.08 give an invert of 0.16 at x=2, and the edge falls at (0.5−0.16)/0.02+2 = 19.
		/// </summary>
		private void SetConventionalData(double maxDepth, double roadSlope, double gutterSlope, double gutterWidth, bool isDepressed, double roughness)
		{
			List<double> points = new List<double>();
			List<double> depths = new List<double>();

			string transectLabel = GetSwmmElementLabel() + "_Transect";
			_CurrentSectionInputRow.SetValue(SwmmXSectionInputSection.GEOM_1, transectLabel);
			_CurrentSectionInputRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.IRREGULAR.ToString());
			//Not Depressed
			if (!isDepressed && (gutterWidth == 0 || Math.Abs(roadSlope - gutterSlope) < .00001)) //basic first triangle
			{
				points.Add(0D);
				depths.Add(maxDepth);
				points.Add(0D);
				depths.Add(0D);
				double width = maxDepth / roadSlope;
				points.Add(width);
				depths.Add(maxDepth);
				SwmmTransectBuilder.Instance.BuildTransect(transectLabel, points, depths, width, 0, roughness, roughness, roughness, 0, 0, 0);
			}
			else
			{
				points.Add(0D);
				depths.Add(maxDepth);
				points.Add(0D);
				depths.Add(0D);
				points.Add(gutterWidth);
				double invert = gutterWidth * gutterSlope;
				depths.Add(invert);
				double width = ((maxDepth - invert) / roadSlope) + gutterWidth;
				points.Add(width);
				depths.Add(maxDepth);

				SwmmTransectBuilder.Instance.BuildTransect(transectLabel, points, depths, points[3], points[0], roughness, roughness, roughness, 0, 0, 0);
			}
		}

        /// <summary>
        /// The undepressed triangular case becomes a trapezoid with zero bottom width, with slopes
        /// inverted to horizontal-per-vertical (curb 0.5 becomes 2, road 0.02 becomes 50).
        /// Otherwise a four-point transect slopes the curb outward. With maxDepth 0.5 and curbSlope
        /// 1, the base is at x=0.5. A width of 2 at slope 0.08 reaches (2.5, 0.16), and the road
        /// edge then lands at 2.5+0.34/0.02 = 19.5.
        /// </summary>
        private void SetVGutterData(double maxDepth, double roadCrossSlope, double gutterSlope, double gutterWidth, double curbSlope, bool isDepressed, double roughness)
        {
            if (!isDepressed && (gutterWidth == 0 || Math.Abs(roadCrossSlope - gutterSlope) < .00001))//triangular section
            {
                SetTrapData(0.0, 1 / curbSlope, 1 / roadCrossSlope, maxDepth);
            }
            else
            {
                string transectLabel = GetSwmmElementLabel() + "_Transect";
                _CurrentSectionInputRow.SetValue(SwmmXSectionInputSection.GEOM_1, transectLabel);
                _CurrentSectionInputRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.IRREGULAR.ToString());
                List<double> points = new List<double>(4);
                List<double> depths = new List<double>(4);
                points.Add(0.0);
                depths.Add(maxDepth);
                double secondXPoint = maxDepth / curbSlope;
                points.Add(secondXPoint);
                depths.Add(0.0);
                double thirdXPoint = secondXPoint + gutterWidth;
                double thirdYPoint = gutterWidth * gutterSlope;
                points.Add(thirdXPoint);
                depths.Add(thirdYPoint);
                double fourthXPoint = thirdXPoint + (maxDepth - thirdYPoint) / roadCrossSlope;
                depths.Add(maxDepth);
                points.Add(fourthXPoint);
                SwmmTransectBuilder.Instance.BuildTransect(transectLabel, points, depths, points[3], points[0], roughness, roughness, roughness, 0, 0, 0);
            }
        }
		/// <summary>
		/// GEOM_1 to GEOM_4 are depth, bottom width, left slope and right slope. Lengths are
		/// converted from feet to the file's length unit, and slopes are converted between the two
		/// horizontal-per-vertical units.
		/// </summary>
		private void SetTrapData(double bottomWidth, double rightSideSlope, double leftSideSlope, double depth)
		{
			_CurrentSectionInputRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.TRAPEZOIDAL.ToString());
			MapSectionField(depth, SwmmXSectionInputSection.GEOM_1, Unit.Feet, DimensionUnit);
			MapSectionField(bottomWidth, SwmmXSectionInputSection.GEOM_2, Unit.Feet, DimensionUnit);
			MapSectionField(leftSideSlope, SwmmXSectionInputSection.GEOM_3, Unit.HorizontalPerVertical, Unit.FootHorizontalPerFootVertical);
			MapSectionField(rightSideSlope, SwmmXSectionInputSection.GEOM_4, Unit.HorizontalPerVertical, Unit.FootHorizontalPerFootVertical);
		}

        /// <summary>
        /// Samples depth(x) = x(2h/w − hx/w²), which is 0 at x=0 and h at x=w. For h=1 and w=10,
        /// x=5 gives 5(0.2−0.05) = 0.75. The leading (0, h) point before the eleven samples makes
        /// x=0 appear twice, forming a vertical wall at the left bank.
        /// </summary>
        private void SetParabolicData(double height, double width, double roughness)
        {
            string transectLabel = GetSwmmElementLabel() + "_Transect";
            _CurrentSectionInputRow.SetValue(SwmmXSectionInputSection.GEOM_1, transectLabel);
            _CurrentSectionInputRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.IRREGULAR.ToString());
            List<double> points = new List<double>();
            List<double> depths = new List<double>();
            double maxValue = 2 * height / width;
            double secondMax = (height) / (width * width);
            points.Add(0D);
            depths.Add(height);
            int pointsNum = 10;
            double pointDelta = width / pointsNum;
            for (int i = 0; i <= pointsNum; ++i)
            {
                double point = i * pointDelta;
                double depth = point * (maxValue - secondMax * point);
                points.Add(point);
                depths.Add(depth);
            }
            SwmmTransectBuilder.Instance.BuildTransect(transectLabel, points, depths, width, 0D, roughness, roughness, roughness, 0, 0, 0);
        }

		private void MapSectionField(string val, string sectionField)
		{
			_CurrentSectionInputRow.SetValue(sectionField, val);
		}
		/// <summary>
		/// Converts from the storage unit to the SWMM unit and writes the value as an
		/// invariant-culture string.
		/// </summary>
		private void MapSectionField(double val, string sectionField, Unit storageUnit, Unit swmmUnit)
		{
			double newVal = swmmUnit.ConvertFrom(val, storageUnit);
			MapSectionField(newVal.ToString(System.Globalization.CultureInfo.InvariantCulture), sectionField);
		}

		/// <summary>
		/// Meters for an SI file, feet otherwise; the index-form counterpart of DimensionUnit.
		/// </summary>
		protected UnitConversionManager.UnitIndex DimensionUnitIndex
		{
			get
			{
				if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
				{
					return UnitConversionManager.UnitIndex.Meters;
				}
				else
				{
					return UnitConversionManager.UnitIndex.Feet;
				}
			}
		}
		protected Unit DimensionUnit
		{
			get
			{
				if (InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.Si)
				{
					return Unit.Meters;
				}
				else
				{
					return Unit.Feet;
				}
			}
		}

		/// <summary>
		/// Writes one VERTICES row per geometry point, skipping the first and last points because
		/// they coincide with the end nodes. Coordinates are stored in feet and converted on write,
		/// so a line with fewer than three points produces no rows.
		/// </summary>
		protected void ApplyVertices()
		{
			Array vertices = (Array)IDomainElement.DomainElementField("HMIGeometry", "HmiDataSetGeometry").GetValue(IDomainElement.Id);
			SwmmVerticesInputSection verticesSection = (SwmmVerticesInputSection)InputFile.GetSection("VERTICES");
			for (int i = 1; i < (vertices.Length - 1); i++)//don't include start/end
			{
				SwmmInputRow row = verticesSection.NewInputRow();
				Syrofen.Support.Support.GeometryPoint point = (Syrofen.Support.Support.GeometryPoint)vertices.GetValue(i);
				row.SetValue(SwmmVerticesInputSection.LINK, GetSwmmElementLabel());
				row.SetValue("X-Coord", point.X, Unit.Feet, this.InputFile.UnitSystem);
				row.SetValue("Y-Coord", point.Y, Unit.Feet, this.InputFile.UnitSystem);
			}
		}
		/// <summary>
		/// Returns the live map field itself, so entries added by later builds are visible through
		/// it.
		/// </summary>
		public Dictionary<int, string> CatchBasinIDToGutterMap
		{
			get { return _CatchBasinIDToGutterMap; }
		}
	}
}
