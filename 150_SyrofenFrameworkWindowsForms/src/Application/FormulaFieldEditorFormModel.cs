/*
 * The base form model for editing a formula element's expression. Begin copies the stored
 * expression into Formula, the form edits Formula, and then Ok writes it back or Cancel restores
 * it. The form's list models are created lazily and freed together in Dispose: variables (supplied
 * by the subclass), math functions, and one unit list per dimension. Validate rejects blank text,
 * then passes the expression to the library validator along with descriptors of the other new
 * formula elements, and shows a warning when validation fails.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using static Syrofen.Domain.ModelingObjects.ECEObjectsLibrary;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Domain;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Framework.Windows.Forms.Application
{
	public abstract class FormulaFieldEditorFormModel : SyrofenFormModel
	{
		/// <summary>
		/// Unit list models are cached per dimension, so repeated requests for one dimension share
		/// a single model.
		/// </summary>
		IDictionary<Dimension, UnitListViewEditorModel> UnitListViewMap
		{
			get
			{
				if (m_unitListMap == null) {
					m_unitListMap = new Dictionary<Dimension, UnitListViewEditorModel>();
				}
				return m_unitListMap;
			}
		}
		/// <summary>
		/// Created on first use by VariableListViewEditorModel through the subclass factory.
		/// </summary>
		IFormulaVariableListViewEditorModel m_listViewFields;
		IDictionary<Dimension, UnitListViewEditorModel> m_unitListMap;
		MathFunctionListViewEditorModel m_listViewFunctions;

		public abstract bool SupportsFieldSelection { get; }
		public abstract bool SupportsUnitSelection { get; }
		public abstract string VariableListLabelKey { get; }

		public FormulaFieldEditorFormModel(IApplicationModel aapplicationModel, IFormulaElement element, IFormulaElementManager formulaElementManager) : base("FormulaFieldEditorFormModel", aapplicationModel)
		{
			FormulaElement = element;
			FormulaElementManager = formulaElementManager;
		}

		public override void Begin()
		{
			Formula = FormulaElement.Expression;
			base.Begin();
		}

		public override void Ok()
		{
			// Only Ok copies the edited text back into the element.
			FormulaElement.Expression = Formula;
			base.Ok();
		}

		/// <summary>
		/// Cancel discards the edited text and resets Formula to the element's stored expression.
		/// </summary>
		public override void Cancel()
		{
			Formula = FormulaElement.Expression;
			base.Cancel();
		}

		public override void Dispose()
		{
			if (m_listViewFields != null) {
				m_listViewFields.Dispose();
			}
			m_listViewFields = null;
			// Each cached unit model is disposed before the map is cleared. Nulling the fields
			// makes the lazy getters build new models if they are used again.
			if (m_unitListMap != null && m_unitListMap.Count > 0) {
				foreach (KeyValuePair<Dimension, UnitListViewEditorModel> keyValuePair in UnitListViewMap) {
					keyValuePair.Value.Dispose();
				}
				UnitListViewMap.Clear();
			}
			m_unitListMap = null;
			if (m_listViewFunctions != null) {
				m_listViewFunctions.Dispose();
			}
			m_listViewFunctions = null;
			base.Dispose();
		}

		public virtual bool Validate(string expression, bool showMessage)
		{
			bool flag = false;
			string message = string.Empty;
			// Whitespace-only text counts as empty and fails without calling the validator.
			if (expression.Trim() == string.Empty) {
				flag = false;
				message = TextManager.Current["EmptyFormulaInvalid"];
			} else {
				IList<ECEFieldDescriptor> list = new List<ECEFieldDescriptor>();
				for (int i = 0; i < FormulaElementManager.Count; i++) {
					IFormulaElement formulaElement = FormulaElementManager[i];
					// Descriptors are collected for every other element, matched by name, that is
					// still new. They are handed to the validator along with the project's domain
					// data set.
					if (formulaElement.Name != FormulaElement.Name && formulaElement.IsNew) {
						FieldDataType dataType = (FieldDataType)formulaElement.DataType;
						list.Add(new ECEFieldDescriptor(formulaElement.Name, dataType, formulaElement.StorageUnitIndex));
					}
				}
				// The element being edited is always described as Real with its storage unit,
				// whatever its DataType is.
				ECEFieldDescriptor recipientField = new ECEFieldDescriptor(FormulaElement.Name, FieldDataType.Real, FormulaElement.StorageUnitIndex);
				flag = Syrofen.Domain.ModelingObjects.ECEObjectsLibrary.ValidateExpression(recipientField, expression, (((IProjectApplicationModel)DomainApplicationModel).ProjectManager.CurrentProject as IDomainProject).DomainDataSet, FormulaElement.ElementTypeId, list, out message);
			}
			// A failure always shows a warning with the validator's message. Success shows a
			// confirmation only when showMessage is true.
			if (!flag) {
				MessageBoxLibrary.ShowWarning(message, ApplicationModel.Description.Label);
			} else if (flag && showMessage) {
				MessageBoxLibrary.ShowInfo(ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["FormulaValidated"], ApplicationModel.Description.Label);
			}
			return flag;
		}

		public virtual QuickAttributeSelectionUserControlModel NewQuickAttributeSelectionUserControlModel()
		{
			// The base model returns null, and subclasses may override it to supply a quick
			// selection model.
			return null;
		}

		public UnitListViewEditorModel NewUnitListViewEditorModel(Dimension dimension)
		{
			// A new unit manager and list model are created only the first time a dimension is
			// requested.
			if (!UnitListViewMap.ContainsKey(dimension)) {
				UnitElementManager amanager = new UnitElementManager(dimension);
				UnitListViewEditorModel value = new UnitListViewEditorModel("UnitList", amanager);
				UnitListViewMap.Add(dimension, value);
			}
			return UnitListViewMap[dimension];
		}

		public string FunctionDescriptionAt(int index)
		{
			// Reads the description field at a row of the functions list, creating that list model
			// if needed.
			return (string)((IPositioningFieldDefinition)MathFunctionListViewEditorModel.FieldDefinitionNamed(MathExpressionFieldNames.MathFunctionDescriptionFieldName)).GetValueAt(index);
		}

		public IFormulaVariableListViewEditorModel VariableListViewEditorModel
		{
			get
			{
				if (m_listViewFields == null) {
					m_listViewFields = NewVariableListViewEditorModel();
				}
				return m_listViewFields;
			}
		}

		public MathFunctionListViewEditorModel MathFunctionListViewEditorModel
		{
			get
			{
				if (m_listViewFunctions == null) {
					m_listViewFunctions = new MathFunctionListViewEditorModel("MathFunctions", new MathFunctionElementManager());
				}
				return m_listViewFunctions;
			}
		}

		public abstract bool EditVariableDisplayUnit(Form owner, int variablePosition);

		/// <summary>
		/// Called at most once per model lifetime, by VariableListViewEditorModel. Dispose then
		/// frees the result.
		/// </summary>
		protected abstract IFormulaVariableListViewEditorModel NewVariableListViewEditorModel();

		public string Formula { get; set; }

		protected IFormulaElement FormulaElement { get; }

		protected IFormulaElementManager FormulaElementManager { get; }
	}
}
