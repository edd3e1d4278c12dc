/*
 * Holds the setup choices that ScenarioSetupCreator reads: the creation type it switches on (0, 1
 * or 2), the label prefixes for pre- and post-development elements, which start from localized
 * default text, and the list of return events, whose count sets how many rainfall alternatives and
 * scenarios are made.
 */
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.StormSewer.Support.ScenarioSetup
{
	/// <summary>
	/// Summary description for ScenarioSetupElement.
	/// </summary>
	public class ScenarioSetupElement
	{
		int m_intScenarioCreationType;
		ScenarioSetupReturnEventElementManager m_returnEventManager;

		string m_stringPreDevPrefix;
		string m_stringPostDevPrefix;
		
		#region constructor

		public ScenarioSetupElement()
		{
			PreDevPrefix  = TextManager.Current["DefaultPreDevPrefix"];
			PostDevPrefix = TextManager.Current["DefaultPostDevPrefix"];

		}
		#endregion

		#region properties

		public int ScenarioCreationType
		{
			get{ return m_intScenarioCreationType; }
			set{ m_intScenarioCreationType = value; }
		}

		public ScenarioSetupReturnEventElementManager ReturnEventManager
		{
			get
			{
				// Created on first access, so callers never get null.
				if(m_returnEventManager == null)
				{
					m_returnEventManager = new ScenarioSetupReturnEventElementManager();
				}

				return m_returnEventManager;
			}
		}
		
		public string PreDevPrefix
		{
			get{return m_stringPreDevPrefix;}
			set{m_stringPreDevPrefix = value;}
		}
		
		public string PostDevPrefix
		{
			get{return m_stringPostDevPrefix;}
			set{m_stringPostDevPrefix = value;}
		}
		#endregion
	}
}
