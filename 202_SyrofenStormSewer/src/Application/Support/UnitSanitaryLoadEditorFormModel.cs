/*
 * Form model for unit sanitary load editing. It keeps the selected element id and, on first
 * access, creates a UnitSanitaryLoadListViewControlModel for it, caching that model until the form
 * is disposed. It also exposes the application's owner window for dialogs opened from the form.
 */
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

using Syrofen.StormSewer.Forms.Support;
using Syrofen.StormSewer.EditorModel.Support;

namespace Syrofen.StormSewer.Application.Support
{
	public class UnitSanitaryLoadEditorFormModel : SyrofenFormModel
	{
		#region Fields (private)

		private UnitSanitaryLoadListViewControlModel m_controlModelUnitSanitaryLoad;

		#endregion

		#region Construction

		public UnitSanitaryLoadEditorFormModel(IApplicationModel applicationModel, int elementID)
			: base("UnitSanitaryLoadEditorFormModel", applicationModel)
		{
			SelectedElementId = elementID;
		}

		#endregion

		#region Methods

		public override void Dispose()
		{
			if (m_controlModelUnitSanitaryLoad != null)
			{
				m_controlModelUnitSanitaryLoad.Dispose();
			}
			
            // Clearing the field means a later read of UnitSanitaryLoadControlModel builds a new
            // control model instead of returning the disposed one.
            m_controlModelUnitSanitaryLoad = null;

			base.Dispose();
		}

		#endregion

		#region Properties

		public UnitSanitaryLoadListViewControlModel UnitSanitaryLoadControlModel
		{
			get
			{
				if (m_controlModelUnitSanitaryLoad == null)
				{
					// SelectedElementId is read only at this first creation, so later assignments
					// do not reach an existing control model.
					m_controlModelUnitSanitaryLoad = new UnitSanitaryLoadListViewControlModel(DomainApplicationModel, SelectedElementId);
				}

				return m_controlModelUnitSanitaryLoad;
			}
		}

		public object OwnerWindow
		{
			get
			{
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}

		public int SelectedElementId { get; set; }

		#endregion
	}
}
