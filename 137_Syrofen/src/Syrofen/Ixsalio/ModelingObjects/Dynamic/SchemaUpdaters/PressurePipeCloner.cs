/*
 * Configures a link cloner for pressure pipes by adding one active-topology field and three
 * physical-alternative setters to the fields the base link cloner already registers.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class PressurePipeCloner : LinkCloner
    {
        public PressurePipeCloner(IDomainDataSet dataSet)
            : base(dataSet, DomainElementType.PressurePipeElementManager)
        { }

        protected override void InitializeAlternativeFields()
        {
            // The base runs first, so the generic link fields are in place before the
            // pipe-specific entries are added on top of them.
            base.InitializeAlternativeFields();
            AddField("HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative);
            // These three setters work on the physical alternative, which covers the invert
            // options and the virtual flag.
            AddSetter("Physical_SetInvertToDownstream", AlternativeType.PhysicalAlternative, true);
            AddSetter("Physical_SetInvertToUpstream", AlternativeType.PhysicalAlternative, true);
            AddSetter("Physical_IsVirtual", AlternativeType.PhysicalAlternative, true);
        }
    }
}
