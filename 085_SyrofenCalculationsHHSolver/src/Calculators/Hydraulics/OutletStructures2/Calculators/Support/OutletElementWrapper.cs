/*
 * Serves as the base for wrappers that turn one source object into one CalcOutletType record. The
 * constructor stores the header and the source, then InitializeCalcOutlet creates the record, sets
 * its form and type, runs the subclass's InitializeImpl and finally SetTrialConfiguration. Because
 * InitializeImpl is called from the base constructor, a derived constructor body has not yet run
 * when it executes.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
    [ExcludeFromCodeCoverage]
    public abstract class OutletElementWrapper<T>
    {
        public Calculations.HHSolver.Support.CalcOutletType OutletData;

        protected abstract DataType OutletDataType { get; }

        protected IDataHeader Header { get; private set; }
        protected T SourceStructure { get; private set; }

        public OutletElementWrapper(IDataHeader header, T sourceStructure)
        {
            Header = header;
            SourceStructure = sourceStructure;
            InitializeCalcOutlet();
        }

        private void InitializeCalcOutlet()
        {
            OutletData = Calculations.HHSolver.Support.CalcOutletType.New();
            OutletData.FormOutlet = Header.Clone();
            OutletData.fType = OutletDataType;
            OutletData.sType = OutletDataType.ToString().TrimX().ToUpperInvariant();
            InitializeImpl();
            // This runs after InitializeImpl because subclasses may set FlowDir there.
            SetTrialConfiguration();
        }

        private void SetTrialConfiguration()
        {
           // Interior and composite outlets set On_Renamed to 1 and exit-loss outlets set it to 0,
           // while any other direction leaves the value already in the record.
           switch (OutletData.FlowDir)
            {
                case Syrofen.Domain.StormSewer.OutletDirectionType.INTEROutlet:
                case Syrofen.Domain.StormSewer.OutletDirectionType.COMPOutlet:
                    OutletData.On_Renamed = 1;
                    break;
                case Syrofen.Domain.StormSewer.OutletDirectionType.EXITLOSSOutlet:
                    OutletData.On_Renamed = 0;
                    break;
            }
        }

        #region Protected implementation

        protected abstract void InitializeImpl();

        #endregion
    }
}
