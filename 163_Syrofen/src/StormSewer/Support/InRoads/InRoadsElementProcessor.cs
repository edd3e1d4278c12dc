/*
 * Base for the processors that write imported InRoads elements into a domain data set through
 * named fields. Each processor keeps a map from label to field. InitializeFields is called from
 * the constructor and registers the common fields, and subclass overrides add alternative, result
 * and support-element fields to the same map. Callers then read and write values by label and
 * element id through GetValue, SetValue and the support variants, each of which looks up the field
 * in the map. Units supplies the working unit that length-type fields get when they are
 * registered.
 */
using System.Collections.Generic;

using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads {
	/// <summary>
	/// used to handle the getting and setting of values from either
	/// alternative fields or domain fields
	/// </summary>
	public abstract partial class InRoadsElementProcessor {
		#region Constructors
		/// <summary>
		/// Units and the data set are stored before the virtual InitializeFields call because the
		/// overrides run here and read both. An override runs before any derived constructor body,
		/// so it cannot rely on state that such a body sets.
		/// </summary>
		protected InRoadsElementProcessor(IDomainDataSet dataSet, InRoadsUnits units) {
			m_Units = units;
			m_initialized = false;
			m_pDataSet = dataSet;
			this.InitializeFields(false);
		}
		#endregion

		#region Methods
		protected abstract int DomainElementRefType();

		/// <summary>
		/// Takes the label, notes and active-topology fields of the element type that this processor writes; the
		/// processors for each element type add their own fields after this and then set
		/// Initialized.
		/// </summary>
		protected virtual void InitializeFields(bool useUdx) {
			LabelField = m_pDataSet.FieldManager.DomainElementField("Label", DomainElementRefType());
			NotesField = m_pDataSet.FieldManager.DomainElementField("Notes", DomainElementRefType());
			AddField("Label", LabelField);
			AddField("Notes", NotesField);
			// The importers set each element active through this field (InRoadsDomainElementImporter.SetData)
			// and the exporters read it.
			AddField("HMIActiveTopologyIsActive", m_pDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive",
				(int)AlternativeType.HMIActiveTopologyAlternative, DomainElementRefType()));
		}

		protected void RemoveField(string fieldLabel) {
			if (m_FieldMap == null) {
				m_FieldMap = new Dictionary<string, IField>();
			}
			m_FieldMap.Remove(fieldLabel);
		}

		/// <summary>
		/// Registering a label twice replaces the earlier field instead of throwing, so a subclass
		/// can replace a base registration by adding under the same label.
		/// </summary>
		protected void AddField(string fieldLabel, IField field) {
			if (m_FieldMap == null) {
				m_FieldMap = new Dictionary<string,IField>();
			}
			if (m_FieldMap.ContainsKey(fieldLabel)) {
				if (m_FieldMap == null) {
					m_FieldMap = new Dictionary<string, IField>();
				}
				m_FieldMap[fieldLabel] = field;
			} else {
				if (m_FieldMap == null) {
					m_FieldMap = new Dictionary<string, IField>();
				}
				m_FieldMap.Add(fieldLabel, field);
			}
		}
		/// <summary>
		/// The working unit is set once here and stays in place until SetValue with a unit,
		/// SetUnits or SetSupportValue with a unit changes it.
		/// </summary>
		protected void AddAlternativeField(string fieldLabel, AlternativeType altType, DomainElementType domType, int alternativeID, UnitConversionManager.UnitIndex unit) {
			IUnitizedField field;
			field = DomainDataSet.FieldManager.AlternativeField(fieldLabel, (int)altType, (int)domType, alternativeID)
				as IUnitizedField;
			field.WorkingUnitIndex = unit;
			AddField(fieldLabel, field);
		}
		protected void AddAlternativeField(string fieldLabel, AlternativeType altType, DomainElementType domType, int alternativeID)	{
			IField field = DomainDataSet.FieldManager.AlternativeField(fieldLabel,
				(int)altType, (int)domType, alternativeID);
			AddField(fieldLabel, field);
		}
		/// <summary>
		/// Result fields are registered without any working unit being set.
		/// </summary>
		protected void AddResultField(string fieldLabel, string resultRecord, string engineLabel) {
			IUnitizedField field;
			field = DomainDataSet.FieldManager.ResultField(fieldLabel, engineLabel, resultRecord)
				as IUnitizedField;
			AddField(fieldLabel, field);
		}
		/// <summary>
		/// Support fields are stored under the label plus "_Support", which is the same suffix that
		/// SetSupportValue and GetSupportValue add, so callers pass the plain label.
		/// </summary>
		protected void AddSupportElementField(string fieldLabel, SupportElementType supportType, UnitConversionManager.UnitIndex unit) {
			IUnitizedField field;
			field = DomainDataSet.FieldManager.SupportElementField(fieldLabel, (int)supportType)
				as IUnitizedField;
			field.WorkingUnitIndex = unit;
			AddField(fieldLabel + "_Support", field);
		}
		protected void AddSupportElementField(string fieldLabel, SupportElementType supportType)	{
			IField field = DomainDataSet.FieldManager.SupportElementField(fieldLabel,
				(int)supportType);
			AddField(fieldLabel + "_Support", field);
		}

		protected virtual void SetUnits(IField field, UnitConversionManager.UnitIndex unitIndex) {
			(field as IUnitizedField).WorkingUnitIndex = unitIndex;
		}

		/// <summary>
		/// The write is skipped without notice when the id is zero or less or when the field is not
		/// editable.
		/// </summary>
		protected virtual void SetFieldValue(IField field, int id, object val) {
			IEditField editField = field as IEditField;
			if (editField != null && id > 0) {
				editField.SetValue(id, val);
			}
		}

		/// <summary>
		/// The unit is set on the shared field and is not restored afterwards, so later calls
		/// through the same label also use it. An unregistered label throws KeyNotFoundException
		/// from the dictionary.
		/// </summary>
		public virtual void SetValue(string fieldLabel, int id, object value, UnitConversionManager.UnitIndex unitIndex) {
			IField field = m_FieldMap[fieldLabel];
			SetUnits(field, unitIndex);
			SetFieldValue(field, id, value);
		}
		public virtual void SetValue(string fieldLabel, int id, object value) {
			IField field = m_FieldMap[fieldLabel];
			SetFieldValue(field, id, value);
		}
		public virtual void SetSupportValue(string fieldLabel, int id, object value, UnitConversionManager.UnitIndex unitIndex) {
			string supportString;
			supportString = fieldLabel + "_Support";
			IEditField editField;
			editField = m_FieldMap[supportString] as IEditField;
			(editField as IUnitizedField).WorkingUnitIndex = unitIndex;
			if (editField != null) {
				editField.SetValue(id, value);
			}
		}
		public virtual void SetSupportValue(string fieldLabel, int id, object value) {
			string supportString;
			supportString = fieldLabel + "_Support";
			IEditField editField;
			editField = m_FieldMap[supportString] as IEditField;
			if (editField != null) {
				editField.SetValue(id, value);
			}
		}
		/// <summary>
		/// As with SetValue, a label that was never registered throws KeyNotFoundException.
		/// </summary>
		public virtual object GetValue(string fieldLabel, int id)	{
			return m_FieldMap[fieldLabel].GetValue(id);
		}
		public virtual object GetSupportValue(string fieldLabel, int id)	{
			return m_FieldMap[fieldLabel + "_Support"].GetValue(id);
		}

		public string GetLabel(int elementID) {
			return (m_pDataSet as IDomainDataSetSearch).GetLabel(elementID);
		}
		/// <summary>
		/// This reads the alternative of the scenario that is active at the time of the call; the
		/// processors call it while registering fields, so their fields stay bound to that
		/// alternative.
		/// </summary>
		public int GetAlternativeId(AlternativeType altType) {
			int activeScenarioID;
			activeScenarioID = m_pDataSet.ScenarioManager.ActiveScenarioID;
			
			IScenario activeScenario;
			activeScenario = m_pDataSet.ScenarioManager.Element(activeScenarioID) as IScenario;

			return activeScenario.AlternativeID((int)altType);
		}

		/// <summary>
		/// This adds a new support element of the given type, writes its label through the
		/// modeling-element Label field and returns the new id.
		/// </summary>
		public int CreateSupportElement(SupportElementType supportType, string label) {
			int id = m_pDataSet.SupportElementManager((int)supportType).Add();
			((m_pDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)supportType)) as IEditField).SetValue(id, label);
			return id;
		}
		#endregion

		#region Properties
		public InRoadsUnits Units {
			get {
				return m_Units;
			}
		}
		#endregion
		#region Member variables
		protected IDomainDataSet DomainDataSet {
			get {
				return this.m_pDataSet;
			}
		}
		protected IField LabelField {
			get {
				return this.m_labelField;
			}
			set {
				this.m_labelField = value;
			}
		}
		protected IField NotesField {
			get {
				return this.m_notesField;
			}
			set {
				this.m_notesField = value;
			}
		}
		protected bool Initialized {
			get {
				return this.m_initialized;
			}
			set {
				this.m_initialized = value;
			}
		}
		/// <summary>
		/// The map is created on first use here, as in AddField and RemoveField, so subclasses can
		/// read it before any field has been registered.
		/// </summary>
		protected Dictionary<string, IField> ElementFieldMap {
			get {
				if (m_FieldMap == null) {
					m_FieldMap = new Dictionary<string, IField>();
				}
				return this.m_FieldMap;
			}
		}
		private IField m_labelField;
		private IField m_notesField;
		private IDomainDataSet m_pDataSet;
		private Dictionary<string, IField> m_FieldMap;
		private InRoadsUnits m_Units;
		private bool m_initialized;
		#endregion
	}
}
