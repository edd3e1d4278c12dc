using Syrofen.Framework.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Adapting
{
    /// <summary>
    /// A specialization of the ProjectExplorerListViewEditorModel Class. 
    /// </summary>
    public class GraphicalProjectExplorerListViewEditorModel : ProjectExplorerListViewEditorModel
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GraphicalProjectExplorerListViewEditorModel Class.
        /// </summary>
        /// <param name="amanagerProject">The project list manager.</param>
        public GraphicalProjectExplorerListViewEditorModel(IListManager amanagerProject)
            : base(amanagerProject)
        {

        }
        #endregion


        /// <summary>Build field definitions for the editors.</summary>
        /// <remarks>Construct a FieldDefinition from each Field.</remarks>
        protected override void InitializeFieldDefinitions()
        {
            // Index 2 assumes the geodatabase field is the third supported field, as added by
            // GraphicalDomainProjectListManager after two base fields. If the base field count
            // changes, this picks the wrong field.
            base.InitializeFieldDefinitions();
            IField fieldMapFileName = ListManager.SupportedFields()[2];

            // The definition just added is made read-only because the field ignores writes.
            FieldDefinitions.Add(new DomainFieldDefinition(this, fieldMapFileName, fieldMapFileName.Name, string.Empty));
            ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

        }
    }
}
