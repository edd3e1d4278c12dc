/*
 * Shared base for catch basins modelled as two nodes: a surface node named with a "_Surface"
 * suffix, and a subsurface node named with the basin label, which also acts as the sanitary node.
 * BuildSwmmInputSectionImpl solves the inlet first. Only if that succeeds does it run the
 * derived-class steps in a fixed order: surface row, surface nodes, outlet links, outlet curve,
 * then maximum depth. ConstructOutletLink writes rows into the OUTLETS section fetched in the
 * constructor. ApplyLoads passes the surface and sanitary node labels to a consolidated load
 * adapter.
 */
#region USING DIVIDER

using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.SwmmInputBuilder;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Calculations.GVFSolver;

#endregion

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	using TextMan = TextManager;
	
	public abstract class CatchBasinTwoNodeConfigurationBase : CatchBasinConfigurationInputAdapter
	{
		#region Constructor(s)
		public CatchBasinTwoNodeConfigurationBase(SwmmInputFile inputFile, GarvivikSwmmInputBuilder builder,
			IHydrologyHydraulicsRunner hhRunner, IDomainDataSet domainDataSet)
			: base(inputFile, builder, hhRunner)
		{
			_InletBuilder = new SwmmGvfInletBuilder();

			_InletSolver = new SwmmGvfInletSolver(_InletBuilder.CalcOptions);

			// The OUTLETS section is fetched once here and cast to its outlet section type; every
			// row that ConstructOutletLink creates goes into it.
			_OutletInputSection = (SwmmOutletInputSection)InputFile.GetSection("OUTLETS");
			_ConsolidatedLoadAdapter = new ConsolidatedLoadAdapter2(inputFile, DomainElementType.CatchBasinElementManager, builder.NodeIDCatchmentMap, hhRunner, builder, domainDataSet);
		}
		#endregion

		#region Public Methods

		protected override void BuildSwmmInputSectionImpl()
		{
			bool inletSolved = SolveInlets();

			// If the inlet is not valid, or the solver stops at DepthToThresholdTooLow, none of
			// the abstract steps run and this basin gets no surface node, outlet or curve here.
			if (inletSolved)
			{
				InitializeSurfaceRow();

				ConstructSurfaceNodes();
				
				CreateOutletLinks();

				ConstructOutletCurve();

				SetMaximumDepth();
			}
		}

		protected override void ApplySurfacePonding()
		{
			SurfaceStorageTypeEnum surfaceType = (SurfaceStorageTypeEnum) PhysicalDataChunk.GetValue("SurfaceStorageType", CatchBasinID);

			//Default is to use manning's n and depression depth in menu options.
			//For a constant ponded area only use a surface ponded area for the node.
			if (surfaceType == SurfaceStorageTypeEnum.SurfaceConstantAreaType)
			{
				// Only constant-area storage sets a ponded area, converted from acres to the input file's
				// unit system. Every other storage type keeps the menu defaults.
				double pondedArea = (double)PhysicalDataChunk.GetValue("SurfaceConstantAreaType_SurfaceConstantArea", CatchBasinID);
				SurfaceRow.SetValue("PondedArea", pondedArea, Unit.Acres, InputFile.UnitSystem);
			}
		}

		/// <summary>
		/// Registers mapKey in the builder's Outlets collection, then adds a TABULAR/DEPTH outlet
		/// row from inletNode to outletNode. Its flow comes from the curve named curveLabel, and
		/// its invert is 0 feet converted to the input file's unit system.
		/// </summary>
		protected void ConstructOutletLink(string label, string inletNode, string outletNode, string curveLabel, int mapKey)
		{
			SwmmInputBuilder.Outlets.Add(mapKey);
			SwmmInputRow currentOutletRow = _OutletInputSection.NewInputRow();
			currentOutletRow.SetValue("Name", label);
			currentOutletRow.SetValue("InletNode", inletNode);
			currentOutletRow.SetValue("OutletNode", outletNode);
			currentOutletRow.SetValue("Invert", 0.0, Unit.Feet, InputFile.UnitSystem);
			currentOutletRow.SetValue("OutletType", "TABULAR/DEPTH");
			currentOutletRow.SetValue("QCoeffQTable", curveLabel);
		}

		/// <summary>
		/// Returns false when the builder gives no valid inlet. It also returns false when the
		/// solve ends in DepthToThresholdTooLow, and in that case it first adds a warning that
		/// carries the solver's translated error message. Any other end state returns true. The
		/// value returned by SolveInlet is not used here.
		/// </summary>
		protected virtual bool SolveInlets()
		{
			_CurrentInlet = InletBuilder.GetGvfInlet(CatchBasinID);

			if (InletBuilder.IsCurrentlyValid)
			{
				_InletSolver.SolveInlet(CurrentInlet);
			}
			else
			{
				return false;
			}

			if (_InletSolver.CurrentSolveState != SwmmGvfInletSolver.InletSolveState.DepthToThresholdTooLow) return true;

			IUserNotification note = NewUserNotification(
				(int)DomainElementType.CatchBasinElementManager,
				NotificationLevel.Warning,
				MessageKeys.ErrorSolvingGutter.ToString(),
				"SwmmValidationSource",
				CatchBasinID,
				string.Empty,
				SwmmDataHelper.Instance.ActiveScenarioID,
				new object[] { TextMan.Current[InletSolver.ErrorMessage] },
				new Unit[] { Unit.None },
				new string[] { "none" });

			NotificationsGenerated.Add(note);
			
			return false;
		}
		
		#endregion

		#region PropertyAssignment

		/// <summary>
		/// Example: a basin labelled CB1 gets surface node CB1_Surface, subsurface node CB1, outlet
		/// link CB1_Outlet and curve CB1_Outlet_Curve.
		/// </summary>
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
			// Sanitary loads go to the same node as the subsurface network, not to the surface
			// node.
			get { return SubSurfaceNodeLabel; }
		}

		public override void ApplyLoads()
		{
			_ConsolidatedLoadAdapter.ApplyLoads(CatchBasinID, SurfaceNodeLabel, SanitaryNodeLabel);
		}

		#endregion

		#region Abstract Methods

		protected abstract void InitializeSurfaceRow();

		protected abstract void CreateOutletLinks();

		protected abstract void ConstructOutletCurve();

		protected abstract void ConstructSurfaceNodes();

		protected abstract void SetMaximumDepth();

		#endregion

		#region Protected Properties

		protected GVFInlet CurrentInlet
		{
			get { return _CurrentInlet; }
		}

		protected string OutletLinkLabel
		{
			get { return CatchBasinLabel + "_Outlet"; }
		}

		protected string OutletCurveLabel
		{
			get { return OutletLinkLabel + "_Curve"; }
		}

		protected SwmmGvfInletBuilder InletBuilder
		{
			get { return _InletBuilder; }
		}

		protected SwmmGvfInletSolver InletSolver
		{
			get { return _InletSolver; }
		}

		protected SwmmInputRow SurfaceRow
		{
			get { return _CurrentSurfaceRow; }
			set { _CurrentSurfaceRow = value; }
		}
		
		#endregion

		#region Variable(s)

		private GVFInlet _CurrentInlet;
		private SwmmGvfInletBuilder _InletBuilder;
		private SwmmGvfInletSolver _InletSolver;
		private SwmmOutletInputSection _OutletInputSection;
		private SwmmInputRow _CurrentSurfaceRow;
		private ConsolidatedLoadAdapter2 _ConsolidatedLoadAdapter;

		#endregion
	}
}
