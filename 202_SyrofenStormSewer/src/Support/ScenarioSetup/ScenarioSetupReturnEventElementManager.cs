/*
 * Manages the list of return events and exposes one string field, ReturnEventLabel, which
 * ScenarioSetupCreator reads by position through SupportedFields()[0].GetValue(i). The field
 * collection is built once, on first request. New elements are numbered from the current count.
 */
using System;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.ScenarioSetup
{
	/// <summary>
	/// Summary description for ScenarioSetupReturnEventElementManager.
	/// </summary>
	public class ScenarioSetupReturnEventElementManager : 
		ObjectListManagerBase
	{

		FieldCollection				m_fields;

		#region constructor
		public ScenarioSetupReturnEventElementManager()
		{
			
		}
		#endregion

		#region fieldtypes
		public override FieldCollection SupportedFields()
		{
			if (m_fields==null)
			{
				m_fields = new FieldCollection();
				// create label edit field
				
				IAttributeDefinition attDef_ReturnEventLabel = 
					new DisconnectedAttributeDefinition("ReturnEventLabel", typeof(string));
				IField fldtypReturnEventLabel = 
					new ObjectListAttributeModel(attDef_ReturnEventLabel, this, "ReturnEventLabel");
				m_fields.Add(fldtypReturnEventLabel);
                
			}

			return m_fields;
		}
		#endregion

		#region elements

		public override Type ElementType {get{return typeof(ScenarioSetupReturnEventElement);}}

        protected override object NewElement(object[] aarrayArgs)
		{
 			// Numbering is one-based from the current count: adding to a list of 2 passes "3" into
 			// the default label.
 			return new ScenarioSetupReturnEventElement((Count+1).ToString()); // return event label
		}


		protected override void SetDefaultValues(int aiPosition)
		{
		}
		#endregion
	}
}
