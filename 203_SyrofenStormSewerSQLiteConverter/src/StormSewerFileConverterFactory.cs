/*
 * Returns a storm sewer converter using the storm sewer sub-schema updater factory for domain Jet
 * data sources, and null otherwise.
 */
using Syrofen.SQLiteConverter.Core;

namespace Syrofen.StormSewer.SQLiteConverter
{
	public class StormSewerFileConverterFactory : FileConverterFactoryBase
	{
		public override IFileConverter NewFileConverter(FileConversionSettings settings)
		{
			if (base.IsDomainJetDataSource(settings))
			{
				return new StormSewerDomainMDBConverter(new StormSewerSubSchemaUpdaterFactory());
			}
			return null;
		}
	}
}
