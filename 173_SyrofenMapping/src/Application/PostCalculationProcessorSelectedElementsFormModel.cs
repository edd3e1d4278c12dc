/*
 * Drives picking of elements for a post-calculation processor element, either by taking the map's
 * current selection or by running an interactive multi-select with a pick-assist form.
 * DoSelectionBeforeFormOpen chooses the path. With elements already selected it loads their IDs
 * and closes at once. With none selected it hooks SelectionEnded, shows the assist form and starts
 * drawing, and the event later routes to EndSelection. Each end path loads IDs into the element,
 * reports the resulting count to the stored callback, clears that callback and calls Ok. Cancel
 * reloads the IDs captured at construction, and every ID load discards the cached list-view model
 * so that it is rebuilt on its next read.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Application
{
    public class PostCalculationProcessorSelectedElementsFormModel : SyrofenFormModel
    {
        /// <summary>
        /// Built lazily by its property, and disposed and nulled by LoadIDs and Dispose, so the
        /// next read rebuilds it from the element's current state.
        /// </summary>
        private PostCalculationProcessorSelectedElementsListViewEditorModel m_postCalculationProcessorSelectedElementsListViewEditorModel;
        /// <summary>
        /// Created on first read of MultipleSelect and nulled after an interactive selection ends,
        /// so the next selection gets a new instance seeded from the current list.
        /// </summary>
        private IMultipleSelectEx m_multipleSelect;
        private ResultingSelectionCountDelegate m_endSelectionCallback;

        public PostCalculationProcessorSelectedElementsFormModel(IApplicationModel applicationModel, IDomainProject domainProject, 
            PostCalculationProcessorElement postCalculationProcessorElement, IPostCalculationProcessorData postCalculationProcessorData, HmIDCollection validElementTypeIds)
            : base("PostCalculationProcessorSelectedElementsFormModel", applicationModel)
        {
            // We don't want the requirement of having MappingApplicationModel if we only need the DomainDataSet.
            DomainProject = domainProject;
            PostCalculationProcessorElement = postCalculationProcessorElement;
            ValidElementTypeIDs = validElementTypeIds;
            PostCalculationProcessorData = postCalculationProcessorData;
            // Held in a new collection so that Cancel can reload the IDs the element had when the
            // form was opened.
            OriginalIDs = new HmIDCollection(PostCalculationProcessorElement.ElementIDs); 
        }

        #region Overrides

        public override void Cancel()
        {
            // Goes through LoadIDs rather than the element directly, so the cached list-view model
            // is also dropped.
            LoadIDs(OriginalIDs);
            base.Cancel();
        }

        public override void Dispose()
        {
            if (m_postCalculationProcessorSelectedElementsListViewEditorModel != null)
                m_postCalculationProcessorSelectedElementsListViewEditorModel.Dispose();
            m_postCalculationProcessorSelectedElementsListViewEditorModel = null;

            base.Dispose();
        }

        #endregion

        #region Public Methods

        public void BeginSelection() 
        {
            // Pairs with the EndDrawingSelection notice sent by EndSelection(e) when the drawing
            // finishes.
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartDrawingSelection);
            MappingApplicationModel.FeatureManager.DoMultipleSelect(MultipleSelect, false, string.Empty); 
        }

        public void EndSelection(MultiSelectExSelectionEndedEventArgs e) 
        {
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
           
            // On a cancelled drawing the element keeps its IDs, but the callback, Ok and the
            // cleanup below still run.
            if (!e.Cancelled)
            {
                HmIDCollection estimatedIDs = new HmIDCollection();

                // Flattens every selection set item into one collection in item order; for
                // example, items holding 3 and 2 IDs give 5 IDs.
                for (int i = 0; i < e.Ids.Count; i++)
                {
                    SelectionSetItem item = e.Ids[i];
                    estimatedIDs.AddRange(item.Ids);
                }

                LoadIDs(estimatedIDs);
            }
                        
            // Read after LoadIDs, so the callback receives the count of the element's IDs at that
            // point.
            OnEndSelection(PostCalculationProcessorElement.ElementIDs.Count);
            
            // We don't know if the selector form hooked the events.  We are done with it; remove it clean.
            EndSelectionCallback = null;            
            base.Ok();
            // Nulling forces MultipleSelect to build a new instance for any later selection.
            m_multipleSelect = null;
            // Passes an empty set to the feature manager's SelectElements, so the elements picked
            // for drawing are not left selected on the map.
            MappingApplicationModel.FeatureManager.SelectElements(DomainProject, new SelectionSetItemCollection(), true);
        }

        public void LoadIDs(HmIDCollection ids)
        { 
            PostCalculationProcessorElement.LoadIDs(ids);

            if (m_postCalculationProcessorSelectedElementsListViewEditorModel != null)
                m_postCalculationProcessorSelectedElementsListViewEditorModel.Dispose();
            m_postCalculationProcessorSelectedElementsListViewEditorModel = null;
        }
        
        /// <summary>
        /// The callback is stored first because both branches report the resulting count through
        /// it.
        /// </summary>
        public virtual void DoSelectionBeforeFormOpen(ResultingSelectionCountDelegate callback)
        {
            EndSelectionCallback = callback;
            
            ElementIdentifier[] elementIdentifiers;
            MappingApplicationModel.FeatureManager.GetSelectedElementIdentifiers(DomainProject, out elementIdentifiers);

            // An existing map selection is used as is, and no assist form or drawing is started.
            if (elementIdentifiers != null && elementIdentifiers.Length != 0)
            {
                EndSelection(elementIdentifiers);
            }
            else
            {
                // Subscribed before the drawing starts, so the end of the drawing reaches
                // EndSelection(e).
                MultipleSelect.SelectionEnded += MultipleSelect_SelectionEnded;
                MultiPickAssistWithQueriesFormModel multiSelectQueriesFormModel = NewMultiPickAssistWithQueriesFormModel();
                MultiPickAssistWithQueriesForm multiSelectPlusForm = new MultiPickAssistWithQueriesForm(multiSelectQueriesFormModel);
                FormLibrary.Show(multiSelectPlusForm, OwnerWindow);

                BeginSelection();
            }
        }
        #endregion

        #region Public Properties

        public MultiPickAssistWithQueriesFormModel NewMultiPickAssistWithQueriesFormModel()
        {
            return new MultiPickAssistWithQueriesFormModel(MappingApplicationModel.FeatureManager, MultipleSelect, ValidElementTypeIDs);
        }

        public System.Windows.Forms.IWin32Window OwnerWindow
        {
            get { return (System.Windows.Forms.IWin32Window)ApplicationModel.UserInterface.OwnerWindow; }
        }

        public PostCalculationProcessorSelectedElementsListViewEditorModel PostCalculationProcessorSelectedElementsListViewEditorModel
        {
            get
            {
                if (m_postCalculationProcessorSelectedElementsListViewEditorModel == null)
                {
                    m_postCalculationProcessorSelectedElementsListViewEditorModel =
                        new PostCalculationProcessorSelectedElementsListViewEditorModel(PostCalculationProcessorElement, 
                        PostCalculationProcessorElement.PostCalculationProcessorSelectedElementsManager, DomainProject.NumericPresentationManager);                           
                }

                return m_postCalculationProcessorSelectedElementsListViewEditorModel;
            }
        }

        public IMultipleSelectEx MultipleSelect
        {
            get { return m_multipleSelect ?? (m_multipleSelect = NewMultipleSelect()); }
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Forwards the multi-select's end event to the interactive end path.
        /// </summary>
        protected void MultipleSelect_SelectionEnded(object sender, MultiSelectExSelectionEndedEventArgs e)
        {
            EndSelection(e);
        }

        /// <summary>
        /// Path for a pre-existing selection: each identifier contributes one ID, and no drawing
        /// notice or multi-select cleanup is needed because no drawing was started.
        /// </summary>
        protected void EndSelection(ElementIdentifier[] elementIdentifiers)
        {
            HmIDCollection estimatedIDs = new HmIDCollection();
            for (int i = 0; i < elementIdentifiers.Length; i++)
            {
                estimatedIDs.Add(elementIdentifiers[i].ID);
            }
            LoadIDs(estimatedIDs);

            OnEndSelection(PostCalculationProcessorElement.ElementIDs.Count);

            // We don't know if the selector form hooked the events.  We are done with it; remove it clean.
            EndSelectionCallback = null;
            base.Ok();
        }
        #endregion

        #region Private & Protected Members

        protected ResultingSelectionCountDelegate EndSelectionCallback
        {
            get { return m_endSelectionCallback; }
            set { m_endSelectionCallback = value; }
        }
        protected IMappingApplicationModel MappingApplicationModel
        {
            // A plain cast: any use of the feature manager throws InvalidCastException if the
            // application model is not a mapping model.
            get { return (IMappingApplicationModel)ApplicationModel; }
        }

        private IDomainProject DomainProject { get; set; }
        private IDomainDataSet DomainDataSet
        {
            get { return DomainProject.DomainDataSet; }
        }

        private IMultipleSelectEx NewMultipleSelect()
        {
            // Reading SelectedElementIDs may build the list-view model, which seeds the
            // multi-select with the currently listed selection.
            return new StandardMultiSelectEx(DomainDataSet, new HmIDCollection(PostCalculationProcessorSelectedElementsListViewEditorModel.SelectedElementIDs), ValidElementTypeIDs);
        }

        /// <summary>
        /// With no callback set, the count is simply not reported.
        /// </summary>
        private void OnEndSelection(int selectionCount)
        {
            if (EndSelectionCallback != null)
                EndSelectionCallback(selectionCount);
        }
        
        private PostCalculationProcessorElement PostCalculationProcessorElement { get; set; }
        private HmIDCollection ValidElementTypeIDs { get; set; }
        private IPostCalculationProcessorData PostCalculationProcessorData { get; set; }
        private HmIDCollection OriginalIDs { get; set; }
        #endregion
    }
}
