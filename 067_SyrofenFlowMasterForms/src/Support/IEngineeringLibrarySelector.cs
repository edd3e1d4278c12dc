using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Support
{
	/// <summary>
	/// Lets the user pick a value of a worksheet field (a roughness) from the engineering
	/// libraries; the worksheet editor models hold one.
	/// </summary>
	public interface IEngineeringLibrarySelector
	{
		DialogResult SelectFromLibrary(DomainFieldDefinition fielddef, SelectedFrictionMethod frictionmethod, IApplicationModel applicationModel, SupportElementEventChannel supportElementEventChannel);

		DialogResult SelectFromLibrary(FieldDefinition fielddef, SelectedFrictionMethod frictionmethod, IApplicationModel applicationModel, SupportElementEventChannel supportElementEventChannel);
	}
}
