/*
 * Base for report builders that holds a domain project and an owner window for subclasses, and
 * drops both references on disposal.
 */
using System;
using Syrofen.Framework.Application;

namespace Syrofen.Reporting.Presentation
{
    public abstract class ReportBuilderBase : IDisposable
    {
        public ReportBuilderBase(IDomainProject project, object ownerWindow)
        {
            Project = project;
            OwnerWindow = ownerWindow;
        }

        #region IDisposable Members

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            // Overrides of Dispose(bool) can release subclass resources; the base version nulls
            // Project and OwnerWindow.
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            Project = null;
            OwnerWindow = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set only by the constructor and cleared by Dispose.
        /// </summary>
        protected IDomainProject Project { get; private set; }
        protected Object OwnerWindow { get; private set; }
        #endregion
    }
}
