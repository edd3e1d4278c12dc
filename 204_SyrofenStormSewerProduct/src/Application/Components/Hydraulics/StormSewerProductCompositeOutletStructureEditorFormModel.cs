/*
 * Specializes the composite outlet structure editor form for the storm sewer product by supplying
 * outlet structure topology data. The topology passed to the constructor is stored. It is later
 * handed, together with the owner window and the form, to the user control model that the base
 * class asks for through NewCompositeOutletStructureUserControlModel.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.StormSewer.Application.Components.Hydraulics;
using Syrofen.Domain.StormSewer.Support.Components.Hydraulics;

namespace Syrofen.StormSewerProduct.Application.Components.Hydraulics
{
    public class StormSewerProductCompositeOutletStructureEditorFormModel : CompositeOutletStructureEditorFormModelBase
    {
        #region private fields
        private IOutletStructureTopologyData m_topology;
        #endregion

        #region construction and finalization
        public StormSewerProductCompositeOutletStructureEditorFormModel(IApplicationModel aapplicationModel, IOutletStructureTopologyData topology)
            : base(aapplicationModel)
        {
            m_topology = topology;
        }
        #endregion

        #region protected members
        /// <summary>
        /// The stored topology reaches the user control model only through this factory. Each call
        /// builds a new control model that receives the same topology instance.
        /// </summary>
        protected override Syrofen.StormSewer.Application.Components.Hydraulics.CompositeOutletStructureUserControlModelBase NewCompositeOutletStructureUserControlModel()
        {
            return new StormSewerProductCompositeOutletStructureUserControlModel(DomainApplicationModel, false, OwnerWindow, CompositeOutletStructureForm, Topology);
        }
        #endregion

        #region Properties
        private IOutletStructureTopologyData Topology
        {
            get
            {
                return m_topology;
            }
        }
        #endregion
    }
}
