/*
 * Forwards a catchment's hydrograph to the shared SWMM external data loader instead of computing
 * runoff here. PrepForCalcHYG reads the catchment through a header-specific loader. CalculateImpl
 * registers either each LID hydrograph or the catchment's own hydrograph with the external loader,
 * where it waits for a later batch calculation.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Hydrology;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Output;
using SyrofenCommon = Syrofen.Calculations.HHSolver.Domain.Common;
using SyrofenSupport = Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.EPA
{
    public class EpaSwmmCatchmentCalculator : HydrologyCalculatorBase
    {
        public EpaSwmmCatchmentCalculator()
            : base()
        {
            ;
        }

        #region Methods: Overrides
        /// <summary>
        /// The loader is selected by the incoming header and its result is cast with "as", so a
        /// non-catchment result yields null.
        /// </summary>
        protected override ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType InputData)
        {
            return ((IDataInput)Engine.Current.DataReader.GetDataLoader(header, new object[0])).ReadData(new object[0]) as ICatchment;
        }


        protected override void CalculateImpl(IDataHeader header, ICatchment catchment, CalcDataType InputData)
        {
            // This header names the external calculator type so the data reader returns the shared
            // SWMM loader.
            IDataHeader dataHeader = new DataHeader(DataType.EpaSwmmExternalCalculator, 0, 0, string.Empty, string.Empty);
            IEpaSwmmExternalDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader, new object[0]) as IEpaSwmmExternalDataLoader;

            //custom externals
            ICatchmentRunoff catchmentRunoff = Catchment as ICatchmentRunoff;
            if (catchmentRunoff.LIDHeaders.Count > 0)
            {
                SyrofenSupport.HygTableType[] HYGpointer = Engine.Current.HYGpointer;
                for (int i = 0; i < catchmentRunoff.LIDHeaders.Count; i++)
                {
                    IDataHeader lidHeader = catchmentRunoff.LIDHeaders[i];
                    // Finds the HYGpointer entry whose OwnerID and ID both equal the LID header's
                    // ID.
                    int indexOfLID = Array.FindIndex(HYGpointer, delegate(SyrofenSupport.HygTableType HYG)
                     {
                         return HYG.OwnerID == lidHeader.ID && HYG.ID == lidHeader.ID;
                     });
                    // A matched LID passes its index as the extra argument; an unmatched LID falls
                    // back to the catchment header, which can then be added once per unmatched
                    // LID.
                    if(indexOfLID >0)
                    {
                        loader.AddHydrograph(lidHeader, header.HYGnum, indexOfLID);
                        continue;
                    }
                    loader.AddHydrograph(header, header.HYGnum);
                }
                
                // Returning here skips the single catchment-level registration below whenever LIDs
                // exist.
                return;
            }
            loader.AddHydrograph(header, header.HYGnum);
            
        }

        #endregion Methods: Overrides
    }
}
