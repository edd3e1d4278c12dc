/*
 * Extends the gravity-structure loader with the manhole's bolted flag. InitializeFields registers
 * Physical_IsBolted under the physical alternative after the base fields. SetStructureShapeData
 * reads it for the same node after the base shape data.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Support;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class MDManholeDataLoader : MDGravityStructureDataLoader
	{
        #region constructor
        public MDManholeDataLoader(MDDataLoaderFactory factory)
			: base(DomainElementType.ManholeElementManager, factory)
		{}
        #endregion

        #region Subclass Contract overrides
        protected override void SetStructureShapeData(int nodeID)
		{
			base.SetStructureShapeData(nodeID);
			CurrentNode.IsBolted = (bool)GetFieldValue("Physical_IsBolted", nodeID);
		}

		protected override void InitializeFields()
		{
			base.InitializeFields();
			AddFieldsToDataMap(AlternativeType.PhysicalAlternative, DomainElementType.ManholeElementManager, new []{"Physical_IsBolted"});
		}
        #endregion
    }
}
