using System;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Water.Forms.EditorModel.Domain
{
	/// <summary>
	/// Property grid over one pump station prototype, on the prototype manager handed in rather
	/// than the project's own, as WaterEditorModelFactory.PrototypePropertyGridEditorModelFor
	/// builds it.
	/// </summary>
	public class IxtavanPumpStationPrototypePropertyGridEditorModel : IxtavanPumpStationPropertyGridEditorModel, IPrototypePropertyGridEditorModel
	{
		public IxtavanPumpStationPrototypePropertyGridEditorModel(int id, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundoManager,
			IDomainProject aprojectDomain, IGraphicalParentFormUIModel parentFormUIModel)
			: base(id, amanager, anpm, achannel, aundoManager, aprojectDomain, parentFormUIModel)
		{
		}

		public void UpdatePrototypeID(int id)
		{
			UpdateElementID(id);
		}
	}
}
