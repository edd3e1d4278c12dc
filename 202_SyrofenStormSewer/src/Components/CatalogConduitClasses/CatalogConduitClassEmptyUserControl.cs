/*
 * A base editor panel with three virtual hooks (refresh from an editor model, commit, reset) that
 * do nothing here, so a derived editor overrides only the ones it needs. The constructor applies
 * the designer resources and font-based scaling.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.StormSewer.Components.CatalogConduitClasses
{
    public class CatalogConduitClassEmptyUserControl : SyrofenUserControl
    {
        #region Constructors

        public CatalogConduitClassEmptyUserControl()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// The empty default ignores the model, so callers can pass any model, including null,
        /// without effect.
        /// </summary>
        public virtual void RefreshUserControl(IPropertyGridEditorModel propertyGridEditorModel)
        {
        }

        public virtual void CommitUserControl()
        {
        }

        public virtual void ResetUserControl()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The null check lets Dispose run safely when no designer container was ever created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            ComponentResourceManager resources =
                new ComponentResourceManager(typeof(CatalogConduitClassEmptyUserControl));

            SuspendLayout();

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "CatalogConduitClassEmptyUserControl";
            ResumeLayout(false);
        }

        private IContainer components;

        #endregion
    }
}
