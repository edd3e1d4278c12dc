/*
 * A tree node for a database datasource: it registers the Database node type and copies itself
 * through the library factory with the same parent and tree model. It builds its source adapter
 * from the reader, the tree model's project domain data set and the datasource id, so the tree
 * model's project must be set when the adapter is created.
 */
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Domain.Datasources;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources {
  public class ScadaDatabaseDatasourceTreeNodeModel : ScadaDatasourceTreeNodeModelBase {

    public ScadaDatabaseDatasourceTreeNodeModel( object aidentifier, TreeNodeModelBaseEx aparent, ScadaTreeModel treeModel )
      : base( (int)ScadaTreeNodeType.Database, aidentifier, aparent, treeModel ) { }

    public override ITreeNodeModel Copy( int id ) {
      return SCADAFormsLibrary.NewDatasourceTreeNodeModel( ScadaTreeNodeType.Database, id, Parent, TreeModel );
    }

    protected override IScadaSourceAdapter NewScadaSourceAdapter( IScadaDataReader scadaDataReader, int dataSourceID ) {
      var project = TreeModel.Project;
      return new ScadaDatabaseSourceAdapter( scadaDataReader, project.DomainDataSet, dataSourceID );
    }
  }
}
