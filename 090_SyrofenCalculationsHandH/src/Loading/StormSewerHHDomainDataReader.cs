/*
 * Specializes the HH domain data reader for storm-sewer runs. It adds culvert and inlet
 * calculators to the external calculator types the base reader supports, and picks an output file
 * name from the active element's data type and id. Its factory overrides return storm-sewer
 * versions of the hydrograph writer, solver message manager and data loader cache. It also holds
 * an LID output manager that callers set and read back.
 */
using System;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.StormDerivedEngine;
using Syrofen.Calculations.HandH.Loading.Support.Common;
using Syrofen.Calculations.HydrologyHydraulics.Loading.Support;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HandH.Loading
{
	public class StormSewerHHDomainDataReader : HHDomainDataReader, IStormSewerHHDomainDataReader
	{
		#region Private Members
		/// <summary>
		/// Stays null until SetLIDOutputManager is called; GetLIDOutputManager returns whatever was
		/// last set, null included.
		/// </summary>
		private ILIDOutputManager LIDOutputManager 															{ get; set; }
		#endregion

		#region Constructors
		public StormSewerHHDomainDataReader(IDomainDataSet domainDataSet,  INumericalEngineInput engineInput, IModelingElement element, IDataLoaderFactory dataLoaderFactory) :
			base(domainDataSet, engineInput, element, dataLoaderFactory)
		{
		}

		#endregion

		#region Abstract/virtual method overrides
		/// <summary>
		/// Culvert and inlet calculators are accepted here, and every other type falls through to
		/// the base class's answer.
		/// </summary>
		public override bool SupportsExternalCalculatorType(DataType fType)
		{
			if (fType == DataType.CulvertCalculator)
			{
				return true;
			}
			if (fType == DataType.Inlet)
			{
				return true;
			}
			return base.SupportsExternalCalculatorType(fType);
		}

		public void SetLIDOutputManager(ILIDOutputManager lidManager)
		{
			LIDOutputManager = lidManager;
		}

		public ILIDOutputManager GetLIDOutputManager()
		{
			return LIDOutputManager;
		}

		/// <summary>
		/// stormIndex is not used, so every storm of an element maps to the same name. Element
		/// types not handled in the switch get an empty string.
		/// </summary>
		public override string OutputFilenameFor(int stormIndex)
		{
			string outputFilename = string.Empty;

            switch (ActiveElement.fType)
			{
				case DataType.FRMOUTLETS:
                    outputFilename = OutputFileLibrary.EQTFileName(DomainDataSet, ActiveElement.Id);
					break;
				case DataType.FRMCULVERT:
					outputFilename = OutputFileLibrary.CulvertEQTFilename(DomainDataSet, ActiveElement.Id);
					break;
				case DataType.FRMOTWEIR:
					// The id is forced negative, so a weir with id 5 or -5 asks for the culvert
					// file name of -5 rather than 5.
					outputFilename = OutputFileLibrary.CulvertEQTFilename(DomainDataSet, -Math.Abs(ActiveElement.Id));
					break;
				// The storm-sewer volume calculators' pond runs share the pond volume file naming.
				case DataType.PpkStormSewer:
				case DataType.PondVolumeTable:
					// Only this case also passes the active scenario to the name builder.
					outputFilename = OutputFileLibrary.PondVolumeFilename(DomainDataSet, EngineInput.ActiveScenario, ActiveElement.Id);
					break;
				case DataType.FRMPONDMAKER:
				case DataType.POND_AUTO_SIZE_SUBMENU:
					outputFilename = OutputFileLibrary.PondMakerFilename(DomainDataSet, ActiveElement.Id);
					break;
				case DataType.FRMCOMPUTE:
					outputFilename = OutputFileLibrary.HydrographFileName(DomainDataSet, ActiveElement.Id);
					break;
			}
			return outputFilename;
		}

		protected override IHydrographWriter NewHydrographWriter()
		{
			// The writer receives the active element's type and owner id along with the engine
			// input.
			return new StormSewerHydrographWriter(
				EngineInput,
				ActiveElement.fType,
				ActiveElement.OwnerId );
		}

		protected override ISolverMessageManager NewHHSolverMessageManager()
		{
			return new StormSewerHHSolverMessageManager(EngineInput);
		}

		protected override IDataLoaderCache NewDataLoaderCache()
		{
			return new StormSewerDataLoaderCache(EngineInput);
		}
		#endregion
	}
}
