/*
 * Abstract base for MDI drawing form models. Each subclass supplies the drawing control model
 * through NewGLDrawingControlModel, which the GLDrawingControlModel property calls on first read
 * and then caches until Dispose.
 */
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Application
{
	public abstract class MDIDrawingFormModelBase : SyrofenFormModel
	{
		private GLDrawingControlModelBase m_glDrawingControlModel = null;

		public MDIDrawingFormModelBase(IApplicationModel aapplicationModel)
			: base("MDIDrawingFormModel", aapplicationModel)
		{
		}

		public override void Dispose()
		{
			if (m_glDrawingControlModel != null)
				m_glDrawingControlModel.Dispose();
			// Because the field is cleared, a read after Dispose would build a new control model
			// through the factory.
			m_glDrawingControlModel = null;
			base.Dispose();
		}

		#region properties

		public GLDrawingControlModelBase GLDrawingControlModel
		{
			get
			{
				if (m_glDrawingControlModel == null)
					m_glDrawingControlModel = NewGLDrawingControlModel();
				return m_glDrawingControlModel;
			}
		}
		#endregion

		/// <summary>
		/// Called once per cached instance; this form model owns the result and disposes it.
		/// </summary>
		protected abstract GLDrawingControlModelBase NewGLDrawingControlModel();
	}
}
