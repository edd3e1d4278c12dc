/*
 * Parts of an irregular channel section: left, center and right, numbered from zero.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public enum IrregularChannelBankType
	{
		Left = 0,
		Center,
		Right
	}
}
