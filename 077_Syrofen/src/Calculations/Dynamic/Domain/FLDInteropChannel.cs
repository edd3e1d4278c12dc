/*
 * Forwards progress dialog start, cancel checks and stop calls to the current FLDNumericalEngine;
 * as a MarshalByRefObject it can be called through a proxy from another application domain.
 */
using System;

namespace Syrofen.Calculations.Dynamic.Domain
{
    public class FLDInteropChannel : MarshalByRefObject
    {
        public void StartDialog(int steps, string msg)
        {
            FLDNumericalEngine.Current.StartDialog(steps, msg);
        }

        public bool IsDialogCancelled(int currentstep, string phase, string msg)
        {
            return FLDNumericalEngine.Current.IsDialogCancelled(currentstep, phase, msg);
        }

        public void StopDialog(int scode, string msg)
        {
            FLDNumericalEngine.Current.StopDialog(scode, msg);
        }
    }
}
