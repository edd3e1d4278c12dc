/*
 * Asks the user whether to open the sanitary loads control center and, on Yes, shows it as a
 * modeless form built around the current selection grouped by element type. Accepting starts
 * feature tracking, sets the application context to the same GUID and disables the owner window
 * before the registry shows the form. Closing the form stops the tracking and resets the context.
 * Declining marks the tracking as ignored, resets the context and returns false.
 */
using System;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.StormSewer.Application.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.Forms.SanitaryLoadsControlCenter;
using Syrofen.StormSewer.Support.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    public class OpenSanitaryLoadsControlCenterAction: FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenSanitaryLoadsControlCenterAction(IQueryGraphicalApplicationState queryApplicationState) 
            : base("OpenSanitaryLoadscontrolCenterAction", queryApplicationState)
        {
        }

        /// <summary>
        /// Empty, so nothing runs after execution for this action. Both branches of ExecuteImpl
        /// handle tracking and context themselves.
        /// </summary>
        protected override void OnAfterExecute(IQueryGraphicalApplicationState queryApplicationState)
        {   
        }
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            PromptKey promptKey = PromptKey.RelaunchSanitaryLoadsControlCenter;

            ElementIdentifier[] elementIdentifiers;
            layoutController.FeatureManager.GetSelectedElementIdentifiers(project, out elementIdentifiers);
            // This yields null rather than an empty collection when no elements are selected, and
            // the model receives whichever value comes back.
            SelectionSetItemCollection items = GetSelectedElements(elementIdentifiers);
            // Built ahead of the prompt because its Label fills in both the prompt's message and
            // its caption.
            SanitaryLoadControlCenterFormModel loadControlCenterFormModel = new SanitaryLoadControlCenterFormModel(applicationModel, layoutController, items, typeof(SanitaryLoadControlCenterForm));

            // The message and caption keys are the prompt key's string form prefixed with Prompt_,
            // with _Caption appended for the caption. MessageBoxDefaultButton.Button2 makes No the
            // default choice, and only Yes opens the form.
            DialogResult dialogResult = MessageBoxLibrary.ShowStoredResponseMessageBox(promptKey, DialogResult.Yes, (IWin32Window)applicationModel.UserInterface.OwnerWindow,
                                                                                      TextManager.Current[String.Concat("Prompt_", promptKey), loadControlCenterFormModel.Label],
                                                                                      TextManager.Current[String.Concat("Prompt_", promptKey, "_Caption"), loadControlCenterFormModel.Label],
                                                                                      MessageBoxButtons.YesNo,
                                                                                      MessageBoxDefaultButton.Button2);
            if (dialogResult == DialogResult.Yes)
            {
                // Tracking, context and the disabled owner window are all set up before ShowForm,
                // so they are in place before the form can be built.
                applicationModel.LicensedFeatureSet.StartFeatureTracking(project, FeatureTrackingGUIDs.ToolsSanitaryLoadControlCenter);
                ContextManager.Context = FeatureTrackingGUIDs.ToolsSanitaryLoadControlCenter;
                FormLibrary.DisableOwnerWindow(applicationModel.UserInterface.OwnerWindow);

                ModelessFormRegistry.Current.ShowForm(project, typeof (SanitaryLoadControlCenterForm), delegate
                {
                    SanitaryLoadControlCenterForm relaunchForm = new SanitaryLoadControlCenterForm(loadControlCenterFormModel);
                    // On close, tracking for the same project and GUID stops and the context
                    // resets, undoing the first two setup steps.
                    relaunchForm.FormClosed += (sender, e) =>
                                               {
                                                   applicationModel.LicensedFeatureSet.StopFeatureTracking(project, FeatureTrackingGUIDs.ToolsSanitaryLoadControlCenter);
                                                   ContextManager.ResetContext();
                                               };
                    return relaunchForm;
                }, applicationModel.UserInterface.OwnerWindow, true, ApplicationChangeType.ToolsOpenSanitaryLoadsControlCenter, ApplicationChangeType.ToolsCloseSanitaryLoadsControlCenter);
                return true; 
            }
            // On the No path the tracking mark is ignored and the context reset, so this action
            // leaves no tracking running.
            applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
            ContextManager.ResetContext();
            return false;
        }

        /// <summary>
        /// Returns the GUID that is used above for starting and stopping tracking and for the
        /// context.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ToolsSanitaryLoadControlCenter; }
        }

        /// <summary>
        /// Builds one SelectionSetItem per element type from the flat identifier array. With (type
        /// 2, ID 4), (type 3, ID 8) and (type 2, ID 9), the result holds type 2 with IDs 4 and 9
        /// and type 3 with ID 8, in the dictionary's enumeration order. No identifiers gives null.
        /// </summary>
        private SelectionSetItemCollection GetSelectedElements(ElementIdentifier[] elementIdentifiers)
        {
            IHmIDToObjectDictionary hmIDsByTypeDictionary = new HmIDToObjectHashtable(12);
            for (int i = 0; i < elementIdentifiers.Length; i++)
            {
                // A type seen for the first time gets a new ID collection, and every identifier,
                // including the first, is then added to its type's collection.
                if (!hmIDsByTypeDictionary.Contains(elementIdentifiers[i].ElementTypeID))
                {
                    hmIDsByTypeDictionary[elementIdentifiers[i].ElementTypeID] = new HmIDCollection();
                }
                HmIDCollection hmIDs = (HmIDCollection)hmIDsByTypeDictionary[elementIdentifiers[i].ElementTypeID];
                hmIDs.Add(elementIdentifiers[i].ID);
            }

            IHmIDToObjectDictionaryEnumerator enumerator = hmIDsByTypeDictionary.GetEnumerator();
            SelectionSetItemCollection selectionSet = new SelectionSetItemCollection();

            while (enumerator.MoveNext())
            {
                selectionSet.Add(new SelectionSetItem(enumerator.Int32Key, (HmIDCollection)enumerator.Value));
            }

            if (selectionSet.Count > 0)
            {
                return selectionSet;
            }
            else
            {
                return null;
            }

        }

    }
}
