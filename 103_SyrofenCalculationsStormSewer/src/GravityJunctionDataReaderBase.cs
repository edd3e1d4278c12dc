/*
 * Adds nothing to the gravity surface structure reader base: its constructor passes the loader,
 * engine input and element type id straight through, so all behaviour comes from the base classes.
 */
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormSewer
{
	public abstract class GravityJunctionDataReaderBase : GravitySurfaceStructureDataReaderBase
	{
    #region Constructors
    public GravityJunctionDataReaderBase(
      IEngineDataLoader engineDataReader,
			INumericalEngineInput engineInput,
      int elementTypeId) :
      base(engineDataReader, engineInput, elementTypeId)
    {
    }
    #endregion
	}
}
