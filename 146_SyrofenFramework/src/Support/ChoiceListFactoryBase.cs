using System;
using System.Collections;

namespace Syrofen.Framework.Support
{
   /// <summary>
   /// ChoiceListFactoryBase provides a convenient base class for ChoiceListFactory. It ultimately derives from IChoiceListFactory, is abstract and consolodates
   /// common IChoiceListFactory method provider.
   /// </summary>
   public abstract class ChoiceListFactoryBase : IChoiceListFactory, IDisposable
   {
      #region IChoiceListFactory Members

      /// <summary>
      /// AvailableChoices returns an array of available selections given a scenarioID and field name for
      /// the derived factory.
      /// </summary>
      /// <param name="scenarioID">Scenario id for the scenario for which the available choices will be returned.</param>
      /// <param name="field"> Field to return available selections for.</param>
      /// <param name="args"> Placeholders for extra arguments, such as fieldnames, that may be required by the factory.</param>
      /// <returns>Returns an IList for use as comboboxids and other choice selection controls.</returns>
      public abstract IList AvailableChoices(int scenarioID, string field, params object[] args);

      /// <summary>
      /// IsChoiceValid verifies that a value is either present within the derived factory's AvailableChoices list within the specified scenario or that 
      /// the value does not need to be in that list.
      /// </summary>
      /// <param name="scenarioID">Scenario id for the scenario to verify the choice within. Not required in all cases.</param>
      /// <param name="field">Field to verify the choice within. Not required in all cases.</param>
      /// <param name="value">The value to verify as a valid choice.</param>
      /// <returns>Returns boolean of whether the value is a valid choice or not.</returns>
      public abstract bool IsChoiceValid(int scenarioID, string field, object value);

      /// <summary>
      /// TranslateChoice returns the value of the parameter 'value' as it appears in any associated view given a scenario, field and value.
      /// </summary>
      /// <param name="scenarioID">Scenario id for the scenario to translate the choice within. Not required in all cases.</param>
      /// <param name="field">Field to translate the choice within. Not required in all cases.</param>
      /// <param name="value">The value to translate the choice of.</param>
      /// <returns></returns>
      public abstract object TranslateChoice(int scenarioID, string field, object value);

      /// <summary>
      /// GetChoiceIndex returns the index into AvailableChoices of the choice denoted by value, given a scenario and field. This
      /// method is available to ensure the proper translation between the view and model of any associated comboboxids.
      /// </summary>
      /// <param name="scenarioID">Scenario id for the scenario to translate the choice within. Not required in all cases.</param>
      /// <param name="field">Field to translate the choice within. Not required in all cases.</param>
      /// <param name="value">The value to translate the choice of.</param>
      /// <returns>Integer ID of the choiceindex found, if applicable AKA 0, 1, 2, etc.</returns>
      public abstract int GetChoiceIndex(int scenarioID, string field, object value);

      #endregion

      #region IDisposable members

      /// <summary>
      /// Public Dispose method for cleanup.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
      }

      /// <summary>
      /// Derived classes should override this method to cleanup as necessary such as the database connection object.
      /// </summary>
      /// <param name="disposing"></param>
      protected virtual void Dispose(bool disposing)
      {
      }

      #endregion
   }
}
