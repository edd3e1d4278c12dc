/*
 * Graph options form model for profile attributes, with a fixed help id and a show-on-creation
 * setting tied to a global user option.
 */
namespace Syrofen.Framework.Dialogs
{
	#region Framework specific namespaces

	using Syrofen.Framework.Application;
	using Syrofen.Framework.Manager;

	#endregion 

	public class ProfileAttributeOptionsFormModel : GraphOptionsFormModel
	{
		public ProfileAttributeOptionsFormModel(string astringName, IApplicationModel amodel,int position, GraphElementManager graphManager, string helpId) 
			: base( astringName, amodel, position, graphManager, helpId) 
		{
		}
		#region Public Properties
		public override string HelpId
		{
			// Returns a fixed value whatever helpId was passed to the constructor.
			get{return "9060";}
		}

		public override bool ShowOnGraphCreation
		{
			// Reads and writes GraphicalDomainGlobalUserOptions.ShowOptionsOnProfileCreate instead
			// of state held by this form model.
			get
			{
				return GraphicalDomainGlobalUserOptions.ShowOptionsOnProfileCreate;
			}
			set
			{
				GraphicalDomainGlobalUserOptions.ShowOptionsOnProfileCreate = value;
			}
		}
		#endregion
	}
}
