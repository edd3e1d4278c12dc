/*
 * Represents one scenario as a row in the energy cost list, storing a scenario ID and label and
 * exposing them through the ID and Label members that the framework's element and label interfaces
 * read.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework.Application;


namespace Syrofen.Water.Forms.Application.Analysis.EnergyCosts
{
	public class EnergyCostsElement : Syrofen.Framework.Manager.IElementListManagerElement, IEditLabeled
	{

		#region Fields

        private int m_ScenarioId;
        private string m_ScenarioLabel;

		#endregion

		#region Properties

        public int ScenarioId
        {
            get { return m_ScenarioId; }
            set { m_ScenarioId = value; }
        }


        /// <summary>
        /// Read-only alias, so a row's identity in the list is its scenario ID.
        /// </summary>
        public int ID
        {
            get { return ScenarioId; }
        }


        public string Label
        {
            get { return ScenarioLabel; }
            set { ScenarioLabel = value; }
        }


        public string ScenarioLabel
        {
            get { return m_ScenarioLabel; }
            set { m_ScenarioLabel = value; }
        }


		#endregion
	}
}
