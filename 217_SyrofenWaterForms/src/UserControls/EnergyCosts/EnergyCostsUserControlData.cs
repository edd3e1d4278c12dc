/*
 * Pairs a domain element type with a flex grid and the table editor model it displays, and
 * refreshes or rebinds that grid. Rebinding clears the model and then sets SourceEditorModel
 * inside one update batch. Refreshing is skipped unless a model is bound.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid.Components;


namespace Syrofen.Water.Forms.UserControls.EnergyCosts
{
	class EnergyCostsUserControlData
	{
		internal EnergyCostsUserControlData(
			DomainElementType domType,
			FlexGridControl fgControl,
			ITableEditorModel editorModel)
		{
			DomType = domType;
			FlexGridControl = fgControl;
			SourceEditorModel = editorModel;
		}

		internal DomainElementType DomType { get; private set; }
		internal ITableEditorModel SourceEditorModel { get; set; }
		internal FlexGridControl FlexGridControl { get; private set; }

		internal void RefreshFlexTable()
		{
			// A Position of -1 also skips the full refresh.
			if ( FlexGridControl.TableModel != null && FlexGridControl.TableModel.Position != -1 )
			{
				FlexGridControl.FullRefresh();
			}
		}


		internal void ResetFlexGridEditorModel()
		{
			FlexGridControl.BeginUpdate();
			FlexGridControl.TableModel = null;
			FlexGridControl.TableModel = SourceEditorModel;
			FlexGridControl.EndUpdate();
			// Runs after EndUpdate, once the new model is bound.
			FlexGridControl.ForceRefreshIfNeeded();

		}
	}
}
