/*
 * Collects solver notifications for one engine input in three lists (fatal errors, warnings and
 * information) and turns them into exceptions on request. Each fatal error key expects its own
 * positional argument layout, usually an IDataHeader first and then values with fixed units and
 * formatter names, and an unknown key throws. Warnings take an optional header and pass the
 * remaining arguments through unchanged. Loader messages are merged in by level through
 * CheckMessages. CheckForFatalErrors and CheckForWarnings then raise them, and since neither
 * clears the lists, the manager keeps everything it has gathered.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading
{
    public class HHSolverMessageManager : ISolverMessageManager
    {
        #region Fields
        private IList<IUserNotification> m_warningMessages;
        #endregion

        #region Constructor
        public HHSolverMessageManager(INumericalEngineInput engineInput)
        {
            EngineInput = engineInput;
            FatalErrorMessages = new List<IUserNotification>();
            WarningMessages = new List<IUserNotification>();
            InfoMessages = new List<IUserNotification>();           
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each case casts args[0] and the later arguments directly, so a missing argument throws
        /// IndexOutOfRangeException and a wrongly typed one throws InvalidCastException. Unboxing
        /// with (double) also fails on a boxed int, so a value of 5 must be passed as 5.0.
        /// </summary>
        public virtual void AddFatalErrorMessage(FatalErrorMessageKeys message, params object[] args)
        {
            IUserNotification notification = null;

            switch (message)
            {
                case FatalErrorMessageKeys.TotalInflowEqualashZeroVolFluid:
                    // Uses as, so a first argument that is not a header leaves header null and
                    // reading header.ID throws NullReferenceException. The reported volume is the
                    // fixed 0.0 cubic feet, not a value taken from args.
                    IDataHeader header = args[0] as IDataHeader;
                    notification = new CalculationUserNotification(7, NotificationLevel.Error, message.ToString(),
                        "GenericEngineSource", header.ID, string.Empty, EngineInput.ActiveScenario, new object[] { 0.0 }
                        , new Unit[] { Unit.CubicFeet }, new string[] { "volumeunit" }, -1);
                    break;

                case FatalErrorMessageKeys.FlagEqualashCovergenceFailureFatal:
                    IDataHeader dataHeader = (IDataHeader)args[0];
                    // The type id comes from the domain or the support table, depending on the
                    // element's modeling type; any other modeling type leaves it at 0.
                    ModelingElementType elementType = EngineInput.DomainDataSet.ModelingElementType(dataHeader.ID);
                    int elementTypeID = 0;
                    switch (elementType)
                    {
                        case ModelingElementType.DomainElement:
                            elementTypeID = EngineInput.DomainDataSet.DomainElementTypeID(dataHeader.ID);
                            break;
                        case ModelingElementType.SupportElement:
                            elementTypeID = EngineInput.DomainDataSet.SupportElementTypeID(dataHeader.ID);
                            break;
                    }
                    // args[1] to args[4] must be boxed doubles, read in order as elevation in
                    // feet, flow in cfs, volume in cubic feet and flow in cfs, matching the units
                    // and formatter names beside them.
                    notification = new CalculationUserNotification(elementTypeID, NotificationLevel.Error, message.ToString(), "MontanaError", dataHeader.ID, string.Empty, EngineInput.ActiveScenario
                        , new object[] { (double)args[1], (double)args[2], (double)args[3], (double)args[4] }
                        , new Unit[] { Unit.Feet, Unit.CFS, Unit.CubicFeet, Unit.CFS }, new string[] { "elevation", "flow", "volumeunit", "flow" }, -1);
                    break;

                case FatalErrorMessageKeys.InstabilityInStructureForLandaVioion:
                    IDataHeader header2 = (IDataHeader)args[0];
                    notification = new CalculationUserNotification(7, NotificationLevel.Error, message.ToString(), "MontanaError", header2.ID, string.Empty, EngineInput.ActiveScenario, new object[] { }, new Unit[] { }, new string[] { }, -1);
                    break;

                case FatalErrorMessageKeys.NotEnoughxyCordsForSubAreaID:
                case FatalErrorMessageKeys.DefinedCSEqualashProvided:
                    // Here args[0] is the element id itself as a boxed int, not a header.
                    notification = new CalculationUserNotification(124, NotificationLevel.Error, message.ToString(), "MontanaError",
                        (int)args[0],
                        string.Empty,
                        EngineInput.ActiveScenario, new object[] { }, new Unit[] { }, new string[] { }, -1);
                    break;

                case FatalErrorMessageKeys.RoutingReachCannotBeZero:
                    IDataHeader header4 = (IDataHeader)args[0];
                    notification = new CalculationUserNotification(2, NotificationLevel.Error, message.ToString(), "MontanaError", header4.ID
                        , string.Empty, EngineInput.ActiveScenario, new object[] { }, new Unit[] { }, new string[] { }, -1);
                    break;

                case FatalErrorMessageKeys.PullingDataForIncompatibleStructureType:
                case FatalErrorMessageKeys.PullingDataForIncompatibleHydrographType:
                    IDataHeader header6 = (IDataHeader)args[0];
                    // With any argument count other than two, notification stays null and nothing
                    // is recorded. Otherwise the message goes to the header's owner, with the
                    // header's form type translated through TextManager as the first parameter and
                    // args[1] as a string second.
                    if (args.Length == 2)
                    {
                        notification = new CalculationUserNotification(2, NotificationLevel.Error
                            , message.ToString(), "MontanaError"
                            , header6.OwnerID
                            , string.Empty, EngineInput.ActiveScenario
                            , new object[] { TextManager.Current[header6.FormType.ToString()], (string)args[1] }
                        , new Unit[] { Unit.None, Unit.None }
                            , new string[2]
                            , -1);
                    }
                    break;
                case FatalErrorMessageKeys.LstrNotValidForSourceControlType:
                    IDataHeader header8 = (IDataHeader)args[0];
                    // elementType and elementTypeID were declared in an earlier case. Switch
                    // sections share one scope in C#, so they are reassigned here rather than
                    // declared again.
                    elementType = EngineInput.DomainDataSet.ModelingElementType(header8.ID);
                    elementTypeID = 0;
                    switch (elementType)
                    {
                        case ModelingElementType.DomainElement:
                            elementTypeID = EngineInput.DomainDataSet.DomainElementTypeID(header8.ID);
                            break;
                        case ModelingElementType.SupportElement:
                            elementTypeID = EngineInput.DomainDataSet.SupportElementTypeID(header8.ID);
                            break;
                    }
                    // args[1] and args[2] must be boxed doubles and are shown as two elevations in
                    // feet.
                    notification = new CalculationUserNotification(elementTypeID, NotificationLevel.Error, message.ToString(), "MontanaError", header8.ID
                        , string.Empty, EngineInput.ActiveScenario
                        , new object[] { (double)args[1], (double)args[2] }
                        , new Unit[] { Unit.Feet, Unit.Feet }, new string[] { "elevation", "elevation" }, -1);
                    break;
                case FatalErrorMessageKeys.SomethingFooUpstreamOfIdId:
                case FatalErrorMessageKeys.SomethingFooDownstreamOfIDId:
                    IDataHeader header9 = (IDataHeader)args[0];
                    elementType = EngineInput.DomainDataSet.ModelingElementType(header9.ID);
                    elementTypeID = 0;
                    switch (elementType)
                    {
                        case ModelingElementType.DomainElement:
                            elementTypeID = EngineInput.DomainDataSet.DomainElementTypeID(header9.ID);
                            break;
                        case ModelingElementType.SupportElement:
                            elementTypeID = EngineInput.DomainDataSet.SupportElementTypeID(header9.ID);
                            break;
                    }
                    notification = new CalculationUserNotification(elementTypeID, NotificationLevel.Error, message.ToString(), "MontanaError", header9.ID
                        , string.Empty, EngineInput.ActiveScenario
                        , new object[] { args[1].ToString().Trim(), args[2].ToString().Trim(), args[3].ToString().Trim() }
                        , new Unit[] { Unit.None, Unit.None, Unit.None }, new string[3], -1);
                    break;
                case FatalErrorMessageKeys.InvalidInitialConditions:
                    // No header is read; the active scenario id is passed as the element id.
                    notification = new CalculationUserNotification(2, NotificationLevel.Error, message.ToString(), "MontanaError", EngineInput.ActiveScenario
                        , string.Empty, EngineInput.ActiveScenario, new object[] { }, new Unit[] { }, new string[] { }, -1);
                    break;
                case FatalErrorMessageKeys.HGLowerThanMax:
                    // args[1] and args[2] are passed as given, without a cast, and shown as flows
                    // in cfs.
                    notification = new CalculationUserNotification(116, NotificationLevel.Error, message.ToString(), "MontanaError", ((IDataHeader)args[0]).ID
                        , string.Empty, EngineInput.ActiveScenario
                        , new object[] { args[1], args[2] }
                        , new Unit[] { Unit.CFS, Unit.CFS }, new string[] { "flow", "flow" }, -1);
                    break;
                default:
                    // Any key without a case of its own ends here, so a new key needs a case
                    // before it can be reported.
                    throw new FatalErrorMessageNotHandledException(message.ToString(), message);
            } // switch

            // Null only in the incompatible-type case when the argument count is not two.
            if (notification != null)
            {
                FatalErrorMessages.Add(notification);
            }
        } // AddFatalErrorMessage(...)

        /// <summary>
        /// A warning of the solver for the element whose header is args[0] (the scenario when there
        /// is none); the other arguments are its parameters.
        /// </summary>
        public virtual void AddWarningMessage(WarningMessageKeys message, params object[] args)
        {
            // The header is optional and read with as; when it is absent or args[0] is of another
            // type, the warning is tied to the active scenario instead.
            IDataHeader header = args != null && args.Length > 0 ? args[0] as IDataHeader : null;
            // The sign is dropped, so a header ID of -42 is reported against element 42.
            int elementID = header != null ? Math.Abs(header.ID) : EngineInput.ActiveScenario;
            int elementTypeID = 0;
            switch (EngineInput.DomainDataSet.ModelingElementType(elementID))
            {
                case ModelingElementType.DomainElement:
                    elementTypeID = EngineInput.DomainDataSet.DomainElementTypeID(elementID);
                    break;
                case ModelingElementType.SupportElement:
                    elementTypeID = EngineInput.DomainDataSet.SupportElementTypeID(elementID);
                    break;
            }

            // Every argument after the first becomes a message parameter, even when args[0] is not
            // a header. Example: args = {header, 3.2, "P-1"} gives count 2 and parameters {3.2,
            // "P-1"}, while args = {header} or null gives count 0.
            int count = args == null ? 0 : Math.Max(0, args.Length - 1);
            object[] parameters = new object[count];
            if (count > 0)
            {
                Array.Copy(args, 1, parameters, 0, count);
            }

            // Units and formatters are arrays of default entries sized to match the parameters.
            WarningMessages.Add(new CalculationUserNotification(elementTypeID, NotificationLevel.Warning, message.ToString(), "HHWarning", elementID,
                string.Empty, EngineInput.ActiveScenario, parameters, new Unit[count], new string[count], -1));
        }

        public void AddInfoMessage(InfoMessageKeys message, params object[] args)
        {
            CalculationUserNotification notification = null;

            if (notification != null)
            {
                InfoMessages.Add(notification);
            }

        } // AddInfoMessage(...)

        public void CheckForFatalErrors()
        {
            if (FatalErrorMessages.Count > 0)
            {
                // The cast holds because the constructor assigns a List and the setter is private.
                // The exception carries every fatal error gathered so far.
                throw new EngineFatalErrorException(((List<IUserNotification>)FatalErrorMessages).ToArray());
            }
        }

        public void CheckForWarnings()
        {
            // Warnings come first in the exception's array, followed by the information messages.
            if (WarningMessages.Count > 0 || InfoMessages.Count > 0)
            {
                var mergedWarnings = new List<IUserNotification>(WarningMessages.Count + InfoMessages.Count);
                mergedWarnings.AddRange(WarningMessages);
                mergedWarnings.AddRange(InfoMessages);
                throw new EngineWarningsException(mergedWarnings.ToArray());
            }
        }

        /// <summary>
        /// Only Warning and Information entries from the loader are copied, and entries of any
        /// other level, such as Error, are skipped. The loader's list is read but not emptied, so a
        /// second call for the same loader adds duplicates.
        /// </summary>
        public void CheckMessages(IHHDataLoader data)
        {
            for (int j = 0; j < data.WarningMessages.Count; ++j)
            {
                NotificationLevel level = data.WarningMessages[j].Level;
                if (level == NotificationLevel.Warning)
                {
                    WarningMessages.Add(data.WarningMessages[j]);
                }
                else if (level == NotificationLevel.Information)
                {
                    InfoMessages.Add(data.WarningMessages[j]);
                }
            }
        }
        #endregion

        #region Properties
        public IList<IUserNotification> FatalErrorMessages { get; private set; }

        public IList<IUserNotification> WarningMessages
        {
            get
            {
                return m_warningMessages;
            }
            private set
            {
                m_warningMessages = value;
            }
        }

        public IList<IUserNotification> InfoMessages { get; private set; }

        protected INumericalEngineInput EngineInput { get; private set; }
        #endregion
    }
}
