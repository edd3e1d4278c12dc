using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.ModelBuilder;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.Drawing.Domain
{
    public abstract partial class GraphicalDomainProjectBase
    {
        partial void UpdatePersistedModelBuilderFieldInformation(IDomainProject project)
        {
            IDataSourceSchemaUpdateResults schemaResults = null;
            IDomainDataSet domainDataSet = project.DomainDataSet;
            if (domainDataSet != null && domainDataSet.DomainDataSetManager != null)
            {
                schemaResults = domainDataSet.DomainDataSetManager.DataSource as IDataSourceSchemaUpdateResults;
            }

            // Returns early unless the schema update changed fields. This avoids opening and
            // rewriting the external connection file when nothing changed.
            if (schemaResults == null || schemaResults.HasFieldChanges == false)
            {
                return;
            }


            // The connection settings are loaded from the project's file, updated for renamed
            // fields, and written back.
            HmExternalDBConnectionManager externalDBConnectionManager = HmExternalDBConnectionManager.OpenFromFile(project, false, null, new SnapshotDiffPreviewOptionsElement());

            externalDBConnectionManager.UpdatePersistedFieldInformation(schemaResults);
            externalDBConnectionManager.SaveToFile();
        }
    }
}
