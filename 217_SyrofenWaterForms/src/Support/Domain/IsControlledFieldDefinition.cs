/*
 * A field definition that answers value lookups from a static per-project cache of its attribute's
 * full value dictionary. It falls back to the base definition when an id yields null. The cache is
 * keyed only by project, so every instance shares one entry per project. Each instance subscribes
 * on construction to project-closed and support-element-changed events. Closing its project drops
 * the entry and unsubscribes the instance. A change to IdahoControlElementManager elements in its
 * project drops the entry, so the next lookup reloads it.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.Support.Domain
{
    public class IsControlledFieldDefinition : DomainFieldDefinition
    {
        #region fields
        private IProject project;
        #endregion

        #region constructors
        public IsControlledFieldDefinition(
            IElementEditorModel editorModel, 
            Syrofen.Support.Support.IField attribute, 
            string name,
            object defaultValue, 
            IProject project) 
            : base(editorModel, attribute, name, defaultValue) 
        {
            this.project = project;
            // These subscriptions stay in place until this definition's own project closes.
            this.Project.ProjectManager.ProjectClosed += ProjectManager_ProjectClosed;
            Framework.Support.SupportElementEventChannel supportEventChannel = ((IDomainApplicationModel)this.Project.ProjectManager.ApplicationModel).SupportElementEventChannel;
            supportEventChannel.ElementsChanged += SupportElementEventChannel_ElementsChanged;
        }
        #endregion

        #region Overrides of DomainFieldDefinition
        protected override object GetAttributeValue(int aid)
        {
            // The cache dictionary is created lazily on the first lookup from any instance.
            if (ProjectToControlledIdsCache == null)
            {
                ProjectToControlledIdsCache = new Dictionary<IProject, IDictionary>();
            }

            IDictionary projectControlledIdsCache;
            if (!ProjectToControlledIdsCache.TryGetValue(Project, out projectControlledIdsCache))
            {
                // The whole value dictionary is loaded in one call; later lookups for this project
                // read it until an invalidation removes the entry.
                projectControlledIdsCache = Attribute.GetValues();
                ProjectToControlledIdsCache[Project] = projectControlledIdsCache;
            }

            // A null here, whether from a missing id or a stored null, sends the lookup to the
            // base definition.
            var value = projectControlledIdsCache[aid];
            if (value == null)
            {
                return base.GetAttributeValue(aid);
            }

            return value;
        }
        #endregion

        void ProjectManager_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            // Every instance hears every project close, so closes of other projects are ignored.
            if (apea.Project != Project)
            {
                return;
            }

            if (ProjectToControlledIdsCache != null)
            {
                InvalidateProjectCache();
            }

            // Unsubscribing here releases the project manager's reference to this instance's
            // handler.
            Project.ProjectManager.ProjectClosed -= ProjectManager_ProjectClosed;

            Framework.Support.SupportElementEventChannel supportEventChannel = ((IDomainApplicationModel)Project.ProjectManager.ApplicationModel).SupportElementEventChannel;
            supportEventChannel.ElementsChanged -=SupportElementEventChannel_ElementsChanged;
        }

        void SupportElementEventChannel_ElementsChanged(object sender, Framework.Support.DomainElementsChangedEventArgs e)
        {
            if (e.Project != Project)
            {
                return;
            }

            // Only changes to this one support element type affect the cached values; all other
            // element changes keep the cache.
            if (e.ElementTypeID != (int)Syrofen.Domain.SupportElementType.IdahoControlElementManager)
            {
                return;
            }

            // Removing the entry makes the next GetAttributeValue call reload it from
            // Attribute.GetValues.
            InvalidateProjectCache();
        }

        private void InvalidateProjectCache()
        {
            // These guards make invalidation a no-op when there is no project or no cache yet.
            if (Project == null)
            {
                return;
            }

            if (ProjectToControlledIdsCache == null)
            {
                return;
            }

            if (ProjectToControlledIdsCache.ContainsKey(Project))
            {
                ProjectToControlledIdsCache.Remove(Project);
            }
        }

        #region fields

        static IsControlledFieldDefinition()
        {}

        #endregion

        private IProject Project
        {
            get { return project; }
        }

        /// <summary>
        /// Because this is static, an entry loaded by one instance is reused, and can be
        /// invalidated, by any other instance with the same project.
        /// </summary>
        private static IDictionary<IProject, IDictionary> ProjectToControlledIdsCache;
    }
}
