/*
 * Loads one inflow element per domain ID, with a steady inflow in litres per second summed from
 * the element's inflow list. InitializeFields registers the list and its count under the
 * infiltration and inflow alternative so GetNewElementImpl can read them. Fixed loads always
 * count. Hydrograph loads count their base inflow only when they have no pattern. Any other type
 * adds nothing.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.FenleLix.Domain.Bentley2;
using Syrofen.Support.Support;
using uomUI = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.FenleLix.Maps.Bentley2ToMDX
{
	public class MDInflowElementDataLoader : MDDomainElementDataLoader<FenleLixInflowElement>
	{
        #region Constructor
        public MDInflowElementDataLoader(DomainElementType domType, MDDataLoaderFactory factory)
			: base(domType, factory)
		{}
        #endregion

        #region Internal Members
        protected override FenleLixInflowElement GetNewElementImpl()
		{
			var load = new FenleLixInflowElement{ID = CurrentID};
			int inflowCount = (int)GetFieldValue(CurrentID, DomType, "InflowListCount");
			// A count of zero or less gives zero inflow without touching the list.
			if(inflowCount > 0)
			{
				load.Inflow = GetBaseInflowFromList(CurrentID, inflowCount);				
			}
			else
			{
				load.Inflow = 0;
			}
			return load;
		}

		private double GetBaseInflowFromList(int id, int count)
		{
			var list = (ICollectionFieldListManager)GetFieldValue(id, DomType, "InflowList");
			IField typeFld = list.Field("InflowType");
			IUnitizedField fixedFld = (IUnitizedField)list.Field("FixedLoadType_FixedLoad");
			// Setting the working unit before reading makes GetDoubleValue return litres per
			// second.
			fixedFld.WorkingUnitIndex = uomUI.LitersPerSecond;
			IUnitizedField baseFld = (IUnitizedField)list.Field("InflowPatternType_BaseInflow");
			baseFld.WorkingUnitIndex = uomUI.LitersPerSecond;
			IField patternFld = list.Field("InflowPatternType_InflowPattern");
			
			double baseInflow = 0;
			// For example, a fixed load of 2, a hydrograph with a pattern and base 5, and a
			// hydrograph without a pattern and base 3 sum to 5.
			for(int i=0;i<count;i++)
			{
				switch((InflowTypeEnum)typeFld.GetValue(i))
				{
					case InflowTypeEnum.FixedLoadType:
						baseInflow += fixedFld.GetDoubleValue(i);
						break;
					case InflowTypeEnum.HydrographLoadType:
						if(patternFld.GetValue(i) == null )
						{
							baseInflow += baseFld.GetDoubleValue(i);
						}
						break;
				}
			}
			
			return baseInflow;
		}

		protected override void InitializeFields()
		{
			AddFieldsToDataMap(AlternativeType.InfiltrationAndInflowAlternative, DomType,
				new []{"InflowListCount", "InflowList"});
        }
        #endregion
    }
}
