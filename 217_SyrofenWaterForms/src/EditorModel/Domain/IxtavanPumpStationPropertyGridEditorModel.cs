using System;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Domain
{
	/// <summary>
	/// Property grid over one pump station element (DomainElementType.IdahoPumpStation), as
	/// WaterEditorModelFactory.NewIxtavanPumpStationPropertyGridEditorModel builds it.
	/// </summary>
	public class IxtavanPumpStationPropertyGridEditorModel : IdahoPumpStationTableEditorModel, IPropertyGridEditorModel, IReportEditorModel
	{
		public IxtavanPumpStationPropertyGridEditorModel(int id, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundoManager,
			IDomainProject aprojectDomain, IGraphicalParentFormUIModel parentFormUIModel)
			: base(amanager, anpm, achannel, aundoManager, aprojectDomain, parentFormUIModel)
		{
			UpdateElementID(id);
		}

		/// <summary>
		/// The grid shows exactly one element: the ids are reset to that one and the position
		/// set to it.
		/// </summary>
		public void UpdateElementID(int id)
		{
			Position = -1;
			if (ElementIds == null)
			{
				ElementIds = new HmIDCollection();
			}
			ElementIds.Clear();
			ElementIds.Add(id);
			InitializePosition();
		}

		#region IReportEditorModel Members

		public string ReportTypeKey
		{
			get { return this.Name; }
		}

		public string ElementLabel
		{
			get { return (string)Manager.ModelingElementField("Label").GetValue(ElementId); }
		}

		#endregion
	}
}
