/*
 * Base for tables that list field types as rows and compare those properties between two
 * scenarios. Each row's element id is its position. Subclasses supply how a collection field is
 * compared: a factory for the nested table model and a query for which sub-collection indices
 * differ. OpenCollectionFieldDifferences shows the nested dialog when the current row holds a
 * collection. IsCollectionValueDifferent answers whether a cell differs, using a cache filled by
 * that query.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Forms;
using Syrofen.Support.Support;
using System;
using System.Collections.Generic;

namespace Syrofen.ScenarioComparison.EditorModel
{
	public abstract class PropertyComparisonTableEditorModelBase : ComparisonTableEditorModelBase
	{
		private int? currentIndexAtParentCollection;
		private IScenarioComparison comparison;
		private FieldTypeCollection fieldTypes;
		private IApplicationModel applicationModel;
		private NumericPresentationManager numericPresentationManager;

        /// <summary>
        /// Hooks for subclasses: the nested model for a collection field type, and the indices of
        /// the sub-collection that differ for one element and parent index.
        /// </summary>
        protected abstract ITableEditorModel NewCollectionComparisonTableEditorModel(IFieldType collectionFieldType);
        protected abstract IList<int> GetIndicesDifferentForCollectionFieldType(IFieldType subCollectionFieldType, int elementID, int? indexAtParentCollection);

        /// <summary>
        /// Cache from sub-field type id to the set of differing sub-collection indices. The bool is
        /// always true; only whether the key is present matters.
        /// </summary>
        private Dictionary<int, Dictionary<int /*index in sub collection*/, bool>> fieldIdToIsDifferentMap =
            new Dictionary<int, Dictionary<int, bool>>();
    
        public PropertyComparisonTableEditorModelBase(IScenario scenario1, IScenario scenario2, IScenarioComparison comparison, 
										FieldTypeCollection fieldTypes,
										NumericPresentationManager numericPresentationManager, 
										IApplicationModel appModel)
			: base(scenario1, scenario2)
		{
			this.fieldTypes = fieldTypes;
			this.comparison = comparison;
			applicationModel = appModel;
			this.numericPresentationManager = numericPresentationManager;
		}

		#region ITableEditorModel Overrides

		public override int Count
		{
			get { return FieldTypes.Count; }
		}

        public override int ElementIdAt(int aiPosition)
        {
            return aiPosition;
        }

		public override string GetRowLabelAt(int aindex)
		{
			return FieldTypes[aindex].Label;
		}

        #endregion

		#region protected methods

		/// <summary>
		/// Returns true as soon as one field type is a collection, and false for an empty list.
		/// </summary>
		protected bool HasAnyCollectionFieldType()
        {
            foreach (IFieldType fieldType in FieldTypes)
            {
                if (fieldType.FieldDataType() == FieldDataType.Collection)
                {
                    return true;
                }
            }

            return false;
        }

		protected void OpenCollectionFieldDifferences()
		{
            // The current row gives the field type. Rows that are not collections open nothing.
            IFieldType fieldType = FieldTypes[Position];

            if (fieldType.FieldDataType() != FieldDataType.Collection)
            {
                return;
            }

			FormLibrary.ShowDialog(new CollectionComparisonForm(
				new CollectionComparisonFormModel(ApplicationModel, DomainDataSet,
					NewCollectionComparisonTableEditorModel(fieldType))), ApplicationModel.UserInterface.OwnerWindow, true);
		}

		/// <summary>
		/// Takes the same parameters, in the same order, as the call
		/// CollectionComparisonTableEditorModel makes through its difference delegate.
		/// </summary>
		protected bool IsCollectionValueDifferent(int index, IFieldType subCollectionFieldType, int elementID, int? indexAtParentCollection)
		{
			// Moving to another parent index discards the whole cache, so it only holds answers
			// for one parent index at a time. Null counts as an index too.
			if (currentIndexAtParentCollection != indexAtParentCollection)
			{
				fieldIdToIsDifferentMap =
					new Dictionary<int, Dictionary<int, bool>>();
				currentIndexAtParentCollection = indexAtParentCollection;
			}

			// The first call for a field type fetches its differing indices once. For example, [0,
			// 3] becomes keys 0 and 3, so index 3 is different and index 1 is not. Duplicates
			// collapse through the indexer assignment. The cache key does not include elementID,
			// so a later call with another elementID reuses the stored answer.
			if (!fieldIdToIsDifferentMap.ContainsKey(subCollectionFieldType.Id))
			{
			    IList<int> collIndices = GetIndicesDifferentForCollectionFieldType(subCollectionFieldType, elementID, indexAtParentCollection);
                Dictionary<int, bool> entries = new Dictionary<int, bool>(collIndices.Count);
                for (int i = 0; i < collIndices.Count; ++i )
                {
                    entries[collIndices[i]] = true;
                }

                fieldIdToIsDifferentMap.Add(subCollectionFieldType.Id, entries);
			}

			return fieldIdToIsDifferentMap[subCollectionFieldType.Id].ContainsKey(index);
		}


		#endregion

		#region protected properties

		protected IScenarioComparison Comparison
		{
			get { return comparison; }
		}
        
		protected FieldTypeCollection FieldTypes
		{
			get { return fieldTypes; }
		}
        
		protected IApplicationModel ApplicationModel
		{
			get { return applicationModel; }
		}

		protected NumericPresentationManager NumericPresentationManager
		{
			get { return numericPresentationManager; }
		}

		#endregion
	}
}
