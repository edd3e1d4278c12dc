/*
 * Wraps a unitized rim elevation so that, for each element whose Physical_SetRimToGroundElevation
 * flag is true, the rim reads as the ground elevation and cannot be edited. The flag comes from a
 * binding field definition that is looked up by name on the editor model and cached. Reads by id,
 * writes by id and read-only checks by position all consult that flag before touching the
 * underlying attribute.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Adapting.Domain
{
	public class RimToGroundElevationWrapperUnitizedDomainFieldDefinition : UnitizedDomainFieldDefinition
	{
		#region constructors
		public RimToGroundElevationWrapperUnitizedDomainFieldDefinition(
			IElementEditorModel aeditormodelParent, 
			Syrofen.Support.Support.IField afieldParent, 
			string astringParentFieldName,
			object avalueDefault, 
			NumericFormatter aformatter,
			IDomainElementManager adomainelementmanager,
			IField groundElevationField)
			: base(aeditormodelParent, afieldParent, astringParentFieldName, avalueDefault, aformatter)
		{
			this.m_domainelementmanager = adomainelementmanager;
			m_groundElevationField = groundElevationField;
		}
		#endregion
		#region <Base class overrides>
		/// <summary>
		/// The base check runs first. Only a cell the base leaves editable is then tested against
		/// the flag at that position, and a true flag locks the cell.
		/// </summary>
		public override bool GetReadOnlyAt ( int aposition )
		{
			bool readOnly = base.GetReadOnlyAt (aposition);
			
			if ( readOnly == false ) 
			{
				// The flag's value must unbox to bool, or this cast throws.
				return (bool)((IPositioningFieldDefinition)SetRimToGroundFieldDefinition).GetValueAt(aposition);
			}
			else
			{
				return readOnly;
			}
		}
		/// <summary>
		/// With the flag true for an id, the ground elevation field supplies the value. For
		/// example, a ground value of 100.5 is returned even if the attribute holds 102.
		/// </summary>
		protected override object GetAttributeValue ( int aid )
		{
			if( (bool)((IDomainFieldDefinition)SetRimToGroundFieldDefinition).GetValue(aid) ) 
			{
				return GroundElevationField.GetValue(aid);
			}
			else
			{
				return Attribute.GetValue(aid);
			}
		}
		/// <summary>
		/// While the flag is true, the supplied value is dropped and the ground elevation is
		/// written instead, which keeps the attribute equal to the ground.
		/// </summary>
		protected override void SetAttributeValue ( int aid, object avalue )
		{
			if ( (bool)((IDomainFieldDefinition)SetRimToGroundFieldDefinition).GetValue(aid) == false ) 
			{
				((IEditField)Attribute) .SetValue(aid, avalue);
			}
			else
			{
				((IEditField)Attribute) .SetValue(aid, GroundElevationField.GetValue(aid));
			}
		}
		#endregion	
		#region <Protected Methods and members>
		/// <summary>
		/// This requires the editor model to be a DomainElementEditorModelBase. The binding field
		/// is cached only once it is found, and a null result triggers another lookup on the next
		/// call.
		/// </summary>
		protected virtual IBindingFieldDefinition SetRimToGroundFieldDefinition
		{
			get
			{
				if( m_bindingfielddefinitionSetRimToGround == null ) 
				{
					m_bindingfielddefinitionSetRimToGround = ((DomainElementEditorModelBase)EditorModel).BindingFieldDefinitionNamed("Physical_SetRimToGroundElevation");
				}
				return m_bindingfielddefinitionSetRimToGround;
			}
		}

		protected virtual Syrofen.Support.Support.IField GroundElevationField
		{
			get
			{
				return m_groundElevationField;
			}
		}
		
		#endregion
		#region <Private data>
		private IBindingFieldDefinition m_bindingfielddefinitionSetRimToGround;
		private IDomainElementManager m_domainelementmanager;
		private IField m_groundElevationField;
		#endregion		
		/// <summary>
		/// Returns the domain element manager given to the constructor, for use by subclasses.
		/// </summary>
		protected IDomainElementManager DomainElementManager
		{
			get
			{
				return m_domainelementmanager;
			}
		}
	}
}
