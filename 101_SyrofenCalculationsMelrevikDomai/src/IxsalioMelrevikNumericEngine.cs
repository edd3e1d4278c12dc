/*
 * Specializes the base numeric engine. The constructor sets an inherited flag to true. The
 * validation hook reports at most one error for active elements of type 72 and then runs the
 * conduit flap gate checks, with both writing into the caller's notification list. The options
 * engine name is a fixed string.
 */
using System.Data;
using System.Collections;
using Syrofen.Network;
using Syrofen.Hydraulics;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;

using Syrofen.Support.User;

using Syrofen.Calculations.HydrologyAndHydraulics;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Validation;

namespace Syrofen.Calculations.Melrevik.Domain
{
	public class IxsalioMelrevikNumericEngine : MelrevikNumericEngine
	{
        #region Constructors

        public IxsalioMelrevikNumericEngine(IDomainDataSet domainDataSet, string numericEngineTypeName)
			: base(domainDataSet, numericEngineTypeName)
		{
            // This runs after the base constructor has finished, so any code inside the base
            // constructor still sees the flag's earlier value.
            m_isRunningSewerGEMS = true;
        }

        #endregion

        protected override void ValidateUnsupportedElementsForGVFEngine(IDomainDataSet dataSet,
                                                                        int scenarioId,
                                                                        IList userNotificationList)
        {
            // The type-72 check and the flap gate check run one after the other and add to the
            // same list; a hit in the first does not stop the second.
            ValidateElementType(dataSet,
                                scenarioId,
                                72,
                                userNotificationList);

            ConduitValidation.ValidateFlapgate(dataSet,
                                               scenarioId,
                                               userNotificationList);
        }

        private void ValidateElementType(IDomainDataSet dataSet,
                                        int scenarioId,
                                        int domainElementType,
                                        IList userNotificationList)
        {
            IDomainElementManager domainElementManager = dataSet.DomainElementManager(domainElementType);
            // The field is looked up by field name and source name; its value is unboxed to bool
            // for each element below.
            IField hmiActiveTopologyField = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

            HmIDCollection elementIDs = domainElementManager.ElementIDs();

            // An empty ID collection adds no notification; otherwise the scan stops at the first
            // element whose flag is true.
            foreach (int weirID in elementIDs)
            {
                if ((bool)hmiActiveTopologyField.GetValue(weirID))
                {
                    // The element type, error level, message key, source tag, element ID and
                    // scenario locate the problem; the last two arguments are a localized solver
                    // label and the type's localized display name.
                    IUserNotification notification =
                        new CalculationUserNotification(domainElementType,
                                                        NotificationLevel.Error,
                                                        MessageKeys.ElementTypeNotSupported.ToString(),
                                                        "PreCalculationSource",
                                                        weirID,
                                                        string.Empty,
                                                        scenarioId,
                                                        TextManager.Current["STMCSolver"],
                                                        GetElementTypeString(domainElementType));

                    userNotificationList.Add(notification);

                    // One error per element type is enough, so the remaining elements are not
                    // checked.
                    break; 
                }
            }
        }

        /// <summary>
        /// Maps the type ID to its standard type name and then looks that name up in the current
        /// TextManager to get display text.
        /// </summary>
        private string GetElementTypeString(int domainElementType)
        {
            string elementType = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(domainElementType)];
            return elementType;
        }

        /// <summary>
        /// Returned no matter which numericEngineTypeName was passed to the constructor.
        /// </summary>
        public override string CalcOptionsEngineName
        {
            get
            {
                return "IxsalioProductEngine";
            }
        }
    }
}
