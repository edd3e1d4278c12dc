/*
 * Numbers the two engine kinds, EpaNET as 1 and GVFEngine as 2, so a default value of 0 names
 * neither.
 */
namespace Syrofen.Domain
{
    public enum NumericalEngineType
	{
		EpaNET = 1,
		GVFEngine = 2
	}
}
