/*
 * Implements the graphical parent form model's selection commands and a few miscellaneous ones:
 * attribute-query selection, active-topology smart selection, help topics, URL launching, submodel
 * file import and project compaction. SelectByAttribute runs a query chosen in a modal builder
 * dialog. It turns the ID results into a new, enlarged, reduced or narrowed selection through the
 * layout controller's feature manager. Smart selection first collects, for each element type, the
 * IDs whose active-topology flag is false and wraps them in a multiple-select helper. It then
 * shows a modeless assist form and passes the helper to the feature manager. Both long operations
 * pump the Windows message loop so progress and animation forms keep redrawing.
 */
#region Namespace Declarations

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Syrofen.Mapping.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Drawing.Control.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Support.Actions;

#endregion

namespace Syrofen.Drawing.Control.Application
{
    public abstract partial class GraphicalParentFormUIModelBase : SyrofenParentFormUIModelBase, IGraphicalParentFormUIModel, IGraphicalUIAdapter, IParentFormHelper, IPresentationSettingsHelper
    {

        #region GraphicalParentFormModelBase Members

        /// <summary>
        /// Element type ids used as case labels in FeatureTrackingMarkSelectByAttribute beside the
        /// DomainElementTypeIdFinder constants. Because switch labels must be distinct, changing
        /// either value to match another label in that switch stops the file compiling.
        /// </summary>
        private const int PondOutletStructureElementTypeId = 8;
        private const int D2AElementTypeId = 305;

        #region Concrete Functions

        /// <summary>
        /// Rebuilds the whole current selection as a fresh SelectionSetItemCollection with the
        /// given ids taken out of the entry for elementTypeID. Entries of other types are copied
        /// unchanged. The caller applies the result with SelectElements, so the returned set
        /// replaces the old selection rather than patching it. Example: current selection type 5
        /// {1,2,3} and type 7 {4}, removing type 5 ids {2,9}, gives type 5 {1,3} and type 7 {4}. Id
        /// 9 is simply skipped.
        /// </summary>
        private SelectionSetItemCollection RemoveFromCurrentSelection(int elementTypeID, HmIDCollection ids)
        {
            SelectionSetItemCollection selectionSet = new SelectionSetItemCollection(); ;

            //Get the current selection set
            IHmIDToObjectDictionary currentSelectionTable = new HmIDToObjectHashtable();
            // Filled through the out parameter. When the feature manager leaves it null, the
            // method returns an empty collection, and applying that clears the selection.
            ElementIdentifier[] elems = null;
            this.LayoutController.FeatureManager.GetSelectedElementIdentifiers(
                this.ParentFormModel.CurrentProject as IDomainProject, out elems);
            if (elems != null)
            {
                // Groups the flat identifier array by element type into a table of per-type id
                // tables. Writing null under each id makes the inner table act as a set, so a
                // repeated identifier collapses into one entry.
                for (int i = 0; i < elems.Length; i++)
                {
                    int elemTypeID = elems[i].ElementTypeID;
                    if (!currentSelectionTable.Contains(elemTypeID))
                        currentSelectionTable[elemTypeID] = new HmIDToObjectHashtable();

                    IHmIDToObjectDictionary idList = currentSelectionTable[elemTypeID] as IHmIDToObjectDictionary;
                    idList[elems[i].ID] = null;
                }


                // Runs once for every element type present in the current selection. If
                // elementTypeID is not among them, nothing is removed and the selection is
                // returned as it was.
                for (IHmIDToObjectDictionaryEnumerator e = currentSelectionTable.GetEnumerator(); e.MoveNext(); )
                {
                    IHmIDToObjectDictionary idList = (IHmIDToObjectDictionary)e.Value;
                    // Only the matching type's id set loses ids. The Contains check keeps ids that
                    // were never selected from reaching Remove.
                    if (e.Int32Key == elementTypeID)//remove from previous selection
                    {
                        for (int i = 0; i < ids.Count; i++)
                            if (idList.Contains(ids[i]))
                                idList.Remove(ids[i]);
                    }

                    //Create new selection item
                    HmIDCollection selectionIDs = new HmIDCollection(idList.Count);
                    // Copies the surviving ids out of the set. A type whose ids were all removed
                    // still yields a SelectionSetItem, with an empty id collection.
                    IHmIDToObjectDictionaryEnumerator selectionIDsEnum = idList.GetEnumerator();
                    while (selectionIDsEnum.MoveNext())
                        selectionIDs.Add(selectionIDsEnum.Int32Key);
                    SelectionSetItem newSelection = new SelectionSetItem(e.Int32Key, selectionIDs);
                    selectionSet.Add(newSelection);
                }
            }
            return selectionSet;
        }

        #region Selection Interactions

        /// <summary>
        /// Narrows the selection to the query results by handing them directly to the feature
        /// manager. SelectByAttribute therefore leaves its selectionSet null for this mode and
        /// skips its own SelectElements call.
        /// </summary>
        private void SelectInCurrentSelection(int elementTypeId, HmIDCollection results)
        {
            LayoutController.FeatureManager.SelectInCurrentSelection(elementTypeId, results, CurrentGraphicalProject);
        }

        /// <summary>
        /// Command handler that expects a boxed int element type id. Any other payload, including
        /// null, returns false. Once the payload is accepted the result is always true, whether the
        /// dialog was cancelled or the query found nothing.
        /// </summary>
        private bool SelectByAttribute(object data)
        {
            if (data is int == false)
                return false;

            int elemTypeId = (int)data;
            // The usage mark is recorded before the dialog opens, so a cancelled dialog is still
            // counted.
            this.FeatureTrackingMarkSelectByAttribute(elemTypeId);

            DomainQueryElement query = new DomainQueryElement();
            query.DomainElementTypeId = elemTypeId;

            // The query builder is bound to the active scenario of the current project. The flag
            // passed as true and the query object are shared with the form, so edits made in the
            // dialog land in query.
            QueryBuilderFormModel queryBuilderFormModel = new QueryBuilderFormModel(query, true, (IDomainProject)ApplicationModel.ProjectManager.CurrentProject, ((IDomainProject)ApplicationModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.ActiveScenarioID);

            QueryBuilderForm qbForm = new QueryBuilderForm(queryBuilderFormModel);

            // Both values change only when the dialog returns OK. On Cancel the query never runs,
            // and the CreateNewSelection default is not used.
            bool doQueryRunAfterForm = false;
            SelectionType modelSelectionType = SelectionType.CreateNewSelection;
            if (FormLibrary.ShowDialog(qbForm, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
            {
                modelSelectionType = (SelectionType)queryBuilderFormModel.QuerySelectByAttributeEditorModel.SelectionType;
                doQueryRunAfterForm = true;
            }
            // The dialog is disposed before the query runs. The selection type has already been
            // copied out of its model.
            qbForm.Dispose();

            if (doQueryRunAfterForm)
            {
                // Animation is forced on for the wait indicator, and the user's setting is
                // restored in the outer finally even if the query or the selection step throws.
                bool animationCurrentlyOn = AnimationFormManager.Current.ShouldAnimate;
                AnimationFormManager.Current.ShouldAnimate = true;

                try
                {
                    AnimationFormManager.Current.StartAnimation(TextManager.Current["SelectByAttributeWait"], this);

                    string elementTypeName;
                    // Execution can take a while, which is why it sits inside the running
                    // animation. Results are disposed in the inner finally once the selection has
                    // been applied.
                    HmIDCollection queryResults = query.Execute(ParentFormModel.CurrentProject as IDomainProject, ParentFormModel.CurrentProject.NumericPresentationManager, this, out elementTypeName);

                    try
                    {
                        // Null or empty results change nothing in any mode. For example, a
                        // RemoveFromCurrentSelection query that matches no elements leaves the
                        // selection as it was instead of re-applying it.
                        if (queryResults != null && queryResults.Count > 0)
                        {
                            SelectionSetItemCollection selectionSet = null;
                            switch (modelSelectionType)
                            {
                                case SelectionType.CreateNewSelection:
                                    selectionSet = this.CreateNewSelection(elemTypeId, queryResults);
                                    break;
                                case SelectionType.AddToCurrentSelection:
                                    selectionSet = this.AddToCurrentSelection(elemTypeId, queryResults);
                                    break;
                                case SelectionType.RemoveFromCurrentSelection:
                                    selectionSet = this.RemoveFromCurrentSelection(elemTypeId, queryResults);
                                    break;
                                case SelectionType.SelectInCurrentSelection:
                                    this.SelectInCurrentSelection(elemTypeId, queryResults);
                                    break;
                            }
                            // Every mode except SelectInCurrentSelection produces a full set that
                            // is pushed to the feature manager here with the third argument true.
                            if (selectionSet != null)
                                LayoutController.FeatureManager.SelectElements(
                                    this.ParentFormModel.CurrentProject as IDomainProject, selectionSet, true);
                        }
                    }
                    finally
                    {
                        DisposeLibrary.SafeDispose(ref queryResults);
                    }
                }
                finally
                {
                    AnimationFormManager.Current.StopAnimation();
                    AnimationFormManager.Current.ShouldAnimate = animationCurrentlyOn;
                }
            }

            return true;
        }

        /// <summary>
        /// Maps an element type id to its feature-tracking GUID and records one usage mark under
        /// the licensed feature set. Ids that match no case record nothing and raise no error.
        /// </summary>
        private void FeatureTrackingMarkSelectByAttribute(int elementTypeId)
        {
            switch (elementTypeId)
            {
                case DomainElementTypeIdFinder.Channel:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttChannel);
                    break;
                case DomainElementTypeIdFinder.CrossSection:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttCrossSection);
                    break;
                case DomainElementTypeIdFinder.Outfall:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttOutfall);
                    break;
                case DomainElementTypeIdFinder.Manhole:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttManhole);
                    break;
                case DomainElementTypeIdFinder.Conduit:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttConduit);
                    break;
                case DomainElementTypeIdFinder.CB:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttCB);
                    break;
                case DomainElementTypeIdFinder.Catchment:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttCatchment);
                    break;
                case DomainElementTypeIdFinder.Gutter:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttGutter);
                    break;
                case DomainElementTypeIdFinder.Pond:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPond);
                    break;
                case PondOutletStructureElementTypeId:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPondOutletStructure);
                    break;
                case DomainElementTypeIdFinder.WW:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttWW);
                    break;
                case DomainElementTypeIdFinder.PressurePipe:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPressurePipe);
                    break;
                case DomainElementTypeIdFinder.PJ:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPJ);
                    break;
                case DomainElementTypeIdFinder.Transition:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttTransition);
                    break;
                case DomainElementTypeIdFinder.Junction:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttJunction);
                    break;
                case DomainElementTypeIdFinder.Tank:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttTank);
                    break;
                case DomainElementTypeIdFinder.Reservoir:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttReservoir);
                    break;
                case DomainElementTypeIdFinder.FCV:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttFCV);
                    break;
                case DomainElementTypeIdFinder.TCV:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttTCV);
                    break;
                case DomainElementTypeIdFinder.GPV:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttGPV);
                    break;
                case DomainElementTypeIdFinder.PRV:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPRV);
                    break;
                case DomainElementTypeIdFinder.PSV:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPSV);
                    break;
                case DomainElementTypeIdFinder.PBV:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPBV);
                    break;
                case DomainElementTypeIdFinder.Pump:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPump);
                    break;
                case DomainElementTypeIdFinder.Pipe:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPipe);
                    break;
                case DomainElementTypeIdFinder.SpotElev:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttSpotElev);
                    break;
                case DomainElementTypeIdFinder.Isovalve:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttIsoValve);
                    break;
                case DomainElementTypeIdFinder.Lateral:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttLateral);
                    break;
                case DomainElementTypeIdFinder.ScadaElement:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttScadaElement);
                    break;
                case DomainElementTypeIdFinder.Tap:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttTap);
                    break;
                case DomainElementTypeIdFinder.VSPB:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttVSPB);
                    break;
                case DomainElementTypeIdFinder.Customer:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttCustomer);
                    break;
                case DomainElementTypeIdFinder.Hydrant:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttHydrant);
                    break;

                case DomainElementTypeIdFinder.SurgeValve:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttSurgeValve);
                    break;
                case D2AElementTypeId:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttD2A);
                    break;
                case DomainElementTypeIdFinder.HydroTank:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttHydroTank);
                    break;
                case DomainElementTypeIdFinder.AirValve:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttAirValve);
                    break;
                case DomainElementTypeIdFinder.Turbine:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttTurbine);
                    break;
                case DomainElementTypeIdFinder.SurgeTank:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttSurgeTank);
                    break;
                case DomainElementTypeIdFinder.OrificeBetweenPipes:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttOrificeBetweenPipes);
                    break;
                case DomainElementTypeIdFinder.RuptureDisk:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttRuptureDisk);
                    break;
                case DomainElementTypeIdFinder.CV:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttCV);
                    break;
                case DomainElementTypeIdFinder.PumpStation:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPumpStation);
					break;
				case DomainElementTypeIdFinder.ValveWithLinearAreaChange:
					ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttValveWithLinearAreaChange);
					break;
				case DomainElementTypeIdFinder.LIDC:
					ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttLIDC);
					break;
				case DomainElementTypeIdFinder.PC:
					ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPC);
					break;
				case DomainElementTypeIdFinder.Headwall:
					ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttHeadwall);
					break;
				case DomainElementTypeIdFinder.PeriodicHeadFlow:
					ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.EditSelectAttPeriodicHeadFlow);
					break;
			}
        }

        #region Smart Selection

        /// <summary>
        /// Runs smart selection over every element type the active topology supports, as reported
        /// by GetElementTypesSupportedByActiveTopology.
        /// </summary>
        private void DoSmartActiveTopologySelection(IProgressIndicator progressIndicator)
        {
            this.DoSmartActiveTopologySelection(this.GetElementTypesSupportedByActiveTopology(),
                 progressIndicator);
        }

        /// <summary>
        /// Clears the property grid's editor model and announces EditorModelSet before selection
        /// starts. It then builds the inactive-element helper, opens the assist form and starts the
        /// interactive selection on the feature manager. A null helper means the user aborted
        /// during preparation, and the method stops before any form opens.
        /// </summary>
        private void DoSmartActiveTopologySelection(int[] domainElementTypeIds, IProgressIndicator progressIndicator)
        {
            PropertyGridControl.ElementEditorModel = null;

            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
                ApplicationChangeType.EditorModelSet);

            IMultipleSelectEx multipleSelectHelperEx = InitializeActiveTopologyMultipleSelect(domainElementTypeIds,
                progressIndicator);
            if (multipleSelectHelperEx == null)
                return;

            // Lets pending window messages run, such as closing the progress form, before the
            // assist form is created.
            System.Windows.Forms.Application.DoEvents();

            // The assist model receives this object's DomainElementTypeIds property, not the
            // domainElementTypeIds argument, so its element type list can differ from the types
            // scanned above.
            MultiPickAssistWithQueriesFormModel multiPickAssist =
                new MultiPickAssistWithQueriesFormModel(LayoutController.FeatureManager, multipleSelectHelperEx,
                    DomainElementTypeIds);
            multiPickAssist.SupportsQueries = true;
            multiPickAssist.SupportsParameterizedQueries = false;
            multiPickAssist.SupportsSelectionSets = true;
            MultiPickAssistWithQueriesForm multiPickAssistForm =
                new MultiPickAssistWithQueriesForm(multiPickAssist);
            // Shown modeless and topmost, so it stays above the drawing while the feature
            // manager's interactive selection runs.
            multiPickAssistForm.TopMost = true;
            multiPickAssistForm.StartPosition = FormStartPosition.CenterScreen;
            multiPickAssistForm.Show();

            LayoutController.FeatureManager.DoSmartActiveTopologySelection(multipleSelectHelperEx,
                LayoutController.DomainManager);
        }

        /// <summary>
        /// Builds a selection set of the elements whose active-topology flag is false, one item per
        /// element type, and wraps it in a multiple-select helper. The helper's SelectionEnded
        /// event is wired to ActiveTopologyMultipleSelectEx_SelectionEnded. Progress is reported as
        /// two tasks. The first has one step per type; with three types, BeginTask(3) is followed
        /// by three IncrementStep calls. The second task has a single step for creating the helper.
        /// A ProgressIndicatorForm is closed on every exit path.
        /// </summary>
        protected IMultipleSelectEx InitializeActiveTopologyMultipleSelect(int[] domainElementTypeIds, IProgressIndicator progressIndicator)
        {
            SelectionSetItemCollection selectionSet = new SelectionSetItemCollection();
            IDomainDataSet domainDataSet = ((IDomainProject)this.ParentFormModel.CurrentProject).DomainDataSet;
            SortContextCollection sortContextCol = new SortContextCollection();
            // A single filter context, value false with EqualTo, is reused for every type. Only
            // its Field is reassigned in the loop, so each query tests that type's
            // HMIActiveTopologyIsActive field against false.
            FilterContextCollection fcol = new FilterContextCollection(1);
            FilterContext fc = new FilterContext();
            fc.ComparisonOperator = ComparisonOperator.EqualTo;
            fc.Value = false;
            fcol.Add(fc);
            progressIndicator.AddTask(TextManager.Current["analysingNetworkActiveTopology"]);
            progressIndicator.AddTask(TextManager.Current["analysingNetworkConnectivity"]);
            progressIndicator.IncrementTask();
            // With an empty type array this is BeginTask(0), the loop is skipped and the helper is
            // built from an empty selection set.
            progressIndicator.BeginTask(domainElementTypeIds.Length);
            foreach (int domainElementTypeId in domainElementTypeIds)
            {
                IField field = domainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, domainElementTypeId);
                fc.Field = field;

                ISelectableManager domainElementManager = domainDataSet.DomainElementManager(domainElementTypeId);

                IHmIDDelayedCollection results = domainElementManager.SelectElementIDs(sortContextCol, fcol);

                // The delayed result is cast to HmIDCollection, which throws InvalidCastException
                // if a manager returns another collection type. The copy is what the selection set
                // keeps.
                HmIDCollection resultsCopy = new HmIDCollection((HmIDCollection)results);

                selectionSet.Add(new SelectionSetItem(domainElementTypeId, resultsCopy));
                progressIndicator.IncrementStep();
                // Pumping messages here lets the progress form process a click on its abort
                // button, which IsAborted then reports.
                System.Windows.Forms.Application.DoEvents();
                if (progressIndicator.IsAborted)
                {
                    if (progressIndicator is ProgressIndicatorForm)
                        ((ProgressIndicatorForm)progressIndicator).Close();
                    // An abort during the per-type scan or just after it returns null, so the
                    // caller does not open the assist form.
                    return null;
                }
            }
            progressIndicator.EndTask();
            System.Windows.Forms.Application.DoEvents();
            if (progressIndicator.IsAborted)
            {
                if (progressIndicator is ProgressIndicatorForm)
                    ((ProgressIndicatorForm)progressIndicator).Close();
                return null;
            }

            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(1);
            IMultipleSelectEx multipleSelectHelperEx =
                NewActiveTopologyMultipleSelect(domainDataSet, selectionSet, ((IDomainApplicationModel)ApplicationModel).DomainSelectionEventChannel);

            multipleSelectHelperEx.SelectionEnded += ActiveTopologyMultipleSelectEx_SelectionEnded;

            progressIndicator.IncrementStep();
            progressIndicator.EndTask();
            System.Windows.Forms.Application.DoEvents();
            // An abort after the helper exists still returns the helper, with its event already
            // subscribed. The caller then goes on as if selection had been prepared normally.
            if (progressIndicator.IsAborted)
            {
                if (progressIndicator is ProgressIndicatorForm)
                    ((ProgressIndicatorForm)progressIndicator).Close();
                return multipleSelectHelperEx;
            }

            progressIndicator.Done();
            if (progressIndicator is ProgressIndicatorForm)
                ((ProgressIndicatorForm)progressIndicator).Close();

            return multipleSelectHelperEx;
        }

        #endregion


        #endregion

        #region Miscellaneous

        /// <summary>
        /// Creates HtmlHelp from the application's help file on first use and reuses it afterwards.
        /// It then picks a feature-tracking GUID for the help type and runs the graphical action
        /// factory's open-help-topic action. The int is cast to GraphicalHelpType without range
        /// checks.
        /// </summary>
        private void DisplayHelpItem(int aintHelpType)
        {
            if (this.HtmlHelp == null)
                this.HtmlHelp = new HtmlHelp(ApplicationModel.Description.HelpFile);
            Guid featureGuid = Guid.Empty;
            switch ((GraphicalHelpType)aintHelpType)
            {
                case GraphicalHelpType.MainHelp:
                    featureGuid = FeatureTrackingGUIDs.HelpHelp;
                    break;
                case GraphicalHelpType.QuickStartLessons:
                    featureGuid = FeatureTrackingGUIDs.HelpQuickStartLessons;
                    break;
                case GraphicalHelpType.CheckForUpdates:
                    featureGuid = FeatureTrackingGUIDs.HelpCheckUpdates;
                    break;
                case GraphicalHelpType.BentleyInstituteTraining:
                    featureGuid = FeatureTrackingGUIDs.HelpBentleyInstituteTraining;
                    break;
                case GraphicalHelpType.BentleyProfessionalServices:
                    featureGuid = FeatureTrackingGUIDs.HelpBentleyProfessionalServices;
                    break;
                case GraphicalHelpType.OnlineSupport:
                    featureGuid = FeatureTrackingGUIDs.HelpBentleySELECTSupport;
                    break;
                case GraphicalHelpType.DiscussionGroups:
                    featureGuid = FeatureTrackingGUIDs.HelpBentleyCommunities;
                    break;
                case GraphicalHelpType.BentleyCom:
                    featureGuid = FeatureTrackingGUIDs.HelpBentleycom;
                    break;
                case GraphicalHelpType.PrintPreparationHelp:
                    // This help type has no fixed tracking GUID. A fresh random one is only there
                    // so the non-empty check below lets the action run.
                    featureGuid = Guid.NewGuid();
                    break;
				case GraphicalHelpType.LicenseManagement:
					featureGuid = FeatureTrackingGUIDs.HelpLicenseManagement;
					break;
			}
			// Help types without a case keep Guid.Empty, and nothing opens for them.
			if (featureGuid != Guid.Empty)
			{
				ApplicationModel.GetActionFactory<GraphicalActionFactory>().GetOpenHelpTopicAction(this, HtmlHelp, (GraphicalHelpType) aintHelpType, featureGuid).Execute();
			}
        }

        /// <summary>
        /// Launches the URL through the shell with Process.Start. Any failure is written to the
        /// trace at Debug1 together with the URL and then swallowed, so callers get no sign that
        /// nothing opened.
        /// </summary>
        private void OpenURL(string URL)
        {
            try
            {
                Process.Start(URL);
            }
            catch (Exception exception)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1, exception.ToString() + ": " + URL);
            }
        }

        /// <summary>
        /// Shows an open-file prompt for a submodel database. On OK, the chosen file is copied
        /// under the same file name into the local user temporary directory, and that copy's path
        /// is returned through astrRetFileName. On any other result the out value stays
        /// string.Empty. Exceptions from the copy reach the caller, and the wrapper is disposed by
        /// the using block either way.
        /// </summary>
        private DialogResult GetImportSubmodelFileName(out string astrRetFileName, Nullable<bool> fromLocalFile)
        {
            DialogResult RetVal = DialogResult.Cancel;
            astrRetFileName = string.Empty;
            using (var wrapper = new Syrofen.ProjectWiseFacade.OpenFileWrapper())
            {
                wrapper.CheckFileExists = true;
                wrapper.CheckPathExists = true;
                // Produces a filter of the form "A (B)|B", where A is the localized description
                // and B the database extensions pattern. The same pattern is shown in the label
                // and used for matching.
                wrapper.Filter = string.Format("{0} ({1})|{1}",
                    TextManager.Current["SubmodelFileFilter"],
                    Syrofen.Framework.Application.DomainApplicationModel.GetDatabaseFileExtensionsFilter());
                wrapper.ShowReadOnly = false;
                wrapper.Title = TextManager.Current["SubmodelFileSaveImportDialogTitle"];
                // Passes the nullable preference straight to the wrapper, which decides from it
                // which kind of open to offer.
                wrapper.ForceSpecificOpenType(fromLocalFile);

                RetVal = wrapper.ShowPrompt(null, false);
                if (RetVal == DialogResult.OK)
                {
                    // Get the file name
                    string originalFileName = wrapper.FileProxy.LocalFileName;
                    // Generate a temporary file name
                    string localUserTemporaryDirectory = ApplicationModel.Description.LocalUserTemporaryDirectory;
                    string fileName = Path.GetFileName(originalFileName);
                    string newFilePath = Path.Combine(localUserTemporaryDirectory, fileName);
                    // An earlier copy with the same name may be read-only, and File.Copy with
                    // overwrite fails on a read-only destination, so its attribute is cleared
                    // first.
                    if (File.Exists(newFilePath))
                        FileLibrary.SetReadWriteSafely(newFilePath);
                    // Copy the file from the source location to the temporary location.
                    File.Copy(originalFileName, newFilePath, true);
                    // Force the file to be Read/Write so that it may be deleted later
                    FileLibrary.SetReadWriteSafely(newFilePath);
                    // Set the return value
                    astrRetFileName = newFilePath;
                }
            }
            return RetVal;
        }

        /// <summary>
        /// Detaches the property grid's editor model and blocks model changes while the database is
        /// compacted. Model changes are re-allowed in finally even if CompactDatabase throws, and
        /// the method returns whatever CompactDatabase reports.
        /// </summary>
        private bool CompactCurrentProject()
        {
            bool bRetVal = false;
            this.PropertyGridControl.ElementEditorModel = null;
            this.PropertyGridControl.AllowModelChange = false;
            try
            {
                if (this.CompactDatabase())
                {
                    bRetVal = true;
                }
            }
            finally
            {
                this.PropertyGridControl.AllowModelChange = true;
            }
            return bRetVal;
        }

        #endregion
        #endregion

        #endregion
    }
}
