/*
 * Worksheet result holding one first-flush volume, tagged with the BasicFirstFlushOutput data type
 * and filed in the Worksheets output section.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Worksheets
{
	public class FirstFlushOutput : WorksheetOutputBase
	{
		public FirstFlushOutput( object uid , int modelingElementType , int elementTypeID , int id ) :
			base ( DataType.BasicFirstFlushOutput , uid , modelingElementType , elementTypeID , id )
		{
		}

        public override WorksheetType WorksheetType
        {
            get 
            { 
                return WorksheetType.FirstFlush;
            }
        }

	    public override OutputSectionType SectionType
		{
			get 
			{ 
				return OutputSectionType.Worksheets; 
			}
		}

		/// <summary>
		/// Set by the caller after construction; this class does not compute it.
		/// </summary>
		public double FirstFlushVolume { get; set; }

	}
}
