/*
 * Adds filtered setting to a unitized object-list attribute. With no filter IDs the base bulk
 * SetValues runs; otherwise every filtered ID receives the value through SetValue, and the
 * operation is not consulted.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Adapting.Tools.Analysis.Wizard
{
    public class SelectableUnitizedObjectListAttributeModel : UnitizedObjectListAttributeModel, ISelectableField
    {
        #region Constructors

        public SelectableUnitizedObjectListAttributeModel(IAttributeDefinition ad, IObjectListManager manager, string fieldName) : base(ad, manager, fieldName)
        {
        }
        #endregion

		public void SetValues(SetValuesOperation operation, object value, FilterContextCollection filterContextCollection)
		{
			var idsToFilter = filterContextCollection.IdsToFilter;
			if (idsToFilter == null)
			{
				base.SetValues( operation, value );
			}
			else
			{
				for (int i = 0; i < idsToFilter.Count; i++ )
				{
					SetValue(idsToFilter[i], value);
				}
			}
		
		}
    }
}
