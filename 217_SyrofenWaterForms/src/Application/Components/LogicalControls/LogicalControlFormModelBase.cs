/*
 * Holds the project that a logical control form works on and exposes it as a domain project and as
 * that project's data set.
 */
using Syrofen.Framework.Application;
using Syrofen.Domain;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
	public abstract class LogicalControlFormModelBase : SyrofenFormModel
	{
		public LogicalControlFormModelBase(
			string name, 
			IApplicationModel aapplicationModel, 
			IProject assignedProject)
			: base(name, aapplicationModel)
		{
			m_assignedProject = assignedProject;
		}

		#region Properties
		public IProject AssignedProject { get { return m_assignedProject; } }
		/// <summary>
		/// Null when the project is not an IDomainProject, in which case reading DomainDataSet
		/// throws.
		/// </summary>
		public IDomainProject AssignedDomainProject { get { return AssignedProject as IDomainProject; } }
		public IDomainDataSet DomainDataSet { get { return AssignedDomainProject.DomainDataSet; } }
		#endregion

		private IProject m_assignedProject;
	}
}
