/*
 * Adapts a flex table to a critical summary conduit table editor model. Row labels, removal, the
 * remove permission and the unfiltered count are forwarded directly to the wrapped table model.
 * Status colouring and refreshing critical storm results are forwarded only after casting that
 * model to CriticalSummaryConduitTableEditorModel, so those members throw if it is another type.
 * Column labels are never editable.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.StormSewerProduct.Support.Tools.Analysis;
using Syrofen.StormSewer;

#endregion

namespace Syrofen.StormSewerProduct.EditorModel.Tools.Analysis
{
	/// <summary>
	/// A FlexTableEditorModel specialization for the CriticalSummaryConduitTableEditorModel class.
	/// </summary>
	public class CriticalSummaryConduitFlexTableEditorModel : FlexTableEditorModel
	{
		#region Constructors
        
		public CriticalSummaryConduitFlexTableEditorModel(ITableEditorModel tableEditorModel,
				FlexTableManagerElement flexTable, ScenarioEventChannel scenarioEventChannel,
				FlexTableDefinitionEventChannel flexTableDefinitionEventChannel,
				string formTitle, NumericPresentationManager numericPresentationManager,
                UndoManager undoManager, DomainElementEventChannel domainEventChannel,
                IDomainProject project)
			: base(tableEditorModel, flexTable,	scenarioEventChannel,flexTableDefinitionEventChannel,
              null , formTitle, numericPresentationManager, undoManager, domainEventChannel, project)
		{
		}
		#endregion

		public override int Commit()
		{
			return base.Commit();
		}

		public override string GetRowLabelAt(int aindex)
		{
			return TableEditorModel.GetRowLabelAt(aindex);
		}
		/// <summary>
		/// Removal goes to the table model in place of the base flex table's own removal.
		/// </summary>
		public override void RemoveIndices(IList aindices)
		{
			TableEditorModel.RemoveIndices(aindices);
		}

		/// <summary>
		/// Passes the options element through unchanged, and the conduit table model applies its
		/// status colours to the rows.
		/// </summary>
		public void ApplyStatusColors(CriticalStormSummaryOptionsElement options)
		{
			((CriticalSummaryConduitTableEditorModel)TableEditorModel).ApplyStatusColors(options);
		}

		/// <summary>
		/// The element manager supplies the critical storm results, and the conduit table model
		/// reloads its rows from it.
		/// </summary>
		public void UpdateCriticalStormResults(CriticalSummaryElementManager manager)
		{
			((CriticalSummaryConduitTableEditorModel)TableEditorModel).UpdateCriticalStormResults(manager);
		}

		public override bool SupportsColumnLabelEditing 
		{ 
			get
			{
				return false;
			}
		}

		public override bool AllowRemove 
		{
			get
			{
				return TableEditorModel.AllowRemove;
			}
		}


		/// <summary>
		/// Reports the row count before filtering as given by the conduit table model, not the base
		/// flex table's count.
		/// </summary>
		public override int UnfilteredCount
		{
			get
			{
				CriticalSummaryConduitTableEditorModel model = (CriticalSummaryConduitTableEditorModel)TableEditorModel;
				return model.UnfilteredCount;
			}
		}
	}
}
