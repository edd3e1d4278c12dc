/*
 * Lets the user pick one element in the drawing and writes that element's domain type id into the
 * "ControlOverridesElementType" field of a row in a control-overrides table model. DoSinglePick
 * builds a SelectionSinglePick, shows an assistance form for it, enables the owner window,
 * announces entry into snap-pick mode and then hands the pick to the feature manager. When the
 * pick ends with a positive id, a row is added if none is held yet, the type id is written at
 * Position and the model is refreshed. Either way, the class's own SelectionEnded is raised,
 * snap-pick exit is announced and the owner window is disabled. Position persists between calls,
 * so later picks overwrite the row created by the first one.
 */
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Forms;
using Syrofen.Mapping.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.EditorModel.Collections.SCADA;

namespace Syrofen.Water.Forms.Drawing.SCADA
{
    public class ControlOverridesSinglePickAssistor
    {
       
        #region Constructors
        
        /// <summary>
        /// Only stores the arguments and checks none of them, so a null argument first fails inside
        /// DoSinglePick or its handler. A negative position means no row exists yet.
        /// </summary>
        public ControlOverridesSinglePickAssistor(IFeatureManager featureManager, IDomainDataSet domainDataSet, 
            IDomainElementEditorModel editorModel, string fieldName, int[] validElementTypeIDs, bool useFind, object ownerWindow, bool isAutoCADObserving, int position, ApplicationEventChannel applicationEventChannel)
        {
            FeatureManager = featureManager;
            DomainDataSet = domainDataSet;
            ElementEditorModel = editorModel;
            FieldName = fieldName;
            ValidElementTypeIDs = validElementTypeIDs;
            UseFind = useFind;
            OwnerWindow = ownerWindow;
            IsAutoCADObserving = isAutoCADObserving;
            Position = position;
            ApplicationEventChannel = applicationEventChannel;
        }
        #endregion
        #region Methods

        public void DoSinglePick()
        {
            SelectionSinglePick singleSelection = new SelectionSinglePick(DomainDataSet, ElementEditorModel, FieldName, ValidElementTypeIDs);

            SelectFromDrawingAssistanceForm selectFromDrawingAssistanceForm = new SelectFromDrawingAssistanceForm(singleSelection, FeatureManager);
            selectFromDrawingAssistanceForm.Show();

            // The handler is attached before FeatureManager.DoSinglePick starts the pick, so it is
            // in place however early the selection ends.
            singleSelection.SelectionEnded += (sender, e) =>
            {
                // Ids of zero or below skip the row update but still raise SelectionEnded and
                // leave snap-pick mode.
                if (e.Id > 0)
                {
                    if (Position < 0)
                    {
                        // The row index returned by AddNew is kept in Position, so a second pick
                        // on the same instance updates that row instead of adding another.
                        Position = ElementEditorModel.AddNew();
                    }
                    int elementType = DomainDataSet.DomainElementTypeID(e.Id);
                    // The field must be an IPositioningFieldDefinition; otherwise the as-cast
                    // yields null and SetValueAt throws a NullReferenceException. The editor model
                    // must also be a ControlOverridesCollectionTableModel, or the cast before
                    // Refresh throws.
                    var controlOverridesElementTypeFieldDefinition = ElementEditorModel.FieldDefinitionNamed("ControlOverridesElementType") as IPositioningFieldDefinition;
                    
                    controlOverridesElementTypeFieldDefinition.SetValueAt(Position, elementType);
                    ((ControlOverridesCollectionTableModel) ElementEditorModel).Refresh();
                }
                if (SelectionEnded != null)
                {
                    SelectionEnded(sender, e);
                }
                ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ExitSnapPick);
                FormLibrary.DisableOwnerWindow(OwnerWindow);
            };
            // The owner window is enabled and EnterSnapPick is sent before the pick starts; the
            // handler reverses both when the selection ends.
            FormLibrary.EnableOwnerWindow(OwnerWindow);
            ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EnterSnapPick);

            FeatureManager.DoSinglePick(singleSelection, false, TextManager.Current["SinglePickSelectionLabel"]);
        }
        #endregion
        #region Properties

        public event SelectionEndedEventHandler SelectionEnded;

        private ISinglePick SinglePick { get; set; }

        private IFeatureManager FeatureManager { get; set; }

        private IDomainDataSet DomainDataSet { get; set; }

        private IDomainElementEditorModel ElementEditorModel { get; set; }

        private string FieldName { get; set; }

        private int[] ValidElementTypeIDs { get; set; }

        private bool UseFind { get; set; }

        private object OwnerWindow { get; set; }

        private bool IsAutoCADObserving { get; set; }

        private SelectFromDrawingAssistanceForm SelectFromDrawingAssistanceForm { get; set; }

        /// <summary>
        /// Row in the editor model that receives the picked type; a value below zero makes the next
        /// positive pick add a row.
        /// </summary>
        private int Position { get; set; }

        private ApplicationEventChannel ApplicationEventChannel { get; set; }
        #endregion
    }
}
