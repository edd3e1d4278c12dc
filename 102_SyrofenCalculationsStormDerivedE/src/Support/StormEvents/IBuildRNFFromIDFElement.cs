/*
 * Contract for an element that loads IDF curves from an engineering reference. Callers set
 * Reference, call Initialize, and then read curves by any index below CurveCount.
 */
using Syrofen.Domain;

namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    public interface IBuildRNFFromIDFElement
    {
        void Initialize();

        IDFCurve ReadIDF( int index );

        int CurveCount
        {
            get;
        }

        double Duration
        {
            get;
            set;
        }

        double MinimumTd
        {
            get;
            set;
        }

        int NumberSteps
        {
            get;
            set;
        }

        IEngineeringReference Reference
        {
            get;
            set;
        }
    }
}
