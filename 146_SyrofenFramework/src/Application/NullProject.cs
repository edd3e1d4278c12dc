/*
 * Stands in for a real project where one is required but none exists: every method returns
 * immediately, every setter drops its value, and each property returns a fixed constant or null.
 * ApplicationModelBase holds one as its EmptyProject and hands it to the default licensed feature
 * model.
 */
using System;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// A blank project that implements every interface method to do nothing.
    /// </summary>
    public class NullProject : IProject, ILabeled
    {
        #region IProject Members

        /// <summary>
        /// Close, Create, Open, Remove, Save and SaveAs all do nothing, and the class has no
        /// fields, so calling them in any order changes nothing.
        /// </summary>
        public void Close(ProjectProperties app)
        {
        }

        public void Close()
        {
        }

        public void Create(ProjectProperties app)
        {
        }

        public void Create(string astringLocation)
        {
        }

        public void Open(ProjectProperties app)
        {
        }

        public void Remove()
        {
        }

        public void Save(ProjectProperties app)
        {
        }

        public void SaveAs(ProjectProperties app)
        {
        }

        /// <summary>
        /// The setter ignores its value, so AllowEdit reads true even after being set to false.
        /// </summary>
        public bool AllowEdit
        {
            get { return true; }
            set { }
        }

        public bool AllowSave
        {
            get { return false; }
        }

        /// <summary>
        /// Writes to FullPath and IsUntitled are discarded; reads always give an empty path and
        /// true.
        /// </summary>
        public string FullPath { get { return String.Empty; } set { } }

        public bool IsDirty
        {
            get { return true; }
        }

        public bool IsOpen
        {
            get { return true; }
        }

        public bool IsSchemaCurrent
        {
            get { return true; }
        }

        public bool IsUntitled { get { return true; } set { } }

        public string LeadFileExtension
        {
            get { return String.Empty; }
        }

        public ProjectMode Mode
        {
            get { return ProjectMode.File; }
        }

        /// <summary>
        /// NumericPresentationManager, Options, ProjectManager, ProjectReportOptions, UndoManager
        /// and UserNotificationManager all return null, so callers given a NullProject must check
        /// them before use.
        /// </summary>
        public NumericPresentationManager NumericPresentationManager
        {
            get { return null; }
        }

        public IProjectOptions Options
        {
            get { return null; }
        }

        public IProjectManager ProjectManager
        {
            get { return null; }
        }

        public ReportOptionsBase ProjectReportOptions
        {
            get { return null; }
        }

        public ProjectSize ProjectSize
        {
            get { return ProjectSize.Tiny; }
        }

        public UndoManager UndoManager
        {
            get { return null; }
        }

        public IUserNotificationManager UserNotificationManager
        {
            get { return null; }
        }

        #endregion

        #region ILabeled Members

        public string Label
        {
            get { return String.Empty; }
        }

        #endregion
    }
}
