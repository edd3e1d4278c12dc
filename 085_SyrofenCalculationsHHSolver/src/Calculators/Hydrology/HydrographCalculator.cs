/*
 * Loads a stored hydrograph named by a hydrograph-queue record and files it in the engine's
 * hydrograph table under the current header's hydrograph number. PrepForCalcHYG reads the queue
 * record and hands it to StoreHYGqueInHYGpointer. That method reads the referenced hydrograph,
 * records its tag as the engine's storm tag, frequency and ID, and shifts its flows into a 1-based
 * array. It then computes the volume, opens a report section and registers the result. No
 * catchment is returned and CalculateImpl is empty, so all the work happens in the preparation
 * step of the base Calculate.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Calculators.Hydrology.Rational;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydrology
{
    public class HydrographCalculator : HydrologyCalculatorBase
    {
        public HydrographCalculator()
            : base()
        { }

        #region IHydrologyCalculator Members

        protected override ICatchment PrepForCalcHYG(IDataHeader header, CalcDataType InputData)
        {            
            IHHDataLoader hydrogrpahQueueLoader = Engine.Current.DataReader.GetDataLoader(header);
            int HYGindex = Engine.Current.CurrentHeader.HYGnum;
            IHydrographQueue newQueElement = hydrogrpahQueueLoader.ReadData() as IHydrographQueue;
            StoreHYGqueInHYGpointer(newQueElement, InputData, HYGindex);

            return null;
        }

        protected override void CalculateImpl(IDataHeader dataHeader, ICatchment catchment, CalcDataType InputData)
        {
        }

        #endregion

        void StoreHYGqueInHYGpointer(IHydrographQueue element, CalcDataType InputData, int HYGnum)
        {
            #region ******   Store Hydrograph in the HYGpointer Array  ******
            //Store Hydrograph in the HYGpointer Array--approach copied from HHalgorithms.
            
            IHHDataLoader loader = Engine.Current.DataReader.GetDataLoader(element.Hydrograph);
            IHydrograph hydrSource = loader.ReadData() as IHydrograph;
            // The tag and frequency slots are filled only when empty, so a value set earlier is
            // kept, while the ID slot is overwritten on every call; all three take the
            // hydrograph's tag.
            if (String.IsNullOrEmpty(Engine.Current.QueTags[1]))
            {
                Engine.Current.QueTags[1] = hydrSource.Tag.ToString();
            }
            if (String.IsNullOrEmpty(Engine.Current.QueFreq[1]))
            {
                Engine.Current.QueFreq[1] = hydrSource.Tag.ToString();
            }
            Engine.Current.QueIDnm[1] = hydrSource.Tag.ToString();
            Engine.Current.ppk.StormTag = Engine.Current.QueTags[1];
            Engine.Current.ppk.StormFreq = Engine.Current.QueFreq[1];
            Engine.Current.ppk.StormID = Engine.Current.QueIDnm[1];
            CalcDataType hData = CalcDataType.New();
            hData.FormHYGout = element.Hydrograph;
            hData.tHYGstart = hydrSource.StartTime;
            hData.tHYGstep = hydrSource.Increment;
            hData.tHYGend = hydrSource.EndTime;
            hData.nHYGpts = hydrSource.Series.Count ;
            ReadOnlyType roData = ReadOnlyType.New();
            roData.nTblItems = hydrSource.Series.Count;
            roData.nColData = 2;
            // srcHydr is 1-based: index 0 stays zero and the flows start at index 1, e.g. flows
            // {0, 5, 2} become {0, 0, 5, 2}, the layout GetHYGvolume and the table calls receive.
            double[] srcHydr = new double[roData.nTblItems + 1];
            double[] times;
            double[] flows;
            hydrSource.Series.ToArray(out times, out flows);
            Array.Copy(flows, 0, srcHydr, 1, flows.Length);
            HydrographLibrary.GetHYGvolume(srcHydr, hData);
            Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
            Engine.Current.AddReportSection(Engine.Current.PrintHead);
            // The current-hydrograph flag is true only when the network's compute settings hold an
            // output hydrograph form; the dynamic and peaking-estimator flags are always false
            // here.
            bool CurrentHydrFlag = Engine.Current.Network.ComputeNet.FormHYGout != null;
            bool DynamicHydrFlag = false;
            bool PeakingEstimatorHydrFlag = false;
            Engine.Current.HygTableData.AddHYGpointer(HYGnum, CurrentHydrFlag, PeakingEstimatorHydrFlag, DynamicHydrFlag, hData);
            Engine.Current.HygTableData.AddArraytoTable(HYGnum, hData, srcHydr);
            #endregion
        }
    }
}
