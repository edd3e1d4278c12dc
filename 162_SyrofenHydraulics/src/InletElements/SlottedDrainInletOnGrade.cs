/*
 * Slotted drain on grade; all of its behaviour comes from CurbInletOnGradeBase.
 */
namespace Syrofen.Hydraulics.InletElements
{
	public class SlottedDrainInletOnGrade : CurbInletOnGradeBase
	{
		public SlottedDrainInletOnGrade():base(){}

	}
}
