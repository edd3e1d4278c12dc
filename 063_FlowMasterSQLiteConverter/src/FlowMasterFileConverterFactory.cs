/*
 * Builds this product's domain converter, wired to its sub-schema updater factory, only when the
 * settings are recognized as a domain Jet data source; otherwise it returns null.
 */
using Syrofen.SQLiteConverter.Core;

namespace FlowMaster.SQLiteConverter
{
    public class FlowMasterFileConverterFactory : FileConverterFactoryBase
    {
        public override IFileConverter NewFileConverter(FileConversionSettings settings)
        {
            if (IsDomainJetDataSource(settings))
                return new FlowMasterDomainMDBConverter(new FlowMasterSubSchemaUpdateFactory());
            return null;
        }
    }
}
