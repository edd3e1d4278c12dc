/*
 * Serves as the data source for the post-calculation processor form and opens that form. Execute
 * clears the cached field lists, builds a form model around the project's post-calculation element
 * and this object, and shows the form. The form calls back for time-step choices and for input and
 * output field lists. Input fields are real-valued time-variant result fields that hold results in
 * the chosen scenario. Output fields are real-valued domain fields of a non-standard type. Both
 * lists are sorted by label and cached until cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Application;
using Syrofen.Mapping.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Mapping.Support
{
   /**
   MVC 1.1 compliant - considered part of the Model
   There are pieces of interface code, notably GetTimeChoices()
   **/
   public class PostCalculationProcessor : IPostCalculationProcessorData
   {
      // Cached data
      private FieldCollection m_postCalculationProcessorInputFields = null;
      /// <summary>
      /// Each choice list is built from the matching field collection, so choice i always refers to
      /// field i.
      /// </summary>
      private IList m_postCalculationProcessorInputFieldChoices = null;
      private FieldCollection m_postCalculationProcessorOutputFields = null;
      private IList m_postCalculationProcessorOutputFieldChoices = null;
      // Data
      private PostCalculationProcessorFormModel m_postCalculationProcessorFormModel = null;
      private IApplicationModel m_applicationModel;
      private IDomainProject m_project;
      private SyrofenParentFormUIModelBase m_uiModel;
      // Transient elements
      private PostCalculationProcessorElement m_pcpElement = null;

      /// <summary>
      /// Only stores references. Field lists, choices and the post-calculation element are built
      /// lazily on first access.
      /// </summary>
      public PostCalculationProcessor(IApplicationModel applicationModel, IDomainProject project, SyrofenParentFormUIModelBase uiModel)
      {
         m_applicationModel = applicationModel;
         m_project = project;
         m_uiModel = uiModel;
      }

      /// <summary>
      /// Clears the caches before building the model, so the form sees fields for the current
      /// scenario and current field definitions. The model field is set before the form is shown
      /// because the form-opening method reads it from there.
      /// </summary>
      public void Execute()
      {
         // need to clear caches
         ClearPostCalculationProcessorCaches();

         // create a new form model
         PostCalculationProcessorFormModel pcpFormModel = NewPostCalculationProcessorFormModel();
         // set this to the object cached in the result...
         m_postCalculationProcessorFormModel = pcpFormModel;
         PostCalculationProcessorFormModel_ResultingSelectionCount(PostCalculationElement.ElementIDs.Count);
      }

      /* 
      interface data methods - to provide data for the forms, and/or to set the choice collections for the form
      MVC 1.1 - could be considered part of the Model, but keep the conversion to UI stuff here...
     */
      public virtual IList GetTimeChoices()
      {
         // Each entry's value is the time step index. Its text is the step time converted from
         // seconds to the display unit of the named formatter. Example: steps {0, 3600} give
         // entries with values 0 and 1.
         double[] seconds = GetTimeStepsInSeconds();

         NumericFormatter formatter = Project.NumericPresentationManager[Syrofen.Framework.Support.NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PostCalculationProcessorPipeUpstreamDepth)];
         NumericConversionHandler conversionHandler = new NumericConversionHandler(Unit.Seconds, formatter);

         IList list = new ArrayList(seconds.Length);
         if (seconds.Length != 0)
         {
            for (int i = 0; i < seconds.Length; i++)
            {
               list.Add(new DictionaryEntryEx(
                  TextManager.Current["PostCalculationProcessorTime",
                     conversionHandler.ViewStringFromStorageDouble(seconds[i]),
                     formatter.DisplayUnit.Label],
                  i));
            }
         }
         else
         {
            // With no time steps there is a single "none" entry with value 0, so the list is never
            // empty.
            list.Add(new DictionaryEntryEx(
               TextManager.Current["none"],
               0));
         }

         return list;
      }

      /// <summary>
      /// Returns an empty array when no scenario id of at least 1 is available. Otherwise it asks
      /// the numerical engine that the scenario names for its result record for the scenario's time
      /// steps.
      /// </summary>
      public virtual double[] GetTimeStepsInSeconds()
      {
         int currentScenarioID = GetActiveScenarioID();
         if (currentScenarioID < 1)
         {
            return new double[0];
         }

         IScenario scenario = (IScenario)(Project.DomainDataSet.ScenarioManager.Element(currentScenarioID));
         string numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
         double[] simulationTimeStepsInSeconds = Project.DomainDataSet.NumericalEngine(numericalEngineTypeName).ResultDataConnection.TimeStepsInSeconds(currentScenarioID);
         return simulationTimeStepsInSeconds;
      }

      public FieldCollection GetInputFields(IField field, out int index)
      {
         FieldCollection fields = PostCalculationProcessorInputFields;
         // The index is where the field sits in the cached, label-sorted collection. A null field
         // or a field that is not present gives 0, which selects the first entry.
         index = GetPostCalculationProcessorFieldIndex(fields, field);
         return fields;
      }

      public FieldCollection GetOutputFields(IField field, out int index)
      {
         FieldCollection fields = PostCalculationProcessorOutputFields;
         index = GetPostCalculationProcessorFieldIndex(fields, field);
         return fields;
      }

      public IList GetInputFieldChoices()
      {
         return PostCalculationProcessorInputFieldChoices;
      }

      public IList GetOutputFieldChoices()
      {
         return PostCalculationProcessorOutputFieldChoices;
      }


      public void OpenUDXManager()
      {
         // Does nothing when the processor was built without a UI model.
         if (UIModel != null)
         {
            UIModel.ExecuteCommand(CommandType.UserDataExtensions);
         }
      }

      /**
      handle referencing scenarios labels
      **/
      public string ScenarioLabelFor(int id)
      {
         // Id 0, or an id the scenario manager does not have, gives "<unknown>" instead of
         // throwing.
         if (id == 0 || !Project.DomainDataSet.ScenarioManager.Exists(id)) return "<unknown>";

         return (Project.DomainDataSet.ScenarioManager.Element(id).Label);
      }

      /// <summary>
      /// Only nulls the caches. Each list is rebuilt on its next access, so a changed scenario or
      /// changed field definitions take effect.
      /// </summary>
      public void ResetInputAndOutputFields()
      {
         m_postCalculationProcessorInputFields = null;
         m_postCalculationProcessorInputFieldChoices = null;
         m_postCalculationProcessorOutputFields = null;
         m_postCalculationProcessorOutputFieldChoices = null;
      }

      /// <summary>
      /// The cached input fields depend on the scenario. After changing it,
      /// ResetInputAndOutputFields must run, or the old scenario's list is still returned.
      /// </summary>
      public void SetActiveScenarioID(int scenarioID)
      {
         ActiveScenarioID = scenarioID;
      }

      /**
       * procedurally, determine a scenarioId, starting with the active scenario information
       */ 
      public virtual int GetActiveScenarioID()
      {
         // if a valid id hasn't been initialized, try to find the active scenario...if possible
         if (ActiveScenarioID == 0)
         {
            // A stored id of 0 means "not set" and falls back to the project's active scenario.
            // Any non-zero stored id, including a negative one, is returned unchanged.
            return Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
         }
         // use the active one...
         return ActiveScenarioID;
      }

      public int GetCurrentScenarioID()
      {
         // Always reads the project's active scenario and ignores any id set through
         // SetActiveScenarioID.
         return Project.DomainDataSet.ScenarioManager.ActiveScenarioID;
      }

      #region abstract interface for subclasses to at least override for a concrete implementation

      protected virtual PostCalculationProcessorFormModel NewPostCalculationProcessorFormModel()
      {
         // Calls NewPostCalculationProcessorElement separately from the PostCalculationElement
         // getter. Both return whatever an override returns, so the two must agree.
         return new PostCalculationProcessorFormModel(ApplicationModel,
            Project,
            NewPostCalculationProcessorElement(),
            this,
            GetPostCalculationProcessorValidElementTypeIDs());
      }

      protected virtual FieldCollection GetPostCalculationProcessorInputFields()
      {
         IDomainDataSet domainDataSet = Project.DomainDataSet;
         int scenarioID = GetActiveScenarioID();

         // Collects one element manager for each domain element type, so fields from every type
         // are joined into one union.
         DomainElementTypeCollection domainElementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
         IModelingElementManager[] managers = new IModelingElementManager[domainElementTypes.Count];
         for (int i = 0; i < domainElementTypes.Count; i++)
         {
            managers[i] = domainDataSet.DomainElementManager(domainElementTypes[i].Id);
         }

         FieldCollection fields = FieldLibrary.GetFieldsUnion(managers, true, true);
         fields = FieldLibrary.GetFilteredFields(fields, FieldDataType.Real);

         FieldCollection pcpFields = new FieldCollection();
         for (int i = 0; i < fields.Count; i++)
         {
            // Only time-variant result fields that report results for the chosen scenario are
            // kept, so the list changes when the scenario changes or is recalculated.
            if (fields[i] is IResultTimeVariantField && ((IResultTimeVariantField)fields[i]).HasResults(scenarioID))
            {
              pcpFields.Add(fields[i]);
            }
         }

         string[] labels = new string[pcpFields.Count];
         IField[] resultFields = new IField[pcpFields.Count];
         for (int i = 0; i < pcpFields.Count; i++)
         {
            labels[i] = GetDisplayLabelForField(pcpFields[i]);
            resultFields[i] = pcpFields[i];
         }
         // Array.Sort with two arrays sorts the labels and reorders the fields the same way.
         // Example: labels ("Velocity", "Depth") put the Depth field first.
         Array.Sort(labels, resultFields);
         pcpFields = new FieldCollection(resultFields);

         return pcpFields;
      }

      protected virtual FieldCollection GetPostCalculationProcessorOutputFields()
      {
         IDomainDataSet domainDataSet = Project.DomainDataSet;
         DomainElementTypeCollection domainElementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
         IModelingElementManager[] managers = new IModelingElementManager[domainElementTypes.Count];
         for (int i = 0; i < domainElementTypes.Count; i++)
         {
            managers[i] = domainDataSet.DomainElementManager(domainElementTypes[i].Id);
         }

         // Same union as for input fields but with the first flag false, followed by the real-type
         // filter.
         FieldCollection fields = FieldLibrary.GetFieldsUnion(managers, false, true);
         fields = FieldLibrary.GetFilteredFields(fields, FieldDataType.Real);

         FieldCollection pcpFields = new FieldCollection();
         for (int i = 0; i < fields.Count; i++)
         {
            IDomainField domainField = fields[i] as IDomainField; // WARNING: this could still be a result...
            // Keeps only fields that cast to IDomainField and whose type is not a standard type.
            if (domainField != null && !domainField.FieldType.IsStandardType)
            {
               pcpFields.Add(fields[i]);
            }
         }

         string[] labels = new string[pcpFields.Count];
         IField[] resultFields = new IField[pcpFields.Count];
         for (int i = 0; i < pcpFields.Count; i++)
         {
            labels[i] = pcpFields[i].Label;
            resultFields[i] = pcpFields[i];
         }
         Array.Sort(labels, resultFields);
         pcpFields = new FieldCollection(resultFields);

         return pcpFields;
      }

      protected virtual PostCalculationProcessorElement NewPostCalculationProcessorElement()
      {
         // Returns the project's own post-calculation element, not a new one. The cast throws
         // InvalidCastException if the project is not an IMappingProject.
         return ((IMappingProject)Project).PostCalculationProcessor;
      }

      protected virtual IDomainDataSet GetCurrentDomainDataSet()
      {
         return Project.DomainDataSet;
      }

      protected virtual HmIDCollection GetPostCalculationProcessorValidElementTypeIDs()
      {
         IDomainDataSet domainDataSet = Project.DomainDataSet;
         // Every domain element type in the data set is accepted; subclasses can narrow this list.
         DomainElementTypeCollection domainElementTypes = domainDataSet.DomainDataSetType().DomainElementTypes(false);
         HmIDCollection validElementTypeIds = new HmIDCollection(domainElementTypes.Count);
         for (int i = 0; i < domainElementTypes.Count; i++)
         {
            validElementTypeIds.Add(domainElementTypes[i].Id);
         }
         return validElementTypeIds;
      }

      /**
       * used to set the label for fields to be displayed in the UI, since we don't set the FieldInfo object...
       */
      protected virtual string GetDisplayLabelForField(IField field)
      {
         // Subclasses can override this to change the labels used for both sorting the input
         // fields and all choice texts.
         return field.Label;
      }

      #endregion

      #region protected methods

      protected PostCalculationProcessorElement PostCalculationElement
      {
         get
         {
            // Created once per processor and then reused.
            if (m_pcpElement == null)
            {
               m_pcpElement = NewPostCalculationProcessorElement();
            }
            return m_pcpElement;
         }
      }

      protected IApplicationModel ApplicationModel
      {
         get
         {
            return m_applicationModel;
         }
      }

      protected IDomainProject Project
      {
         get
         {
            return m_project;
         }
      }

      protected SyrofenParentFormUIModelBase UIModel
      {
         get
         {
            return m_uiModel;
         }
      }

      protected PostCalculationProcessorFormModel PostCalculationProcessorFormModel
      {
         get
         {
            return m_postCalculationProcessorFormModel;
         }
      }


      #endregion

      #region private code

      private FieldCollection PostCalculationProcessorInputFields
      {
         get
         {
            // Built on first access and kept until one of the clear methods sets it to null.
            if (m_postCalculationProcessorInputFields == null)
            {
               m_postCalculationProcessorInputFields = GetPostCalculationProcessorInputFields();
            }
            return m_postCalculationProcessorInputFields;
         }
      }

      private FieldCollection PostCalculationProcessorOutputFields
      {
         get
         {
            if (m_postCalculationProcessorOutputFields == null)
            {
               m_postCalculationProcessorOutputFields = GetPostCalculationProcessorOutputFields();
            }
            return m_postCalculationProcessorOutputFields;
         }
      }

      private IList PostCalculationProcessorInputFieldChoices
      {
         get
         {
            if (m_postCalculationProcessorInputFieldChoices == null)
            {
               // Built from the same cached field collection, so the choice indexes match the
               // field positions.
               m_postCalculationProcessorInputFieldChoices = GetPostCalculationProcessorFieldChoices(PostCalculationProcessorInputFields);
            }
            return m_postCalculationProcessorInputFieldChoices;
         }
      }

      private IList PostCalculationProcessorOutputFieldChoices
      {
         get
         {
            if (m_postCalculationProcessorOutputFieldChoices == null)
            {
               m_postCalculationProcessorOutputFieldChoices = GetPostCalculationProcessorFieldChoices(PostCalculationProcessorOutputFields);
            }
            return m_postCalculationProcessorOutputFieldChoices;
         }
      }

      /// <summary>
      /// Starts at 0, which GetActiveScenarioID treats as "use the project's active scenario".
      /// </summary>
      private int ActiveScenarioID
      {
         get;
         set;
      }

      private int GetPostCalculationProcessorFieldIndex(FieldCollection fields, IField field)
      {
         int result = 0;
         if (fields != null && fields.Count > 0 && field != null)
         {
            // Linear search by Id that stops at the first match.
            for (int i = 0; i < fields.Count; i++)
            {
               if (field.Id == fields[i].Id)
               {
                  result = i;
                  break;
               }
            }
         }
         return result;
      }

      private IList GetPostCalculationProcessorFieldChoices(FieldCollection fields)
      {
         // A null or empty collection still yields one "none" entry with value 0. Callers cannot
         // use the choice count to tell whether any fields exist.
         if (fields != null && fields.Count > 0)
         {
            ArrayList result = new ArrayList(fields.Count);
            for (int i = 0; i < fields.Count; i++)
            {
               result.Add(new DictionaryEntryEx(GetDisplayLabelForField(fields[i]), i));
            }
            return result;
         }
         else
         {
            ArrayList emptyResult = new ArrayList(1);
            emptyResult.Add(new DictionaryEntryEx(TextManager.Current["none"], 0));
            return emptyResult;
         }
      }


      protected virtual void PostCalculationProcessorFormModel_ResultingSelectionCount(int count)
      {
         PostCalculationProcessorForm post = new PostCalculationProcessorForm(m_postCalculationProcessorFormModel);
         // The owner window is disabled before the form is shown. The form gets the model through
         // its constructor.
         FormLibrary.DisableOwnerWindow(ApplicationModel.UserInterface.OwnerWindow);
         FormLibrary.Show(post, ApplicationModel.UserInterface.OwnerWindow);

         // and apparently, set this back to null (which is what happens in the legacy version of the code)
         m_postCalculationProcessorFormModel = null;
      }

      private void ClearPostCalculationProcessorCaches()
      {
         // Clears the same four caches as ResetInputAndOutputFields.
         m_postCalculationProcessorInputFields = null;
         m_postCalculationProcessorInputFieldChoices = null;
         m_postCalculationProcessorOutputFields = null;
         m_postCalculationProcessorOutputFieldChoices = null;
      }
      #endregion
   }
}
