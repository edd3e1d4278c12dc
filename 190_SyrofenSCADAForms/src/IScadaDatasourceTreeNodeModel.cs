/*
 * Tree node model for a data source node: exposes its source adapter, a reset of the data source,
 * and a Copy that takes an id and returns a tree node model.
 */
#region Imports

using Syrofen.Framework.Adapting;

#endregion

namespace Syrofen.SCADA.Forms
{
    public interface IScadaDatasourceTreeNodeModel : IScadaTreeNodeModel
    {
        #region Properties (1) 

        IScadaSourceAdapter ScadaSource { get; }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        void ResetDatasource();
        ITreeNodeModel Copy( int id );

         #endregion Methods 
    }
}
