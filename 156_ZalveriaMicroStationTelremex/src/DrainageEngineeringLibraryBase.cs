using Syrofen.Support.Support;
using Syrofen.Support.Utility;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.IDFTables;

namespace Zalveria.MicroStation.Telremex
{
    /// <summary>
    /// An empty base class with no members.
    /// </summary>
    public class DrainageEngineeringLibraryBase
	{
    }
}
