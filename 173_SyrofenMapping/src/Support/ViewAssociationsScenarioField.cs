/*
 * An integer list field that exposes each row's scenario ID. Reads and single writes go through
 * the manager cast to ViewAssociationsManager, while SetValues writes every element's ScenarioID
 * directly.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
    class ViewAssociationsScenarioField : ElementListManagerFieldBase, IEditField
	{
        public ViewAssociationsScenarioField(IElementListManager manager)
            : base(manager)
		{
			m_manager = manager;
		}

		#region Member Functions
		public override FieldDataType FieldDataType
		{
            get { return FieldDataType.Integer; }
		}

        public override string Name
		{
			get { return "ViewAssociationsScenariosField"; }
		}

        
        public object DefaultValue
		{
			// A boxed int zero.
			get { return 0; }
		}

        public override object GetValue(int position)
		{
			return ViewAssociationsManager.GetScenarioID(position);
		}

        public void SetValue(int position, object value)
		{
			// The unboxing cast needs an int; any other boxed type throws InvalidCastException.
			ViewAssociationsManager.SetScenarioID(position, (int)value, false);
		}

		#endregion

        #region IEditField Members

        public void SetValues(SetValuesOperation operation, object value)
        {
            for (int i = 0; i < m_manager.Count; i++)
            {
                ((ViewAssociationsElementManagerElement)m_manager.ElementAt(i)).ScenarioID = (int)value;
            }
        }

        private ViewAssociationsManager ViewAssociationsManager
        {
            get
            {
                // Throws InvalidCastException if the manager passed to the constructor is some
                // other kind.
                return (ViewAssociationsManager)m_manager;
            }
        }
        #endregion
    }
}
