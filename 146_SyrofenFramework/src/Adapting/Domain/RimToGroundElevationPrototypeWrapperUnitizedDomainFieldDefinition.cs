/*
 * Shows a unitized rim elevation that follows the element's ground elevation whenever the
 * element's Physical_SetRimToGroundElevation flag is true. The flag's binding field definition is
 * fetched by name from the editor model on first use and then reused. While the flag is true,
 * reads return the ground elevation field's value, writes store that ground value, and the grid
 * cell is read-only. While it is false, reads and writes go to the underlying attribute.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Adapting.Domain
{
	public class RimToGroundElevationPrototypeWrapperUnitizedDomainFieldDefinition : UnitizedDomainFieldDefinition
	{
		#region constructors
		public RimToGroundElevationPrototypeWrapperUnitizedDomainFieldDefinition (
			IElementEditorModel aeditormodelParent, 
			Syrofen.Support.Support.IField afieldParent, 
			string astringParentFieldName,
			object avalueDefault, 
			NumericFormatter aformatter,
			IPrototypeDomainElementManager aprototypeDomainElementManager,
			IField groundElevationField) 
			: base (aeditormodelParent, afieldParent, astringParentFieldName, avalueDefault, aformatter)
		{
			m_prototypedomainelementmanager = aprototypeDomainElementManager;
			m_groundElevationField = groundElevationField;
		}
		#endregion
		#region <Base class overrides>
		/// <summary>
		/// This can only add read-only cells. A cell the base marks read-only stays read-only, and
		/// any other cell is read-only exactly when the flag at that grid position is true.
		/// </summary>
		public override bool GetReadOnlyAt ( int aposition )
		{
			bool readOnly = base.GetReadOnlyAt (aposition);
			
			if ( readOnly == false ) 
			{
				// The cast unboxes, so the flag field must return a boxed bool for every position.
				return (bool)((IPositioningFieldDefinition)SetRimToGroundFieldDefinition).GetValueAt(aposition);
			}
			else
			{
				return readOnly;
			}
		}
		protected override object GetAttributeValue ( int aid )
		{
			// Suppose element 12 has the flag true. The value shown is whatever the ground
			// elevation field holds for 12, and the stored attribute is ignored.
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
		/// The value passed in is written only while the flag is false. With the flag true, the
		/// attribute is overwritten with the current ground elevation, so the stored rim matches
		/// the ground.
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
		/// The editor model must be a DomainElementEditorModelBase or the cast throws. A null
		/// lookup result is not kept, so the name lookup is repeated on the next read.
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
		private IPrototypeDomainElementManager m_prototypedomainelementmanager;
		private IField m_groundElevationField;
		#endregion		
		/// <summary>
		/// Returns the prototype manager given to the constructor, for use by subclasses.
		/// </summary>
		protected IPrototypeDomainElementManager PrototypeDomainElementManager
		{
			get
			{
				return m_prototypedomainelementmanager;
			}
		}
	}
}
