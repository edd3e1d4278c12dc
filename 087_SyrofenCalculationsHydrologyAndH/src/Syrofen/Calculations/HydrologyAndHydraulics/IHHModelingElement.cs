/*
 * A modeling element that is also labeled and edit-labeled. It adds an owner id, an element type
 * id, a data type, and a settable tag. It also has a scenario flag and id, and can create a new
 * data header.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics {
    public interface IHHModelingElement : IModelingElement, IEditLabeled, ILabeled {
        int OwnerId { get; }

        int ElementTypeID { get; }

        DataType fType { get; }

        string Tag { get; set; }

        bool UseScenarioID { get; set; }

        int ScenarioID { get; set; }

        IDataHeader NewDataHeader();
    }
}
