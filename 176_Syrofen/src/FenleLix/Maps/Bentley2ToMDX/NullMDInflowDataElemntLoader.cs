/*
 * Inflow loader for the Transition element type. It registers no fields and returns zero inflow
 * for every ID. Both members are overridden, so the base class's list reads never run.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Units;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class NullMDInflowDataElemntLoader : MDInflowElementDataLoader
	{
        #region Constructor
        public NullMDInflowDataElemntLoader(MDDataLoaderFactory factory)
			: base(DomainElementType.Transition, factory)
		{}
        #endregion

        #region Internal Members
        protected override void InitializeFields()
		{
		}
		
		protected override FenleLixInflowElement GetNewElementImpl()
		{
			return  new FenleLixInflowElement{ID = CurrentID, Inflow = 0};
        }
        #endregion
    }
}
