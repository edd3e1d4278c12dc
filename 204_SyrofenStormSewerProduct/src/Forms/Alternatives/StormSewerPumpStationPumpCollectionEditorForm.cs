/*
 * Specializes the pump station pump collection editor for storm sewer models: the base form
 * decides when pumps are added or deleted, and these overrides forward each request by id to the
 * storm sewer editor model.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Domain;
using Syrofen.Mapping.Support;
using Syrofen.Water.Forms.Forms.Alternatives;
using Syrofen.StormSewerProduct.EditorModel.Domain;

namespace Syrofen.StormSewerProduct.Forms.Alternatives
{
    public class StormSewerPumpStationPumpCollectionEditorForm : PumpStationPumpCollectionEditorForm
    {
        #region Constructors

        /// <summary>
        /// Passes all three arguments straight to the base form and keeps no state of its own.
        /// </summary>
        public StormSewerPumpStationPumpCollectionEditorForm( IApplicationModel iapplicationModel, Syrofen.Framework.Adapting.IElementEditorModel aeditormodel, IFeatureManager featureManager )
            : base( iapplicationModel, aeditormodel, featureManager )
        {
        }
        #endregion

        /// <summary>
        /// The explicit cast throws InvalidCastException if the inherited editor model is not a
        /// GenericStormSewerDomainElementEditorModelBase.
        /// </summary>
        protected override void AddPump( int id )
        {
            ((GenericStormSewerDomainElementEditorModelBase)this.ElementEditorModel).AddPump( id );
        }

        /// <summary>
        /// Relies on the same cast as AddPump, so deletion also needs a storm sewer editor model.
        /// </summary>
        protected override void DeletePump( int id )
        {
            ((GenericStormSewerDomainElementEditorModelBase)this.ElementEditorModel).DeletePump( id );
        }
    }
}
