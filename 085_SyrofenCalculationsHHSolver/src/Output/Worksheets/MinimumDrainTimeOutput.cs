using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Worksheets
{
	/// <summary>
	/// Result of a minimum drain time pond worksheet; the element type is fixed to a pond of the
	/// minimum drain time kind.
	/// </summary>
	public class MinimumDrainTimeOutput : WorksheetOutputBase
	{
		public MinimumDrainTimeOutput( object uid , int id ):
			base ( DataType.BasicDrainTimeOutput , uid , (int)ModelingElementType.Pond , (int)PondType.MinimumDrainTime , id )
		{
		}

		/// <summary>
		/// Replaces all stored values together, so a later call overwrites the previous run rather
		/// than adding to it.
		/// </summary>
		public void SaveResults( double elevation, double startTime, double increment, double endTime, int pondID, int outletStructureID )
		{
		    Elevation = elevation;
		    StartTime = startTime;
		    Increment = increment;
		    EndTime = endTime;
		    PondID = pondID;
		    OutletStructureID = outletStructureID;
		}

        public override WorksheetType WorksheetType
        {
            get 
            { 
                return WorksheetType.MinimumDrainTime ;
            }
        }

	    public override OutputSectionType SectionType
		{
			get 
			{ 
				return OutputSectionType.TabularReport; 
			}
		}

	    public double Elevation { get; private set; }

	    public double StartTime { get; private set; }

	    public double Increment { get; private set; }

	    public double EndTime { get; private set; }

	    public int PondID { get; private set; }

	    public int OutletStructureID { get; private set; }
	}
}
