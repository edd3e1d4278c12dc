/*
 * Updates conduit elements with non-cached alternators that also get the old data set. The
 * physical alternator copies the catalog pipe ID through CatalogConduitPipeIDFieldMap and also
 * copies the diverted-link flag. The infiltration alternator copies three infiltration fields.
 * Before the base post-update writes the data, RunPostUpdate gives the catalog map the target
 * ConduitType field. While the map writes each pipe ID, it switches that element's conduit type to
 * catalog conduit and then puts the original type back.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters
{
    public class ZendadexConduitMap : DomainElementMap
    {
        public ZendadexConduitMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator, IDomainDataSet oldDataSet) : base((int)DomainElementType.ConduitElementManager, (int)DomainElementType.ConduitElementManager, dataSetType, progressIndicator, oldDataSet){}
        /// <summary>
        /// Kept so RunPostUpdate can pass the conduit type field to this map after the alternators
        /// are built.
        /// </summary>
        private CatalogConduitPipeIDFieldMap _CatalogConduitTypeIDFieldMap;

        protected override void InitializeAlternators()
        {
            DynamicAlternatorNonCached stormConduitPhysicalAlternator = new DynamicAlternatorNonCached(DataSet, (int)AlternativeType.PhysicalAlternative, (int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Conduit Physical", OldDataSet);

            _CatalogConduitTypeIDFieldMap = new CatalogConduitPipeIDFieldMap();
            stormConduitPhysicalAlternator.AddFieldMap(_CatalogConduitTypeIDFieldMap);
            stormConduitPhysicalAlternator.AddFieldMap("Physical_IsDivertedLink");

            Alternators.Add(stormConduitPhysicalAlternator);

            DynamicAlternatorNonCached conduitInfiltration = new DynamicAlternatorNonCached(DataSet, (int)AlternativeType.InfiltrationAndInflowAlternative, (int)AlternativeType.InfiltrationAndInflowAlternative, ProgressIndicator, "Conduit Infiltration", OldDataSet);

            conduitInfiltration.AddFieldMap("InfPatternLoadType_infBaseFlow");
            conduitInfiltration.AddFieldMap("InfPatternLoadType_infPattern");
            conduitInfiltration.AddFieldMap("InfCountBasedType_InfiltrationUnitNumber");

            Alternators.Add( conduitInfiltration );
        }

        public override void RunPostUpdate(IDomainDataSet dataSet)
        {
            // Must come before base.RunPostUpdate, because the base post-update writes through the
            // catalog map, which reads and sets this field.
            IAlternativeField conduitTypeField = (IAlternativeField)dataSet.FieldManager.AlternativeField("ConduitType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, 0);
            _CatalogConduitTypeIDFieldMap.SetConduitTypeField(conduitTypeField);

            base.RunPostUpdate(dataSet);
        }

        protected override void InitializeFieldRenamers(){}

        protected override void InitializeFieldMaps(){}
    }

    /// <summary>
    /// Writes the catalog pipe ID while the target element's conduit type is set to catalog conduit
    /// for the moment. Afterwards it restores the type the element had, so the stored conduit type
    /// does not change.
    /// </summary>
    public class CatalogConduitPipeIDFieldMap : DynamicAlternatorFieldMap
    {
        public CatalogConduitPipeIDFieldMap() : base("CatalogPipeType_CatalogPipeID", "CatalogPipeType_CatalogPipeID")
        {}

        public void SetConduitTypeField(IAlternativeField conduitTypeField)
        {
            _ConduitTypeField = conduitTypeField;
        }

        private IAlternativeField _ConduitTypeField;

        /// <summary>
        /// Sets the conduit type field's active alternative to altID first, so the read, the
        /// temporary set and the restore all act on the same alternative as the base write.
        /// </summary>
        protected override void SetValue(object sourceVal, int fromElementID, int toElementID, IField toField, int altID)
        {
            _ConduitTypeField.ActiveAlternativeID = altID;
            ConduitTypeEnum originalConduitType = (ConduitTypeEnum)_ConduitTypeField.GetValue( toElementID );
            ((IEditField)_ConduitTypeField).SetValue( toElementID, ConduitTypeEnum.CatalogConduit );
            
            // The base write takes place while the element is marked as a catalog conduit.
            base.SetValue(sourceVal, fromElementID, toElementID, toField, altID);

            ((IEditField)_ConduitTypeField).SetValue(toElementID, (int)originalConduitType);
        }
    }
}
