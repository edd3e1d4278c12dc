/*
 * Shows one query element, read-only, in a property grid. The constructor takes an element Id, not
 * an index, and searches the manager for it. The found index becomes Position, or -1 when no
 * element has that Id. FilteredFieldDefinitions copies the field definitions and removes some of
 * them, depending on the selected element's node type and manager type. Every field definition is
 * set read-only after the base class builds them.
 */
using System.Collections;
using System.ComponentModel;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Adapting
{
	[TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class QueryElementPropertyGridEditorModel : 
        QueryElementEditorModel, IPropertyGridEditorModel
    {
        public QueryElementPropertyGridEditorModel( IObjectListManager amanager,
                                                    NumericPresentationManager anpm,
                                                    int aintPosition )
            : base( amanager, anpm )
        {
            // Defaults to -1 so Position stays there when no Id matches; Ids 7, 9, 12 with
            // argument 9 give Position 1.
            Position = -1;
            for (int i = 0; i < this.Count; i++)
            {
                if (((QueryElementManager) ElementManager).ElementAt(i).Id == aintPosition)
                {
                    Position = i;
                    return;
                }
            }

        }

        public IList FilteredFieldDefinitions()
        {
            // Works on a copy so the removals below leave FieldDefinitions itself unchanged;
            // ElementAt(Position) needs Position to be a valid index.
            IList newList = new ArrayList(FieldDefinitions);
            // Name nodes hide both the SQL statement field and the element type label field.
            if (((QueryElementManager) ElementManager).ElementAt(Position).QueryNodeType == QueryNodeType.Name)
            {
                newList.Remove(FieldDefinitionNamed("SQLStatementField"));
                newList.Remove(FieldDefinitionNamed("DomainElementTypeLabelField"));
            }
            // The element type id field is removed for every element.
            newList.Remove(FieldDefinitionNamed("DomainElementTypeIdField"));
            // Independent and Workspace managers hide Notes; every other manager type hides the
            // type label instead.
            if (((QueryElementManager) ElementManager).ElementAt(Position).QueryElementManagerType == QueryElementManagerType.Independent
                || ((QueryElementManager) ElementManager).ElementAt(Position).QueryElementManagerType == QueryElementManagerType.Workspace)
                newList.Remove(FieldDefinitionNamed("NotesField"));
            else newList.Remove(FieldDefinitionNamed("DomainElementTypeLabelField"));
            return newList;
        }

        public void UpdateElementID(int id)
        {
        }
        protected override void InitializeFieldDefinitions()
        {
            base.InitializeFieldDefinitions();
            // Runs after the base has created the definitions, so every one of them ends up
            // read-only.
            foreach (FieldDefinition f in FieldDefinitions)
                f.ReadOnly = true;
        }
    }
}
