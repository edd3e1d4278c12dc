/*
 * Builds the result object for one output section from a data header. Six section types map
 * straight to fixed output classes. Every other section type is resolved by the header's FormType,
 * so the form type decides which reach, pond, catchment, network, node or worksheet output is
 * built. Every constructor receives header.GetKey(). The other header fields passed differ by
 * class. A null result comes back when neither switch has a matching case.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Common;
using Syrofen.Calculations.HHSolver.Output.Hydrology.Rational;
using Syrofen.Calculations.HHSolver.Output.Hydrology.Rational.Modified;
using Syrofen.Calculations.HHSolver.Output.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HHSolver.Output.Network;
using Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches;
using Syrofen.Calculations.HHSolver.Output.Network.Nodes;
using Syrofen.Calculations.HHSolver.Output.Rainfall;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Output.Worksheets.EstimatedStorage;
using Syrofen.Calculations.HHSolver.Rainfall;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver.Output
{
	public static class OutputFactory
	{
		#region Public Methods

		public static IHHOutputElement NewOutputFor(OutputSectionType sectionType, IDataHeader header, params Object[] args)
		{
			IHHOutputElement lOutput = null;
			switch (sectionType)
			{
				case OutputSectionType.CalculationMessages:
					lOutput = new CalculationMessagesOutput(header.FormType, header.GetKey());
					break;

                case OutputSectionType.TimeVariantHeader:
                    lOutput = new TimeVariantHeaderOutput(header.GetKey(), header.ModelingElementType, header.ElementTypeID, header.ID);
                    break;

                case OutputSectionType.TimeVariantResults:
                    // The TimeVariantHeader output for the same header has to be obtainable from
                    // the engine first, because its TimeVariantHeader is handed to the new output.
                    // If another output type is returned there, the cast throws.
                    lOutput = new TimeVariantOutput(header.GetKey(), header.ID, ((TimeVariantHeaderOutput)Engine.Current.GetOutput(OutputSectionType.TimeVariantHeader, header)).TimeVariantHeader);
                    break;

                case OutputSectionType.ReportBuilder:
                    lOutput = new ReportBuilderOutput(header.GetKey(), header.ID);
                    break;

                case OutputSectionType.NullSection:
                    lOutput = new NullOutput(header.FormType, header.GetKey(), header.ModelingElementType, header.ElementTypeID, header.ID);
					break;

				case OutputSectionType.StormEvents:
					// The header must also implement IHHElement to supply OwnerID. Otherwise the
					// as-cast gives null and reading OwnerID throws.
					lOutput = new StormEventOutput(header.FormType, header.GetKey(), (header as IHHElement).OwnerID, header.ID);
					break;

				// Reached by section types without a case above, such as Nodes or Reaches. Here
				// FormType, not the section type, selects the class.
				default:
					switch (header.FormType)
					{
						case DataType.MODIFIEDPULS:
							// OwnerID and ID are passed as the two trailing arguments, as for the
							// other node and reach elements.
							lOutput = new ModifiedPulsReachOutput(DataType.MODIFIEDPULS, header.GetKey(), header.ModelingElementType, header.ElementTypeID, header.OwnerID, header.ID);
							break;

						case DataType.FRMNODEPOND:
							// Pond output receives only the key and OwnerID, not the header's ID.
							lOutput = new PondOutput(header.GetKey(), header.OwnerID);
							break;

						case DataType.TRANFORM:
							lOutput = new TranslationReachOutput(header.GetKey(), header.OwnerID, header.ID);
							break;

						// Both form types build the same class, with FormType passed to its
						// constructor. RATKIN and AVGRAT, and the two node-addition types further
						// down, work the same way.
						case DataType.FRMHYDSCS0:
						case DataType.FRMHYDSBH0:
							lOutput = new UnitHydrographCatchmentOutput(header.FormType, header.GetKey(), header.OwnerID, header.ID);
							break;

						case DataType.RATKIN:
						case DataType.AVGRAT:
							lOutput = new ModifiedRationalCatchmentOutput(header.FormType, header.GetKey(), header.OwnerID, header.ID);
							break;

						case DataType.QQPFORM:
							lOutput = new QqpRationalCatchmentOutput(header.GetKey(), header.OwnerID, header.ID);
							break;

						case DataType.FRMCOMPUTE:
							lOutput = new NetworkSummaryOutput(header.GetKey(), header.OwnerID, header.ID);
							break;

						case DataType.DRNTIME:
							lOutput = new MinimumDrainTimeOutput(header.GetKey(), header.ID);
							break;

						case DataType.FRMNODEPONDADD:
						case DataType.FRMNODEJCTADD:
							lOutput = new NodeAdditionSummaryOutput(header.FormType, header.GetKey(), header.ModelingElementType, header.ElementTypeID, header.OwnerID, header.ID);
							break;

						case DataType.FRMHYDTR55:
							lOutput = new Tr55TabularHydrographOutput(header.GetKey(), header.ID);
							break;

						case DataType.EST_STORAGE:
							lOutput = new PeakFlowEstimatedStorageOutput(header.GetKey(), header.ID);
							break;

						case DataType.FRMTR55PEAK:
						case DataType.FRMTR55POND:
							lOutput = new Tr55GraphicalPeakAndStorageOutput(header.GetKey(), header.ID);
							break;
					}
					// A form type without a case here leaves lOutput null, and that null is
					// returned.
					break;
			}

			return lOutput;
		}

		#endregion
	}
}
