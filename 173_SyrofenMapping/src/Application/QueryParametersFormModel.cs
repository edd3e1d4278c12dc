/*
 * Backs the query parameters form. It keeps the field list and numeric presentation manager given
 * at construction, and on first access builds a single property grid editor model from them plus
 * the mapping feature manager. It also exposes the owner window and a help ID.
 */
using System.Windows.Forms;
using System.Collections;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;


namespace Syrofen.Mapping.Application
{
    public class QueryParametersFormModel : SyrofenFormModel
	{
		#region Fields (3) 


        /// <summary>
        /// Passed in by the constructor and used only to build the editor model.
        /// </summary>
        private IList m_fields;
        private QueryParametersPropertyGridEditorModel m_queryParametersPropertyGridEditorModel;
		private Syrofen.Framework.Manager.NumericPresentationManager m_numericPresentationManager;

		#endregion Fields 

		#region Constructors (1) 


		/// <summary>
		/// Constructs a QueryParametersFromModel object.
		/// </summary>
		/// <param name="aapplicationModel"></param>
		/// <param name="fields"></param>
		/// <param name="numericPresentationManager"></param>
		public QueryParametersFormModel(IApplicationModel aapplicationModel, IList fields, NumericPresentationManager numericPresentationManager)
			: base("QueryParametersFormModel", aapplicationModel)
		{
			m_fields = fields;
			m_numericPresentationManager = numericPresentationManager;			
		}


		#endregion Constructors 

		#region Properties (5) 


        /// <summary>
        /// Creates a QueryParametersPropertygridEditormodel object to hold all the
        /// query parameter values
        /// </summary>
        public QueryParametersPropertyGridEditorModel QueryParametersPropertyGridEditorModel
        {
            get
            {
                if (m_queryParametersPropertyGridEditorModel == null)
                {
                    // Created on first access and reused afterwards; requires the domain
                    // application model to be an IMappingApplicationModel, otherwise this
                    // dereferences null.
                    m_queryParametersPropertyGridEditorModel = new QueryParametersPropertyGridEditorModel(this.NumericPresentationManager, this.Fields, (DomainApplicationModel as IMappingApplicationModel).FeatureManager, ApplicationModel);
                }
                return m_queryParametersPropertyGridEditorModel;
            }
        }

		/// <summary>
		/// Returns the window to use as the owner of the resulting form.
		/// </summary>
		public IWin32Window OwnerWindow
		{
			get
			{
				// The user interface's owner window cast to IWin32Window for use as the dialog
				// owner.
				return ((IWin32Window)ApplicationModel.UserInterface.OwnerWindow);
			}
		}

		protected IList Fields
		{
			get
			{
				return m_fields;	
			}
		}

		protected NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return m_numericPresentationManager;
			}
		}

		#region Overrides

		public override string HelpId
		{
			get
			{
				// Fixed help topic identifier returned for this form.
				return "9036";
			}
		}

		#endregion Overrides

		#endregion Properties 
	}
}
