/*
 * Element map whose only work is one alternator, labelled Channel Physical. It carries an
 * irregular channel's left and right bank stations, its station and elevation modifiers, and its
 * station-elevation collection across. The field renamers and the field maps are both empty, so
 * all the mapping is in the alternator and its collection map.
 */
using System.Data;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;

namespace Syrofen.Domain.ModelingObjects.Dynamic.Ixsalio.SchemaUpdaters.Shared
{
    public class SharedChannelIrregularChannelMap : DomainElementMap
    {
        public SharedChannelIrregularChannelMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator)
            : base(3, 3, dataSetType, progressIndicator)
        {
        }

        protected override void InitializeAlternators()
        {
            DynamicAlternator channelPhysicalAlternator= new DynamicAlternator(DataSet, 
                                                         4, 
                                                         4, ProgressIndicator, "Channel Physical");
            // The four scalar fields are passed by name alone, unlike the collection, whose map is
            // built below and added last.
            channelPhysicalAlternator.AddFieldMap("IrregularChannelType_LeftBankStation");
            channelPhysicalAlternator.AddFieldMap("IrregularChannelType_RightBankStation");
            channelPhysicalAlternator.AddFieldMap("IrregularChannelType_StationsModifier");
            channelPhysicalAlternator.AddFieldMap("IrregularChannelType_ElevationsModifier");
            channelPhysicalAlternator.AddFieldMap(GetStationElevationMap());
            Alternators.Add(channelPhysicalAlternator);
        }

        /// <summary>
        /// Builds the collection map for the cross-section rows. Station and elevation are mapped
        /// along with four roughness columns: Manning's n, Darcy-Weisbach e, Hazen-Williams C and
        /// Kutter's n. Each column maps to the column of the same name on the target collection.
        /// </summary>
        private DynamicAlternatorCollectionFieldMap GetStationElevationMap()
        {
            DynamicAlternatorCollectionFieldMap map = new DynamicAlternatorCollectionFieldMap("IrregularChannelCollection", "IrregularChannelCollection");
            map.AddFieldMap("IrregularChannelCollection_Station", "IrregularChannelCollection_Station");
            map.AddFieldMap("IrregularChannelCollection_Elevation", "IrregularChannelCollection_Elevation");
            map.AddFieldMap("IrregularChannelCollection_ManningsN", "IrregularChannelCollection_ManningsN");
            map.AddFieldMap("IrregularChannelCollection_DarcyWeisbachE", "IrregularChannelCollection_DarcyWeisbachE");
            map.AddFieldMap("IrregularChannelCollection_HazenWilliamsC", "IrregularChannelCollection_HazenWilliamsC");
            map.AddFieldMap("IrregularChannelCollection_KuttersN", "IrregularChannelCollection_KuttersN");
            return map;
        }

        protected override void InitializeFieldRenamers()
        {
        }

        protected override void InitializeFieldMaps()
        {

        }
    }
}
