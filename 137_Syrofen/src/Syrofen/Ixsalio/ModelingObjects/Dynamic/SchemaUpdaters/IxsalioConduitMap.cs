/*
 * Sets up the schema update of conduit elements, mapping conduits to the same element type. Its
 * one alternator moves the dry-load infiltration flow into the infiltration-and-inflow
 * alternative's infiltration flow field. The field renamers and field maps are left empty, so the
 * alternator carries the whole update.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class IxsalioConduitMap : DomainElementMap
    {
        public IxsalioConduitMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) : base((int)DomainElementType.ConduitElementManager, (int)DomainElementType.ConduitElementManager, dataSetType, progressIndicator)
        {}

        protected override void InitializeAlternators()
        {
            // The alternator reads from alternative type 9 and writes to the
            // infiltration-and-inflow alternative type.
            DynamicAlternator conduitInfiltration = new DynamicAlternator(DataSet, 9, (int)AlternativeType.InfiltrationAndInflowAlternative, ProgressIndicator, "Conduit Infiltration");
            conduitInfiltration.AddFieldMap("DryLoad_InfiltrationFlow", "InfiltrationAndInflow_InfiltrationFlow");

            Alternators.Add(conduitInfiltration);
        }

        protected override void InitializeFieldRenamers(){}

        protected override void InitializeFieldMaps(){}
    }
}
