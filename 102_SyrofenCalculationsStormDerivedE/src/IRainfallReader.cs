/*
 * Declares a disposable reader that fetches rainfall curves for an element, globally for a
 * scenario, or locally for a catchment. Some overloads take a flag for loading an IDF equation as
 * a table. The reader also checks a curve against an expected IDF or non-IDF type, averages
 * intensity for an alternative, and exposes a list of user notifications.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.StormDerivedEngine
{
    public interface IRainfallReader : IDisposable
    {
        IRainfallCurve ReadRainfall( int elementID , int scenarioID );

        IRainfallCurve ReadRainfall( int elementID , int scenarioID , bool loadIDFEquationAsTable );

        IRainfallCurve ReadGlobalRainfall( int scenarioID );

        IRainfallCurve ReadGlobalRainfall( int scenarioID , bool loadIDFEquationAsTable );

        IRainfallCurve ReadLocalRainfall( int catchmentID , int scenarioID );

        bool ValidateRainfall( int elementID , IRainfallCurve rainfall , RainfallCurveType expectedRainfallType );

        double GetAverageIntensityFor( int alternativeID );

        IList<IUserNotification> UserNotifications
        {
            get;
        }
    }

    /// <summary>
    /// Both values are set explicitly at 0 and 1, so stored or cast integers keep their meaning if
    /// the members are reordered.
    /// </summary>
    public enum RainfallCurveType
    {
        NonIDF = 0,
        IDF = 1
    }
}
