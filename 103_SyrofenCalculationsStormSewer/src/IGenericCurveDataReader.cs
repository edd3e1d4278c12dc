/*
 * Curve reader that checks for a curve by support element type and id, and reads flow–headloss
 * curves as an IList.
 */
using System;
using System.Collections;

namespace Syrofen.Calculations.StormSewer
{
    public interface IGenericCurveDataReader : IElementDataReader, IDisposable
    {
        bool ContainsCurve(int supportElementType, int id);
        IList ReadFlowHeadlossCurve(int id, bool isValidating);
    }
}
