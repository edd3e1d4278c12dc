/*
 * Text export formats, tab or comma delimited; TabDelimited is first, so it is
 * default(ExportFormat).
 */
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework;

namespace Syrofen.TerrainExtractor.Support
{
	public enum ExportFormat
	{
		TabDelimited,
		CommaDelimited
	}
}
