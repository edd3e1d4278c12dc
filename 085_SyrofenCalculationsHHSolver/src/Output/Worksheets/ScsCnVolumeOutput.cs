/*
 * Worksheet result for ScsCn runoff volumes, holding separate cumulative and weighted
 * ScsCnRunoffVolume lists plus an IScsCnCollection set by the caller.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support.Worksheets;

namespace Syrofen.Calculations.HHSolver.Output.Worksheets
{
	public class ScsCnVolumeOutput : WorksheetOutputBase
	{
		public ScsCnVolumeOutput( object uid , int modelingElementType , int elementTypeID , int id ) : 
			base ( DataType.BasicScsCnOutput , uid , modelingElementType , elementTypeID , id )
		{
            // Both lists are created here with private setters, so the Add methods never meet a
            // null list.
            CumulativeScsCnRunoffResults = new List<ScsCnRunoffVolume>();
		    WeightedScsCnRunoffResults = new List<ScsCnRunoffVolume>();
		}

        /// <summary>
        /// Returns the entry just appended, which is the last one in the list, so the caller can
        /// keep working with that same object.
        /// </summary>
        public ScsCnRunoffVolume AddCumulativeRunoffVolume( double frequency , double depth )
        {
            CumulativeScsCnRunoffResults.Add( new ScsCnRunoffVolume( frequency , depth ) );
		    return CumulativeScsCnRunoffResults[ CumulativeScsCnRunoffResults.Count - 1 ];
        }

	    /// <summary>
	    /// Same pattern as AddCumulativeRunoffVolume, but for the weighted list.
	    /// </summary>
	    public ScsCnRunoffVolume AddWeightedRunoffVolume( double frequency , double depth )
		{
            WeightedScsCnRunoffResults.Add( new ScsCnRunoffVolume( frequency , depth ) );
		    return WeightedScsCnRunoffResults[ WeightedScsCnRunoffResults.Count - 1 ];
		}

        public IScsCnCollection ScsCnCollection { get; set; }

		public IList<ScsCnRunoffVolume> CumulativeScsCnRunoffResults { get; private set; }

		public IList<ScsCnRunoffVolume> WeightedScsCnRunoffResults { get; private set; }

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
                return WorksheetType.SCSCNVolume;
            }
        }
    }
}
