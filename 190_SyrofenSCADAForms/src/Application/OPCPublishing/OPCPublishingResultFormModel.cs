/*
 * Form model for the dialog that edits OPC publishing results. Each result is a row pairing a
 * target element, a published attribute and a tag. It owns a ScadaUndoManager that it shares with
 * the result editor model and with any SCADAConnectSimulatorFormModel it creates. A running count
 * of done minus undone actions lets that child form roll back only its own changes. Ok commits the
 * edits. Cancel undoes everything in the undo manager and marks the project clean again if it was
 * clean when the form was constructed. Rows come from picking elements through SCADAPickAssistor
 * or from adding OPC tags in AddTags.
 */
namespace Syrofen.SCADA.Forms.Application.OPCPublishing
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Syrofen.Drawing.Control.Application;
    using Syrofen.Domain;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Support;
    using Syrofen.Framework.Windows.Forms.Support;
    using Syrofen.Mapping.Support;
    using Syrofen.SCADA.Domain.OPC;
    using Syrofen.SCADA.Forms.Drawing;
    using Syrofen.SCADA.Forms.EditorModel.OPCPublishing;
    using Syrofen.SCADA.Forms.Support;
    using Syrofen.Support.Support;
    using Syrofen.Framework.Windows.Forms.Library;
    using Syrofen.SCADA.Forms.Library;

    public class OPCPublishingResultFormModel : Framework.Application.SyrofenFormModel
    {
        /// <summary>
        /// Created on first access by the OPCPublishingResultEditorModel property and released in
        /// Dispose.
        /// </summary>
        private OPCPublishingResultEditorModel m_resultEditorModel;

        public event SelectionEndedEventHandler SelectionEnded;
        public event EventHandler BatchAddStarted;
        public event EventHandler BatchAddEnded;
        
        public OPCPublishingResultFormModel(Framework.Application.IApplicationModel applicationModel)
            : base("OPCPublishingResultFormModel", applicationModel)
        {
            UndoManager = new ScadaUndoManager();
            // Hands child forms a live reading of ActionCount, so they can compute how many
            // actions they added themselves.
            this.UndoActionCountDelegate = new UndoActionCountDelegate(this.GetActionCount);
            // Captured before any edit, so Cancel can tell whether the project was dirty before
            // this form changed it.
            WasProjectDirty = CurrentProject.IsDirty;
           
        }
        
        public override void Begin()
        {
            // Subscribing in Begin makes ActionCount count only the actions done while the form is
            // open.
            UndoManager.UndoChanged += new UndoChangeHandler(this.UndoManager_UndoChanged);
            base.Begin();
        }

        public override void Ok()
        {
            OPCPublishingResultEditorModel.Commit();
            base.Ok();
        }

        public override void Cancel()
        {
            // Pending edits are committed before the rollback below.
            OPCPublishingResultEditorModel.Commit();
            // Unsubscribed first so the undo loop does not move ActionCount.
            UndoManager.UndoChanged -= new UndoChangeHandler(this.UndoManager_UndoChanged);
            // Undoes every action in this undo manager, including any a child simulator form left
            // there on Ok.
            while (UndoManager.CanUndo())
            {
                UndoManager.Undo();
            }
            // Undoing restores the data but may not clear the dirty flag, so a project that
            // started clean is marked clean explicitly.
            if (!WasProjectDirty)
            {
                ((ProjectBase)CurrentProject).MakeClean(); 
            }
            base.Cancel();
        }

        public override void End()
        {
            FormLibrary.EnableOwnerWindow(base.ApplicationModel.UserInterface.OwnerWindow);
            base.End();
        }

        public override void Dispose()
        {
            if (m_resultEditorModel != null)
            {
                m_resultEditorModel.Dispose();
            }
            m_resultEditorModel = null;

            base.Dispose();
        }

        public void DoSinglePick(object dialog)
        {
            // The assistor is tied to the editor model's target element field and limited to the
            // element types that field accepts. The graphical flag is true only on the Graphical
            // platform.
            SCADAPickAssistor pickAssistor = new SCADAPickAssistor(FeatureManager, CurrentProject, CurrentProject.DomainDataSet, OPCPublishingResultEditorModel, "OPCPublishingResult_TargetElementID", GetValidElementTypeIDs(),
                true, base.ApplicationModel.UserInterface.OwnerWindow, FeatureManager.PlatformType == PlatformType.Graphical ? true : false,
                -1, ApplicationModel.ApplicationEventChannel);
                // A new assistor is made per call, and its SelectionEnded is re-raised to this
                // form's subscribers.
                pickAssistor.SelectionEnded += (sender, e) => { if (SelectionEnded != null) { SelectionEnded(sender, e); } };
                pickAssistor.DoSinglePick(dialog);
        }

        public void DoMultipleSelect(object dialog)
        {
            SCADAPickAssistor pickAssistor = new SCADAPickAssistor(FeatureManager, CurrentProject, CurrentProject.DomainDataSet, OPCPublishingResultEditorModel, "OPCPublishingResult_TargetElementID", GetValidElementTypeIDs(),
                true, base.ApplicationModel.UserInterface.OwnerWindow, FeatureManager.PlatformType == PlatformType.Graphical ? true : false,
                -1, ApplicationModel.ApplicationEventChannel);
            // Batch notifications from the assistor are re-raised as this form's own events with
            // empty arguments.
            pickAssistor.BatchAddStarted += (sender, e) => { if (BatchAddStarted != null) { BatchAddStarted(sender, EventArgs.Empty); } };
            pickAssistor.BatchAddEnded += (sender, e) => { if (BatchAddEnded != null) { BatchAddEnded(sender, EventArgs.Empty); } };
            pickAssistor.DoMultiplePick(dialog);
        }
        public void DuplicateCurrentResult(object dialog)
        {
            // Duplicates the current row as a new row with the same target element and the next
            // published attribute available for that element's type.
            IPositioningFieldDefinition elementIDFieldDefinition = OPCPublishingResultEditorModel.FieldDefinitionNamed("OPCPublishingResult_TargetElementID") as IPositioningFieldDefinition;
            int currentID = (int) elementIDFieldDefinition.GetValueAt(OPCPublishingResultEditorModel.Position);

            IPositioningFieldDefinition attributeFieldDefinition = OPCPublishingResultEditorModel.FieldDefinitionNamed("PublishedAttributeType") as IPositioningFieldDefinition;
            int currentAttribute = (int) attributeFieldDefinition.GetValueAt(OPCPublishingResultEditorModel.Position);

            // Rows with no target element (id 0 or less) are not duplicated.
            if (currentID > 0)
            {
                int newPosition = OPCPublishingResultEditorModel.AddNew();
                elementIDFieldDefinition.SetValueAt(newPosition, currentID);
                int attribute = GetNextAttributeForId(currentID, currentAttribute);
                // When there is no next attribute the new row keeps its default attribute. For
                // example, with attributes [10, 20, 30], a current value of 20 gives 30, while 30
                // gives -1.
                if (attribute > -1)
                {
                    attributeFieldDefinition.SetValueAt(newPosition, attribute);
                }
            }
        }

        public SCADAConnectSimulatorFormModel NewSCADAConnectSimulatorFormModel(object ownerWindow)
        {
            return new SCADAConnectSimulatorFormModel(ApplicationModel, ownerWindow, UndoManager, UndoActionCountDelegate);
        }

        public bool IsOPCConnectionValid()
        {
            // Checks the OPC data source of the SCADAConnect simulator currently set in the
            // project.
            return OPCPublishingLibrary.IsOPCDataSourceValid(CurrentProject.DomainDataSet, OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(CurrentProject.DomainDataSet));
        }

        public OPCPublishingTagFormModel NewOPCPublishingTagFormModel()
		{
            // Opens the tag picker in batch mode against the host and server stored in the project
            // data.
            return new OPCPublishingTagFormModel(ApplicationModel, GetHost(), GetServer(), true);
		}

        public void ShowOPCConnectionInvalidMessage(object ownerWindow)
        {
            MessageBoxLibrary.ShowInfo(ownerWindow as IWin32Window, TextManager.Current["OPCPublishingConnectionInvalid"], ApplicationDescription.Label);
        }

        public void AddTags(IDictionary<string, string> tags)
        {
            // The animation starts before the try so the finally block below always stops it.
            AnimationFormManager.Current.StartAnimation(TextManager.Current["OPCPublishingAddingTags"], base.ApplicationModel.UserInterface.OwnerWindow);

            // BatchAddStarted and BatchAddEnded bracket the additions, and the finally block
            // raises the end event even if adding a row throws.
            if (BatchAddStarted != null)
            {
                BatchAddStarted(this, EventArgs.Empty);
            }
            try
            {
                IPositioningFieldDefinition tagFieldDefinition = OPCPublishingResultEditorModel.FieldDefinitionNamed("OPCPublishingResult_Tag") as IPositioningFieldDefinition;

                // Adds one new row per tag and writes only the tag value into it. The dictionary
                // key is not used.
                foreach (KeyValuePair<string, string> tag in tags)
                {
                    int position = OPCPublishingResultEditorModel.AddNew();
                    tagFieldDefinition.SetValueAt(position, tag.Value);
                }
            }
            finally
            {
                if (BatchAddEnded != null)
                {
                    BatchAddEnded(this, EventArgs.Empty);
                }
                AnimationFormManager.Current.StopAnimation();
            }
        }

        public OPCPublishingResultEditorModel OPCPublishingResultEditorModel
		            {
            get
            {
                // Lazily created, so the editor model is built against the project that is current
                // on first access.
                if (m_resultEditorModel == null)
                {
                    m_resultEditorModel = NewOPCPublishingResultEditorModel();
                }
                return m_resultEditorModel;
            }
        }

        public override string HelpId
        {
            get { return "80050"; }
        }

        private ScadaUndoManager UndoManager { get; set; }
        private UndoActionCountDelegate UndoActionCountDelegate { get; set; }
		private int ActionCount { get; set; }
        private bool WasProjectDirty { get; set; }
		
		private IDomainProject CurrentProject 
		{
            get { return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject; }
        }

        private IFeatureManager FeatureManager
        {
            get { return ((GraphicalApplicationModel)this.ApplicationModel).FeatureManager; }
        }
   
        private int GetNextAttributeForId(int elementID, int currAttribute)
		{
            string elementTypeName = string.Empty;
            // With no element the type name stays empty and is passed on as is.
            if (elementID > 0)
                elementTypeName = StandardDomainElementTypeName.GetStandardDomainElementTypeName(CurrentProject.DomainDataSet.DomainElementTypeID(elementID));

            return GetNextAttributeForElementType(elementTypeName, currAttribute);
		}

        /// <summary>
        /// Returns the attribute that follows currAttribute in the ordered list for the element
        /// type. It returns -1 when currAttribute is last or not in the list.
        /// </summary>
        private int GetNextAttributeForElementType(string domainElementTypeName, int currAttribute)
		{
            IEnumeratedField enumeratedField = CurrentProject.DomainDataSet.FieldManager.SupportElementField("PublishedAttributeType", "OPCPublishingResult") as IEnumeratedField;
            System.Collections.IList attributes = OPCPublishingLibrary.GetAttributesFor(enumeratedField, domainElementTypeName);
            for(int i = 0; i < attributes.Count; i++)
			{
                if ((int)((DictionaryEntryEx)attributes[i]).Value == currAttribute && i < attributes.Count - 1)
				{
                    return (int)((DictionaryEntryEx)attributes[i+1]).Value;
				}
			}
            return -1;
		}


        private OPCPublishingResultEditorModel NewOPCPublishingResultEditorModel()
        {                  
            // The editor model gets this form's UndoManager, so its edits reach
            // UndoManager_UndoChanged and ActionCount.
            ISupportElementManager manager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.OPCPublishingResult);
            return new OPCPublishingResultEditorModel(manager, CurrentNumericPresentationManager,
                DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject, OPCPublishingLibrary.GetCurrentSCADAConnectSimulatorID(CurrentProject.DomainDataSet));
        }


        private int[] GetValidElementTypeIDs()
        {
            // Collects the ids of the element types accepted by the target element field. These
            // limit what the pick assistor can select.
            IDomainField field = CurrentProject.DomainDataSet.FieldManager.SupportElementField("OPCPublishingResult_TargetElementID", "OPCPublishingResult") as IDomainField;
            IList<IElementType> elementTypes = ((IFieldTypeUI)field.FieldType).GetAssociatedElementTypes();

            int[] validElementTypeIDs = new int[elementTypes.Count];
            for (int i = 0; i < elementTypes.Count; i++)
            {
                validElementTypeIDs[i] = elementTypes[i].Id;
            }
            return validElementTypeIDs;
        }

        private int GetActionCount()
        {
            return ActionCount;
        }

        private void UndoManager_UndoChanged(object aobject, Syrofen.Framework.Support.UndoChangedEventArgs e)
        {               
            // Doing adds one and Undoing subtracts one. Other undo/redo types leave the count
            // unchanged.
            if (((ScadaUndoChangedEventArgs)e).UndoRedoType == UndoRedoType.Doing)
            {
                ActionCount++;
            }
            else if (((ScadaUndoChangedEventArgs)e).UndoRedoType == UndoRedoType.Undoing)
            {
                ActionCount--;
            }
        }

        private string GetHost()
        {
            return OPCPublishingLibrary.GetHost(CurrentProject.DomainDataSet);
        }

        private string GetServer()
        {
            return OPCPublishingLibrary.GetServer(CurrentProject.DomainDataSet);
        }
	}
}
