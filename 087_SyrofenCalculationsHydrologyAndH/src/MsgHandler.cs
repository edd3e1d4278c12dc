/*
 * Three exception types, one each for warning, information and fatal-error messages, pass their
 * text to the base exception and keep the message key they were built with. A catch block can then
 * read which key it got without parsing the text.
 */
using System;
using HHS = Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading
{
    [ExcludeFromCodeCoverage]
    public class WarningMessageNotHandledException : ApplicationException
    {
        public WarningMessageNotHandledException(string message,
                                                 HHS.WarningMessageKeys messageKey)
            : base(message)
        {
            // The key is set only here, and the private setter keeps it fixed after construction.
            WarningMessageKey = messageKey;
        }

        public HHS.WarningMessageKeys WarningMessageKey { get; private set; }
    }


    [ExcludeFromCodeCoverage]
    public class InformationMessageNotHandledException : ApplicationException
    {
        public InformationMessageNotHandledException(string message,
                                                     HHS.InfoMessageKeys messageKey)
            : base(message)
        {
            // Unlike its siblings, this property is named InfoMessage, yet it holds the key value.
            InfoMessage = messageKey;
        }

        public HHS.InfoMessageKeys InfoMessage { get; private set; }
    }

    [ExcludeFromCodeCoverage]
    public class FatalErrorMessageNotHandledException : ApplicationException
    {
        public FatalErrorMessageNotHandledException(string message,
                                                    HHS.FatalErrorMessageKeys messageKey)
            : base(message)
        {
            FatalErrorMessageKey = messageKey;
        }

        public HHS.FatalErrorMessageKeys FatalErrorMessageKey { get; private set; }
    }
}
