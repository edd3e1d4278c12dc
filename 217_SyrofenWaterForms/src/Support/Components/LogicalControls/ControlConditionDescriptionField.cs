/*
 * Supplies the default description template for a control condition, picking it by the condition's
 * type. DefaultValue passes m_intTempId to GetDefaultValue, which falls back to the element id
 * delegate, reads the type through the injected condition type field, and resets m_intTempId to -1
 * on every return path.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	public class ControlConditionDescriptionField : ControlDescriptionFieldBase
	{
		private IEditField m_fieldConditionType;
		private ElementIdDelegate m_delegateElementId;
		
		
		public ControlConditionDescriptionField(
			ElementIdDelegate adelegateElementId, IEditField afieldConditionType, 
			IEditField afieldDescription, IEditField afieldDefineDescription)
			: 
			base(afieldDescription, afieldDefineDescription)
		{
			m_delegateElementId = adelegateElementId;
			m_fieldConditionType   = afieldConditionType;
		}

		public override object DefaultValue
		{
			get {return GetDefaultValue(m_intTempId);}
		}

		private String GetDefaultValue(int elementId)
		{
			char quoteChar = (char)34;


			// An id below 1 means none was given, so the delegate's element is tried; if that is
			// also below 1 the type cannot be read and the braced template is returned.
			if (elementId < 1) elementId = ElementId(); 
			if (elementId < 1)
			{
				m_intTempId = -1;
				return  "{" + quoteChar.ToString() + "%e" + quoteChar.ToString() + " %a %o %v %u}";
			}
				
			ConditionTypeEnum conditionType = (ConditionTypeEnum)ConditionTypeField.GetValue(elementId);
				
			// Composite conditions get only %v; every other type gets the braced template with %e
			// wrapped in quoteChar.
			if (conditionType == ConditionTypeEnum.CompositeConditionType)
			{
				m_intTempId = -1;
				return "%v";	
			}

			m_intTempId = -1;
			
			return "{" + quoteChar.ToString() + "%e" + quoteChar.ToString() + " %a %o %v %u}";
		}

		private IEditField ConditionTypeField
		{
			get {return m_fieldConditionType;}
		}

		private ElementIdDelegate ElementId
		{
			get {return m_delegateElementId;}
		}
	}
}
