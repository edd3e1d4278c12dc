/*
 * Maps cross-section nodes onto themselves through a physical alternator plus any alternators the
 * caller supplies. The constructor appends the supplied alternators, and InitializeAlternators
 * appends a physical one with no field maps, exposed to subclasses as PhysAlter. The public
 * helpers build collection maps for roughness by flow, roughness by depth and the generic
 * cross-section list, each copying columns under identical source and target names; this class
 * does not attach them to PhysAlter itself.
 */
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;
 
namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
    public class CrossSectionMap : DomainElementMap
    {
        #region Private Fields
 
        /// <summary>
        /// Created by InitializeAlternators with no field maps; PhysAlter returns null before that.
        /// </summary>
        private DynamicAlternator _PhysAlter;
 
        #endregion
 
        #region Constructor
 
        public CrossSectionMap(IDomainDataSetType dataSetType, List<DynamicAlternator> alternators, IProgressIndicator progressIndicator) : 
            base((int)DomainElementType.CrossSectionNodeElementManager, 
                (int)DomainElementType.CrossSectionNodeElementManager, 
                dataSetType, 
                progressIndicator)
        {
            // Alternators built elsewhere are added as they are, next to the physical one this
            // class creates.
            Alternators.AddRange(alternators);
        }
        #endregion
 
        #region Overrides
 
        protected override void InitializeFieldRenamers()
        {
 
        }

        protected override void InitializeAlternators()
        {
            // Physical alternative type on both sides, so data is read from and written to
            // physical alternatives.
            _PhysAlter = new DynamicAlternator(DataSet,
                (int)AlternativeType.PhysicalAlternative,
                (int)AlternativeType.PhysicalAlternative,
                ProgressIndicator, "Cross Section Physical");

            Alternators.Add(_PhysAlter);
        }

        #endregion
 
        #region Roughness Helper Methods

        public DynamicAlternatorCollectionFieldMap GetRoughnessFlowMap()
        {
            // Each call builds a new map object with discharge and Mannings N columns under
            // unchanged names.
            DynamicAlternatorCollectionFieldMap alternatorCollectionMap = new DynamicAlternatorCollectionFieldMap("CxPhys_ManningsNFlowList", "CxPhys_ManningsNFlowList");

            alternatorCollectionMap.AddFieldMap("CxPhys_ManningsNFlowList_CxPhys_Discharge", "CxPhys_ManningsNFlowList_CxPhys_Discharge");
            alternatorCollectionMap.AddFieldMap("CxPhys_ManningsNFlowList_CxPhys_ManningsN", "CxPhys_ManningsNFlowList_CxPhys_ManningsN");

            return alternatorCollectionMap;
        }
 
        public DynamicAlternatorCollectionFieldMap GetRoughnessDepthMap()
        {
            DynamicAlternatorCollectionFieldMap alternatorCollectionMap = new DynamicAlternatorCollectionFieldMap("CxPhys_ManningsNDepthList", "CxPhys_ManningsNDepthList");

            alternatorCollectionMap.AddFieldMap("CxPhys_ManningsNDepthList_CxPhys_ManningsN", "CxPhys_ManningsNDepthList_CxPhys_ManningsN");
            alternatorCollectionMap.AddFieldMap("CxPhys_ManningsNDepthList_CxPhys_Depth", "CxPhys_ManningsNDepthList_CxPhys_Depth");

            return alternatorCollectionMap;
        }
 
        #endregion

        #region GenericChannel
        public DynamicAlternatorCollectionFieldMap GetIrregularChannelMap()
        {
            // Station, elevation and Mannings N of each generic cross-section row are copied under
            // the same names.
            DynamicAlternatorCollectionFieldMap alternatorCollectionMap = new DynamicAlternatorCollectionFieldMap("GenericCxList", "GenericCxList");

            alternatorCollectionMap.AddFieldMap("GenericCxList_Station", "GenericCxList_Station");
            alternatorCollectionMap.AddFieldMap("GenericCxList_Elevation", "GenericCxList_Elevation");
            alternatorCollectionMap.AddFieldMap("GenericCxList_ManningsN", "GenericCxList_ManningsN");

            return alternatorCollectionMap;
        }

        protected override void InitializeFieldMaps()
        {
        }

        /// <summary>
        /// Protected access lets subclasses add their own field maps to the physical alternator.
        /// </summary>
        protected DynamicAlternator PhysAlter
        {
            get { return _PhysAlter; }
        }
    #endregion
    }
}
