/*
 * Opens the inflow control center for the elements currently selected in the layout.
 * GetSelectedElements groups the selection by element type, and the application's HmiProduct value
 * chooses the form model and prompt key. The user confirms through a stored-response message box.
 * On Yes, feature tracking and the context are started, the owner window is disabled and the form
 * is shown through ModelessFormRegistry; the form's FormClosed handler stops the tracking and
 * resets the context, tying that pair to the form's lifetime. On No, the context is reset and
 * false is returned.
 */
using System;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing.Control;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.Forms.InflowControlCenter;
using Syrofen.StormSewer.Application.InflowControlCenter;
using Syrofen.Framework.Support.Actions;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    /// <summary>
	/// Opens the inflow control center form.
    /// </summary>
    public class OpenInflowControlCenterAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        #region constructor

        public OpenInflowControlCenterAction(IQueryGraphicalApplicationState queryApplicationState)
            : base("OpenInflowControlCenterAction", queryApplicationState)
        {
        }
        #endregion constructor

        #region Derived methods

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
			IApplicationModel       applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject            project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // This is the default prompt key, replaced only in the branch for product values 11
            // and 4. It is passed to the message box and is used to build both text lookup keys.
            PromptKey promptKey = PromptKey.InflowControlCenterPrompt;

            // Get all the selected elements.
            ElementIdentifier[] selectedElementIdentifiers;
            layoutController.FeatureManager.GetSelectedElementIdentifiers(project, out selectedElementIdentifiers);

            // Null when nothing is selected, and that null is passed on to either form model as it
            // is.
            SelectionSetItemCollection selectedElements = GetSelectedElements(selectedElementIdentifiers);

            // Create a form model to pass to the inflow control center
            ControlCenterFormModelBase inflowControlCenterFormModel = null;

            // Values 11 and 4 select the sanitary form model and its prompt key, and every other
            // value uses the default model. Both models are given typeof(InflowControlCenterForm).
            if (applicationModel.Description.HmiProduct == 11 || applicationModel.Description.HmiProduct == 4)
            {
			    inflowControlCenterFormModel = 
                    new SanitaryInflowControlCenterFormModel(applicationModel, layoutController, selectedElements, typeof(InflowControlCenterForm));
				promptKey = PromptKey.InflowControlCenterPromptSanitary;
            }
			else
			{
                inflowControlCenterFormModel = 
                    new InflowControlCenterFormModel("InflowControlCenterFormModel", applicationModel, layoutController, selectedElements, typeof(InflowControlCenterForm));
			}

            // Ask user if they want to continue.
            DialogResult result = MessageBoxLibrary.ShowStoredResponseMessageBox(
                promptKey, DialogResult.Yes,
                (IWin32Window)applicationModel.UserInterface.OwnerWindow,
                TextManager.Current["Prompt_" + promptKey.ToString(), inflowControlCenterFormModel.Label],
                TextManager.Current["Prompt_" + promptKey.ToString()+"_Caption", inflowControlCenterFormModel.Label],
                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2);

            // Only Yes opens the form. The box is a YesNo box with Button2, the No button, passed
            // as the default. Its text and caption keys are "Prompt_" plus the key name and the
            // same plus "_Caption", each formatted with the model's Label.
            if (result == DialogResult.Yes)
            {
				// Start feature tracking for the inflow control center.
				applicationModel.LicensedFeatureSet.StartFeatureTracking(project, FeatureTrackingGUIDs.ToolsInflowControlCenter);
                // The context is set to the same GUID that tracking was started with, and the
                // FormClosed handler below undoes both.
                ContextManager.Context = FeatureTrackingGUIDs.ToolsInflowControlCenter;

				// Make the graphical editor form non-modal by disabling its owner window only.
				FormLibrary.DisableOwnerWindow(applicationModel.UserInterface.OwnerWindow);

				// Only create one instance of this form where we can, and then pass in a new form model with each show.
        		applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ModelessDialogStarted);
				// The registry receives a delegate rather than a ready form. When the delegate
				// runs, it builds the form around the form model chosen in this call, which it
				// captures together with applicationModel and project.
				ModelessFormRegistry.Current.ShowForm(project, typeof(InflowControlCenterForm), delegate() {
                    InflowControlCenterForm form = new InflowControlCenterForm(inflowControlCenterFormModel);
                    form.FormClosed += delegate(object sender, FormClosedEventArgs e)
                        { 
                            // Stops the tracking started before the form was shown and resets the
                            // context, so both end when this form closes.
                            applicationModel.LicensedFeatureSet.StopFeatureTracking(project, FeatureTrackingGUIDs.ToolsInflowControlCenter);
                            ContextManager.ResetContext();
                        };
                    return form;
                }, 
                applicationModel.UserInterface.OwnerWindow, 
                true, 
                ApplicationChangeType.ModelessDialogStarted, 
                ApplicationChangeType.ModelessDialogStopped);

                return true;
            }
            else
            {
                // No form is opened on this path, so the context is reset and false tells the
                // caller that nothing was shown.
                ContextManager.ResetContext();
                return false;
            }
        }

        /// <summary>
        /// Overrides the base method with an empty body and makes no base call.
        /// </summary>
        protected override void OnAfterExecute(IQueryGraphicalApplicationState queryApplicationState)
        {
        }

        /// <summary>
        /// Collects all the selected elements in a form that can be passed to the inflow control center.
        /// </summary>
        /// <returns>The selected elements grouped by element type, or null if nothing is selected.</returns>
        private SelectionSetItemCollection GetSelectedElements(ElementIdentifier[] elementIdentifiers)
        {
            // Separate the element identifiers by Element Type ID.
            IHmIDToObjectDictionary elementTypeIdToHmIDCollection = new HmIDToObjectHashtable(12);

            // Groups the ids by ElementTypeID. The first id of a type creates that type's
            // HmIDCollection, and later ids of the same type are appended to it. For instance,
            // types 3, 3, 5 with ids 10, 11, 20 give {3: [10, 11], 5: [20]}.
            for (int i = 0; i < elementIdentifiers.Length; i++)
            {
                if (!elementTypeIdToHmIDCollection.Contains(elementIdentifiers[i].ElementTypeID))
                {
                    elementTypeIdToHmIDCollection[elementIdentifiers[i].ElementTypeID] = new HmIDCollection();
                }

                HmIDCollection hmIDCollection = (HmIDCollection)elementTypeIdToHmIDCollection[elementIdentifiers[i].ElementTypeID];
                hmIDCollection.Add(elementIdentifiers[i].ID);
            }

            // Builds one SelectionSetItem per element type from the key and its collection, so the
            // items follow the dictionary's enumeration order.
            IHmIDToObjectDictionaryEnumerator enumerator = elementTypeIdToHmIDCollection.GetEnumerator();
            SelectionSetItemCollection selectedElements = new SelectionSetItemCollection();

            while (enumerator.MoveNext())
            {
                selectedElements.Add(new SelectionSetItem(enumerator.Int32Key, (HmIDCollection)enumerator.Value));
            }

            // An empty identifier array produces no items, and null is returned instead of an
            // empty collection.
            if (selectedElements.Count > 0)
                return selectedElements;

            return null;
        }

        #endregion Derived methods
    }
}
