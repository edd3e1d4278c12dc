/*
 * A tree node for a Citect datasource: it passes the Citect node type to the shared base, and Copy
 * asks the library factory for a new Citect node with the given id under the same parent and tree
 * model.
 */
using Syrofen.SCADA.Forms.Library;
using Syrofen.Framework.Adapting;

namespace Syrofen.SCADA.Forms.EditorModel.Datasources {

  public class ScadaCitectDatasourceTreeNodeModel : ScadaDatasourceTreeNodeModelBase {

    #region Constructors

    public ScadaCitectDatasourceTreeNodeModel( object aidentifier, TreeNodeModelBaseEx aparent, ScadaTreeModel treeModel )
      : base( (int)ScadaTreeNodeType.Citect, aidentifier, aparent, treeModel ) { }

    #endregion

    #region ITreeNodeModel Methods

    public override ITreeNodeModel Copy( int id ) {
      return SCADAFormsLibrary.NewDatasourceTreeNodeModel( ScadaTreeNodeType.Citect, id, Parent, TreeModel );
    }

    #endregion

  }
}
