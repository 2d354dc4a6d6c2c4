// Stand-in for the portal's credit-cost estimate (sharing/rest/portals/self/cost): the credits a
// planned job would take, the sum of each count the request names times the portal's rate for it.
using System.Collections.Generic;
using System.Globalization;

namespace OnlineServices
{
    public class CreditCostService : IOnlineService
    {
        /// <summary>Credits per unit of each count the estimate takes.</summary>
        public readonly Dictionary<string, double> Rates = new Dictionary<string, double>
        {
            { "enrichReportCount", 10 }, { "serviceAreaCount", 0.5 }, { "geocodeCount", 0.04 }, { "enrichVariableCount", 0.01 },
        };

        public void Register(OnlineServer server)
        {
            PortalService portal = server.Service<PortalService>();
            server.Map("POST", "/sharing/rest/portals/self/cost", request =>
            {
                if (portal.UserOf(request["token"], request.Headers["Referer"]) == null)
                    return OnlineServer.Error(498, "Invalid token.");
                double cost = 0;
                foreach (KeyValuePair<string, double> rate in Rates)
                    if (request[rate.Key] != null)
                        cost += double.Parse(request[rate.Key], CultureInfo.InvariantCulture) * rate.Value;
                return new { transactionCreditCost = cost };
            });
        }
    }
}
