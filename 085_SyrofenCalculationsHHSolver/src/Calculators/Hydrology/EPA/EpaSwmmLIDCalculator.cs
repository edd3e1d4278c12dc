using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology.EPA
{
    /// <summary>
    /// This calculator calculates and adds the LID dependence as same as how the external hydrographs are added
    /// </summary>
    public class EpaSwmmLIDCalculator : HHCalculatorBase
	{

        public EpaSwmmLIDCalculator()
            : base()
        {
            ;
        }

        public override void Calculate(IDataHeader header, CalcDataType InputData)
        {
            IDataHeader dataHeader = new DataHeader(DataType.EpaSwmmLID, 0, 0, string.Empty, string.Empty);
            IEpaSwmmExternalDataLoader loader = Engine.Current.DataReader.GetDataLoader(dataHeader, new object[0]) as IEpaSwmmExternalDataLoader;
    
            int runoffHYGnum = header.HYGnum;

            //LID could simply be used for plotting hydrograph, no catchment wise hyg calculations will be done and stored
            //hence HYG num doesnt get updated for that catchment. In order to plot hyg, we find the associates rawhyg in
            //the HYGpointer which has same id as it's parent catchment
            if ((int)header.FormType == (int)DataType.HydrographResult)
            {
                // For a hydrograph result, the raw hydrograph row whose owner and ID are both the
                // parent catchment supplies the runoff hydrograph number; the header's own number
                // is the fallback when none is found.
                runoffHYGnum = Array.FindIndex(Engine.Current.HYGpointer, delegate(Syrofen.Calculations.HHSolver.Support.HygTableType H)
                {
                    return H.OwnerID == header.OwnerID && H.ID == header.OwnerID;
                });
                //sometime runoffHyg num is -1 for multiple scenarios - may be problem in dissecting the schematic scenarios. 
                if (runoffHYGnum == -1)
                {
                    runoffHYGnum = header.HYGnum;
                }

            }
            // Registers the runoff hydrograph number together with the header's own hydrograph
            // number.
            loader.AddHydrograph(header, runoffHYGnum, header.HYGnum); //header passed in represents the rainfall in LID
       }

        public override void Calculate(params object[] args)
        {
            IDataHeader dataHeader = null;
            int subareaID = 0;
            int HYGnum = 0;
           
            // Two arguments (header, calc data) take the full LID path; three (header, subarea ID,
            // hydrograph number) build an LID header for the subarea. Any other count does
            // nothing.
            if (args != null && args.Length == 2)
            {
                dataHeader = (IDataHeader)args[0];
                CalcDataType calcData = (CalcDataType)args[1];
                // The full LID path registers the header itself, so nothing further is done here.
                Calculate(dataHeader, calcData);
                return;
            }
            else if (args != null && args.Length == 3)
            {
                dataHeader = (IDataHeader)args[0];
                subareaID = (int)args[1];
                HYGnum = (int)args[2];
            }
            else
                return;

            IDataHeader lidHeader = new DataHeader(DataType.EpaSwmmLID, 0, 0, subareaID, HYGnum);
            IEpaSwmmExternalDataLoader loader = Engine.Current.DataReader.GetDataLoader(lidHeader, new object[0]) as IEpaSwmmExternalDataLoader;
            loader.AddHydrograph(dataHeader, dataHeader.HYGnum);
           
        }
    }
}
