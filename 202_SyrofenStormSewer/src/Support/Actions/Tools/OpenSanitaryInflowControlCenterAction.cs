/*
 * Asks the user whether to open the sanitary inflow control center and, on Yes, shows it as a
 * modeless form seeded with the currently selected elements grouped by element type. Accepting
 * starts feature tracking, sets the application context and disables the owner window, and the
 * form's FormClosed handler reverses all three. Declining tells the licensed feature set to ignore
 * the tracking mark, resets the context and returns false.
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
using Syrofen.StormSewer.Application.InflowControlCenter;
using Syrofen.StormSewer.Forms.InflowControlCenter;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    public class OpenSanitaryInflowControlCenterAction: FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenSanitaryInflowControlCenterAction(IQueryGraphicalApplicationState queryApplicationState) 
            : base("OpenSanitaryInflowControlCenterAction", queryApplicationState)
        {
        }

        /// <summary>
        /// Left empty, so no post-execution step runs for this action. ExecuteImpl does its own
        /// tracking and context cleanup on both paths.
        /// </summary>
        protected override void OnAfterExecute(IQueryGraphicalApplicationState queryApplicationState)
        {   
        }
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            PromptKey promptKey = PromptKey.RelaunchSanitaryInflowControlCenter;

            ElementIdentifier[] elementIdentifiers;
            layoutController.FeatureManager.GetSelectedElementIdentifiers(project, out elementIdentifiers);
            // This is null when nothing is selected, so the form model can receive no selection at
            // all rather than an empty collection.
            SelectionSetItemCollection items = GetSelectedElements(elementIdentifiers);
            // The model is built before the prompt because its Label is used in both the prompt's
            // message and its caption.
            SanitaryInflowControlCenterFormModel inflowControlCenterFormModel= new SanitaryInflowControlCenterFormModel(applicationModel, layoutController, items, typeof(InflowControlCenterForm));

            // The text keys are the prompt key's string form prefixed with Prompt_, with _Caption
            // appended for the caption, and each is formatted with the model label. Button2 makes
            // No the default button, and only Yes leads on to the form.
            DialogResult DialogResult = MessageBoxLibrary.ShowStoredResponseMessageBox(promptKey, DialogResult.Yes, (IWin32Window)applicationModel.UserInterface.OwnerWindow,
                                                                                      TextManager.Current[String.Concat("Prompt_", promptKey), inflowControlCenterFormModel.Label],
                                                                                      TextManager.Current[String.Concat("Prompt_", promptKey, "_Caption"), inflowControlCenterFormModel.Label],
                                                                                      MessageBoxButtons.YesNo,
                                                                                      MessageBoxDefaultButton.Button2);
            if (DialogResult == DialogResult.Yes)
            {
                applicationModel.LicensedFeatureSet.StartFeatureTracking(project, FeatureTrackingGUIDs.ToolsInflowControlCenter);
                ContextManager.Context = FeatureTrackingGUIDs.ToolsInflowControlCenter;
                // The owner window stays disabled while the form is open and is re-enabled only by
                // FormClosed, so these two calls must stay paired.
                FormLibrary.DisableOwnerWindow(applicationModel.UserInterface.OwnerWindow);

                ModelessFormRegistry.Current.ShowForm(project, typeof (InflowControlCenterForm), delegate
                {
                    InflowControlCenterForm relaunchForm = new InflowControlCenterForm(inflowControlCenterFormModel);
                    // Closing the form stops the tracking begun above, resets the context and
                    // re-enables the owner window, undoing the three setup steps.
                    relaunchForm.FormClosed += (sender, e) =>
                                               {
                                                   applicationModel.LicensedFeatureSet.StopFeatureTracking(project, FeatureTrackingGUIDs.ToolsInflowControlCenter);
                                                   ContextManager.ResetContext();
                                                   FormLibrary.EnableOwnerWindow(applicationModel.UserInterface.OwnerWindow);
                                               };
                    return relaunchForm;
                }, applicationModel.UserInterface.OwnerWindow, true, ApplicationChangeType.ToolsDisplayInflowControlCenter, ApplicationChangeType.ToolsCloseInflowControlCenter);
                return true; 
            }
            // On the No path the tracking mark is ignored and the context reset, so this action
            // leaves no tracking running.
            applicationModel.LicensedFeatureSet.IgnoreFeatureTrackingMark();
            ContextManager.ResetContext();
            return false;
        }

        /// <summary>
        /// Returns the same GUID that is used above to start and stop tracking and to set the
        /// context.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ToolsInflowControlCenter; }
        }

        /// <summary>
        /// Groups the selected identifiers by element type ID into one SelectionSetItem per type.
        /// For example, (type 5, ID 10), (type 5, ID 11) and (type 7, ID 3) yield two items: type 5
        /// with IDs 10 and 11, and type 7 with ID 3. Items follow the dictionary's enumeration
        /// order, and an empty array yields null.
        /// </summary>
        private SelectionSetItemCollection GetSelectedElements(ElementIdentifier[] elementIdentifiers)
        {
            IHmIDToObjectDictionary hmIDsByTypeDictionary = new HmIDToObjectHashtable(12);
            for (int i = 0; i < elementIdentifiers.Length; i++)
            {
                // The first identifier of each type creates that type's ID collection, and later
                // identifiers of the same type append to it.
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
