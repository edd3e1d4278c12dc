using System.ComponentModel;

using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Scenarios.CalculationOptions
{
	/// <summary>
	/// EditorModel implementation for the Compute Center Calculation Option element.
	/// </summary>
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
	public class ComputeCenterPropertyGridEditorModel : GenericStormSewerCalcOptionsPropertyGridEditorModel
	{
		#region Member variables
		//********************************************** Member variables

		/// <summary>the id of the scenario this element is a part of</summary>
		private int m_intScenarioID;

		#endregion
		#region Constructors
		//********************************************** Constructors

		/// <summary>
		/// Constructor for ComputeCenterPropertyGridEditorModel.
		/// </summary>
		/// <param name="scenarioId">the id of the scenario this opitons is a part of.</param>
		/// <param name="id">the id of the IModelingElement inspected by this editor model.</param>
		/// <param name="numericalEngineTypeName">Numerical engine type name.</param>
		/// <param name="engineTypeID">The engine type ID.</param>
		/// <param name="manager">the manager this IModelingElement is part of.</param>
		/// <param name="anpm">NumericPresentationManager objecgt.</param>
		/// <param name="achannel">the manager's event channel.</param>
		/// <param name="aundomanager">The manager's undo manager.</param>
		/// <param name="project">The domain project</param>
		public ComputeCenterPropertyGridEditorModel(int scenarioId, int id, string numericalEngineTypeName,
			int engineTypeID, Syrofen.Domain.ICalculationOptionsManager manager, NumericPresentationManager anpm, 
			DomainElementEventChannel achannel, UndoManager aundomanager, 
			Syrofen.Framework.Application.IDomainProject project)
			: base(id, numericalEngineTypeName, engineTypeID,  manager, anpm, achannel, aundomanager, project)
		{
			// The scenario id is kept separately from the element id passed to the base class.
			m_intScenarioID = scenarioId;
		}



		#endregion

		#region Protected Methods
		/// <summary>
		/// Gets the field list for compute center calculation options
		/// </summary>
		/// <param name="activeEngineType">The numerical engine type id of the active calcn options</param>
		/// <returns><see cref="FieldCollection"/>Field collection representing the appropriate field list</returns>
		protected override FieldCollection GetFieldList(int activeEngineType)
		{
			// The base field list for the active engine is built first and then narrowed by
			// FieldLibrary to the compute center fields.
			return FieldLibrary.FilterFieldsForComputeCenter(base.GetFieldList(activeEngineType));
		}
	
		/// <summary>
		/// Gets a value indicating whether to include ID, Label and Notes field definitions.
		/// </summary>
		protected override bool IncludeIDLabelNotes
		{
			// The ID, Label and Notes fields are left out of this options set.
			get
			{
				return false;
			}
		}
		#endregion
	}
}
