/*
 * Abstract base for water collection tables. It fixes the table's UI capabilities: sorting and
 * column or row resizing are on, while label editing and column or row reordering are off. Sorting
 * goes through the collection manager with a single sort context and no filters. The graph model
 * is created lazily and reused, and each GraphModel call rebuilds it with one bar series.
 * Subclasses supply graph fields through GraphFieldDefinitions and may change SortPoints.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections
{
    /// <summary>
    /// The base class for model collections
    /// </summary>
    public abstract class WaterCollectionElementTableEditorModelBase : SelectableCollectionElementTableEditorModelBase
    {
        private GenericCollectionGraphModel m_graphmodel;

        public WaterCollectionElementTableEditorModelBase(ICollectionFieldListManager aicflm, string stringName,
                                                          NumericPresentationManager anpm)
            : base(aicflm, stringName, anpm)
        {
        }

        #region IEditorModel Members

        public override IGraphModel GraphModel()
        {
            NewGenericCollectionGraphModel().GraphFieldDefinitions = GraphFieldDefinitions();
            // Because the series list is cleared just before the check, the check always passes.
            // Each call leaves exactly one bar series with id 1 and the table Label.
            NewGenericCollectionGraphModel().GraphSeriesModels.Clear();

            if (NewGenericCollectionGraphModel().GraphSeriesModels.Count == 0)
            {
                NewGenericCollectionGraphModel().GraphSeriesModels.Add(new GraphSeriesModel(1, Label, ChartType.Bar, NewGenericCollectionGraphModel().GraphFieldDefinitions));
            }

            return NewGenericCollectionGraphModel();
        }

        public override bool SupportsColumnLabelEditing
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsColumnWidthResizing
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsRowHeightResizing
        {
            get
            {
                return true;
            }
        }

        public override bool SupportsRowReordering
        {
            get
            {
                return false;
            }
        }

        public override bool SupportsSorting
        {
            get
            {
                return true;
            }
        }

        #endregion
        protected GenericCollectionGraphModel NewGenericCollectionGraphModel()
        {
            // The model is created once and cached, so SortPoints is read only on the first call.
            if (m_graphmodel == null)
            {
                m_graphmodel = new GenericCollectionGraphModel(NumericPresentationManager, SortPoints);
            }
            return m_graphmodel;
        }

        protected virtual IGraphFieldDefinition[] GraphFieldDefinitions()
        {
            // Returns null by default; subclasses override it to supply the graphed fields.
            return null;
        }
        public override IHmIDDelayedCollection Sort(ICollectionFieldListManager acollectionmanager)
        {
            return Sort(acollectionmanager, SortOrder);
        }
        public override IHmIDDelayedCollection Sort(ICollectionFieldListManager acollectionmanager, SortOrder asortorder)
        {
            // Sorts on the single field chosen by GetFieldToSort with no filters. The manager must
            // implement ISelectableManager, or the cast throws.
            SortContext sortcontext = new SortContext(GetFieldToSort(acollectionmanager), asortorder);
            SortContextCollection colsortcontext = new SortContextCollection(1);
            colsortcontext.Add(sortcontext);

            return ((ISelectableManager)acollectionmanager).SelectElementIDs(colsortcontext, new FilterContextCollection());
        }

        protected virtual bool SortPoints { get { return true; } }
    }
}
