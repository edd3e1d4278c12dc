/*
 * Attribute model that exposes a workspace field visibility rule's Field as a single value.
 * GetValue returns the rule's current field whatever the index. SetValue writes the value only
 * when it is an IField. The Fields collection starts empty and is filled from outside, by the
 * editor model's InitializeChoices.
 */
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;

namespace Syrofen.Framework.EditorModel
{
	public class WorkspaceFieldVisiblityDefinitionFieldAttributeModel : AttributeModelBase
	{
		#region Constructors
		public WorkspaceFieldVisiblityDefinitionFieldAttributeModel(IWorkspaceFieldVisiblityRule visibilityDef,
													   IAttributeDefinition ad,
													   IDomainDataSet domainDataSet)  : 
			   base(ad, "Field")
		{
			m_domainDataSet = domainDataSet;
			m_visibilityDef = visibilityDef;
			m_fields = new FieldCollection();

			// A rule that has no field yet is initialised against the data set before it is used.
			if (VisibilityDefinition.Field == null)
			{
				VisibilityDefinition.Initialize(DomainDataSet);
			}
		}
		#endregion

		#region AttributeModelBase Overrides
		public override object GetValue(int aiIndex)
		{
			return VisibilityDefinition.Field;
		}
		public override void SetValue(int aiIndex, object aoValue)
		{
			// Null and any non-IField value are ignored silently, so this path can never clear the
			// field.
			if( !(aoValue is IField) )
				return;
			VisibilityDefinition.Field = (IField)aoValue;
		}
		/// <summary>
		/// This override is empty, so calls to it have no effect.
		/// </summary>
		public override void SetValues(SetValuesOperation operation , object value)
		{
			//No constrained values
		}
		#endregion
		
		#region Member Properties
		public FieldCollection Fields
		{
			get{ return m_fields; }
		}
		/// <summary>
		/// The count is always 1, because the rule holds exactly one field.
		/// </summary>
		protected override int Count
		{
			get{ return 1; }
		}

		private IWorkspaceFieldVisiblityRule VisibilityDefinition
		{
			get{ return m_visibilityDef; }
		}

		private IDomainDataSet DomainDataSet
		{
			get{ return m_domainDataSet; }
		}
		#endregion

		#region Member Fields
		private IWorkspaceFieldVisiblityRule m_visibilityDef;
		private FieldCollection m_fields;
		private IDomainDataSet m_domainDataSet;
		#endregion
	}
}
