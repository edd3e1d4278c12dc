using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.UserDataExtensions.EditorModel;
using Syrofen.UserDataExtensions.Domain;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using ECEFieldDescriptor = Syrofen.Domain.ModelingObjects.ECEObjectsLibrary.ECEFieldDescriptor;

namespace Syrofen.UserDataExtensions.Application
{
   /// <summary>
   /// Form model for the Formula field editor.  Holds the existing formula, a list
   /// of available functions, and a list of available fields.
   /// </summary>
   public class FormulaFieldEditorFormModel : SyrofenFormModel
   {
      private UDXElement m_udxElement;
      private UDXElementManager m_udxElementManager;
      private UDXFieldListViewEditorModel m_listViewFields;
      private IDictionary<Dimension, UnitListViewEditorModel> m_unitListMap;
      private MathFunctionListViewEditorModel m_listViewFunctions;
      private string m_stringFormula;       

      #region Constructor/Destructor

      /// <summary>
      /// Initializes a new instance of the <see cref="FormulaFieldEditorFormModel"/> class.
      /// </summary>
      public FormulaFieldEditorFormModel(IApplicationModel aapplicationModel,
         UDXElement udxElement,
         UDXElementManager udxManager)
         : base("FormulaFieldEditorFormModel", aapplicationModel)
      {
         m_udxElement = udxElement;
         m_udxElementManager = udxManager;
      }

      public override void Begin()
      {
         // Copies the stored expression into Formula so the editor works on a copy until Ok writes
         // it back.
         Formula = UDXElement.Expression;
         base.Begin();
      }

      public override void Ok()
      {
         UDXElement.Expression = Formula;
         base.Ok();
      }

      public override void Cancel()
      {
         // Cancel discards the edited Formula and restores the stored expression, so the element
         // keeps its original value.
         Formula = UDXElement.Expression;
         base.Cancel();
      }

      public override void Dispose()
      {
         // Dispose the loaded elements in our element managers.
         if (m_listViewFields != null)
         {
            m_listViewFields.Dispose();
         }
         m_listViewFields = null;

         // Each cached unit list model is disposed before the map is cleared, because the map is
         // the only reference held to them.
         if (m_unitListMap != null && m_unitListMap.Count > 0)
         {
            foreach (KeyValuePair<Dimension, UnitListViewEditorModel> vm in UnitListViewMap)
            {
               vm.Value.Dispose();
            }

            UnitListViewMap.Clear();
         }
         m_unitListMap = null;

         if (m_listViewFunctions != null)
         {
            m_listViewFunctions.Dispose();
         }
         m_listViewFunctions = null;

         base.Dispose();
      }

      #endregion

      #region Method

      /// <summary>
      /// Validates the given expression.  Always shows a warning if the expression is invalid, and
      /// shows a confirmation if it is valid and showMessage was passed in.
      /// </summary>
      public bool Validate(string expression, bool showMessage)
      {
         bool validatedExpression = false;
         string validateStatus = String.Empty;

         // Trim on a null expression throws, so callers must pass a non-null string; whitespace
         // alone counts as empty.
         if (expression.Trim() == String.Empty)
         {
            // no text in formula is not valid
            validatedExpression = false;
            validateStatus = TextManager.Current["EmptyFormulaInvalid"];
         }
         else
         {
            // get other fields to test in this expression
            IList<ECEFieldDescriptor> fieldsToValidate = new List<ECEFieldDescriptor>();

            for (int i = 0; i < UDXElementManager.Count; i++)
            {
               UDXElement element = (UDXElement)UDXElementManager.Elements()[i];

               // Other fields are matched by name, so a different element sharing the edited name
               // is also left out.
               bool add = (element.Name != UDXElement.Name);  // don't add the one we are trying to edit to the list of items to validate against.
               // Only new, unsaved fields are passed in, so a formula may refer to fields created
               // in the same session.
               if (add && element.IsNew) // only validating against fields/elements that are new
               {
                  FieldDataType currentType = (FieldDataType)element.DataType;

                  // if the data type is Integer convert it to double for validation purposes.
                  if (element.DataType == (int)Syrofen.Support.Support.FieldDataType.Integer)
                  {
                     currentType = Syrofen.Support.Support.FieldDataType.Real;
                  }

                  fieldsToValidate.Add(new ECEFieldDescriptor(element.Name, currentType, element.StorageUnitIndex));
               }
            }

            // field itself for validation purposes
            ECEFieldDescriptor fieldInEditing = new ECEFieldDescriptor(UDXElement.Name,
               Syrofen.Support.Support.FieldDataType.Real, 
               UDXElement.StorageUnitIndex);

            // go validate the formula
            validatedExpression = ECEObjectsLibrary.ValidateExpression(fieldInEditing, expression,
               (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet,
               UDXElement.ElementTypeId, fieldsToValidate, out validateStatus);
         }


         // if not validated always show a message
         if (!validatedExpression)
         {
            // Failure always shows a warning; showMessage controls only the success message.
            MessageBoxLibrary.ShowWarning(validateStatus, ApplicationModel.Description.Label);
         }
         else if (validatedExpression & showMessage)
         {
            MessageBoxLibrary.ShowInfo((System.Windows.Forms.IWin32Window)ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["FormulaValidated"], ApplicationModel.Description.Label);
         }

         return validatedExpression;
      }

      /// <summary>
      /// Creates a new unit list view editor model (or gets an existing one from than map) 
      /// for the given dimension.
      /// </summary>
      /// <param name="dimension">The dimension.</param>
      public UnitListViewEditorModel NewUnitListViewEditorModel(Dimension dimension)
      {
         // One model per dimension is cached, so repeat requests share the same instance and its
         // units are loaded only once.
         if (!UnitListViewMap.ContainsKey(dimension))
         {
            UnitListViewMap.Add(dimension, new UnitListViewEditorModel("UnitList",
               new UnitElementManager(dimension)));
         }

         return UnitListViewMap[dimension];
      }


      /// <summary>
      /// Retreives the currently selected function description based on the selected index.
      /// </summary>
      /// <param name="index"></param>
      /// <returns></returns>
      public string FunctionDescriptionAt(int index)
      {
         // Reads the description column by row index, so the index must be a row of the function
         // list.
         IPositioningFieldDefinition fd = (IPositioningFieldDefinition)MathFunctionListViewEditorModel.FieldDefinitionNamed(Syrofen.UserDataExtensions.Domain.FieldNames.MathFunctionDescriptionFieldName);
         return (string)fd.GetValueAt(index);
      }

      /// <summary>
      /// Uses the standard unit formatter for the given field to create a new NumericFormatterEditorModel
      /// (this allows the display of the standard formatting to show in the editor).
      /// </summary>
      /// <param name="field">The field.</param>
      /// <returns></returns>
      public NumericFormatterFormModel NewNumericFormatterFormModel(IField field)
      {
         NumericFormatter standard = 
            ((UDXApplicationModel)base.ApplicationModel).UDXNumericPresentationManager[((IDomainField)field).FieldType.NumericFormatterName];

         NumericPresentationManager pm = new NumericPresentationManager();
         // A throwaway presentation manager with one formatter (id 1) copies the standard format
         // code and digits, so edits in the form leave the shared formatter untouched.
         NumericFormatter f = new NumericFormatter(1, field.Name, UnitConversionManager.Current.UnitAt(((IUnitizedField)field).StorageUnitIndex),
            standard.FormatCode, standard.DecimalDigits, false, field.Label);

         pm.AddFormatter(f);

         NumericFormatterFormModel numberModel = new NumericFormatterFormModel(ApplicationModel,
            new NumericFormatterEditorModel(field.Name, pm, 1),
            new UndoManager(1));

         return numberModel;
      }

      /// <summary>
      /// Creates a QuickAttributeSelectionUserControlModel populated with the fields
      /// of the field list view editor model.
      /// </summary>
      /// <returns>A populated QuickAttributeSelectionUserControlModel</returns>
      public Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel 
         NewQuickAttributeSelectionUserControlModel()
      {
         // Copies the fields into a new collection sized to match, so the quick selection model
         // holds its own list.
         FieldCollection fields = new FieldCollection(FieldListViewEditorModel.Fields.Count);
         for (int i = 0; i < FieldListViewEditorModel.Fields.Count; i++)
         {
            fields.Add((IField)FieldListViewEditorModel.Fields[i]);
         }

         return new Syrofen.Framework.Windows.Forms.Application.QuickAttributeSelectionUserControlModel(this.DomainApplicationModel,
            fields);
      }

      #endregion

      #region Properties

      /// <summary>
      /// Gets the supported list view fields.
      /// </summary>
      public UDXFieldListViewEditorModel FieldListViewEditorModel
      {
         get
         {
            if (m_listViewFields == null)
            {
               // Built on first access from the current project's data set, so a project must be
               // open by then.
               m_listViewFields = NewFieldListViewEditorModel();
            }

            return m_listViewFields;
         }
      }

      /// <summary>
      /// Gets the math functions for the element manager.
      /// </summary>
      public MathFunctionListViewEditorModel MathFunctionListViewEditorModel
      {
         get
         {
            if (m_listViewFunctions == null)
            {
               m_listViewFunctions = new MathFunctionListViewEditorModel("MathFunctions",
                  new MathFunctionElementManager());
            }

            return m_listViewFunctions;
         }
      }

      public override string Label
      {
         get
         {
            // The label text is formatted with the field label and the localized name of its
            // element type.
            return TextManager.Current[Name, new string[] { UDXElement.Label, 
               TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(UDXElement.ElementTypeId)]}];
         }
      }
      
      /// <summary>
      /// Gets or sets the formula.
      /// </summary>
      public string Formula
      {
         get { return m_stringFormula; }
         set { m_stringFormula = value; }
      }

      #endregion

      #region Private

      /// <summary>
      /// Factory method constructing a new UDXFieldListViewEditorModel containing the elements of 
      /// the project belonging to the type handled by this form model. Users of
      /// the class are responsible for disposing of the new instance.
      /// </summary>
      private UDXFieldListViewEditorModel NewFieldListViewEditorModel()
      {
         //Collect the supported fields and results and add it to the list.
         IDomainDataSet dataSet = (DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet;
         // Fields listed are those of the element type the UDX manager extends, including result
         // fields.
         IDomainElementManager elementManager = dataSet.DomainElementManager(UDXElementManager.ElementTypeId);

         return new UDXFieldListViewEditorModel(elementManager.SupportedFields(),
            elementManager.SupportedResultFields(),
            (ApplicationModel as UDXApplicationModel).UDXNumericPresentationManager);
      }

      #endregion

      #region Private Properties

      /// <summary>
      /// Gets the currently selected UDXElement.
      /// </summary>
      private UDXElement UDXElement
      {
         get { return m_udxElement; }
      }
      
      /// <summary>
      /// Unit list map based on the active dimension.
      /// </summary>
      private IDictionary<Dimension, UnitListViewEditorModel> UnitListViewMap
      {
         get
         {
            if (m_unitListMap == null)
            {
               // Created on first use; Dispose sets it back to null after disposing its models.
               m_unitListMap = new Dictionary<Dimension, UnitListViewEditorModel>();
                  
            }

            return m_unitListMap;
         }
      }

      /// <summary>
      /// Gets the view element manager.
      /// </summary>
      private UDXElementManager UDXElementManager
      {
         get { return m_udxElementManager; }
      }

      #endregion
   }
}
