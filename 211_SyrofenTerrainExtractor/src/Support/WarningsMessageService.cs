using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Manager;

namespace Syrofen.TerrainExtractor.Support
{
}
