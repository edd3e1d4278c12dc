/*
 * Builds the inlet rating curve for a catch basin modelled as one node. The constructor creates an
 * inlet builder, an inlet solver that uses the builder's calculation options, and a gutter solver.
 * BuildSwmmInputSectionImpl calls SolveOutlet, which fetches this basin's inlet from the builder.
 * Inlets of type 6 go to the gutter solver and any other type goes to the inlet solver, and either
 * result is passed to ConstructInletCurve.
 */
#region USING DIVIDER

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.SwmmInputBuilder;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.GVFSolver;

#endregion

namespace Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets
{
	using TextMan = TextManager;

	public class CatchBasinDynamicOneNodeConfiguration : CatchBasinOneNodeConfigurationBase
	{
		
		#region Constructor(s)

		public CatchBasinDynamicOneNodeConfiguration(
			SwmmInputFile inputFile,
			GarvivikSwmmInputBuilder builder,
			IHydrologyHydraulicsRunner hhRunner, IDomainDataSet domainDataSet)
			: base(inputFile, builder, hhRunner, domainDataSet)
		{
			_InletBuilder = new SwmmGvfInletBuilder();

			// The solver takes the builder's CalcOptions, so the builder has to be created before
			// it.
			_InletSolver = new SwmmGvfInletSolver(_InletBuilder.CalcOptions);

			_GutterSolver = new SwmmGVFInletGutterSolver();
			
		}
		#endregion

		#region Protected Methods

		protected override void InitializeDataChunks()
		{
			base.InitializeDataChunks();
		}

		protected override void BuildSwmmInputSectionImpl()
		{
			SolveOutlet();
		}

		private void SolveOutlet()
		{
			_CurrentInlet = _InletBuilder.GetGvfInlet(CatchBasinID);

			// When the builder reports the fetched inlet as not valid, neither branch runs and no
			// inlet curve is built for this basin.
			if (_InletBuilder.IsCurrentlyValid && CurrentInlet.InletType != 6)
			{
				IGvfInletData inletData = _InletSolver.SolveInlet(CurrentInlet);
				ConstructInletCurve(inletData);
			}
			else if (_InletBuilder.IsCurrentlyValid)
			{
				SwmmGVFInletData data = _GutterSolver.GetInletData(CurrentInlet);
				ConstructInletCurve(data);
			}
		}

		protected GVFInlet CurrentInlet
		{
			get { return _CurrentInlet; }
		}
		#endregion

		#region Variable(s)

		private GVFInlet _CurrentInlet;
		private SwmmGvfInletBuilder _InletBuilder;
		private SwmmGvfInletSolver _InletSolver;
		private SwmmGVFInletGutterSolver _GutterSolver;

		#endregion
	}
}
