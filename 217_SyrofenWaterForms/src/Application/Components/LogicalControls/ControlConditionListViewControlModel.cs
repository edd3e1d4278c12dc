/*
 * Exposes the condition list of a logical-controls editor to the UI: it creates its editor model
 * on first use and forwards element selection and project open, change and close events to it. Its
 * getters read the current condition's fields from that editor model's binding field definitions.
 * When no project is assigned or open, each getter returns an Invalid value or 0 instead. Ok
 * commits the editor model only if it was ever created. Dispose releases it before the base class
 * disposes the filter toolbar.
 */
namespace Syrofen.Water.Forms.Application.Components.LogicalControls {
	#region Using Directives

	using System;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects.Water;
	using Syrofen.Framework.Adapting;
	using Syrofen.Framework.Application;
	using Syrofen.Water.Forms.Support.Components.LogicalControls;
	using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;
    using Syrofen.Domain.ModelingObjects;

	#endregion
	public class ControlConditionListViewControlModel : ControlUserControlModelBase {
		#region Fields
		/// <summary>
		/// Stays null until ControlConditionEditorModel is first read, and is set back to null by
		/// Dispose; IsDisposed tests only this field.
		/// </summary>
		private ControlConditionEditorModel m_listViewControlConditions = null;
		#endregion
		#region Constructors
		public ControlConditionListViewControlModel(IApplicationModel aapplicationModel, IProject assignedProject)
			: base("ControlConditionListViewControlModel", aapplicationModel, assignedProject) {
		}
		#endregion
		#region Methods
		/// <summary>
		/// Delegates to the editor model and returns its result, creating the editor model first if
		/// this is the first access.
		/// </summary>
		public int SelectElementId(int id) {
			return ControlConditionEditorModel.SelectElementId(id);
		}
		public void HandleProjectOpened(ProjectEventArgs apea) {
			ControlConditionEditorModel.HandleProjectOpened(apea);
		}
		public void HandleProjectChanged(ProjectEventArgs apea) {
			ControlConditionEditorModel.HandleProjectChanged(apea);
		}
		public void HandleProjectClosed(ProjectEventArgs apea) {
			ControlConditionEditorModel.HandleProjectClosed(apea);
		}
		public override void Dispose() {
			// The null check means a model that was never used is not created just to be disposed.
			if (m_listViewControlConditions != null) {
				m_listViewControlConditions.Dispose();
			}
			m_listViewControlConditions = null;
			// Runs after the editor model is released; the base disposes the filter toolbar, whose
			// field definitions were taken from this editor model.
			base.Dispose();
		}
		public override
        void Ok() {
			// Commit is skipped when the editor model was never created, so calling Ok on an
			// untouched list does not create one.
			if (m_listViewControlConditions != null) {
				m_listViewControlConditions.Commit();
			}
			base.Ok();
		}
		/// <summary>
		/// Checks run in order: no open project or no current row (Position -1) gives Invalid. An
		/// empty list, a current ElementId of 0 or a position of -1 gives SimpleConditionType.
		/// Otherwise it reads the ConditionType attribute of the element at the given position. For
		/// example, with Count 0 and Position 0 the answer is Simple without any lookup.
		/// </summary>
		public ConditionTypeEnum GetConditionType(int position) {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return ConditionTypeEnum.Invalid;
			}
			if (ControlConditionEditorModel.Position == -1) {
				return ConditionTypeEnum.Invalid;
			}
			if (ControlConditionEditorModel.Position != -1 && ControlConditionEditorModel.Count == 0) {
				return ConditionTypeEnum.SimpleConditionType;
			}
			if (ControlConditionEditorModel.ElementId == 0) {
				return ConditionTypeEnum.SimpleConditionType;
			}
			if (position == -1) {
				return ConditionTypeEnum.SimpleConditionType;
			}
			// The binding field is cast to DomainFieldDefinition so its attribute can be read for
			// an arbitrary row rather than only the current one.
			IPositioningFieldDefinition conditionType = (IPositioningFieldDefinition)ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionType");
			object value = ((DomainFieldDefinition)conditionType).GetAttribute().GetValue(ControlConditionEditorModel.ElementIdAt(position));
			// A boxed int is accepted because it unboxes directly into the enum. Any other value,
			// including null or DBNull, falls through to CompositeConditionType.
			if (value is ConditionTypeEnum || value is int) {
				return (ConditionTypeEnum)value;
			}
			return ConditionTypeEnum.CompositeConditionType;
			#endregion
		}
		/// <summary>
		/// Unlike GetConditionType, this reads the field's current Value, so it always reflects the
		/// selected row rather than a given position.
		/// </summary>
		public SimpleConditionTypeEnum GetSimpleConditionType() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return SimpleConditionTypeEnum.Invalid;
			}
			if (ControlConditionEditorModel.Position == -1) {
				return SimpleConditionTypeEnum.Invalid;
			}
			if (ControlConditionEditorModel.Position != -1 && ControlConditionEditorModel.Count == 0) {
				return SimpleConditionTypeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition simpleConditionType = ControlConditionEditorModel.BindingFieldDefinitionNamed("SimpleConditionType");
			return (SimpleConditionTypeEnum)simpleConditionType.Value;
		}
		/// <summary>
		/// Returns the domain element type ID of the element the current condition refers to, or 0
		/// when there is no project, the value is null or DBNull, the ID is not positive, or the
		/// element does not exist. Both the data set and the element's own type manager are
		/// checked.
		/// </summary>
		public int GetElementType() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return 0;
			}
			#endregion
			IBindingFieldDefinition elementType = ControlConditionEditorModel.BindingFieldDefinitionNamed("ElementType_Element");
			if (elementType.Value == null || elementType.Value == DBNull.Value) {
				return 0;
			}
			int conditionElementId = (int)elementType.Value;
			if (conditionElementId > 0 && AssignedDomainProject.DomainDataSet.Exists(conditionElementId)) {
				#region Guard Clauses
				int elementTypeID = DomainDataSet.DomainElementTypeID(conditionElementId);
				if (elementTypeID < 1) {
					return 0;
				}
				if (!DomainDataSet.DomainElementManager(elementTypeID).Exists(conditionElementId)) {
					return 0;
				}
				#endregion
				// The type ID is looked up again from the field value; after the checks above this
				// is the same conditionElementId.
				DomainElementType domainElementType = (DomainElementType)DomainDataSet.DomainElementTypeID((int)elementType.Value);
				// Some types are remapped so the GUI shows a shared choice: a reservoir is
				// reported as a tank, and a lateral link as a pipe. Any other type is returned
				// unchanged.
				switch (domainElementType) {
					case DomainElementType.IdahoReservoirElementManager:
						return (int)DomainElementType.IdahoTankElementManager;
					case DomainElementType.LateralLinkElementManager:
						return (int)DomainElementType.IdahoPipeElementManager; //return pipe type to indicate "Pipe" value on gui.
				}
				return (int)domainElementType;
			}
			return 0;
		}

		/// <summary>
		/// Unlike the parameterless overload, this returns the raw type ID for any element ID, with
		/// no existence check and no reservoir or lateral remapping.
		/// </summary>
		public int GetElementType(int aintElementId) {
			#region Guard Clauses
			if (!IsProjectAvailable()) {
				return 0;
			}
			#endregion
			return DomainDataSet.DomainElementTypeID(aintElementId);
		}

		/// <summary>
		/// Each attribute getter below follows one pattern: Invalid when no project is open,
		/// otherwise the named binding field's current Value cast to that enum.
		/// </summary>
		public ConditionPipeAttributeEnum GetPipeAttribute() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return ConditionPipeAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition pipeConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionPipeAttribute");
			return (ConditionPipeAttributeEnum)pipeConditionAttribute.Value;
		}
		public ControlConditionPumpAttributeEnum GetPumpAttribute() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return ControlConditionPumpAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition pumpConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionPumpAttribute");
			return (ControlConditionPumpAttributeEnum)pumpConditionAttribute.Value;
		}
		public ControlConditionPressureValveAttributeEnum GetPressureValveAttribute() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return ControlConditionPressureValveAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition valveConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionPressureValveAttribute");
			return (ControlConditionPressureValveAttributeEnum)valveConditionAttribute.Value;
		}
		public ControlConditionFCVAttributeEnum GetFCVAttribute() {
			#region Guard Clauses
			if (!IsProjectAvailable()) {
				return ControlConditionFCVAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition fcvConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionFCVAttribute");
			return (ControlConditionFCVAttributeEnum)fcvConditionAttribute.Value;
		}
		public ControlConditionGPVAttributeEnum GetGPVAttribute() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return ControlConditionGPVAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition gpvConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionGPVAttribute");
			return (ControlConditionGPVAttributeEnum)gpvConditionAttribute.Value;
		}
		public ControlConditionTCVAttributeEnum GetTCVAttribute() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return ControlConditionTCVAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition tcvConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlConditionTCVAttribute");
			return (ControlConditionTCVAttributeEnum)tcvConditionAttribute.Value;
		}
		public NodeAttributeEnum GetNodeAttribute() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return NodeAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition nodeConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("NodeAttribute");
			return (NodeAttributeEnum)nodeConditionAttribute.Value;
		}
		public TankAttributeEnum GetTankAttribute() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return TankAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition tankConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("TankAttribute");
			return (TankAttributeEnum)tankConditionAttribute.Value;
		}
		public HydroTankAttributeEnum GetHydroTankAttribute() {
			#region Guard Clauses
			if (! IsProjectAvailable()) {
				return HydroTankAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition hydropTankConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("HydroTankAttribute");
			return (HydroTankAttributeEnum)hydropTankConditionAttribute.Value;
		}
		public SurgeTankAttributeEnum GetSurgeTankAttribute() {
			#region Guard Clauses
			if (!IsProjectAvailable()) {
				return SurgeTankAttributeEnum.Invalid;
			}
			#endregion
			IBindingFieldDefinition surgeTankConditionAttribute = ControlConditionEditorModel.BindingFieldDefinitionNamed("SurgeTankAttribute");
			return (SurgeTankAttributeEnum)surgeTankConditionAttribute.Value;
		}
        #endregion
		#region Properties
		/// <summary>
		/// Lazily built through the virtual NewControlConditionListViewEditorModel, so reading this
		/// property never returns null while the factory succeeds.
		/// </summary>
		public ControlConditionEditorModel ControlConditionEditorModel {
			get {
				if (m_listViewControlConditions == null) {
					m_listViewControlConditions = NewControlConditionListViewEditorModel();
				}
				return m_listViewControlConditions;
			}
		}

        /// <summary>
        /// Also true before the editor model has ever been created, not only after Dispose.
        /// </summary>
        public Boolean IsDisposed {
			get {
				return m_listViewControlConditions == null;
			}
		}
		#endregion
		#region Protected methods
		/// <summary>
		/// The conditions toolbar binds only the control-set, condition-type and condition-element
		/// filters; priority and action-element slots are passed as null. Reading the field
		/// definitions creates the editor model if needed.
		/// </summary>
		protected override ControlFilterToolbarControlModel NewControlFilterToolbarControlModel() {
			return new ControlFilterToolbarControlModel(DomainApplicationModel, ControlToolbarType.Conditions, ControlConditionEditorModel.BindingFieldDefinitionNamed("ControlSetsFilter"),
														ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionTypeFilter"),
														null,
														ControlConditionEditorModel.BindingFieldDefinitionNamed("ConditionElementFilter"), null);
		}
		/// <summary>
		/// Requires the application model to be a DomainApplicationModel whose EditorModelFactory
		/// is a WaterEditorModelFactory; otherwise the casts throw InvalidCastException. Because
		/// the method is virtual, a subclass can supply a different editor model.
		/// </summary>
		protected virtual ControlConditionEditorModel NewControlConditionListViewEditorModel() {
			return (ControlConditionListViewEditorModel)((WaterEditorModelFactory)((DomainApplicationModel)DomainApplicationModel).EditorModelFactory).NewControlConditionListViewEditorModel(AssignedProject as IDomainProject);
		}
		#endregion
		#region Private methods
		/// <summary>
		/// True only when a project is assigned and open; every getter in this class guards on it.
		/// </summary>
		private bool IsProjectAvailable() {
			return (AssignedProject != null && (AssignedProject != null && AssignedProject.IsOpen));
		}
		#endregion
	}
}
