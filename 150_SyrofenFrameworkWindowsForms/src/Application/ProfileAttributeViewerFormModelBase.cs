using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Application
{
    /// <summary>
    /// The form model of a profile window; a product says whether the options dialog opens
    /// when a profile is created.
    /// </summary>
    public abstract class ProfileAttributeViewerFormModelBase : GraphViewerFormModelBase
    {
        protected ProfileAttributeViewerFormModelBase(IApplicationModel applicationmodel)
            : base(applicationmodel)
        {
        }

        public abstract bool ShowOptionsOnProfileCreate();
    }
}
