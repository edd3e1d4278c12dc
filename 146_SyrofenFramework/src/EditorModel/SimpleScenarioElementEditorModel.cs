/*
 * Shows the project's active scenario as a one-row, read-only editor model, whose id list holds
 * only that scenario's id and whose one field definition shows its label.
 */
using System.Resources;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{
    public class SimpleScenarioElementEditorModel : DomainElementEditorModelBase
    {

        public SimpleScenarioElementEditorModel(IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IDomainProject project)
            : base("SimpleScenarioElementEditorModel", 2, amanager, anpm, achannel, aundomanager, project)
        {

        }

		
		public override bool AllowNew
		{
			get{return false;}
		}

		public override bool AllowEdit
		{
			get{return false;}
		}

		public override bool AllowRemove
		{
			get{return false;}
		}

		protected override void InitializeElementIds()
		{
			// Position moves to -1 before the id list is replaced and to 0 after it, so the
			// current row leaves and then lands on the single new row.
			Position = -1;
			ElementIds = new HmIDCollection(1);
			ElementIds.Add(((IScenarioManager)Manager).ActiveScenarioID);
			Position = 0;
		}

		protected override void InitializeFieldDefinitions()
		{
			// label field
			IEditField tempField = (IEditField) Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainLabelFieldDefinition(this, tempField, "Scenario" + tempField.Name, tempField.DefaultValue, "ActiveScenarioLabel"));
		}

    }
}
