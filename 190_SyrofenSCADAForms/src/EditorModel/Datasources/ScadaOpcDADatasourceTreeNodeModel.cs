/*
 * A tree node for a real-time OPC datasource: it registers the OPCRealtime node type and copies
 * itself through the library factory with the same parent and tree model. It builds an OPC source
 * adapter from the reader, the tree model's project domain data set and the datasource id, so that
 * project must be set before adapter creation.
 */
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Domain.Datasources;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources {
  public class ScadaOpcDADatasourceTreeNodeModel : ScadaDatasourceTreeNodeModelBase {

    public ScadaOpcDADatasourceTreeNodeModel( object aidentifier, TreeNodeModelBaseEx aparent, ScadaTreeModel treeModel )
      : base( (int)ScadaTreeNodeType.OPCRealtime, aidentifier, aparent, treeModel ) { }

    public override ITreeNodeModel Copy( int id ) {
      return SCADAFormsLibrary.NewDatasourceTreeNodeModel( ScadaTreeNodeType.OPCRealtime, id, Parent, TreeModel );
    }

    protected override IScadaSourceAdapter NewScadaSourceAdapter( IScadaDataReader scadaDataReader, int dataSourceID ) {
      var project = TreeModel.Project;
      return new ScadaOPCSourceAdapter( scadaDataReader, project.DomainDataSet, dataSourceID );
    }
  }
}
