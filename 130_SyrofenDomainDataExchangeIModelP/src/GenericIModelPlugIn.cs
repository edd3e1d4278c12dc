using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain.DataExchange;
using System.Security;
using System.Security.Permissions;
using Syrofen.Domain;
using Syrofen.Support.User;
using Bentley.IModelToolkit.DgnApi;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
	///<summary>
	///Generic IModel plug-in that can be configured to export OpenFlows data to IModel format.
	///</summary>
	[IModelCreateExtensionAttribute]
	public class GenericIModelPlugIn : IModelPlugInBase
	{
		///<summary>
		///Constructor for the <see cref="Syrofen.Domain.DataExchange.IModelPlugIn.GenericIModelPlugIn"/> class.
		///</summary>
		public GenericIModelPlugIn() : base()
		{
		}
	}
}
