namespace Syrofen.Calculations.GravityDerived
{
    using System;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Support.Support;

    /// <summary>
    /// Derived link calculations for Gravity
    /// </summary>
    public class GravityLinkResultDataBroker : GravityGenericLinkResultDataBroker
    {
        #region Public Methods

        /// <summary>
        /// Constructor for the Gravity_link link record class.
        /// </summary>
        /// <param name="resultDataConnection">The current resultDataConnection to pull data from.</param>
        public GravityLinkResultDataBroker(GravityDerivedResultDataConnection resultDataConnection)
            : base(resultDataConnection, "GravityDerivedGravityLinkResults")
        {
        }

        #endregion

        #region Interface Public Methods

        /// <summary>
        /// Returns the calculated field values.
        /// </summary>
        /// <param name="elementID">The element's ID that we are getting the field from</param>
        /// <param name="fieldTypeName">The name of the tiled field</param>
        /// <param name="timeStep">The timestep we are obtaining data from</param>
        /// <param name="scenarioID">The scenarioID that we will be getting data from</param>
        /// <returns>An object of the field that was requested from the elementID</returns>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Alternative IDs must be set for the scenario before any field is read, since
            // GetSlope relies on the current topology and physical alternative IDs.
            InitializeAlternativeIDs(scenarioID);

            switch (fieldTypeName)
            {
                // These field names must match the result record name passed to the base
                // constructor.
                case "GravityDerivedGravityLinkResults_Slope":
                    return GetSlope(elementID);
                case "GravityDerivedGravityLinkResults_UnifiedLength":
                    return GetUnifiedLength(elementID);
                default:
                    // An unknown field name throws instead of returning a value, so each supported
                    // field needs its own case here.
                    throw new IndexOutOfRangeException();
            }
        }

        #endregion
    }
}
