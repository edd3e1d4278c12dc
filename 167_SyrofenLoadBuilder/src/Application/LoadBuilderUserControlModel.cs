/*
 * Holds a lazily created load builder manager and supplies the base model with a list view model
 * built around it. The class is marked obsolete as an error, so any code that references it fails
 * to compile.
 */
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Framework.Support;
using System;
using System.ComponentModel;

namespace Syrofen.LoadBuilder.Application
{
    /// <summary>
    /// Passing true makes any reference to this class a compile error rather than a warning.
    /// </summary>
    [Obsolete("Do not use this.  It is an old version.", true)]
    public class LoadBuilderUserControlModel : LoadBuilderUserControlModelBase
    {
        #region Fields (1) 

        /// <summary>
        /// Stays null until the LoadBuilderManager property is first read.
        /// </summary>
        private LoadBuilderManager manager;

        #endregion Fields 

        #region Constructors (1) 

        public LoadBuilderUserControlModel(IDomainApplicationModel amodel, InputDataContext context)
            : base(amodel, context)
        {

        }

        #endregion Constructors 

        #region Properties (1) 

        public IDisconnectedElementManager LoadBuilderManager
        {
            get
            {
                // The first read builds the manager from the application description's HmiProduct,
                // and later reads return that same instance.
                if (manager == null)
                {
                    manager = new LoadBuilderManager(10, ApplicationModel.Description.HmiProduct);
                }

                return manager;
            }
        }

        #endregion Properties 

        #region Methods (1) 

        protected override LoadBuilderManagerListViewModelBase NewLoadBuilderManagerListViewModel()
        {
            // Uses the field directly, so it does not trigger the lazy creation in
            // LoadBuilderManager.
            return new LoadBuilderManagerListViewModel(manager, null);
        }

        #endregion Methods 
    }
}
