/*
 * Shows the project's pump station elements as a table, with one 15-character column for each
 * filtered field definition, in the order they are given. Each row is labelled through a text
 * template that receives the element's ID and its label. Sorting and row-height resizing are
 * offered; column reordering and label editing are not. Editing follows the project's AllowEdit
 * setting, while adding and removing rows are always refused.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Drawing.Control.EditorModel.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Domain
{
	/// <summary>
	/// Table of the pump station elements (DomainElementType.IdahoPumpStation) of the project.
	/// The pump station models that WaterEditorModelFactory builds use it, and
	/// IdahoPumpStationAlternativeEditorModel derives from it.
	/// </summary>
	public class IdahoPumpStationTableEditorModel : GraphicalDomainElementEditorModelBase, ITableEditorModel
	{
		public IdahoPumpStationTableEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundoManager,
			IDomainProject aprojectDomain, IGraphicalParentFormUIModel parentFormUIModel)
			: base("PalettePumpStation", (int)DomainElementType.IdahoPumpStation, amanager, anpm, achannel, aundoManager, aprojectDomain, null, parentFormUIModel)
		{
			// The columns are built once, from the field definitions available when the
			// constructor body runs.
			InitializeColumnDefinitions();
		}

		/// <summary>
		/// Created on demand by the ColumnDefinitions getter, so InitializeColumnDefinitions can
		/// add to it during construction.
		/// </summary>
		private IList m_columnDefinitions;

		/// <summary>
		/// One column per field the table shows, in the order FilteredFieldDefinitions gives.
		/// </summary>
		private void InitializeColumnDefinitions()
		{
			foreach (IFieldDefinition fieldDefinition in FilteredFieldDefinitions())
			{
				ColumnDefinitions.Add(new ColumnDefinition(fieldDefinition, 15));
			}
		}

		#region ITableEditorModel Members

		public IList ColumnDefinitions
		{
			get
			{
				if (m_columnDefinitions == null)
					m_columnDefinitions = new ArrayList();

				return m_columnDefinitions;
			}
		}

		public string GetRowLabelAt(int aindex)
		{
			// The label is read by row position, not by id; the template gets the element ID and
			// the label, both as text.
			IPositioningFieldDefinition labelFieldDef = FieldDefinitionNamed("Label") as IPositioningFieldDefinition;
			return TextManager.Current["hfe.FlexTableEditorModelElementIDElementValue", ElementIdAt(aindex).ToString(), labelFieldDef.GetValueAt(aindex).ToString()];
		}

		public bool SupportsColumnLabelEditing
		{
			get { return false; }
		}

		public bool SupportsColumnReordering
		{
			get { return false; }
		}

		public bool SupportsColumnWidthResizing
		{
			get { return true; }
		}

		public bool SupportsRowHeightResizing
		{
			get { return true; }
		}

		public bool SupportsRowReordering
		{
			get { return false; }
		}

		public bool SupportsSorting
		{
			get { return true; }
		}

		#endregion

		protected override string HasCalculationMessagesNowFieldName
		{
			// The name of the results field that the base consults for whether calculation
			// messages are present.
			get { return "IdahoDomainElementResults_HasCalculationMessagesNow"; }
		}

		public override bool AllowNew
		{
			get { return false; }
		}

		public override bool AllowEdit
		{
			// The project's AllowEdit is read on every query, so a change to it takes effect
			// without rebuilding the table.
			get { return Project.AllowEdit; }
		}

		public override bool AllowRemove
		{
			get { return false; }
		}
	}
}
