/*
 * Tree node model for SCADA nodes, adding the parent node and the data source and signal ids the
 * node refers to.
 */
#region Imports

using Syrofen.Framework.Adapting;

#endregion

namespace Syrofen.SCADA.Forms
{
    public interface IScadaTreeNodeModel : ITreeNodeModel
    {
        #region Properties (3) 

        TreeNodeModelBaseEx Parent { get; }
        int DatasourceID { get; }
        int SignalID { get; }

        #endregion Properties 
    }
}
