/*
 * Owns the editor model for the external tool list. It builds that model on first access from the
 * application's external tool manager and the current numeric presentation manager, and disposes
 * it along with itself.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;

using Syrofen.Drawing.Control.Adapting;

namespace Syrofen.Drawing.Control.Application
{
	public class ExternalToolListViewUserControlModel : SyrofenUserControlModel
	{
		private ExternalToolListViewEditorModel m_ExternalToolListViewEditorModel;

		public ExternalToolListViewUserControlModel(string name, IDomainApplicationModel domainApplicationModel, ExternalToolElementManager manager)
			: base(name, domainApplicationModel)
		{
		}

		public override void Dispose()
		{
			if (m_ExternalToolListViewEditorModel != null)
			{
				m_ExternalToolListViewEditorModel.Dispose();
				// Clearing the field means a later access builds a new editor model instead of
				// handing back the disposed one.
				m_ExternalToolListViewEditorModel = null;
			}

			base.Dispose ();
		}
		
		public ExternalToolListViewEditorModel ExternalToolListViewEditorModel
		{
			get
			{
				if (m_ExternalToolListViewEditorModel == null)
				{
					m_ExternalToolListViewEditorModel = new ExternalToolListViewEditorModel(((Syrofen.Framework.Application.DomainApplicationModel)ApplicationModel).ExternalToolManager, CurrentNumericPresentationManager);
				}
				return m_ExternalToolListViewEditorModel;
			}
		}

	}
}
