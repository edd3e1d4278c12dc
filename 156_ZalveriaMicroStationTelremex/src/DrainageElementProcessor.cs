/*
 * Abstract base for drainage element processors: it keeps the project whose domain data set is
 * read, plus field handles that most element types share. Subclasses supply DomainElementRefType,
 * which every lookup passes to select the element type. InitializeFields binds the label and notes
 * fields and the active-topology field of the active scenario. GetAlternativeId, SetUnits,
 * SetValue and GetValue are the shared helpers through which subclasses resolve alternatives and
 * read or write field values by element id.
 */
using System.Runtime.InteropServices;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Zalveria.MicroStation.Telremex
{
	public abstract class DrainageElementProcessor
	{
		#region fields
		// Commonly used data fields
		private IField m_networkField;
		/// <summary>
		/// The base InitializeFields binds only label, notes and active topology; the network,
		/// library, pay item and MicroStation element handles stay null unless a subclass or caller
		/// assigns them.
		/// </summary>
		private IField m_labelField;
		private IField m_notesField;
		private IField m_activeTopologyField;
		private IField m_libraryField;
		private IField m_libraryDescriptionField;
		private IField m_overridePayItemBooleanField;
		private IField m_overridePayItemField;
		private IField m_isMSElementField;
		private IField m_MSElementField;

		private DrainageProjectBase m_pDrainageProject = null;
		private bool m_initialized = false;

		#endregion

		#region constructors

		protected DrainageElementProcessor(DrainageProjectBase pProject)
		{
			m_pDrainageProject = pProject;
		}

		#endregion

		#region polymorphic interface

		/// <summary>
		/// Element type id used for every field lookup; for example, the area processor returns the
		/// catchment element manager type.
		/// </summary>
		protected abstract int DomainElementRefType();

		#endregion

		#region public properties

		public DrainageProjectBase ProjectData
		{
			get { return m_pDrainageProject; }
			set { m_pDrainageProject = value; }
		}

		#endregion

		#region protected helpers

		protected int GetAlternativeId(AlternativeType altType)
		{
			// The active scenario is read on each call, so two calls separated by a scenario
			// switch can return different ids for the same alternative type.
			int currentScenarioId = m_pDrainageProject.DomainDataSet.ScenarioManager.ActiveScenarioID; 
			IScenario scenario = m_pDrainageProject.DomainDataSet.ScenarioManager.Element(currentScenarioId) as IScenario;
			// The cast uses as, so the scenario manager must return an IScenario for the active
			// id; the result is that scenario's alternative id for the given type.
			return scenario.AlternativeID((int)altType);
		}

		protected virtual void SetUnits(IField field, UnitConversionManager.UnitIndex unitIndex)
		{
			// Requires a unitized field; the working unit set here controls the units in which
			// later reads and writes of this field are expressed.
			IUnitizedField unitField = field as IUnitizedField;
			unitField.WorkingUnitIndex = unitIndex;
		}

		protected virtual void InitializeFields([MarshalAs(UnmanagedType.U1)] bool useUdx)
		{
			// Label and notes are modeling element fields, not alternative fields, so they do not
			// depend on the active scenario.
			m_labelField = m_pDrainageProject.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, DomainElementRefType());

			m_notesField = m_pDrainageProject.DomainDataSet.FieldManager.ModelingElementField("Notes", ModelingElementType.DomainElement, DomainElementRefType());

			// Active topology is bound to the active-topology alternative of the scenario active
			// at this call.
			int tstAlt = GetAlternativeId(AlternativeType.HMIActiveTopologyAlternative);
			m_activeTopologyField = m_pDrainageProject.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, DomainElementRefType(), tstAlt);
		}

		protected virtual void SetValue(IField field, int id, object value)
		{
			// A field that is not an IEditField is skipped without error, so the write simply does
			// not happen.
			IEditField editField = field as IEditField;
			if (editField != null)
			{
				editField.SetValue(id, value);
			}
		}

		protected virtual object GetValue(IField field, int id)
		{
			// Reads straight through IField without any editable cast, so read-only fields work
			// here.
			return field.GetValue(id);
		}

		protected IDomainDataSet DomainDataSet
		{
			get { return m_pDrainageProject.DomainDataSet; }
		}

		protected IField NetworkField
		{
			get { return m_networkField; }
			set { m_networkField = value; }
		}

		protected IField LabelField
		{
			get { return m_labelField; }
			set { m_labelField = value; }
		}

		protected IField NotesField
		{
			get { return m_notesField; }
			set { m_notesField = value; }
		}

		protected IField ActiveTopologyField
		{
			get { return m_activeTopologyField; }
			set { m_activeTopologyField = value; }
		}

		protected IField LibraryField
		{
			get { return m_libraryField; }
			set { m_libraryField = value; }
		}
  
		protected IField LibraryDescriptionField
		{
			get { return m_libraryDescriptionField; }
			set { m_libraryDescriptionField = value; }
		}

		protected IField OverridePayItemBooleanField
		{
			get { return m_overridePayItemBooleanField; }
			set { m_overridePayItemBooleanField = value; }
		}

		protected IField OverridePayItemField
		{
			get { return m_overridePayItemField; }
			set { m_overridePayItemField = value; }
		}

		protected IField IsMSElementField
		{
			get { return m_isMSElementField; }
			set { m_isMSElementField = value; }
		}

		protected IField MSElementField
		{
			get { return m_MSElementField; }
			set { m_MSElementField = value; }
		}

		/// <summary>
		/// The base class never sets this; subclasses set it at the end of their InitializeFields.
		/// </summary>
		protected bool Initialized
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_initialized; }
			[param: MarshalAs(UnmanagedType.U1)]
			set { m_initialized = value; }
		}

		#endregion
	}
}
