/*
 * Narrows the scenario property grid to a single field: the calculation options of the data set
 * type's main numerical engine, instead of the ID, label, notes, alternatives and engine rows the
 * generic scenario grid lists.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Drawing.Control.EditorModel.Scenarios
{
	/// <summary>
	/// Summary description for GenericComputeCenterScenarioPropertyGridEditorModel.
	/// </summary>
	public class GenericComputeCenterScenarioPropertyGridEditorModel: GenericScenarioPropertyGridEditorModel
	{
		#region Constructor

		public GenericComputeCenterScenarioPropertyGridEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, int id, DomainElementEventChannel achannel, IScenarioEventChannel scenarioeventchannel, UndoManager aundomanager, string[] calculationoptionnames, int[] calculationnameids, IApplicationModel aapplicationmodel, NumericPresentationManager anpm)
			: base(aname, elementTypeID, amanager, id, achannel, scenarioeventchannel, aundomanager, calculationoptionnames, calculationnameids, aapplicationmodel, anpm)
		{
		}

		#endregion

		#region ScenarioPropertyGridEditorModelBase Overrides

		public override IList FilteredFieldDefinitions()
		{
			IList list = new ArrayList();

			string mainNumEngName = Manager.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName();

			// With no main engine name the list stays empty and the grid shows nothing; otherwise
			// the field definition is looked up by the engine type name, the same naming the base
			// class uses for engine rows.
			if (!string.IsNullOrEmpty(mainNumEngName))
			{
				list.Add(FieldDefinitionNamed(mainNumEngName));
			}

			return list;
		}
		#endregion
	}
}
