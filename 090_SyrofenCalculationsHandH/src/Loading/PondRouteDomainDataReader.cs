using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;

namespace Syrofen.Calculations.HandH.Loading
{
    /// <summary>
    /// Pond Route Domain Data Reader
    /// </summary>
    public class PondRouteDomainDataReader : StormSewerHHDomainDataReader
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PondRouteDomainDataReader"/> class.
        /// </summary>
        /// <param name="domainDataSet">The domain data set.</param>
        /// <param name="engineInput">The engine input.</param>
        /// <param name="element">The element.</param>
        /// <param name="dataLoaderFactory">The data loader factory.</param>
        public PondRouteDomainDataReader(IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IModelingElement element, IDataLoaderFactory dataLoaderFactory) 
            : base(domainDataSet, engineInput, element, dataLoaderFactory)
        {
        }

        #endregion //Constructors

        #region Public Methods

        /// <summary>
        /// Picks the result file name from the element's form type. Network and pond node file
        /// names include the active scenario, while RENDATIA and other file names depend only on the
        /// element.
        /// </summary>
        public override string OutputFilenameFor(int stormIndex)
        {
            // Element must implement IPondRouteHHModelingElement, otherwise the property is null
            // and reading fType throws.
            if (PondRouteHHModelingElement.fType == DataType.FRMCOMPUTE)
            {
                // Network files are named by pond ID rather than by element ID.
                return OutputFileLibrary.PondRouteFilename(DomainDataSet, EngineInput.ActiveScenario, this.PondRouteHHModelingElement.PondID);
            }
            else if (PondRouteHHModelingElement.fType == DataType.RENDATIAFile)
            {
                return OutputFileLibrary.EQTFileName(DomainDataSet, Element.Id);
            }

            else if (PondRouteHHModelingElement.fType == DataType.FRMNODEPOND || PondRouteHHModelingElement.fType == DataType.PondVolumeTable)
            {
                return OutputFileLibrary.PondVolumeFilename(DomainDataSet, EngineInput.ActiveScenario, Element.Id);
            }
            else
            {
                return OutputFileLibrary.ResultFileName(DomainDataSet, Element.Id);
            }

        }

        #endregion //Public Methods

        /// <summary>
        /// Creates the solver message manager.
        /// </summary>
        /// <returns>The solver message manager.</returns>
        protected override ISolverMessageManager NewHHSolverMessageManager()
        {
            return new StormSewerHHSolverMessageManager(EngineInput);
        }

        /// <summary>
        /// Recast on each read, so it follows Element and gives null for other element types.
        /// </summary>
        private IPondRouteHHModelingElement PondRouteHHModelingElement
        {
            get { return Element as IPondRouteHHModelingElement; }
        }
    }
}
