/*
 * Base for actions whose result is an IDomainFieldDefinition. It stores the editor model and field
 * for subclasses and leaves ExecuteImpl to them.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Support.Actions
{
	/// <summary>
	/// This actions simply encapsulates the Create DomainFieldDefinition methods of DomainElementEditorModel
	/// </summary>
	public abstract class CreateStandardDomainFieldDefinitionActionBase : ActionBase<IDomainFieldDefinition, IQueryApplicationState>
	{
		/// <summary>
		/// The action name is fixed here, so every subclass reports the same Name.
		/// </summary>
		public CreateStandardDomainFieldDefinitionActionBase(IQueryApplicationState queryApplicationState, IDomainElementEditorModel editorModel, IDomainField field)
			: base("CreateStandardDomainFieldDefinitionActionBase", queryApplicationState)
		{
			DomainEditorModel = editorModel;
			DomainField = field;
		}

		protected IDomainElementEditorModel DomainEditorModel { get; private set; }
		protected IDomainField DomainField { get; private set; }
	}
}
