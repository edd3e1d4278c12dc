/*
 * A tree node for a historical OPC datasource: it registers the OPCHistorical node type and copies
 * itself through the library factory with the same parent and tree model. It builds its historical
 * OPC source adapter from the reader, the tree model's project domain data set and the datasource
 * id, so that project must be set by then.
 */
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.SCADA.Forms.Library;
using Syrofen.SCADA.Forms.Domain.Datasources;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources {
  public class ScadaOpcHDADatasourceTreeNodeModel : ScadaDatasourceTreeNodeModelBase {

    public ScadaOpcHDADatasourceTreeNodeModel( object aidentifier, TreeNodeModelBaseEx aparent, ScadaTreeModel treeModel )
      : base( (int)ScadaTreeNodeType.OPCHistorical, aidentifier, aparent, treeModel ) { }

    public override ITreeNodeModel Copy( int id ) {
      return SCADAFormsLibrary.NewDatasourceTreeNodeModel( ScadaTreeNodeType.OPCHistorical, id, Parent, TreeModel );
    }

    protected override IScadaSourceAdapter NewScadaSourceAdapter( IScadaDataReader scadaDataReader, int dataSourceID ) {
      var project = TreeModel.Project;
      return new ScadaHOPCSourceAdapter( scadaDataReader, project.DomainDataSet, dataSourceID );
    }
  }
}
