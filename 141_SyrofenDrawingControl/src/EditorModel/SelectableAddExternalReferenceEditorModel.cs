/*
 * Lets the user fill the Owner field of the add-external-reference editor by picking an element in
 * the drawing, through an extra edit command on that field. SelectElement starts the pick: it
 * builds a single-pick selection limited to the owner type of the row at Position, raises
 * SingleSelectionStarted, shows the assistance form and hands the pick to the feature manager.
 * When the pick finishes, SinglePick_SelectionEnded writes the picked id into the field, commits,
 * and undoes the setup in reverse. The SinglePick field is shared by the two methods; it is set
 * while a pick runs and reset to null when it ends.
 */
using System;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Mapping.Forms;

namespace Syrofen.Drawing.Control.EditorModel
{
    public class SelectableAddExternalReferenceEditorModel : Syrofen.Framework.EditorModel.AddExternalReferenceEditorModel
    {
        private IFeatureManager m_featureManager;
        private IApplicationModel m_applicationModel;
        private IDomainProject m_project;
        private SelectionSinglePick m_selectionSinglePick;
        private SelectFromDrawingAssistanceForm m_formSelectFromDrawing;

        private int[] m_validIds = null;

        public SelectableAddExternalReferenceEditorModel(IObjectListManager manager, Syrofen.Framework.Manager.NumericPresentationManager npm, IDomainDataSet domainDataSet, IFeatureManager featureManager, IApplicationModel applicationModel, IDomainProject project) : base(manager, npm, domainDataSet)
        {
            m_featureManager = featureManager;
            m_applicationModel = applicationModel;
            m_project = project;
        }

        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            // The base definitions must be built first, because FieldDefinitionNamed looks up the
            // Owner field that the base creates; the command's label is the localized
            // "SelectElement" text.
            FieldDefinitionNamed("AddExternalReferenceData.Owner").ExtraEditCommands.Add(new Syrofen.Framework.Support.CommandItem(TextManager.Current["SelectElement"], new Syrofen.Framework.Support.SimpleCommand(SelectElement)));
        }

        private void SelectElement()
        {
            // Without either dependency the command does nothing, and neither selection event is
            // raised.
            if ((FeatureManager == null) || (ApplicationModel == null)) { return; }

            FeatureManager.SelectElements(Project, new Syrofen.Framework.Support.SelectionSetItemCollection(), true);

            // Only elements of the owner type of the object at the current Position are accepted.
            // The same single-type array is also passed to the form's find feature through
            // ValidIds.
            SinglePick = new SelectionSinglePick(DomainDataSet, this, "AddExternalReferenceData.Owner", Position, new int[] { GetObjectAt(Position).OwnerType });
            SinglePick.SelectionEnded += new SelectionEndedEventHandler(SinglePick_SelectionEnded);
            // The owner window is enabled here and disabled again at the end of
            // SinglePick_SelectionEnded, so each pick leaves it in the same state.
            FormLibrary.EnableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
            OnSingleSelectionStarted();
            // The application model is cast to IDomainApplicationModel to reach its scenario event
            // channel, so a model that does not implement that interface throws
            // InvalidCastException here.
            SelectFromDrawingForm = new SelectFromDrawingWithScenarioSelectionForm(SinglePick, FeatureManager, TextManager.Current["selectFromDrawingTitle"], TextManager.Current["selectFromDrawingPromptWithScenarioSelection"], ((IDomainApplicationModel)ApplicationModel).ScenarioEventChannel, Project);
            ValidIds = new int[] { GetObjectAt(Position).OwnerType };
            SelectFromDrawingForm.UseFind(ValidIds);
            FormLibrary.Show(SelectFromDrawingForm, ApplicationModel.UserInterface.OwnerWindow);

            // The pick route depends on the context's observing flag. When the flag is set, the
            // generic single pick runs with a text prompt. Otherwise the pick goes to the
            // stand-alone feature manager's element pick.
            if (ApplicationModel.Context.IsAutoCADObserving)
            {
                FeatureManager.DoSinglePick(SinglePick, false, "Select entity:");
            }
            else
            {
                (FeatureManager as Syrofen.Drawing.Domain.StandAloneFeatureManagerBase).DoSingleElementPick(SinglePick);
            }

        }
        
        /// <summary>
        /// Both events are raised with empty arguments, before the form opens and after a pick
        /// ends, whatever its result.
        /// </summary>
        public event EventHandler SingleSelectionStarted;
        public event EventHandler SingleSelectionEnded;

        private void OnSingleSelectionStarted()
        {
            if (SingleSelectionStarted != null) SingleSelectionStarted(this, EventArgs.Empty);
        }

        private void OnSingleSelectionEnded()
        {
            if (SingleSelectionEnded != null) SingleSelectionEnded(this, EventArgs.Empty);
        }
        
        private IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }

        private IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }

        private IDomainProject Project
        {
            get { return m_project; }
        }

        private SelectionSinglePick SinglePick
        {
            get { return m_selectionSinglePick; }
            set { m_selectionSinglePick = value; }
        }

        private SelectFromDrawingAssistanceForm SelectFromDrawingForm
        {
            get { return m_formSelectFromDrawing; }
            set { m_formSelectFromDrawing = value; }
        }

        private int[] ValidIds
        {
            get { return m_validIds; }
            set { m_validIds = value; }
        }

        /// <summary>
        /// Only a positive id counts as a picked element. With zero or a negative id the field and
        /// the data stay untouched, but the cleanup below still runs.
        /// </summary>
        private void SinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            if (e.Id > 0)
            {
                // The cast to FieldDefinition gives access to SetValueAt, which writes the id into
                // the row at Position. Commit then stores the edit.
                FieldDefinition g = (FieldDefinition)FieldDefinitionNamed("AddExternalReferenceData.Owner");
                g.SetValueAt(Position, e.Id);
                Commit();
            }
            // The handler can be removed with a new delegate instance because delegates compare
            // equal when their target and method match.
            SinglePick.SelectionEnded -= new SelectionEndedEventHandler(SinglePick_SelectionEnded);
            SinglePick = null;
            OnSingleSelectionEnded();
            FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
        }
    }
}
