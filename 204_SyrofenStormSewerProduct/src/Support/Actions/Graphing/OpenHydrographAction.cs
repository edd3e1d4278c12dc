/*
 * Opens a hydrograph window for the elements named in the graph request given at construction. The
 * selection is first narrowed to the element types that support hydrographs. An empty result shows
 * a warning, and more than ten elements ask the user to confirm. A new GraphElement then gets one
 * flow result field per selected element type and is shown in a GraphViewerForm. That form is
 * wired to the add-element events and registered with the docked graph list. A current project
 * must exist, since ExecuteImpl uses it without a null check.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions.Graphing;
using Syrofen.Drawing.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Graphing
{
    public class OpenHydrographAction : DisplayGraphActionBase
    {
        /// <summary>
        /// Only selections strictly larger than this prompt; exactly ten elements open without
        /// asking.
        /// </summary>
        const int GRAPH_MAXSELECTIONSIZEBEFOREWARNING = 10;

        public OpenHydrographAction(IQueryGraphicalApplicationState queryApplicationState, GraphRequestedEventArgs graphRequestedEventArgs)
            : base(queryApplicationState)
        {
            GraphRequestedEventArgs = graphRequestedEventArgs;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.Hydrograph);

            GraphElement element = new GraphElement(
                0,
                ((ProjectBase)project).GraphElementManager,
                project.NumericPresentationManager,
                project.DomainDataSet);
            element.Label = TextManager.Current["NewHydrograph"];
            // Passes the request stored at construction, enables the add button and leaves focus
            // off the data table.
            DisplayHydrograph(GraphRequestedEventArgs, element, true, false, project);

            return true;
        }

        /// <summary>
        /// Supplies the base class with the general graph viewer model. The hydrograph window built
        /// in DisplayHydrograph uses NewHydrographViewerFormModel instead.
        /// </summary>
        protected override GraphViewerFormModelBase NewGraphViewerFormModel(GraphElement graphElement, GraphRequestedEventArgs eventargs)
        {
            return new Syrofen.StormSewerProduct.Application.Graphing.StormSewerProductGraphViewerFormModel(ApplicationModel, eventargs);
        }

        /// <summary>
        /// Builds new request args that hold only entries whose element type supports hydrographs,
        /// and leaves the incoming args unchanged. Keys are copied to a list first, so the
        /// dictionary is only read while iterating. Example: {5: Junction, 9: a type not listed in
        /// DoesElementTypeSupportHydrograph} becomes {5: Junction}.
        /// </summary>
        GraphRequestedEventArgs RemoveInvalidElementsForHydrograph(GraphRequestedEventArgs e)
        {
            IList keys = new ArrayList(e.SelectedElementIDsElementTypeIDs.Keys);
            IDictionary newIDsTypeIDs = new Hashtable(e.SelectedElementIDsElementTypeIDs.Count);
            foreach (int id in keys)
            {
                if (DoesElementTypeSupportHydrograph((int)e.SelectedElementIDsElementTypeIDs[id]))
                {
                    newIDsTypeIDs.Add(id, (int)e.SelectedElementIDsElementTypeIDs[id]);
                }
            }
            return new GraphRequestedEventArgs(newIDsTypeIDs);
        }

        /// <summary>
        /// Accepts the five listed types: junctions, catchments, links, inlets and outlets. Every
        /// other type id returns false.
        /// </summary>
        bool DoesElementTypeSupportHydrograph(int domainElementType)
        {
            switch (domainElementType)
            {
                case (int)DomainElementType.Junction:
                case (int)DomainElementType.CatchmentElementManager:
                case (int)DomainElementType.BaseLinkElementManager:
                case (int)DomainElementType.Inlet:
                case (int)DomainElementType.Outlet:
                    return true;
            }

            return false;
        }

        void DisplayHydrograph(object data, GraphElement element, bool enableAddButton, bool focusDataTable, IDomainProject project)
        {
            // The parameter is replaced by the filtered args, so every later cast and count sees
            // only supported elements.
            data = RemoveInvalidElementsForHydrograph((GraphRequestedEventArgs)data);
            int rowCount = ((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs.Count;
            if (rowCount > 0)
            {
                if (rowCount > GRAPH_MAXSELECTIONSIZEBEFOREWARNING)
                {
                    // The second button is the default. The message is formatted with the count,
                    // so 12 selected elements show 12. Answering No returns without showing
                    // anything.
                    DialogResult retVal = MessageBoxLibrary.ShowQuestion((IWin32Window)ApplicationModel.UserInterface.OwnerWindow, string.Format(TextManager.Current["graphMaxWarning"], rowCount), ApplicationModel.Description.Label, MessageBoxDefaultButton.Button2);
                    if (retVal == DialogResult.No)
                    {
                        return;
                    }
                }
                // The wait cursor is set only after the prompt and is reset once the form is
                // shown.
                Cursor.Current = Cursors.WaitCursor;
                element.SetSelectedElementIdsTypeIds(((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs);
                element.InitializeCheckedFieldsToDefault();
                // Clearing after the default initialization leaves CheckedFields holding only the
                // result fields chosen in the loop below.
                element.CheckedFields.Clear();

                #region Determine the Result time variant fields and add them to checked fields

                IDictionary selectedList = ((GraphRequestedEventArgs)data).SelectedElementIDsElementTypeIDs;
                IDictionaryEnumerator iterator = selectedList.GetEnumerator();
                IResultTimeVariantField resultField = null;
                IField resultTimeVariantField = null;
                while (iterator.MoveNext())
                {
                    // Junctions, links, inlets and outlets plot the total outflow result, and
                    // catchments plot the basic flow result. Each is wrapped as a total-flow
                    // time-variant field.
                    switch ((DomainElementType)iterator.Value)
                    {
                        case DomainElementType.Junction:
                            resultField = (IResultTimeVariantField)project.DomainDataSet.FieldManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults");
                            resultTimeVariantField = new TotalFlowTimeVariantResultField(resultField, "FlowOutResults", project.DomainDataSet);
                            break;
                        case DomainElementType.BaseLinkElementManager:
                            resultField = (IResultTimeVariantField)project.DomainDataSet.FieldManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults");
                            resultTimeVariantField = new TotalFlowTimeVariantResultField(resultField, "FlowOutResults", project.DomainDataSet);
                            break;
                        case DomainElementType.CatchmentElementManager:
                            resultField = (IResultTimeVariantField)project.DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", "IxsalioProductEngine", "BasicFlowResults");
                            resultTimeVariantField = new TotalFlowTimeVariantResultField(resultField, "BasicFlowResults", project.DomainDataSet);
                            break;
                        case DomainElementType.Outlet:
                        case DomainElementType.Inlet:
                            resultField = (IResultTimeVariantField)project.DomainDataSet.FieldManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults");
                            resultTimeVariantField = new TotalFlowTimeVariantResultField(resultField, "FlowOutResults", project.DomainDataSet);
                            break;
                        default:
                            resultTimeVariantField = null;
                            break;
                    }

                    // CheckedFields is keyed by element type id, so only the first element of each
                    // type adds an entry. Three junctions and one catchment give two entries, each
                    // with one field.
                    if ((resultTimeVariantField != null) && element.CheckedFields.Contains((int)iterator.Value) == false)
                    {
                        element.CheckedFields.Add((int)iterator.Value, new FieldCollection());
                        ((FieldCollection)element.CheckedFields[(int)iterator.Value]).Add(resultTimeVariantField);
                    }
                }
                #endregion

                // Built with the hydrograph viewer model and the base class's scenario animation
                // options. It listens on the application's scenario and support element event
                // channels.
                GraphViewerForm graphViewerForm = new GraphViewerForm(NewHydrographViewerFormModel(element, (GraphRequestedEventArgs)data), element, ScenarioAnimationOptionsControlModel, enableAddButton, focusDataTable, false, ApplicationModel.ScenarioEventChannel, ApplicationModel.SupportElementEventChannel, "35080", true, true);
                graphViewerForm.ShowInTaskbar = true;
                graphViewerForm.AddElementRequested += graphForm_AddElementRequested;
                graphViewerForm.AddToElementRequested += graphForm_AddToElementRequested;
                ((GraphListViewUserControl)((SyrofenDockingUserControlProxy)GraphControlProxy).WrappedControl).RegisterGraphForm(graphViewerForm, element);
                FormLibrary.Show(graphViewerForm, ApplicationModel.UserInterface.OwnerWindow);
                Cursor.Current = Cursors.Default;
            }
            else
            {
                // Shown when no selected element has a supported type, which includes an empty
                // selection.
                MessageBoxLibrary.ShowWarning((IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["NoElementsSelected_Hydrograph"], ApplicationModel.Description.Label);
            }
        }

        GraphViewerFormModelBase NewHydrographViewerFormModel(GraphElement graphElement, GraphRequestedEventArgs eventArgs)
        {
            return new Syrofen.StormSewerProduct.Application.Graphing.HydrographViewerFormModel(ApplicationModel, eventArgs);

        }

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.Hydrograph; }
        }

        /// <summary>
        /// Set by the constructor and read by ExecuteImpl. DisplayHydrograph works on a filtered
        /// copy.
        /// </summary>
        GraphRequestedEventArgs GraphRequestedEventArgs { get; set; }


    }
}
