/*
 * Supplies no updater for any sub-schema: every call returns null and tells the caller to report
 * that sub-schema as unhandled.
 */
using Syrofen.SQLiteConverter.Core;

namespace FlowMaster.SQLiteConverter
{
    public class FlowMasterSubSchemaUpdateFactory : ISubSchemaUpdaterFactory
    {
        #region ISubSchemaUpdaterFactory Members

        public ISchemaUpdater NewSubSchemaUpdater(string subDomainDataSetTypeName, out bool reportIfUnhandledSubSchema)
        {
            reportIfUnhandledSubSchema = true;
            return null;
        }

        #endregion
    }
}
