using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingElement;
using Syrofen.Support.Units;
using Syrofen.Support.Application;
using Syrofen.Framework.ScenarioTrace;

namespace Syrofen.TerrainExtractor.Support
{
}
