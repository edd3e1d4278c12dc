/*
 * Runs a channel section calculation and, when a calculation table is requested, adds report
 * sections and reorders the rows of the newest table by their first column. Calculate gets a
 * section calculator from the channel factory, loads and solves it with a CalcDataType, and
 * returns the calculator's output. The reordering reads the table from the engine, swaps adjacent
 * rows in memory and writes the table back only if a swap happened.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
{
    #region Using Directives

    using Domain;
    using Support;
    using Syrofen.Calculations.HHSolver.Support;

    #endregion

    public class ChannelCalculator :
        HHCalculatorBase
    {
        #region Constructors

        public ChannelCalculator()
        { }

        #endregion

        #region Methods

        /// <summary>
        /// The default asks for a table (mCalcTable = 1), but a CalcDataType passed as the only
        /// argument replaces it completely, so its own mCalcTable decides whether the report and
        /// reordering steps run.
        /// </summary>
        public override IHHOutputElement Calculate(object uid, IDataHeader dataHeader, IHHElement element, params object[] args)
        {
            IChannelCalculatorFactory factory =
                CalculatorFactory.NewCalculatorFactory(CalculationType.Channel) as IChannelCalculatorFactory;

            IChannelSectionCalculator calculator = factory.NewSectionCalculator(uid, element as IChannel);

            CalcDataType calcData = CalcDataType.New();
            calcData.mCalcTable = 1;
            if (args != null && args.Length == 1 &&
                args[0] is CalcDataType)
            {
                calcData = (CalcDataType)args[0];
            }

            // Load must come before Solve because both work on the same calcData instance.
            calculator.Load(calcData);
            calculator.Solve(calcData);

            if (calcData.mCalcTable == 1)
            {
                // The header is cloned, so setting the form type to CCT leaves the current header
                // unchanged. The print header is added once before that change and once after.
                Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();
                Engine.Current.AddReportSection(Engine.Current.PrintHead);
                ((DataHeader)Engine.Current.PrintHead).SetFormType(DataType.CCT);
                Engine.Current.AddReportSection(Engine.Current.PrintHead);

                SortChannelTableByElevation();
            }

            return calculator.Output;
        }

        /// <summary>
        /// Uses the table whose index is stored in nArrayElements of entry 0, and only column 1 of
        /// each row. One pass per group swaps each row that is lower than the row above it: 3,1,2
        /// becomes 1,3,2 and then 1,2,3.
        /// </summary>
        private void SortChannelTableByElevation()
        {
            CalcTableType[] CALCpointer = Engine.Current.CALCpointer;
            int CArr = CALCpointer[0].nArrayElements;

            // Indexing starts at 1, so each dimension gets one extra slot. The row dimension gets
            // one more on top of that.
            double[,,] GroupTable =
                new double[CALCpointer[CArr].nGroups + 1, CALCpointer[CArr].nRows + 1 + 1, CALCpointer[CArr].nCols + 1];

            //Load current GemTable
            Engine.Current.CalcTableData.ReadCalcTable(CArr, GroupTable);

            bool writeNow = false;
            for (int g = 1; g <= CALCpointer[CArr].nGroups; g++)
            {
                for (int r = 2; r <= CALCpointer[CArr].nRows; r++)
                {
                    if (GroupTable[g, r, 1] < GroupTable[g, r - 1, 1])
                    {
                        SWAP(g, r, CALCpointer[CArr].nCols, GroupTable);
                        writeNow = true;
                    }
                }
            }

            if (writeNow)
            {
                Engine.Current.CalcTableData.WriteCalcTable(CArr, GroupTable);
            }
        }

        /// <summary>
        /// Swaps rows R and R-1 of group G across columns 1..nCols. Index 0 is left alone.
        /// </summary>
        private void SWAP(int G, int R, int nCols, double[,,] GroupTable)
        {
            double[] Temp = new double[nCols + 1];

            for (int I = 1; I <= nCols; I++)
            {
                Temp[I] = GroupTable[G, R, I];
            }

            for (int I = 1; I <= nCols; I++)
            {
                GroupTable[G, R, I] = GroupTable[G, R - 1, I];
                GroupTable[G, R - 1, I] = Temp[I];
            }
        }
        #endregion
    }
}
