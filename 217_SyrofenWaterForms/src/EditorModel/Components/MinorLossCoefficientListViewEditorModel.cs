/*
 * Lists minor loss coefficient elements in a list view, building on the shared minor loss
 * coefficient editor base. Both constructors pass the same services to the base; the second also
 * takes a project and an element ID. The overrides supply the row image, the default label for new
 * elements and a one-column layout.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Water.Forms.EditorModel.Components
{
	public class MinorLossCoefficientListViewEditorModel : MinorLossCoefficientEditorModelBase, IListViewEditorModel, IReportEditorModelEx
	{
		#region Constructors

		public MinorLossCoefficientListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel)
			: base(manager, npm, channel, undomanager, aapplicationmodel)
		{}

		public MinorLossCoefficientListViewEditorModel(int elementID, IModelingElementManager manager, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IApplicationModel aapplicationmodel, IDomainProject project)
			: base(manager, npm, channel, undomanager, aapplicationmodel, project)
		{
            // Runs after the base constructor, so the model starts positioned at the given
            // element.
            Position = InitializePositionFromID(elementID);
		}

		#endregion

		#region EditorModelBase overrides

        /// <summary>
        /// Gets the index of image at a given position.
        /// </summary>
        /// <param name="aposition">The position.</param>
        public override int GetIndexOfImageAt(int aposition)
        {
            // Every position returns 0, so all rows share one image.
            return 0;
        }

		#endregion

        #region MinorLossCoefficientEditorModelBase overrides

        protected override string NextElementLabel()
        {
            // Builds the default label from the localized MinorLossLabel text, with no format
            // arguments, and the element manager.
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["MinorLossLabel", new string[0]], Manager);
        }

        /// <summary>
        /// Initializes the column definitions.
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            // Clearing first keeps repeated calls from adding the Label column twice.
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 20));
        }
        #endregion
}
}
