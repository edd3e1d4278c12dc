/*
 * Lets callers compute a culvert by id and flow, with or without a tailwater, and collect
 * validation notifications for the culverts.
 */
using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.Calculations.GVFSolver
{
    /// <summary>
    /// Calculates the headwater of culverts.
    /// </summary>
    public interface IGVFCulvertCalculator
    {
        double ComputeCulvert(int culvertID, double flow, double tailwater);
        double ComputeCulvert(int culvertID, double flow);
        IList<IUserNotification> ValidateCulverts();
    }
}
