/*
 * Declares an empty public class with no members or behaviour.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;

namespace Zalveria.MicroStation.Telremex
{
    public class DrainageEngineeringLibraryBase
	{
    }
}
