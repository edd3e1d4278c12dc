/*
 * Lets the user set up and start a statistics computation for one element's simulation results.
 * Each field control is bound by name to a field definition of the single-element editor model.
 * Value-change handlers on those definitions turn dependent inputs on or off and then redraw every
 * control through RefreshBoundControls. m_resultType is the only state the form keeps itself; it
 * records the last result type so real changes can be told apart from repeats. On Compute the form
 * checks its inputs, builds a StatsSelection and opens a modal result form, while the model's
 * selection events hide the form and give control back to the owner window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application.Components.Statistics;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics;
using Syrofen.Calculations.Support;

namespace Syrofen.StormSewerProduct.Forms.Components.Statistics
{
    public partial class StatisticsSingleElementEditorForm : SyrofenForm
    {
        #region Fields

        /// <summary>
        /// Last result type handled by FieldDefinitionControlResultType_ValueSet. It starts at 0,
        /// so the first value other than 0 counts as a change and resets the analyzed variable.
        /// </summary>
        private int m_resultType = 0;

        #endregion
        #region Constructor

        /// <summary>
        /// Only builds the controls; with no form model passed in, nothing subscribes to the
        /// selection events.
        /// </summary>
        public StatisticsSingleElementEditorForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribes to the model's selection events so that this dialog can step aside while an
        /// element is picked in the owner window.
        /// </summary>
        public StatisticsSingleElementEditorForm(SyrofenFormModel formModel)
            : base(formModel)
        {
            InitializeComponent();

            StatisticsSingleElementEditorFormModel.SingleElementEditorModel.SelectionStarted += ElementSelectionStarted;
            StatisticsSingleElementEditorFormModel.SingleElementEditorModel.SelectionEnded += ElementSelectionEnded;
        }

        #endregion

        #region Methods: Protected

        /// <summary>
        /// The names passed to BindingFieldDefinitionNamed must match definitions in the editor
        /// model. InitializeEvents later reads these FieldDefinition values, so the bindings have
        /// to be set before it runs.
        /// </summary>
        protected override void InitializeBindings()
        {
            fieldDefinitionControlResultType.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ResultType");
            fieldDefinitionControlObjectName.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("ID");
            fieldDefinitionControlVariableAnalyzed.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("VariableType");
            fieldDefinitionControlEventTimePeriod.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("TimePeriod");
            fieldDefinitionControlStatistic.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("StatsType");

            fieldDefinitionControlHasMinEventValue.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("HasMinEventValue");
            fieldDefinitionControlMinEventValue.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MinEventValue");
            fieldDefinitionControlHasMinEventVolume.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("HasMinEventVolume");
            fieldDefinitionControlMinEventVolume.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("MinEventVolume");
            fieldDefinitionControlSeperationTime.FieldDefinition = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.BindingFieldDefinitionNamed("SeperationTime");

            // Sets the enabled states from the bound values once, before the base binding step
            // runs.
            RefreshBoundControls(null, EventArgs.Empty);

            base.InitializeBindings();

            InitializeHelpEx(buttonHelp, "60051");
        }

        /// <summary>
        /// Redraws every control from its field definition and recomputes the enabled flags from
        /// the current values. Each flag value is read before its dependent control refreshes, so
        /// that control redraws in the right state. The casts need Value to be an int or a bool as
        /// used here; a null or other type makes them throw.
        /// </summary>
        protected override void RefreshBoundControls(object aoSender, EventArgs aea)
        {
            fieldDefinitionControlResultType.RefreshControls();
            int resultType = (int)fieldDefinitionControlResultType.FieldDefinition.Value;
            // A result type of 1 disables object selection; any other value enables it. For
            // example, 1 gives Enabled = false and 0 gives Enabled = true.
            if (resultType == 1)
            {
                fieldDefinitionControlObjectName.Enabled = false;
            }
            else
            {
                fieldDefinitionControlObjectName.Enabled = true;
            }
            fieldDefinitionControlObjectName.RefreshControls();
            fieldDefinitionControlVariableAnalyzed.RefreshControls();
            fieldDefinitionControlEventTimePeriod.RefreshControls();
            fieldDefinitionControlStatistic.RefreshControls();

            fieldDefinitionControlHasMinEventValue.RefreshControls();
            bool hasMinEventValue = (bool)fieldDefinitionControlHasMinEventValue.FieldDefinition.Value;
            fieldDefinitionControlMinEventValue.Enabled = hasMinEventValue;
            fieldDefinitionControlMinEventValue.RefreshControls();
            
            fieldDefinitionControlHasMinEventVolume.RefreshControls();
            bool hasMinEventVolume = (bool)fieldDefinitionControlHasMinEventVolume.FieldDefinition.Value;
            fieldDefinitionControlMinEventVolume.Enabled = hasMinEventVolume;
            fieldDefinitionControlMinEventVolume.RefreshControls();

            // The enabled state of the separation time is set before that control refreshes so
            // that it redraws in the matching state.
            SetEventTimePeriod();
            fieldDefinitionControlSeperationTime.RefreshControls();

            base.RefreshBoundControls(aoSender, aea);
        }

        /// <summary>
        /// Attaches handlers to the ValueSet events of the bound field definitions, so it depends
        /// on InitializeBindings having set each FieldDefinition first.
        /// </summary>
        protected override void InitializeEvents()
        {
            fieldDefinitionControlResultType.FieldDefinition.ValueSet += FieldDefinitionControlResultType_ValueSet;
            fieldDefinitionControlEventTimePeriod.FieldDefinition.ValueSet += FieldDefinitionControlEventTimePeriod_ValueSet;
            fieldDefinitionControlHasMinEventValue.FieldDefinition.ValueSet += FieldDefinitionControlHasMinEventValue_ValueSet;
            fieldDefinitionControlHasMinEventVolume.FieldDefinition.ValueSet += FieldDefinitionControlHasMinEventVolume_ValueSet;
            fieldDefinitionControlObjectName.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlObjectName_ValueSet);
            fieldDefinitionControlVariableAnalyzed.FieldDefinition.ValueSet += new EventHandler(fieldDefinitionControlVariableAnalyzed_ValueSet); 
            StatisticsSingleElementEditorFormModel.SingleElementEditorModel.FormatChanged += Statistics_FormatChanged;
            base.InitializeEvents();
        }

        protected override void InitializeText()
        {
            // The window title is a text template filled with the label of the current element.
            Text = TextManager.Current["StatisticsTitle", StatisticsSingleElementEditorFormModel.CurrentElement.Label];
            groupBoxEventThresholds.Text = TextManager.Current["EventThresholds"];

            buttonOK.Text = TextManager.Current["Compute"];
            buttonCancel.Text = TextManager.Current["Close"];
            buttonHelp.Text = TextManager.Current["Help"];

            base.InitializeText();
        }

        protected override void InitializeVisually()
        {
            this.Icon = (Icon)GraphicResourceManager.Current["stats"];
        }

        /// <summary>
        /// Removes the same handlers that InitializeEvents attached. The handlers created with new
        /// EventHandler still come off, because delegates with the same target and method compare
        /// equal.
        /// </summary>
        protected override void DisposeEvents()
        {
            fieldDefinitionControlResultType.FieldDefinition.ValueSet -= FieldDefinitionControlResultType_ValueSet;
            fieldDefinitionControlEventTimePeriod.FieldDefinition.ValueSet -= FieldDefinitionControlEventTimePeriod_ValueSet;
            fieldDefinitionControlHasMinEventValue.FieldDefinition.ValueSet -= FieldDefinitionControlHasMinEventValue_ValueSet;
            fieldDefinitionControlHasMinEventVolume.FieldDefinition.ValueSet -= FieldDefinitionControlHasMinEventVolume_ValueSet;
            fieldDefinitionControlObjectName.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlObjectName_ValueSet);
            fieldDefinitionControlVariableAnalyzed.FieldDefinition.ValueSet -= new EventHandler(fieldDefinitionControlVariableAnalyzed_ValueSet); 
            StatisticsSingleElementEditorFormModel.SingleElementEditorModel.FormatChanged -= Statistics_FormatChanged;
            base.DisposeEvents();
        }

        #endregion

        #region Methods: Private

        /// <summary>
        /// Separation time is editable only when the time-period value is 0. For example, 0 leaves
        /// it enabled and 2 disables it.
        /// </summary>
        private void SetEventTimePeriod()
        {
            int timePeriod = (int)fieldDefinitionControlEventTimePeriod.FieldDefinition.Value;
            fieldDefinitionControlSeperationTime.Enabled = (timePeriod == 0);                     
        }

        #endregion
        #region Properties: Private

        /// <summary>
        /// Casts the base FormModel to this form's model type; a form model of any other type makes
        /// every use of this property throw.
        /// </summary>
        private StatisticsSingleElementEditorFormModel StatisticsSingleElementEditorFormModel
        {
            get { return (StatisticsSingleElementEditorFormModel)FormModel; }
        }

        #endregion

        #region Events: Attached To

        /// <summary>
        /// Acts only when the value differs from the last one stored. For example, going from 0 to
        /// 1 resets the analyzed variable to 0, disables object selection and sets ObjectType to 4.
        /// Setting 1 again skips all of that and only refreshes.
        /// </summary>
        private void FieldDefinitionControlResultType_ValueSet(object ob, EventArgs e)
        {
            int resultType = (int)fieldDefinitionControlResultType.FieldDefinition.Value;
            if (m_resultType != resultType)
            {
               fieldDefinitionControlVariableAnalyzed.FieldDefinition.Value = 0;

               if (resultType == 1)
                {
                    fieldDefinitionControlObjectName.Enabled = false;
                    StatisticsSingleElementEditorFormModel.SingleElementEditorModel.ObjectType = 4;
                }
                else
                {
                    fieldDefinitionControlObjectName.Enabled = true;
                }

            }
            // Stored after the comparison so that the next call compares against this value.
            m_resultType = resultType;
            RefreshBoundControls(this, EventArgs.Empty);
        }    
        
        private void fieldDefinitionControlObjectName_ValueSet(object ob, EventArgs e)
        {
            // The sender must be a ChoiceFieldDefinition, or this cast throws.
            ChoiceFieldDefinition choiceFieldDefinition = (ChoiceFieldDefinition)ob;
            // The object ID comes from the field value; a value
            // of 0 or less means nothing is selected, and then the variable is left as it is.
            int objectID = (int)choiceFieldDefinition.Value;
            if (objectID > 0)
            {
                if (StatisticsSingleElementEditorFormModel.DomainDataSet.Exists(objectID))
                {
                    int elementType = StatisticsSingleElementEditorFormModel.DomainDataSet.DomainElementTypeID(objectID);
                    // Only an existing element with type ID 301 forces the analyzed variable to 1.
                    // Any other type leaves the current choice unchanged.
                    if (elementType == 301)
                        fieldDefinitionControlVariableAnalyzed.FieldDefinition.Value = 1;
                }
            }
            // Always refreshes, whether or not an element was found.
            RefreshBoundControls(null, null);
        }
    
        private void fieldDefinitionControlVariableAnalyzed_ValueSet(object ob, EventArgs e)
        {
            // The analyzed variable has no dependent controls of its own, so only a full redraw is
            // needed.
            RefreshBoundControls(null, null);
        }
               
        private void FieldDefinitionControlEventTimePeriod_ValueSet(object ob, EventArgs e)
        {
            // Updates the separation-time enabled state from the new time period before the full
            // refresh.
            SetEventTimePeriod();
            
            RefreshBoundControls(null, null);
        }

        private void FieldDefinitionControlHasMinEventValue_ValueSet(object ob, EventArgs e)
        {                       
            // The minimum event value can only be edited while its flag is set.
            bool hasMinEventValue = (bool)fieldDefinitionControlHasMinEventValue.FieldDefinition.Value;
            fieldDefinitionControlMinEventValue.Enabled = hasMinEventValue;

            RefreshBoundControls(null, null);
        }

        private void FieldDefinitionControlHasMinEventVolume_ValueSet(object ob, EventArgs e)
        {
            // The minimum event volume follows its flag in the same way as the minimum event
            // value.
            bool hasMinEventVolume = (bool)fieldDefinitionControlHasMinEventVolume.FieldDefinition.Value;
            fieldDefinitionControlMinEventVolume.Enabled = hasMinEventVolume;

            RefreshBoundControls(null, null);
        }

        /// <summary>
        /// Runs the checks in order and stops at the first one that fails, showing a message: the
        /// active engine for the active scenario must be "SwmmEngine", that scenario must have
        /// results, a non-System object must exist, and with time period 0 the separation time must
        /// not be negative. Only after all checks pass does it open the result form.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            IResultDataConnection results = StatisticsSingleElementEditorFormModel.DomainDataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection;
            int scenarioID = StatisticsSingleElementEditorFormModel.DomainDataSet.ScenarioManager.ActiveScenarioID;

            string activeNumericalEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(StatisticsSingleElementEditorFormModel.DomainDataSet, scenarioID);
            if (!activeNumericalEngineName.Equals("SwmmEngine"))
            {
                MessageBoxLibrary.ShowWarning(ParentForm, TextManager.Current["StatisticsOnlySupportsSWMMEngine"], FormModel.ApplicationDescription.Label);
                return;
            }

            if (!results.HasResults(scenarioID))
            {
                MessageBoxLibrary.ShowWarning(ParentForm, TextManager.Current["NoSimulationResultsToRunStatistics"], FormModel.ApplicationDescription.Label);
                return;
            }
            StatsSelection statsSelection = new StatsSelection();
            // For the System category this ID is not checked, because nothing has to be selected.
            statsSelection.ID = (int)fieldDefinitionControlObjectName.FieldDefinition.Value;
            statsSelection.ObjectType = (ObjectCategoryEnum)StatisticsSingleElementEditorFormModel.CurrentElement.ObjectType;

            //for system the user does not have to select anything since there is only on option 
            if (statsSelection.ObjectType != ObjectCategoryEnum.System)
            {
                if (!StatisticsSingleElementEditorFormModel.DomainDataSet.Exists(statsSelection.ID))
                {
                    MessageBoxLibrary.ShowInfo(ParentForm, TextManager.Current["StatisticsElementNoSelected"], FormModel.ApplicationDescription.Label);
                    return;
                }
            }

            statsSelection.VariableType = (int)fieldDefinitionControlVariableAnalyzed.FieldDefinition.Value;          
            // The separation time is read from the current element, not from its field control.
            statsSelection.MinEventDelta = StatisticsSingleElementEditorFormModel.CurrentElement.SeperationTime;
            bool hasMinEventValue = (bool)fieldDefinitionControlHasMinEventValue.FieldDefinition.Value;
            if (hasMinEventValue)
            {
                statsSelection.MinEventValue = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.MinEventValue;
            }
            else
            {
                // -1 tells the computation that no minimum event value applies; the volume
                // threshold below uses the same marker.
                statsSelection.MinEventValue = -1;
            }
            bool hasMinEventVolume = (bool)fieldDefinitionControlHasMinEventVolume.FieldDefinition.Value;
            if (hasMinEventVolume)
            {
                statsSelection.MinEventVolume = StatisticsSingleElementEditorFormModel.SingleElementEditorModel.MinEventVolume;
            }
            else
            {
                statsSelection.MinEventVolume = -1;
            }
            // TimePeriod is compared with 0 below; an enum can be compared directly with the
            // constant 0.
            statsSelection.TimePeriod = (EventTimePeriodEnum)fieldDefinitionControlEventTimePeriod.FieldDefinition.Value;
            //validate user input for separation time
            if ((statsSelection.TimePeriod == 0) && (statsSelection.MinEventDelta < 0.0))
            {
                // A negative separation time only blocks the computation when the time period is
                // 0, the only case in which it can be edited.
                MessageBoxLibrary.ShowInfo(ParentForm, TextManager.Current["StatisticsSeparationTimeNegative"], FormModel.ApplicationDescription.Label);
                return;
            }

            statsSelection.StatsType = (StatisticMethodEnum)fieldDefinitionControlStatistic.FieldDefinition.Value;

            // The result form model takes the finished selection and the element label, which the
            // result form presumably shows.
            StatisticsSingleElementResultFormModel statisticsSingleElementResultsFormModel = StatisticsSingleElementEditorFormModel.NewStatisticsSingleElementResultFormModel(statsSelection, StatisticsSingleElementEditorFormModel.CurrentElement.Label);
            StatisticsSingleElementResultForm statisticsSingleElementResultsForm = new StatisticsSingleElementResultForm(statisticsSingleElementResultsFormModel);

            // The animation starts before the modal dialog, and the result form's Load handler
            // stops it, so it stays visible while the result form loads.
            AnimationFormManager.Current.StartAnimation(TextManager.Current["ComputingStatistics"], this);
            statisticsSingleElementResultsForm.Load += StatisticsResultForm_Load;
            FormLibrary.ShowDialog(statisticsSingleElementResultsForm, this, true);
        }

        private void StatisticsResultForm_Load(object sender, EventArgs e)
        {
            AnimationFormManager.Current.StopAnimation();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosed, which re-enables the owner window.
            Close();
        }

        private void ElementSelectionStarted(object sender, EventArgs e)
        {
            // Hands the owner window back to the user and hides this dialog so that an element can
            // be picked there.
            FormLibrary.EnableOwnerWindow(StatisticsSingleElementEditorFormModel.OwnerWindow);
            Hide();
        }

        private void ElementSelectionEnded(object sender, EventArgs e)
        {
            // Blocks the owner window again and shows the dialog once picking is done, restoring
            // the modal state.
            FormLibrary.DisableOwnerWindow(StatisticsSingleElementEditorFormModel.OwnerWindow);
            Show();
        }

        private void StatisticsSingleElementEditorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Makes sure the owner window is not left disabled, however the form was closed.
            FormLibrary.EnableOwnerWindow(StatisticsSingleElementEditorFormModel.OwnerWindow);
        }

        private void Statistics_FormatChanged(object aobject, FormatChangeEventArgs afea)
        {
            // A format change alters how values are displayed, so every bound control is redrawn.
            RefreshBoundControls(this, EventArgs.Empty);
        }

        #endregion
    }
}
