/*
 * Table editor model for the gravity-structure design settings of elements in an alternative. It
 * shows eight fixed design columns and no result columns. It refuses new rows, allows removal, and
 * allows editing only when the project does. Element-change events are handled for the model's own
 * type and for every subtype of it, and the subtype list is looked up once and cached.
 */
using System;
using System.Collections;

using Syrofen.Domain.StormSewer;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Drawing;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.StormSewer.EditorModel.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.EditorModel;

namespace Syrofen.StormSewer.EditorModel.Alternatives
{
	public class GravityStructureAlternativeTableEditorModel : StormSewerElementEditorModelBase, IAlternativeTableEditorModel
	{
		#region construction
		public GravityStructureAlternativeTableEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, IApplicationModel aapplicationmodel, IGraphicalParentFormUIModel parentFormUIModel)
			: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationmodel, parentFormUIModel, true)
		{
			// Runs after the base constructor because the column setup reads FieldDefinitions,
			// which must already be filled.
			InitializeColumnDefinitions();
		}
		#endregion

		#region properties
		public override bool AllowNew
		{
			get
			{
				return false;
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return Project.AllowEdit;
			}
		}

		public override bool AllowRemove
		{
			get { return true; }
		}
		#endregion

		/// <summary>
		/// Cache for SubtypeIds; it stays null until the first element-change check needs it.
		/// </summary>
		private HmIDCollection m_subtypeIds;



		#region Methods
		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();
		}

		protected override void InitializeColumnDefinitions()
		{
			// Capacity comes from the field count. Each of the eight named fields becomes a column
			// 20 wide, in the order listed.
			m_listColumnDefinitions = new ArrayList(FieldDefinitions.Count);
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Design_DesignStructureElevation"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Design_DesiredSumpDepth"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Design_LocalPipeMatchingConstraints"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("LocalPipeMatching"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Design_LocalMatchlineOffset"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Design_LocalAllowDropStructure"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Design_LocalUseDropStructureToMinimizeCover"), 20));
			this.ColumnDefinitions.Add(new ColumnDefinition(this.FieldDefinitionNamed("Design_LocalMinimumDropDepth"), 20));
		}

		protected override FieldCollection ElementResultsFields(out int[] columnWidths)
		{
			// No result columns: both the widths array and the field collection are empty.
			columnWidths = new int[] {};
			return new FieldCollection();
		}

		/// <summary>
		/// The base check wins first. Otherwise an event for any subtype of this element type is
		/// also handled, so edits to subtype elements refresh this table.
		/// </summary>
		protected override bool ShouldHandleElementsChanged(int elementTypeId)
		{
			if (base.ShouldHandleElementsChanged(elementTypeId))
			{
				return true;
			}
			return SubtypeIds.Contains(elementTypeId);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Computed on first access from the project's data set and then reused for the life of the
		/// model.
		/// </summary>
		private HmIDCollection SubtypeIds
		{
			get
			{
				if (m_subtypeIds == null)
				{
					m_subtypeIds = DomainElementTypeLibrary.GetSubtypeIds(Project.DomainDataSet, ElementTypeID, false);
				}
				return m_subtypeIds;
			}
		}
		#endregion
	}
}
