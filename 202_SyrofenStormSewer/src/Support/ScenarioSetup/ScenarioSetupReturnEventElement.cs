/*
 * Holds one return event, whose label starts as the localized "SC_DefaultReturnEventLabel" text
 * formatted with the given string and later becomes a rainfall alternative label and a scenario
 * label suffix.
 */
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.ScenarioSetup
{
	/// <summary>
	/// Summary description for ScenarioSetupReturnEventElement.
	/// </summary>
	public class ScenarioSetupReturnEventElement
	{
		// default values
		string m_stringReturnEventLabel = string.Empty;
		
		public ScenarioSetupReturnEventElement(string returnEvent)
		{
			ReturnEventLabel =TextManager.Current["SC_DefaultReturnEventLabel", returnEvent];
		}

		#region properties
		public string ReturnEventLabel
		{
			get{return m_stringReturnEventLabel;}
			set{m_stringReturnEventLabel = value;}
		}
		#endregion
	}
}
