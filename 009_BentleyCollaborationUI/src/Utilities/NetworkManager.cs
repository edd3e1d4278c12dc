using System;
using System.Configuration;
using System.Net.NetworkInformation;

namespace Bentley.Collaboration.UI.Utilities
{
    /// <summary>
    /// Tells whether the machine is online. With ping set, the host of the setting
    /// "CONNECTAdvisor.PingHost" must also answer a ping when that setting is given.
    /// </summary>
    public static class NetworkManager
    {
        public static bool IsConnectedToInternet(bool ping)
        {
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                    return false;

                string pingHost = ConfigurationManager.AppSettings["CONNECTAdvisor.PingHost"];
                if (!ping || string.IsNullOrEmpty(pingHost))
                    return true;

                using (var pinger = new Ping())
                {
                    return pinger.Send(pingHost, 3000).Status == IPStatus.Success;
                }
            }
            catch (Exception ex)
            {
                Logging.OperationError("execute IsConnectedToInternet () in NetworkManager", ex);
                return false;
            }
        }
    }
}
