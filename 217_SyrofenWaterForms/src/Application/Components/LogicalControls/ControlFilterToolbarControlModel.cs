/*
 * Holds the settings for a logical-controls filter toolbar: which kind of list it serves and the
 * binding field definitions of its filters. All values are set once in the constructor and only
 * read afterwards. Any filter may be null; the conditions list passes null for priority and
 * action-element filters.
 */
namespace Syrofen.Water.Forms.Application.Components.LogicalControls {
	#region Using Directives

	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
	using Syrofen.Water.Forms.Support.Components.LogicalControls;

	#endregion
	public class ControlFilterToolbarControlModel : SyrofenUserControlModel {
		/// <summary>
		/// Tells the toolbar whether it filters controls or conditions; the two callers shown pass
		/// ControlToolbarType.Controls and ControlToolbarType.Conditions.
		/// </summary>
		private ControlToolbarType m_toolbarType;
		#region BindingFieldDefinition fields
		private IBindingFieldDefinition m_bfdControlSets = null;
		private IBindingFieldDefinition m_bfdTypeFilter = null;
		private IBindingFieldDefinition m_bfdPriorityFilter = null;
		private IBindingFieldDefinition m_bfdConditionElementFilter = null;
		private IBindingFieldDefinition m_bfdActionElementFilter = null;
		#endregion
		#region Constructors
		/// <summary>
		/// Stores the definitions as given, without validation, so null means the toolbar has no
		/// such filter.
		/// </summary>
		public ControlFilterToolbarControlModel(IApplicationModel aapplicationModel, ControlToolbarType toolbarType, IBindingFieldDefinition controlSetsFilter, IBindingFieldDefinition typeFilter, IBindingFieldDefinition priorityFilter, IBindingFieldDefinition conditionElementFilter, IBindingFieldDefinition actionElementFilter)
			: base("ControlFilterToolbarControlModel", aapplicationModel) {
			m_toolbarType = toolbarType;
			m_bfdControlSets = controlSetsFilter;
			m_bfdTypeFilter = typeFilter;
			m_bfdPriorityFilter = priorityFilter;
			m_bfdConditionElementFilter = conditionElementFilter;
			m_bfdActionElementFilter = actionElementFilter;
        }
        #endregion
		#region Properties
		public ControlToolbarType ControlToolbarType {
			get {
				return m_toolbarType;
			}
		}
		public IBindingFieldDefinition ControlSetsFilter {
			get {
				return m_bfdControlSets;
			}
		}
		public IBindingFieldDefinition TypeFilter {
			get {
				return m_bfdTypeFilter;
			}
		}
		public IBindingFieldDefinition PriorityFilter {
			get {
				return m_bfdPriorityFilter;
			}
		}
		public IBindingFieldDefinition ConditionElementFilter {
			get {
				return m_bfdConditionElementFilter;
			}
		}
		public IBindingFieldDefinition ActionElementFilter {
			get {
				return m_bfdActionElementFilter;
			}
		}
        #endregion
	}
}
