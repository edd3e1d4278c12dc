/*
 * Lets an object-list attribute be read and set through a filter. SetValues writes one value to
 * every filtered ID or, with no filter, defers to the base bulk operation. GetUniqueValues
 * collects distinct values over the filtered IDs, falling back to the manager's own filtered IDs.
 * The field data type comes from the constructor.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using System;
using System.Collections;

namespace Syrofen.StormSewerProduct.Adapting.Tools.Analysis.Wizard
{
    public class SelectableObjectListAttributeModel : ObjectListAttributeModel, ISelectableField 
    {

        #region Private Members
        private readonly FieldDataType _fieldDataType;
        readonly IObjectListManager m_objectListManager;
        #endregion

        #region Constructors

        public SelectableObjectListAttributeModel(IAttributeDefinition aiad, IObjectListManager amanager, string astringField, FieldDataType fieldDataType )
            : base(aiad, amanager, astringField)
        {
            m_objectListManager = amanager;
            _fieldDataType = fieldDataType;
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
					// The operation is used only by the unfiltered path; here each ID simply
					// receives value.
					SetValue(idsToFilter[i], value);
				}
			}
		
		}

		public Array GetUniqueValues(FilterContextCollection filterContextCollection)
		{
			var idsToFilter = filterContextCollection.IdsToFilter;

			if (idsToFilter == null)
			{
				// Needs the manager to be a ScenarioCreatorElementManager, otherwise the cast
				// throws.
				idsToFilter = ((ScenarioCreatorElementManager)m_objectListManager).GetFilteredIDs();
			}

			var uniqueValues = new ArrayList(idsToFilter.Count);
			IDictionary isTaken = new Hashtable(idsToFilter.Count);
			foreach (int scenarioID in idsToFilter)
			{
				object value = GetValue(scenarioID);

				// Keeps first-seen order, so values 5, 3, 5 give 5, 3. A null value makes the
				// Hashtable throw.
				if (!(isTaken.Contains(value)))
				{
					isTaken.Add(value, value);
					uniqueValues.Add(value);
				}
			}
			// Builds an array typed by the data type given to the constructor.
			var retVal = ArrayLibrary.NewFor(FieldDataType, uniqueValues.Count);

			for (int i = 0; i < uniqueValues.Count; i++)
				retVal.SetValue(uniqueValues[i], i);
		
			return retVal;
			
		}

        public override FieldDataType FieldDataType
        {
            get { return _fieldDataType; }
        }
    }
}
