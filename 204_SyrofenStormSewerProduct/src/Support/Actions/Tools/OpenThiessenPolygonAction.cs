/*
 * Launches the Thiessen polygon wizard for the current project. The wizard receives the selected
 * elements, the element managers of five node types and the coordinate display length unit.
 * Standard data tools are created when none were supplied, and the wizard's OK result becomes the
 * action's return value.
 */
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Calculations.Data;
using Syrofen.LoadBuilder.Support;
using Syrofen.StormSewer.Support.Actions.Tools;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Tools;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    public class OpenThiessenPolygonAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        public OpenThiessenPolygonAction(IQueryGraphicalApplicationState queryApplicationState, IDataTools dataTools)
            : base("OpenThiessenPolygonAction", queryApplicationState)
        {
            DataTools = dataTools;
        }

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            LayoutControllerBase layoutController = queryApplicationState.QueryLayoutController<LayoutControllerBase>();

            // The unit comes from the coordinate field's display unit, so the wizard gets the same
            // length unit that is shown for coordinates.
            LengthUnit currentLengthUnit = (LengthUnit)project.NumericPresentationManager["coordinate"].DisplayUnit.EnumValue;

            // Tools created here are stored back into DataTools. On later runs of the same action
            // instance this block is skipped, so the library's display length unit is not set
            // again.
            if (DataTools == null)
            {
                LoadBuilderLibrary.SetDisplayLengthUnit(currentLengthUnit);
                DataTools = new StandardDataTools();
            }

            ElementIdentifier[] selectedElements;
            // The project's current selection, taken from the layout's feature manager, is passed
            // to the wizard.
            layoutController.FeatureManager.GetSelectedElementIdentifiers(project, out selectedElements);

            // The owner window is cast to IWin32Window to obtain the native handle that the input
            // context takes.
            InputContext input = new InputContext(((IWin32Window)applicationModel.UserInterface.OwnerWindow).Handle,
            DataTools, new IDomainElementManager[] { project.DomainDataSet.DomainElementManager((int)DomainElementType.PressureJunctionElementManager),
                         project.DomainDataSet.DomainElementManager((int)DomainElementType.WetWellElementManager),
                         project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager),
                         project.DomainDataSet.DomainElementManager((int)DomainElementType.ManholeElementManager),
                         project.DomainDataSet.DomainElementManager((int)DomainElementType.CrossSectionNodeElementManager)}, selectedElements, currentLengthUnit);
            // Returns true only for an OK result; Cancel or any other result gives false.
            return ThiessenPolygonWizard.Show(input, applicationModel) == DialogResult.OK;
        }
        private IDataTools DataTools
        {
            get;
            set;
        }

    }
}
