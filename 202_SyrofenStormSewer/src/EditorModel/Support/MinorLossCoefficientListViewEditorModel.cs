/*
 * Adapts the minor loss coefficient editor model to a list view, showing one column bound to the
 * Label field.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.EditorModel.Support
{
    public class MinorLossCoefficientListViewEditorModel : MinorLossCoefficientEditorModelBase, IListViewEditorModel
    {
        /// <summary>
        /// All five dependencies pass unchanged to the base constructor, and this class keeps no
        /// state of its own.
        /// </summary>
        public MinorLossCoefficientListViewEditorModel(IModelingElementManager amanager,
            NumericPresentationManager anpm,
            SupportElementEventChannel achannel, UndoManager aundoManager,
            IApplicationModel aapplicationModel)
            : base(amanager, anpm, achannel, aundoManager, aapplicationModel)
        {            
        }

        protected override void InitializeColumnDefinitions()
        {
            // The field definition is looked up by its name, Label.
            ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
        }
    }
}
