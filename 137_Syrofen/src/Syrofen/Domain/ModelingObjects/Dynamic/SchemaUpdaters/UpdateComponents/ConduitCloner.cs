/*
 * Configures cloning of conduit links. Beyond the base link fields, it adds the active-topology
 * flag and four setters on the physical alternative with fixed values. Those values are true for
 * both set-invert flags, 0 for ConduitType and 11 for ConduitShape.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class ConduitCloner : LinkCloner
    {
        public ConduitCloner(IDomainDataSet dataSet)
            :
            base(dataSet, DomainElementType.ConduitElementManager)
        {
        }

        protected override void InitializeAlternativeFields()
        {
            // The base link fields are registered first, and these are added after them.
            base.InitializeAlternativeFields();
            AddField(@"HMIActiveTopologyIsActive", AlternativeType.HMIActiveTopologyAlternative);
            AddSetter(@"Physical_SetInvertToDownstream", AlternativeType.PhysicalAlternative, true);
            AddSetter(@"Physical_SetInvertToUpstream", AlternativeType.PhysicalAlternative, true);
            AddSetter(@"ConduitType", AlternativeType.PhysicalAlternative, 0);            
            AddSetter(@"ConduitShape", AlternativeType.PhysicalAlternative, 11);
        }
    }
}
