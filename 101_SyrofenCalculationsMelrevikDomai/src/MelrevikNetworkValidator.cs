/*
 * Checks the domain data set's network for gravity subnetworks that hold more than one outfall or
 * wet well. ValidateNetwork builds the network with a Zendadex builder, runs the subnetwork search
 * and returns true on a hit. When there is a hit, one error notification is added to a lazily
 * created list, and that notification carries the active scenario's ID. The format,
 * running-validation and loop flags are plain settable properties that this validation does not
 * read.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.NetworkBuilder;
using Syrofen.Network;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Hydraulics;

namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// Validate the network in the domaindataset.
    /// </summary>
    public class MelrevikNetworkValidator
    {
        /// <summary>
        /// Created on first read of UserNotificationList and kept afterwards, so notifications pile
        /// up across repeated validations.
        /// </summary>
        private IList m_userNotificationList;
        /// <summary>
        /// Filled on first access to IdLabelMap and never refreshed after that.
        /// </summary>
        private IDictionary m_IdLabelMap;
        private int m_elementIdentifierFormat = 0;
        private bool m_isRunningValidation = false;
        /// <summary>
        /// Set once at construction; it supplies both the network data and the active scenario ID.
        /// </summary>
        private IDomainDataSet m_domainDataSet;
        private const int NumOfElementsToShow = 3;
        private bool m_hasLoopsInGravityNetwork = false;


        #region Constructors

        /// <summary>
        /// Instantiate the MelrevikNetworkValidator class with the DomainDataSet.
        /// </summary>
        public MelrevikNetworkValidator(IDomainDataSet domainDataSet)
        {
            m_domainDataSet = domainDataSet;
        }

        #endregion


        /// <summary>
        /// Validate the network in the domain data set using the Zendadex NetworkBuilder.
        /// </summary>
        public bool ValidateNetwork()
        {
            bool modelHasSubnetworkExceptions = false;
            // A new builder is created on each call, so the network is rebuilt from the data set's
            // current contents every time.
            modelHasSubnetworkExceptions = ValidateGravitySubNetworkWithMoreThanOneWetWellOrOutfall(new ZendadexNetworkBuilder(m_domainDataSet));
            return modelHasSubnetworkExceptions;
        }

        /// <summary>
        /// Holds any user notifications from the validation.
        /// </summary>
        public IList UserNotificationList
        {
            get
            {
                // Returns a non-null list even before any validation has run, so callers can
                // enumerate it safely in that case.
                if (m_userNotificationList == null)
                {
                    m_userNotificationList = new ArrayList();
                }

                return m_userNotificationList;
            }
        }

        #region properties

        public int ElementIdentifierFormat
        {
            get
            {
                return m_elementIdentifierFormat;
            }
            set
            {
                m_elementIdentifierFormat = value;
            }
        }

        public bool IsRunningValidation
        {
            get
            {
                return m_isRunningValidation;
            }
            set
            {
                m_isRunningValidation = value;
            }
        }

        public bool HasLoopsInGravityNetwork
        {
            get
            {
                return m_hasLoopsInGravityNetwork;
            }
            set
            {
                m_hasLoopsInGravityNetwork = value;
            }
        }

        #endregion

        #region Run Sub-Network validation methods

        /// <summary>
        /// Check if the model has more than one outfall or wet well on the same Zendadex gravity system.
        /// </summary>
        private bool ValidateGravitySubNetworkWithMoreThanOneWetWellOrOutfall(NetworkBuilderBase builder)
        {
            // Builds the network first; the subnetwork search works on that network, and its
            // result property is read only after the Find call.
            HmiNetwork network = builder.CreateNetwork();
            HmiZendadexSubNetworks zendadexNetwork = new HmiZendadexSubNetworks(network);

            zendadexNetwork.FindGravitySubnetworkWithMoreThanOneOutfallOrWetwell();

            HmIDCollection gravitySubnetworksWithMultipleOutfallsOrWetwells =
                zendadexNetwork.GravitySubNetowrkElementsWithMoreThanOneOutfallOrWetWell;

            // A null collection and an empty one are both treated as meaning no offending
            // subnetwork was found.
            if (gravitySubnetworksWithMultipleOutfallsOrWetwells != null &&
                gravitySubnetworksWithMultipleOutfallsOrWetwells.Count > 0)
            {
                // Only the first reported ID is used, so the reported IDs [12, 40, 57] give a
                // single notification for element 12.
                int elementId = gravitySubnetworksWithMultipleOutfallsOrWetwells[0];
                // The element's type ID comes from the data set, and the scenario is whichever one
                // is active when the notification is built.
                IUserNotification notification = new CalculationUserNotification(m_domainDataSet.DomainElementTypeID(elementId),
                                                                     NotificationLevel.Error,
                                                                     MessageKeys.GravityWithMultipleOutfallsWetWells.ToString(),
                                                                     "HydraulicResults",
                                                                     elementId,
                                                                     string.Empty,
                                                                     ScenarioId);

                UserNotificationList.Add(notification);

                // True means an offending subnetwork was found, not that the validation passed.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets a map of scenario element ID's to the element Labels.
        /// </summary>
        private IDictionary IdLabelMap
        {
            get
            {
                if (m_IdLabelMap == null)
                {
                    // The label field is requested for domain elements with argument 0, and all
                    // its values are read at once into the map.
                    IField labelField = m_domainDataSet.FieldManager
                                                        .ModelingElementField("Label", ModelingElementType.DomainElement, 0);

                    m_IdLabelMap = labelField.GetValues();
                }

                return m_IdLabelMap;
            }
        }

        private int ScenarioId
        {
            get
            {
                // Read fresh on every access, so it follows changes to the active scenario between
                // validations.
                return m_domainDataSet.ScenarioManager.ActiveScenarioID;
            }
        }
        #endregion



    }
}
