/*
 * Handles miscellaneous data forms for one header in two modes. When table output is on, or the
 * form is one of three table types, it reads the form's XY table through TableLibrary and
 * registers a cloned header as a new report section. Otherwise it either reads the table for the
 * DATA32, rating and L2C forms, or loads the element and builds a calculator, which the final
 * block runs before storing the result. It reads and writes shared state on Engine.Current
 * throughout.
 */
using Syrofen.Calculations.HHSolver.Library;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Calculators
{
	///-----------------------------------------------------------------------------
	///
	/// <summary>Summary description for OtherCalculator.</summary>
	///
	/// <remarks>
	///		<c>25 FEB 05</c>
	/// </remarks>
	///-----------------------------------------------------------------------------
	public class OtherCalculator : HHCalculatorBase
	{
		public OtherCalculator()
		{}

		#region Public override methods implementation ================================
		
		public override void Calculate(IDataHeader header, CalcDataType InputData)
		{
			IHHDataLoader dataLoader = null;
			IHHElement element = null;
			ICalculatorFactory calculatorFactory = null;
			IHHCalculator calculator = null;

			const int ROWS = 1;
			// respArray has dimensions 3 by ROWS + 1 by 4, here 3 × 2 × 4. It is passed by
			// reference to each table read, and this method does not read it afterwards.
			double[,,] respArray = new double[3, ROWS + 1, 4];
			// These parameters are copied from Engine.Current.CurrentHeader, not from the header
			// argument, so the engine's current header must be set before this runs.
			ReadOnlyType readOnlyParameters = ReadOnlyType.New();
			readOnlyParameters.fType = Engine.Current.CurrentHeader.FormType;
			readOnlyParameters.fID = Engine.Current.CurrentHeader.Label;
			readOnlyParameters.fTag = Engine.Current.CurrentHeader.Sublabel;
			readOnlyParameters.OwnerID = Engine.Current.CurrentHeader.OwnerID;
			readOnlyParameters.ID = Engine.Current.CurrentHeader.ID;
			readOnlyParameters.ModelingElementType = Engine.Current.CurrentHeader.ModelingElementType;
			readOnlyParameters.ElementTypeID	= Engine.Current.CurrentHeader.ElementTypeID;
			readOnlyParameters.Tag = Engine.Current.CurrentHeader.Tag;
		
			// With TableOutput set, form types outside the five cases below do nothing here, so
			// the loader and calculator stay null and no calculation runs. For example,
			// FIRSTFLUSH_DATA is only calculated when TableOutput is off.
			if (Engine.Current.ppk.TableOutput ||
				header.FormType == DataType.UHYD_DATA ||
				header.FormType == DataType.HYD_DATA ||
				header.FormType == DataType.STORCHARACT_DATA)
			{
				switch (header.FormType)
				{
					case DataType.PRECIP_DATA:
					case DataType.BASEFLOW_DATA:
					case DataType.STORCHARACT_DATA:
				
						TableLibrary.ReadFormXyTable(ref respArray, header, ref readOnlyParameters,	InputData);

						Engine.Current.PrintHead = header.Clone();
						
						Engine.Current.AddReportSection(Engine.Current.PrintHead);
						break;
				
					case DataType.HYD_DATA:
					case DataType.UHYD_DATA:
						TableLibrary.ReadFormXyTable(ref respArray, header, 
							ref readOnlyParameters, InputData);

						// Unlike the cases above, the printed header here is cloned from the
						// engine's current header rather than from the argument.
						Engine.Current.PrintHead = Engine.Current.CurrentHeader.Clone();

						Engine.Current.AddReportSection(Engine.Current.PrintHead);
						break;
				}
			}
			else
			{
				switch (header.FormType)
				{
					case DataType.FIRSTFLUSH_DATA:
					case DataType.SCSCNVOLUME_SUBMENU:
						dataLoader = Engine.Current.DataReader.GetDataLoader(header);
						element = dataLoader.ReadData();

						calculatorFactory = CalculatorFactory.NewCalculatorFactory(CalculationType.Other);
						calculator = calculatorFactory.NewCalculator(header);
						break;
				
					case DataType.ONE_DIMENSIONAL_XY_TABLE:
					case DataType.HYD_OVERLAY_OUT:
					case DataType.ESTIMATED_STORAGE_OUT:
					case DataType.ESTIMATED_STORAGE_TB_OUT:
					case DataType.POND_AUTO_SIZE_SUBMENU:
						dataLoader = Engine.Current.DataReader.GetDataLoader(header);
						element = dataLoader.ReadData();
						
						calculatorFactory = CalculatorFactory.NewCalculatorFactory(CalculationType.Other);
						calculator = calculatorFactory.NewCalculator(header);
						break;

					case DataType.DATA32:
					case DataType.RATING_DATA:
					case DataType.L2C_DATA:
						TableLibrary.ReadFormXyTable(ref respArray, header, ref readOnlyParameters,	InputData);
						// Only RATING_DATA adds a report section; DATA32 and L2C_DATA just read
						// their table.
						if (header.FormType == DataType.RATING_DATA)
						{
							Engine.Current.PrintHead = header.Clone();

							Engine.Current.AddReportSection(Engine.Current.PrintHead);
						}
						break;
				}
			}

			// Only the two loader cases of the else branch set all three, so every table-reading
			// path reaches here without storing a result.
			if (dataLoader != null && element != null && calculator != null)
			{
				IHHOutputElement result = calculator.Calculate(header.GetKey(), header, element, InputData);

				Engine.Current.StoreResults(result);
			}
		}

		#endregion
	} // End OtherCalculator
} // End Syrofen.Calculations.HHSolver.Calculators
