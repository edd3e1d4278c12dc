/*
 * Backs a selection form for auto-creating a profile. It supplies a localized title, combo box
 * settings, a SelectedObject slot and a property-grid editor model for two integer query
 * parameters. The constructor fixes the text and member names and builds the two query parameter
 * fields. The grid editor model is created lazily on first read and then reused, and it receives
 * the same field list and numeric presentation manager that the constructor stored.
 */
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Application.Components
{
    public class AutoCreateProfileSelectFormModel : SyrofenFormModel
    {
        private string m_FormTitle;  
        private string m_MessageString;
        private string m_ComboboxLabel;
        private IList m_ChoiceDataSource;
        private string m_DataSourceDisplayMember;
        private string m_DataSourceValueMember;
        private object m_SelectedObject;
        private IList m_fields; 
        private QueryParametersPropertyGridEditorModel m_queryParametersPropertyGridEditorModel;
        private NumericPresentationManager m_numericPresentationManager;

        public AutoCreateProfileSelectFormModel(IApplicationModel aapplicationModel, NumericPresentationManager numericPresentationManager) :
            base("AutoCreateProfileSelectFormModel", aapplicationModel)
        {
            // The title is looked up in the current TextManager under the
            // AutoCreateProfileElementSelect key when the model is constructed. Later changes to
            // the text resources do not update it.
            m_FormTitle =  Syrofen.Support.Support.TextManager.Current["AutoCreateProfileElementSelect"];
            m_MessageString = ""; 
            m_ComboboxLabel = "";
            m_ChoiceDataSource = null;
            // These member names are exposed unchanged through DataSourceDisplayMember and
            // DataSourceValueMember.
            m_DataSourceDisplayMember = "d";
            m_DataSourceValueMember = "e"; 
    
            m_numericPresentationManager = numericPresentationManager;
          
            // Both query parameters are int-typed with no unit. Each is wrapped into a field by
            // the current QueryParameterFieldFactory and stored in order, networkToProfile first
            // and then profileDirection.
            m_fields = new ArrayList(1);
            IQueryParameter ifieldnetworkToProfileParameter = new Syrofen.Framework.Support.QueryParameter("networkToProfileParameter", "networkToProfileParameter", typeof(int), Syrofen.Support.Units.Unit.None, string.Empty, "networkToProfile", -1);   
            m_fields.Add(Syrofen.Framework.Support.QueryParameterFieldFactory.Current.NewQueryParameterField(ifieldnetworkToProfileParameter));  

            IQueryParameter ifieldprofileDirectionParameter = new Syrofen.Framework.Support.QueryParameter("profileDirectionParameter", "profileDirectionParameter", typeof(int), Syrofen.Support.Units.Unit.None, string.Empty, "profileDirection", 0);
            m_fields.Add(Syrofen.Framework.Support.QueryParameterFieldFactory.Current.NewQueryParameterField(ifieldprofileDirectionParameter));  
        }

        public string FormTitle
        {
            get
            {
                return m_FormTitle;
            }
        }

        public string MessageString
        {
            get
            {
                return m_MessageString;
            }
        }

        public string ComboboxLabel
        {
            get
            {
                return m_ComboboxLabel;
            }
        }
        public IList ChoiceDataSource
        {
            get
            {
                return m_ChoiceDataSource;
            }
        }

        public string DataSourceDisplayMember
        {
            get
            {
                return m_DataSourceDisplayMember;
            }
        }
        public string DataSourceValueMember
        {
            get
            {
                return m_DataSourceValueMember;
            }
        } 
 
        /// <summary>
        /// This is the only property with a setter. It stores whatever object is assigned, without
        /// checking it against ChoiceDataSource.
        /// </summary>
        public object SelectedObject
        {
            get
            {
                return m_SelectedObject;
            }

            set
            {
                
                                m_SelectedObject = value; 
                
            }
        }
       
        /// <summary>
        /// Built on first read and cached, so every later read returns the same instance.
        /// DomainApplicationModel must implement IMappingApplicationModel; otherwise the as-cast
        /// yields null and reading FeatureManager throws NullReferenceException.
        /// </summary>
        public QueryParametersPropertyGridEditorModel QueryParametersPropertyGridEditorModel
        {
            get
            {
                if (m_queryParametersPropertyGridEditorModel == null)
                {
                    m_queryParametersPropertyGridEditorModel = new QueryParametersPropertyGridEditorModel(this.NumericPresentationManager, this.Fields, (this.DomainApplicationModel as IMappingApplicationModel).FeatureManager, this.ApplicationModel);         
            
                }

                return m_queryParametersPropertyGridEditorModel;
            }
        }

        /// <summary>
        /// Gives protected access to the list filled in the constructor. The grid editor model is
        /// handed this same list object.
        /// </summary>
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
    }
}
