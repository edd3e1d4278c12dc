/*
 * Opens the selection-assistance forms that let a user pick features from the drawing, optionally
 * limited to a set of type IDs. Each call builds a new form, applies a find filter when a
 * non-empty ID list is given, and shows it. The helper keeps no reference to the form afterwards.
 * The application model given at construction is used only by ShowFormWithFindEx, which needs it
 * to build the form's model and throws when it is absent. The multiple-select overload instead
 * builds a form model first and shows the form through FormLibrary with an owner window.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Support.Support;
using System.Windows.Forms;

namespace Syrofen.Mapping.Support
{
    public class SelectFromDrawingAssistanceFormHelper : ISelectFromDrawingAssistanceFormHelper
    {
        /// <summary>
        /// Chains with a null application model, which every method accepts except
        /// ShowFormWithFindEx.
        /// </summary>
        public SelectFromDrawingAssistanceFormHelper() : this(null)
        {
           
        }

        public SelectFromDrawingAssistanceFormHelper(IApplicationModel applicationModel)
        {
            this.ApplicationModel = applicationModel;
        }

        private IApplicationModel ApplicationModel { get; set; }

        /// <summary>
        /// Shows the SelectFromDrawingAssistance form.
        /// </summary>
        /// <param name="singlePick"></param>
        /// <param name="featureManager"></param>
        public void ShowForm(ISinglePick singlePick, IFeatureManager featureManager)
        {
            // Passing null IDs means the find filter is never applied, so the form opens
            // unfiltered.
            ShowFormWithFind(singlePick, featureManager, null);  
        }

        /// <summary>
        /// Shows the SelectFromDrawingAssistance form.
        /// </summary>
        /// <param name="singlePick"></param>
        /// <param name="featureManager"></param>
        /// <param name="validTypeIds"></param>
        public void ShowFormWithFind(ISinglePick singlePick, IFeatureManager featureManager, int[] validTypeIds)
        {
            SelectFromDrawingAssistanceForm shapeSelectForm = new SelectFromDrawingAssistanceForm(singlePick, featureManager);


            // A null or empty ID array skips UseFind; for example, new int[0] opens the form with
            // no type restriction.
            if (validTypeIds != null && validTypeIds.Length > 0)
                shapeSelectForm.UseFind(new HmIDCollection(validTypeIds));

            shapeSelectForm.Show();
        }

        /// <summary>
        /// Shows the SelectFromDrawingAssistance form.
        /// </summary>
        /// <param name="singlePick"></param>
        /// <param name="featureManager"></param>
        /// <param name="title"></param>
        /// <param name="prompt"></param>
        /// <param name="validTypeIds"></param>
        public void ShowFormWithFind(ISinglePick singlePick, IFeatureManager featureManager, string title, string prompt, int[] validTypeIds)
        {
            // Same as the shorter overload, but the title and prompt are passed through to the
            // form.
            SelectFromDrawingAssistanceForm shapeSelectForm = new SelectFromDrawingAssistanceForm(singlePick, featureManager, title, prompt);


            if (validTypeIds != null && validTypeIds.Length > 0)
                shapeSelectForm.UseFind(new HmIDCollection(validTypeIds));

            shapeSelectForm.Show();
        }

        /// <summary>
        /// Shows the SelectFromDrawingAssistance form.
        /// </summary>
        /// <param name="singlePick"></param>
        /// <param name="featureManager"></param>
        /// <param name="validTypeIds"></param>
        /// <param name="title"></param>
        /// <param name="prompt"></param>
        /// <param name="additionalFieldNamePrompt"></param>
        /// <param name="additionalFieldNames"></param>
        /// <param name="additionalFieldDefaults"></param>
        public void ShowFormWithFindEx(ISinglePick singlePick, IFeatureManager featureManager, int[] validTypeIds, string title, string prompt, 
                                       string additionalFieldNamePrompt, string[] additionalFieldNames, object[] additionalFieldDefaults)
        {
            // Checked before any form or model is built, so a failure leaves nothing half-created.
            if (ApplicationModel == null)
                throw new Exception("ApplictionModel cannot be null when using this method (ShowFormWithFindEx).");

            // The form model pairs a fixed name string with the application model.
            SyrofenFormModel listenerModel = new SyrofenFormModel("SelectFromDrawingAssistanceFormEx", ApplicationModel);

            SelectFromDrawingAssistanceFormEx form = new SelectFromDrawingAssistanceFormEx(listenerModel, singlePick, featureManager, title, prompt,
                                                                                            additionalFieldNamePrompt, additionalFieldNames, additionalFieldDefaults);

            if (validTypeIds != null && validTypeIds.Length > 0)
                form.UseFind(new HmIDCollection(validTypeIds));


            form.Show();
        }

        public void ShowForm(IMultipleSelectEx multiSelect, IFeatureManager featureManager, int[] validTypeIds, object ownerWindow)
        {
            // Unlike the single-pick overloads, the IDs are wrapped unconditionally, with no null
            // or empty check here.
            MultiPickAssistWithQueriesFormModel multiPickModel = new MultiPickAssistWithQueriesFormModel(featureManager, multiSelect, new HmIDCollection(validTypeIds));
            MultiPickAssistWithQueriesForm form = new MultiPickAssistWithQueriesForm(multiPickModel); 

            // The owner window arrives as a plain object and is handed to FormLibrary.Show
            // unchanged.
            FormLibrary.Show(form, ownerWindow);
        }
    }
}
