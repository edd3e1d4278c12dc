/*
 * Represents an undoable change to one field value on one calculation options element. The old
 * value is read from the field in the constructor, so the action must be created before the new
 * value is applied. Do and Redo write the new value and Undo writes the old one. After each
 * successful run, the event channel, if any, reports either a modification of this element and
 * field or, for a reset, a refresh of the whole element type.
 */
namespace Syrofen.Framework.Support {
	using System.Globalization;

	using Syrofen.Domain;
	using Syrofen.Framework.Application;
	using Syrofen.Support.Support;

	public class UndoableCalculationOptionsFieldModifiedAction : UndoableActionBase {
		#region Private Members

		int		m_ElementTypeId;
		string  m_engineTypeName;
		int		m_ElementId;
		IEditField	m_Field;
		object	m_NewValue;
		object	m_OldValue;
		DomainElementEventChannel m_DomainEventChannel;
		IDomainProject m_Project;
		IDomainDataSet m_DomainDataSet;
		bool m_boolIsReset;
		#endregion

		/// <summary>
		/// This overload has no event channel or project, so DoSucceeded sends no notifications.
		/// </summary>
		public UndoableCalculationOptionsFieldModifiedAction( int elementTypeId, string engineTypeName, int elementId, IEditField field, object newValue, IDomainDataSet domainDataSet ) {
			m_ElementTypeId = elementTypeId;
			m_engineTypeName = engineTypeName;
			m_ElementId = elementId;
			m_Field = field;
			m_NewValue = newValue;
			m_DomainDataSet = domainDataSet;
			m_OldValue = field.GetValue( elementId );
		}


		public UndoableCalculationOptionsFieldModifiedAction( int elementTypeId, string engineTypeName, int elementId, IEditField field, object newValue, DomainElementEventChannel domainEventChannel, IDomainProject project )
			: this( elementTypeId, engineTypeName, elementId, field, newValue, domainEventChannel, project, false ) { }

		public UndoableCalculationOptionsFieldModifiedAction( int elementTypeId, string engineTypeName, int elementId, IEditField field, object newValue, DomainElementEventChannel domainEventChannel, IDomainProject project, bool isReset ) {
			m_ElementTypeId = elementTypeId;
			m_engineTypeName = engineTypeName;
			m_ElementId = elementId;
			m_Field = field;
			m_NewValue = newValue;
			m_DomainEventChannel = domainEventChannel;
			m_Project = project;
			// The data set is taken from the project, so the project must not be null here.
			m_DomainDataSet = project.DomainDataSet;
			m_boolIsReset = isReset;
			m_OldValue = field.GetValue( elementId );
		}


		public override string Label
		{
			get
			{
				// The element's label comes from the calculation options manager for the stored
				// engine type name, and the editElement2 text resource combines it with the
				// element id.
				var calculationOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager( m_engineTypeName );

				var numericalEngineType = DomainDataSet.DomainDataSetType().NumericalEngineType( calculationOptionsManager.NumericalEngineTypeName ) ;
				string label = numericalEngineType.Label;

				return TextManager.Current[ "editElement2", ElementId.ToString( CultureInfo.CurrentCulture ),
											calculationOptionsManager.Element( ElementId ).Label ];
			}
		}


        /// <summary>
        /// Also runs after Undo and Redo, so listeners hear about every change to the value.
        /// </summary>
        protected override void DoSucceeded() {
            HmIDCollection idList = new HmIDCollection( new int[] { m_ElementId } );
            HmIDCollection fieldIDlist = new HmIDCollection( new int[] { m_Field.Id } );
            if (m_DomainEventChannel != null) {
                // A reset notifies a refresh of all elements of the type instead of naming this
                // element and field.
                if (!IsReset) {
                    m_DomainEventChannel.NotifyElementsModified(m_ElementTypeId, idList, fieldIDlist, m_Project);
                } else {
                    m_DomainEventChannel.NotifyElementsRefresh(m_ElementTypeId, m_Project);
                }
            }
        }

        protected override void DoActionBasic() {
			ModifyValue( m_NewValue );
		}

		protected override void RedoActionBasic() {
			ModifyValue( m_NewValue );
		}

		protected override void UndoActionBasic() {
			ModifyValue( m_OldValue );
		}

		#region Protected Properties

		protected IDomainDataSet DomainDataSet {
			get { return m_DomainDataSet; }
		}

		protected int ElementId {
			get { return m_ElementId; }
		}

		protected int ElementTypeID {
			get { return m_ElementTypeId; }
		}

		protected IEditField Field {
			get { return m_Field; }
		}

		protected bool IsReset {
			get { return m_boolIsReset; }
		}

		protected DomainElementEventChannel DomainElementEventChannel
		{
			get { return m_DomainEventChannel; }
		}

		protected IDomainProject Project
		{
			get { return m_Project; }
		}

		#endregion

		#region Private Methods

		private void ModifyValue( object value ) {
			m_Field.SetValue( m_ElementId, value );
		}

		#endregion
	}
}
