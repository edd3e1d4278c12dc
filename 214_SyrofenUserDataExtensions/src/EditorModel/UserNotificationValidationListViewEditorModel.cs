/*
 * A list-view editor model for user notifications that shows just two columns, message id and
 * message key, in place of the columns the base model sets up.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Domain;

namespace Syrofen.UserDataExtensions.EditorModel
{
	public class UserNotificationValidationListViewEditorModel : UserNotificationListViewEditorModel
	{
		#region Constructors (1) 

		public UserNotificationValidationListViewEditorModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm, object aoMapping, IProjectEventChannel achannelProject, IDomainDataSet adatasetDomain)
			: base(amanager, anpm, achannelProject, adatasetDomain, false)
		{

		}

		#endregion Constructors 

		#region Methods (1) 

		// Protected Methods (1) 

		protected override void InitializeColumnDefinitions()
		{
			// Clearing first discards any columns already defined, so only these two remain, the
			// id before the key.
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MessageId"), 10));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("MessageKey"), 75));
		}

		#endregion Methods 
	}
}
