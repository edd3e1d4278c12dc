/*
 * Supplies a post-calculation processor with time choices and time steps in seconds, input and
 * output fields and field choices, and both active and current scenario ids. It can also set the
 * active scenario, reset fields, give scenario labels and open the UDX manager.
 */
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Support
{
    public interface IPostCalculationProcessorData
    {
        IList GetTimeChoices();
        double[] GetTimeStepsInSeconds();
        /// <summary>
        /// Both field getters return a FieldCollection for the given field and pass back an int
        /// index through out.
        /// </summary>
        FieldCollection GetInputFields(IField field, out int index);
        FieldCollection GetOutputFields(IField field, out int index);
        IList GetInputFieldChoices();
        IList GetOutputFieldChoices();
        void OpenUDXManager();
        void ResetInputAndOutputFields();
        int GetActiveScenarioID();
        int GetCurrentScenarioID();
        void SetActiveScenarioID(int scenarioID);
        string ScenarioLabelFor(int id);
    }
}
