/*
 * Worksheet result for rational-method peak flows, kept as seven parallel collections in which the
 * same index across all of them describes one result row. Storms and TimeOfConcentration are set
 * directly by the caller.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Output.Worksheets
{
	public class RationalMethodQPeakOutput : WorksheetOutputBase
	{
		public RationalMethodQPeakOutput( object uid , int modelingElementType , int elementTypeId , int id )
            :
			base ( DataType.BasicRationalQPeakOutput , uid , modelingElementType , elementTypeId , id )
		{
		    // All collections are created here and have private setters, so they are never null
		    // and callers can only append to them.
		    Frequencies = new DoubleCollection();
		    CCoefficients = new DoubleCollection();
		    CAdjustments = new DoubleCollection();
		    CFinals = new DoubleCollection();
		    Intensities = new DoubleCollection();
		    Areas = new DoubleCollection();
		    Flows = new DoubleCollection();
		}
        
        /// <summary>
        /// Appends one value to each collection, which keeps all seven the same length. For
        /// example, after three calls Frequencies[2], Areas[2] and Flows[2] all belong to the third
        /// result.
        /// </summary>
        public void AddResult( double frequency, double ccoefficient, double cadjustment, double cfinal, double intensity, double area, double flow )
        {
            Frequencies.Add( frequency );
            CCoefficients.Add( ccoefficient );
            CAdjustments.Add( cadjustment );
            CFinals.Add( cfinal );
            Intensities.Add( intensity );
            Areas.Add( area );
            Flows.Add( flow );
        }

	    public override OutputSectionType SectionType
		{
			get
			{
				return OutputSectionType.Worksheets;
			}
		}

        public override WorksheetType WorksheetType
        {
            get 
            { 
                return WorksheetType.RationalMethodQPeak;
            }
        }

        public IRationalMethodQPeakStormCollection Storms { get; set; }
        
        public double TimeOfConcentration { get; set; }

        public DoubleCollection Frequencies { get; private set; }

        public DoubleCollection CCoefficients { get; private set; }

        public DoubleCollection CAdjustments { get; private set; } 

        public DoubleCollection CFinals { get; private set; }

        public DoubleCollection Intensities { get; private set; }

        public DoubleCollection Areas { get; private set; }

        public DoubleCollection Flows { get; private set; }
	}
}
