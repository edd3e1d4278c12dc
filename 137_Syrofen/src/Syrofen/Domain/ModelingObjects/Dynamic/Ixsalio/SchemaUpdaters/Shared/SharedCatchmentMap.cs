/*
 * Element map whose only work is one alternator, labelled Catchment Hydrologic. It carries the
 * Rational C coefficient and the CArea collection across. The field renamers and the field maps
 * are both empty.
 */
using System.Data;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
    public class SharedCatchmentMap : DomainElementMap
    {
        public SharedCatchmentMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(6, 6, dataSetType, progressIndicator)
        {
        }

        protected override void InitializeFieldRenamers()
        {
        }

        protected override void InitializeAlternators()
        {
            DynamicAlternator catchmentPhysicalAlternator = new DynamicAlternator(DataSet, 7, 7, ProgressIndicator, "Catchment Hydrologic");
            catchmentPhysicalAlternator.AddFieldMap("RationalMethodType_RationalCCoefficient");
            // The collection map sits on the same alternator as the scalar coefficient added just
            // before it.
            catchmentPhysicalAlternator.AddFieldMap(GetCAreaCollectionMap());
            Alternators.Add(catchmentPhysicalAlternator);
        }

        /// <summary>
        /// Builds the collection map for the CArea rows. Description, C coefficient and area each
        /// map to the column of the same name on the target collection. Each column of a row has to
        /// be listed on its own here.
        /// </summary>
        private DynamicAlternatorCollectionFieldMap GetCAreaCollectionMap()
        {
            DynamicAlternatorCollectionFieldMap map = new DynamicAlternatorCollectionFieldMap("CAreaCollection", "CAreaCollection");
            map.AddFieldMap("CAreaCollection_Description", "CAreaCollection_Description");
            map.AddFieldMap("CAreaCollection_CCoefficient", "CAreaCollection_CCoefficient");
            map.AddFieldMap("CAreaCollection_Area", "CAreaCollection_Area");
            return map;
        }

        protected override void InitializeFieldMaps()
        {
            
        }
    }
}
