/*
 * Abstract base for SCADA form models. It finds the current domain project through the application
 * model's project manager, and on Ok it marks that project dirty before the inherited Ok runs.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.User;

namespace Syrofen.SCADA.Forms.Application
{
    public abstract class ScadaFormModelBase : SyrofenFormModel
    {
        //
        // Constructors
        //

        public ScadaFormModelBase(string name, IApplicationModel applicationModel)
            : base(name, applicationModel)
        {
        }

        //
        // Public Methods
        //

        public override void Ok()
        {
            ((ProjectBase)CurrentProject).MakeDirty();

            // MakeDirty has already run here. A null current project throws a
            // NullReferenceException there, and a project that is not a ProjectBase throws an
            // InvalidCastException there.
            base.Ok();
        }

        public override void End()
        {
            base.End();
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        //
        // Protected Properties
        //

        protected IDomainProject CurrentProject
        {
            get
            {
                // The as cast yields null when the manager's current project is null or is not an
                // IDomainProject.
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }
    }
}
