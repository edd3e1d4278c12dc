/*
 * Writes a catch basin into the SWMM input as a surface divider node that diverts flow, through a
 * dummy conduit, down to the subsurface node, using a tabular curve from the inlet solver.
 * CreateOutletLinks looks for a gutter mapped to this catch basin. When there is none, it sends a
 * user notification and writes a dummy overflow conduit to a free outfall placed at the catch
 * basin's invert. The overridden hooks add rows to the divider, conduit, cross-section, outfall
 * and curve sections. _OverflowExists and _GutterLinkLabel carry the gutter lookup result to
 * SetGeometryCoordinate and GutterLabel, so CreateOutletLinks must run before either of them.
 */
using System;
using Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	public class CatchBasinDividerNodeConfiguration : CatchBasinTwoNodeConfigurationBase
	{
		//Divider Output Sections
		private readonly SwmmDividerInputSection _DividerSection;
		private readonly SwmmConduitInputSection _ConduitSection;
		private readonly SwmmOutfallInputSection _OutfallSection;
		private readonly SwmmXSectionInputSection _CxInputSection;


		//State Variables
		private bool _OverflowExists;
		private string _GutterLinkLabel;


		public CatchBasinDividerNodeConfiguration(SwmmInputFile file, GarvivikSwmmInputBuilder builder, Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, IDomainDataSet domainDataSet) : base(file, builder, hhRunner, domainDataSet)
		{
			// Each section is looked up by name and cast, so the cast throws InvalidCastException
			// if that name holds a section of another type.
			_DividerSection = (SwmmDividerInputSection) InputFile.GetSection("DIVIDERS");
			_ConduitSection = (SwmmConduitInputSection) InputFile.GetSection("CONDUITS");
			_CxInputSection = (SwmmXSectionInputSection)InputFile.GetSection("XSECTIONS");
			_OutfallSection = (SwmmOutfallInputSection) InputFile.GetSection("OUTFALLS");
		}


		protected override void InitializeSurfaceRow()
		{
			SurfaceRow = _DividerSection.NewInputRow();
			// The ID is recorded negated, as the two-node adapter does for its surface manhole.
			SwmmInputBuilder.Dividers.Add(-CatchBasinID);
		}


		protected override void SetSubSurfaceSurchargeDepth()
		{
			// Passes a fixed surcharge depth of 1000 to the base overload instead of reading one
			// from the data.
			SetSubSurfaceSurchargeDepth(1000);
		}




		//This function is different from the other functions.  It is not using
		//enough data to know that a local gutter that follows a catch basin
		//can be used.  I have to check the data store to find if one exists.
		//Then I will know if overflow is even possible....
		protected override void CreateOutletLinks()
		{
			// The conduit's name matches the DividerLink written in ConstructSurfaceNodes, so the
			// divider diverts into this surface-to-subsurface link.
			CreateDummyConduit(OutletLinkLabel, SurfaceNodeLabel, SubSurfaceNodeLabel, CatchBasinID);
			// When a gutter follows the catch basin, no overflow is built and the gutter's link
			// label is kept for GutterLabel.
			if (SwmmInputBuilder.GutterAdapter.CatchBasinIDToGutterMap.ContainsKey(CatchBasinID))
			{
				_OverflowExists = false;
				_GutterLinkLabel = SwmmInputBuilder.GutterAdapter.CatchBasinIDToGutterMap[CatchBasinID];
			}
			else
			{
				// The user is warned and then given an overflow path, so the flow the divider does
				// not capture still has a place to go.
				SwmmValidatorLibrary.Instance[MessageKeys.SwmmBuilder_InletWithOutgutter].ApplyUserNotificationWithoutValidating(new ValidatorArgs(string.Empty, CatchBasinID, (int)DomainElementType.CatchBasinElementManager, null, new string[0]));

				_OverflowExists = true;
				_GutterLinkLabel = OverFlowConduit;

				// Both the overflow conduit and its outfall record -1 as their map entry rather
				// than the catch basin ID.
				CreateDummyConduit(OverFlowConduit, SurfaceNodeLabel, OverFlowOutfall, -1);
				CreateOverflowOutfall();
			}
		}


		/// <summary>
		/// Creates a dummy conduit link between the given nodes.
		/// </summary>
		private void CreateDummyConduit(string label, string startNode, string stopNode,int mapID)
		{
			SwmmInputRow row = _ConduitSection.NewInputRow();
			SwmmInputBuilder.Conduits.Add(mapID);

			row.SetValue("Name", label);
			// A fixed 400 ft length, converted to the file's unit system.
			row.SetValue("Length", 400, Unit.Feet, InputFile.UnitSystem);
			row.SetValue("InletNode", startNode);
			row.SetValue("OutletNode", stopNode);

			SwmmInputRow cxInputRow = _CxInputSection.NewInputRow();
			cxInputRow.SetValue("Link", label);
			// Each dummy conduit gets a DUMMY cross-section row under the same link name.
			cxInputRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.DUMMY.ToString());
		}
		
		private void CreateOverflowOutfall()
		{
			SwmmInputBuilder.Outfalls.Add(-1);
            SwmmInputRow row = _OutfallSection.NewInputRow();
            
            row.SetValue("Name", OverFlowOutfall);
            row.SetValue("OutfallType", SwmmOutfallInputSection.BoundaryConditionTypes.FREE.ToString());

			// The outfall sits at the catch basin invert elevation, while the surface node uses
			// the ground elevation.
			row.SetValue("Invert", (double) PhysicalDataChunk.GetValue("Physical_InvertElevation", CatchBasinID), Unit.Feet, InputFile.UnitSystem);
		}

		protected override void ConstructSurfaceNodes()
		{
			SurfaceRow.SetValue("Name", SurfaceNodeLabel);
			SurfaceRow.SetValue("Invert", (double) PhysicalDataChunk.GetValue("Physical_GroundElevation", CatchBasinID), Unit.Feet, InputFile.UnitSystem);
			SurfaceRow.SetValue("DividerLink", OutletLinkLabel);
			// A TABULAR divider reads its split from DCurve, which ConstructOutletCurve writes
			// under OutletCurveLabel.
			SurfaceRow.SetValue("DividerType", "TABULAR");
			SurfaceRow.SetValue("DCurve", OutletCurveLabel);
		}

		protected override void ConstructOutletCurve()
		{
			IGvfInletData data = InletSolver.CurrentCurve;
			// The curve pairs inflow with captured flow and is written as type "Diversion".
			ApplyCurve(OutletCurveLabel, data.GetInflowCapturedFlowCurve(), "Diversion");
		}

		protected override void SetMaximumDepth()
		{
			SurfaceRow.SetValue("MaxDepth", CurrentInlet.InterceptGutter.MaxConstructedGutterDepth, Unit.Feet,InputFile.UnitSystem);
		}


		public override void SetGeometryCoordinate(double x, double y)
		{
			SetGeometryCoordinate(SubSurfaceNodeLabel, x, y);
			SetGeometryCoordinate(SurfaceNodeLabel, x, y);
			
			// The overflow outfall gets the same coordinates only when CreateOutletLinks has
			// created it.
			if (_OverflowExists)
			{
				SetGeometryCoordinate(OverFlowOutfall, x, y);
			}
		}

		protected void ExportSwmmCurve(Curve curve)
		{
			var curveSection = (SwmmCurvesInputSection) InputFile.GetSection("CURVES");

			// Writes one row per point, and an empty curve writes nothing. Only the first row
			// carries the Type, and later rows repeat just the name. The invariant culture keeps
			// '.' as the decimal separator whatever the user's locale is.
			for (int i = 0; i < curve.Count; i++)
			{
				SwmmInputRow curveRow = curveSection.NewInputRow();
				curveRow.SetValue("Name", OutletCurveLabel);
				if (i == 0)
				{
					curveRow.SetValue("Type", "Diversion");
				}
				ICurvePoint point = curve[i];
				curveRow.SetValue("X-Value", point.X.ToString(System.Globalization.CultureInfo.InvariantCulture));
				curveRow.SetValue("Y-Value", point.Y.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}


		protected string GutterLabel
		{
			get { return _GutterLinkLabel; }
		}

		protected string OverFlowConduit
		{
			// With a catch basin label of "CB1", this gives "CB1_Overflow_Link", and the outfall
			// is "CB1_Overflow_Outfall".
			get { return CatchBasinLabel + "_Overflow_Link"; }
		}

		protected string OverFlowOutfall
		{
			get { return CatchBasinLabel + "_Overflow_Outfall"; }
		}
	}
}
