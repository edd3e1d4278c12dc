/*
 * Every sub-domain dataset type gets a null updater, so none is converted; the out flag only
 * decides whether the skip is reported, true by default and for UKStormCAD, false for CapitalCost.
 */
using Syrofen.SQLiteConverter.Core;
using Syrofen.Support.Library;

namespace Syrofen.StormSewer.SQLiteConverter
{
	public class StormSewerSubSchemaUpdaterFactory : ISubSchemaUpdaterFactory
	{
		public ISchemaUpdater NewSubSchemaUpdater(string subDomainDataSetTypeName, out bool reportIfUnhandledSubSchema)
		{
            reportIfUnhandledSubSchema = true;
            switch (subDomainDataSetTypeName)
			{
			case "UKStormCAD":
                reportIfUnhandledSubSchema = true;
				return null;
			case "CapitalCost":
			{
                reportIfUnhandledSubSchema = false;
				return null;
			}
            default:
                // Unknown types are also logged at debug level.
                TraceLibrary.WriteLine(HmTraceLevel.Debug, "SubSchema: " + subDomainDataSetTypeName + " not converted to SQLite!");
                return null;

			}
		}

	}
}
