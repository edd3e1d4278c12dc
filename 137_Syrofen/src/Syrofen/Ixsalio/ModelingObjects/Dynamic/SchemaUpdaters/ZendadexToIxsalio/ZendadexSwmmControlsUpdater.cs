/*
 * Adds a support element type named "ControlSet" during the pre-update and gives it the ID of
 * ControlSetElementManager; the post-update does nothing.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
    public class ZendadexSwmmControlsUpdater : SchemaUpdaterBase
    {
        #region Fields (1) 

        private IDomainDataSetType _DataSetType;
        #endregion Fields 

        #region Constructors (1) 

        public ZendadexSwmmControlsUpdater( IDomainDataSetType dataSetType, IProgressIndicator progressIndicator )
            : base( new SchemaVersion( 8, 10, 0, 0 ), dataSetType, progressIndicator )
        {
            _DataSetType = dataSetType;
        }

        #endregion Constructors 

        #region Methods (2) 

        // Public Methods (1) 

        public override void RunPostUpdate( IDomainDataSet dataSet )
        {
        }

        // Public Methods (1) 

        public override void RunPreUpdate( IDomainDataSet dataSet )
        {
            // The type is created first and its ID is then set through IElementTypeUpdatable, so
            // the new type ends up with the ControlSetElementManager ID that the rest of the code
            // uses to look it up.
            ISupportElementType sup = _DataSetType.AddSupportElementType("ControlSet");
            ( (IElementTypeUpdatable) sup ).SetId( (int) SupportElementType.ControlSetElementManager );
        }

        #endregion Methods 
    }
}
