/*
 * Abstract base for SCADA control models that forwards its name and application model to the base
 * class and exposes the current project typed as IDomainProject.
 */
using Syrofen.Framework.Application;

namespace Syrofen.SCADA.Forms.Application
{
    public abstract class ScadaControlModelBase : SyrofenUserControlModel
    {
        public ScadaControlModelBase(string name, IApplicationModel applicationModel)
            : base(name, applicationModel)
        {


        }

        protected IDomainProject CurrentProject
        {
            get
            {
                // The as cast returns null when the current project is null or not an
                // IDomainProject, so callers must check for null.
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }
    }
}
