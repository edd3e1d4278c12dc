/*
 * Edits the project's numeric presentation settings and the default unit system for new projects
 * as a single undoable form. Table edits are recorded into a composite undo action, which is
 * created together with the table model the first time FlexUnitsOptionsTableModel is read. Ok
 * commits the edits and registers that action with the outer undo manager if it holds anything;
 * Cancel cancels the edit and undoes the action. Both then raise a DefaultUnitSystem application
 * change.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.Framework.Application
{
	public class FlexUnitsOptionsUserControlModel : SyrofenFormModel
	{
		/// <summary>
		/// The shorter constructors take the undo manager and the numeric presentation manager from
		/// the current project, so the application model must be an IProjectApplicationModel with a
		/// current project.
		/// </summary>
		public FlexUnitsOptionsUserControlModel(IApplicationModel amodel)
			:
			this(
			amodel,
			((IProjectApplicationModel) amodel).ProjectManager.CurrentProject.UndoManager)
		{}

		public FlexUnitsOptionsUserControlModel(IApplicationModel amodel, IUndoableActionManager aundomanager)
			:
			this(
			amodel,
			((IProjectApplicationModel) amodel).ProjectManager.CurrentProject.NumericPresentationManager,
			aundomanager)
		{}

		public FlexUnitsOptionsUserControlModel(IApplicationModel amodel, NumericPresentationManager anpm,
		                                        IUndoableActionManager aundomanager)
			: base("FlexUnitsOptionsUserControlModel", amodel)
		{
			m_numericpresentationmanager = anpm;
			m_undomanager = aundomanager;
		}

		public override void Cancel()
		{
			// Reading the property first guarantees that the table model, and with it the
			// composite action, exists before UndoAction is called.
			FlexUnitsOptionsTableModel.CancelEdit();
			m_compositeundoableaction.UndoAction();

			NotifyApplicationChanged();
		}

		public override void Ok()
		{
			FlexUnitsOptionsTableModel.Commit();

			// An empty composite is not registered, so closing an unchanged form adds no undo
			// step.
			if (!m_compositeundoableaction.IsEmpty)
			{
				UndoManager.AddAction(m_compositeundoableaction);
			}

			NotifyApplicationChanged();
		}

		/// <summary>
		/// Only the table model is disposed, and only if it was ever created.
		/// </summary>
		public override void Dispose()
		{
			if (editormodel != null)
			{
				editormodel.Dispose();
			}
		}

		/// <summary>
		/// Builds a two-choice field (SI and US customary) whose default is US customary. Its
		/// attribute model is built over the project application model under the name
		/// DefaultUnitSystem, kept in a field and wrapped in the returned definition.
		/// </summary>
		public IChoiceFieldDefinition NewUnitSystemFieldDefinition()
		{
			//Unit Set Options, these are the available items in the options dropdown
			object[] unitoptions = {UnitSystem.Si, UnitSystem.UsCustomary};

			//Field Text for each option, this text will be displayed to the user
			object[] displayoptions =
				{TextManager.Current["hfa.FlexUnitsOptionsUserControlUnitSystemFieldStringSI"],
				 TextManager.Current["hfa.FlexUnitsOptionsUserControlUnitSystemFieldStringUS"]};

			//Name/Value pairs for the dropdown
			ChoiceMapping flexUnitsOptionsChoiceMapping = new ChoiceMapping(displayoptions, unitoptions);

			//Validates the unit option
			IChoiceValidater choicevalidator = new ChoiceValidater(unitoptions, true, flexUnitsOptionsChoiceMapping);

			//Defines the Unit Set option field for users
			DisconnectedAttributeDefinition attributedefinition =
				new DisconnectedAttributeDefinition(
					"DefaultUnitSystem",
					typeof(UnitSystem),
					"DefaultUnitSystem",
					Unit.None,
					choicevalidator,
					"DefaultUnitSystem",
					null,
					null,
					UnitSystem.UsCustomary);

			m_amDefaultUnitSystemForNewProjects = new
				ObjectAttributeModel(
				attributedefinition,
				this.ProjectApplicationModel,
				"DefaultUnitSystem");

			return new DefaultUnitSystemFieldDefinition(m_amDefaultUnitSystemForNewProjects, attributedefinition);
		}

		public IProjectApplicationModel ProjectApplicationModelBase
		{
			get { return base.ProjectApplicationModel; }
		}

		public FlexUnitsOptionsTableModel FlexUnitsOptionsTableModel
		{
			get
			{
				if (editormodel == null)
				{
					editormodel = NewEditorModel();
				}
				return editormodel;
			}
		}

		public NumericPresentationManager NumericPresentationManager
		{
			get { return this.m_numericpresentationmanager; }
		}

		/// <summary>
		/// Each call starts a fresh composite action and points the table model's undo manager at
		/// it, so all table edits collect there instead of going straight to the project's undo
		/// manager.
		/// </summary>
		private FlexUnitsOptionsTableModel NewEditorModel()
		{
			FlexUnitsOptionsTableModel m =
				new FlexUnitsOptionsTableModel("FlexUnitsOptions", NumericPresentationManager);
			m_compositeundoableaction =
				new CompositeUndoableAction(TextManager.Current["hfa.FlexUnitsOptionsTableEdit"]);
			m.UndoManager = m_compositeundoableaction;
			return m;
		}

		private void NotifyApplicationChanged()
		{
			ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(
				this,
				ApplicationChangeType.DefaultUnitSystem);
		}

		private IUndoableActionManager UndoManager
		{
			get { return m_undomanager; }
		}

		private CompositeUndoableAction m_compositeundoableaction;
		private FlexUnitsOptionsTableModel editormodel;
		private IField m_amDefaultUnitSystemForNewProjects;
		private NumericPresentationManager m_numericpresentationmanager;
		private IUndoableActionManager m_undomanager;
	}
}
