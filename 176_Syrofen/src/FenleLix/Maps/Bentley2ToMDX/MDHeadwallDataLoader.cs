/*
 * Reads headwall nodes as FenleLixManhole elements and adds two fields to the base node fields: a
 * physical upstream pond ID, and a boundary type taken from derived results.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
    public class MDHeadwallDataLoader : MDNodeDataLoader<FenleLixManhole>
    {
        public MDHeadwallDataLoader(MDDataLoaderFactory factory)
            : base(DomainElementType.Headwall, factory)
        {
        }

        #region Properties

        /// <summary>
        /// Unboxes the stored value straight to the enum, so it needs a boxed enum or its
        /// underlying integer type; a null value throws.
        /// </summary>
        public Syrofen.NetworkBuilder.HeadwallNetworkConnectionType GetHeadwallBoundaryType(int id)
        {
            return (Syrofen.NetworkBuilder.HeadwallNetworkConnectionType)GetFieldValue("HeadwallBoundaryType", id);
        }

        /// <summary>
        /// Returns null when the stored value is null, and a boxed int gives its value.
        /// </summary>
        public int? GetUpstreamPondID(int id)
        {
            return (int?)GetFieldValue("Physical_UpstreamPondID", id);
        }

        #endregion

        protected override FenleLixManhole InitializeNewNode()
        {
            return new FenleLixManhole();
        }

        /// <summary>
        /// The getters above read these two labels, so they depend on this registration: the pond
        /// ID comes from the physical alternative, and the boundary type is a result field with no
        /// unit.
        /// </summary>
        protected override void InitializeFields()
        {
            base.InitializeFields();
            AddFieldsToDataMap(AlternativeType.PhysicalAlternative,
                               DomainElementType.Headwall,
                               new string[]
                                   {
                                       "Physical_UpstreamPondID",
                                   });

            AddResultFieldToDataMap("HeadwallBoundaryType", "HeadwallNodeDerivedResults", "GravityDerivedEngine",
                       DomainElementType.Headwall, UnitConversionManager.UnitIndex.None);
        }
    }
}
