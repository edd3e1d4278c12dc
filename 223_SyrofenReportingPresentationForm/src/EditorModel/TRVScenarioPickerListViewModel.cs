/*
 * Lists scenarios for picking and leaves out the working scenario.
 */
using Syrofen.Domain;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Presentation.Forms.EditorModel
{
  public class TRVScenarioPickerListViewModel : ScenarioPickerListViewEditorModel
  {
    public TRVScenarioPickerListViewModel(IModelingElementManager manager, NumericPresentationManager npm, UndoManager undomanager, DomainElementEventChannel eventChannel, IDomainProject project, HmIDCollection checkedIds, int workingScenarioId)
      : base(manager, npm, undomanager, eventChannel, project, checkedIds)
    {
      // Removes the working scenario's ID from the IDs the base constructor set up, so it isn't
      // offered as a choice.
      ElementIds.Remove(workingScenarioId);
    }
  }
}
