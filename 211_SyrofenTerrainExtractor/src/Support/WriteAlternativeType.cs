/*
 * Chooses between writing to a new alternative or an existing one; New is first, so it is the
 * default value.
 */
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.TerrainExtractor.Support;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Application;
using Syrofen.Framework.Support;

namespace Syrofen.TerrainExtractor.Support
{
	public enum WriteAlternativeType
	{
		New,
		Existing
	}
}
