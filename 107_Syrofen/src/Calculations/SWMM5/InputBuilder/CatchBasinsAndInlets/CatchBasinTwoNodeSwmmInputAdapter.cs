/*
 * Abstract base for catch basins built as two nodes. A surface node labelled "_Surface" and a
 * subsurface node using the catch basin label are joined by a SWMM outlet link. That link's
 * tabular depth curve comes from solving the catch basin's GVF inlet. BuildSwmmInputSectionImpl
 * runs four steps in a fixed order: create the surface row, write the outlet link and its curve,
 * fill in the surface node, then set the maximum depth from the inlet's gutter. Subclasses may
 * override the row creation, node construction and depth steps. Loads are handed to a consolidated
 * load adapter for the surface and sanitary nodes.
 */
using System;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Domain;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.SwmmInputBuilder;

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	public abstract class CatchBasinTwoNodeSwmmInputAdapter : CatchBasinConfigurationInputAdapter
	{

		private GVFInlet _CurrentInlet;

		private SwmmGvfInletBuilder _InletBuilder;
		private SwmmGvfInletSolver _InletSolver;
		private readonly SwmmOutletInputSection _OutletInputSection;
		private SwmmInputRow _CurrentSurfaceRow;
		private ConsolidatedLoadAdapter2 _ConsolidatedLoadAdapter;


		/// <summary>
		/// domainDataSet goes only to the load adapter, not to the base constructor.
		/// </summary>
		public CatchBasinTwoNodeSwmmInputAdapter(SwmmInputFile inputFile, GarvivikSwmmInputBuilder builder, Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, IDomainDataSet domainDataSet) : base(inputFile, builder, hhRunner)
		{
			_OutletInputSection = (SwmmOutletInputSection) InputFile.GetSection("OUTLETS");
			_InletBuilder = new SwmmGvfInletBuilder();
			// The solver is built with the inlet builder's calculation options.
			_InletSolver = new SwmmGvfInletSolver(_InletBuilder.CalcOptions);
			_ConsolidatedLoadAdapter = new ConsolidatedLoadAdapter2(inputFile, (DomainElementType.CatchBasinElementManager),builder.NodeIDCatchmentMap, hhRunner, builder, domainDataSet);
		}

		#region Abstract properties
		public override string SurfaceNodeLabel
		{
			get { return CatchBasinLabel + "_Surface"; }
		}

		public override string SubSurfaceNodeLabel
		{
			get { return CatchBasinLabel; }
		}

		public override string SanitaryNodeLabel
		{
			// The sanitary node is the same node as the subsurface node.
			get { return CatchBasinLabel; }
		}

		#endregion

		#region Loads

		public override void ApplyLoads()
		{
			// Loads go to the surface node and to the sanitary node, which here is the subsurface
			// node.
			_ConsolidatedLoadAdapter.ApplyLoads(CatchBasinID, SurfaceNodeLabel, SanitaryNodeLabel);
		}


		#endregion



		#region Private Properties
		private string OutletLinkLabel
		{
			// With label "CB1", this gives "CB1_Outlet", and the curve becomes "CB1_Outlet_Curve".
			get { return CatchBasinLabel + "_Outlet"; }
		}

		private string OutletCurveLabel
		{
			get { return OutletLinkLabel + "_Curve"; }
		}
		#endregion


		#region Build InputSection

		protected override void BuildSwmmInputSectionImpl()
		{
			// The order matters: the surface row must exist before it is filled, and
			// SetMaximumDepth reads the inlet that CreateOutletLink loads through
			// BuildOutletCurve.
			InitializeSurfaceRow();
			CreateOutletLink();
			ConstructSurfaceNode();
			SetMaximumDepth();
			
		}


		/// <summary>
		/// Code to construct the surface node.  Each type of divider
		/// will construct the node in its own way.
		/// </summary>
		protected virtual void ConstructSurfaceNode()
		{
			// The node is recorded with a negated ID, while the outlet link records the positive
			// catch basin ID.
			SwmmInputBuilder.Manholes.Add(-CatchBasinID);
			SurfaceRow.SetValue("Name", SurfaceNodeLabel);
			SurfaceRow.SetValue("Invert", (double) PhysicalDataChunk.GetValue("Physical_GroundElevation", CatchBasinID), Unit.Feet,InputFile.UnitSystem);
		}

		public override void SetGeometryCoordinate(double x, double y)
		{
			SetGeometryCoordinate(SubSurfaceNodeLabel, x, y);
			SetGeometryCoordinate(SurfaceNodeLabel, x, y);
		}
		#endregion

		#region Private Methods
		private void CreateOutletLink()
		{
			SwmmInputBuilder.Outlets.Add(CatchBasinID);
			SwmmInputRow row = _OutletInputSection.NewInputRow();
			row.SetValue("Name", OutletLinkLabel);
			row.SetValue("InletNode", SurfaceNodeLabel);
			row.SetValue("OutletNode", SubSurfaceNodeLabel);
			// A TABULAR/DEPTH outlet at zero offset reads its flow from the curve named in
			// QCoeffQTable.
			row.SetValue("Invert", 0.00, Unit.Feet, InputFile.UnitSystem);
			row.SetValue("OutletType", "TABULAR/DEPTH");
			row.SetValue("QCoeffQTable", OutletCurveLabel);

			// The curve is built after the outlet row, which is written whether or not the curve
			// rows follow.
			BuildOutletCurve();
		}




		private void BuildOutletCurve()
		{
			_CurrentInlet = _InletBuilder.GetGvfInlet(CatchBasinID);
			// An invalid inlet writes no curve rows and no notification, but _CurrentInlet keeps
			// whatever GetGvfInlet returned.
			if (_InletBuilder.IsCurrentlyValid == false) return;

			IGvfInletData data = _InletSolver.SolveInlet(_CurrentInlet);
			if (_InletSolver.CurrentSolveState == SwmmGvfInletSolver.InletSolveState.Succeeded)
			{

				var curveSection = (SwmmCurvesInputSection) InputFile.GetSection("CURVES");
				var curve = data.GetDepthCapturedFlowCurve();
				// Converts the depth and flow from feet and cfs to the file's elevation and flow
				// units.
				curve.SetUnits(UnitConversionManager.UnitIndex.Feet,InputFile.ElevationUnit,UnitConversionManager.UnitIndex.CFS,InputFile.FlowUnit);

				ApplyCurve(OutletCurveLabel, curve, "Rating");

			}
			else
			{
				//Error solving Gutter.  Let the user know.
				IUserNotification notification =
					base.NewUserNotification(
						(int)DomainElementType.CatchBasinElementManager,
						NotificationLevel.Warning,
						MessageKeys.ErrorSolvingGutter.ToString(),
						"SwmmValidationSource",
						CatchBasinID,
						String.Empty,
						SwmmDataHelper.Instance.ActiveScenarioID,
						new object[] {TextManager.Current[_InletSolver.ErrorMessage]},
						new Unit[] {Unit.None},
						new[] { "none" });

				// The warning is collected rather than thrown, so the build goes on without this
				// curve.
				NotificationsGenerated.Add(notification);
			}

		}

		#endregion

		#region Protected Properties

		protected SwmmInputRow SurfaceRow
		{
			get { return _CurrentSurfaceRow; }
			set { _CurrentSurfaceRow = value; }
		}

		protected virtual void InitializeSurfaceRow()
		{
			// By default the surface node is a junction row, and a subclass can replace it with
			// another row type, such as a divider.
			_CurrentSurfaceRow = JunctionInputSection.NewInputRow();
		}

		protected virtual void SetMaximumDepth()
		{
			// Reads the inlet loaded in BuildOutletCurve, so it must run after CreateOutletLink.
			SurfaceRow.SetValue("MaxDepth", _CurrentInlet.InterceptGutter.MaxConstructedGutterDepth, Unit.Feet,InputFile.UnitSystem);
		}

		protected GVFInlet CurrentInlet
		{
			get { return _CurrentInlet; }
		}
		#endregion

		
	}
}
