/*
 * Holds the inlet editor form's state: the element id the form was opened for and, created on
 * first access, an InletListViewControlModel for that element, which Dispose releases.
 */
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.StormSewer.Forms.EngineeringLibraries;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;

using Syrofen.Drawing.Control.Application;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Domain;


namespace Syrofen.StormSewer.Application
	{
	public class InletEditorFormModel : SyrofenFormModel
		{
		#region Fields (1) 

        private InletListViewControlModel m_InletListViewControlModel;

		#endregion Fields 

		#region Constructors (1) 

		public InletEditorFormModel(IApplicationModel applicationModel, int elementID)
			: base("InletEditorFormModel", applicationModel)
			{
            SelectedElementId = elementID;
			}

		#endregion Constructors 

		#region Properties (3) 

        public int SelectedElementId
            {
            get;
            set;
            }

        public InletListViewControlModel InletListViewControlModel
			{
			get
				{
				// The control model is created lazily from SelectedElementId at first access, so
				// setting the id afterwards does not rebuild an existing control model.
				if (m_InletListViewControlModel == null)
					{
					m_InletListViewControlModel = NewInletListViewControlModel();
					}

				return (m_InletListViewControlModel);
				}
            }

        #endregion Properties 

        #region Methods (2) 

        public override void Dispose()
            { 
            if ( m_InletListViewControlModel != null ) 
                m_InletListViewControlModel.Dispose(); 

            // Clearing the field means a later read creates a fresh control model.
            m_InletListViewControlModel = null;
            base.Dispose();
            } 

        /// <summary>
        /// Virtual so a subclass can supply its own control model; it is called only when the field
        /// is null.
        /// </summary>
        protected virtual InletListViewControlModel NewInletListViewControlModel()
			{
			return (new InletListViewControlModel(ApplicationModel, SelectedElementId));
			}

		#endregion Methods 
		} //lend class
	} //lend namespace
