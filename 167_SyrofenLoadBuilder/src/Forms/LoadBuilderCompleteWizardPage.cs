/*
 * Serves the final step of the load builder wizard. The control is built on first request, loaded
 * from the page model's control model, and cached until Dispose. A caller may set
 * LoadBuilderMethodLabel before that first request; if it is non-null, the label is copied into
 * the complete model held by the control model. Dispose disposes the page model when present and
 * clears the cached control.
 */
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.LoadBuilder.Forms.Components;
using System;

namespace Syrofen.LoadBuilder.Forms
{
    public class LoadBuilderCompleteWizardPage : LoadBuilderWizardPageBase
    {
        #region Private Data

        private Syrofen.Framework.Windows.Forms.Components.IWizardPageControl m_control;

        /// <summary>
        /// Label text copied into the complete model when the control is built; null means the
        /// model's own label is left as it is.
        /// </summary>
        string m_stringLabel;

        #endregion

        #region Constructors and Destructors
        public LoadBuilderCompleteWizardPage(Syrofen.Framework.Windows.Forms.Application.WizardPageModel amodel) : base(amodel) { }
        #endregion

        #region Public Method

        public override void Dispose()
        {
            // The null check lets Dispose run on a page whose model was never set, without
            // throwing.
            if (WizardPageModel != null)
            {
                WizardPageModel.Dispose();
            }
            m_control = null;
        }

        public override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl WizardPageControl
        {
            get
            {
                if (m_control == null)
                {
                    m_control = NewWizardPageControl();
                }
                return m_control;
            }
        }

        /// <summary>
        /// Setting this after the control is cached has no effect on that control, because
        /// NewWizardPageControl runs only while m_control is null.
        /// </summary>
        public String LoadBuilderMethodLabel
        {
            get
            {
                return m_stringLabel;
            }

            set
            {
                m_stringLabel = value;
            }

        }


        /// <summary>
        /// Create new wizard page  user interface
        /// </summary>
        /// <returns>Return user control for wizard page.</returns>
        protected override Syrofen.Framework.Windows.Forms.Components.IWizardPageControl NewWizardPageControl()
        {
            var loadBuilderCompleteWizardPageControl = new LoadBuilderCompleeWizardPageControl();   
            loadBuilderCompleteWizardPageControl.LoadWizardPageControl(WizardPageModel.WizardPageControlModel);

            // The label is written after LoadWizardPageControl has run. The control model is cast
            // to LoadBuilderCompletePageControlModel, so this line throws InvalidCastException if
            // the page holds any other control model type.
            if (LoadBuilderMethodLabel != null)
            {
                ((Syrofen.LoadBuilder.Application.LoadBuilderCompletePageControlModel)WizardPageModel.WizardPageControlModel).LoadBuilderCompleteModel.LoadBuilderMethodLabel = LoadBuilderMethodLabel;
            }

            return loadBuilderCompleteWizardPageControl;
        }


        #endregion
    }
}
