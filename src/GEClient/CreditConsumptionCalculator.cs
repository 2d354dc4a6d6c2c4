/*
 * Estimates the credits an operation will cost by posting counts of reports, service areas,
 * geocoded addresses and variables to the portal's cost endpoint. CreditConsumptionParameters is
 * both the request and the cache key, so equal counts for the same user reuse a stored answer.
 * GetCreditConsumption runs under one static lock, checks the cache, calls
 * ArcGISOnline.getResponse, and wraps the cost, any exception and the cancellation state in a
 * CreditCalculationCompletedResult instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using dalraRa.BAOClient;

namespace dalraRa.Common.GEClient
{
    /// <summary>
    /// Outcome of one calculation; CreditsConsumption is -1 when no cost was obtained, and Error
    /// and Cancelled are set independently.
    /// </summary>
    public class CreditCalculationCompletedResult
    {
        public CreditCalculationCompletedResult(CreditConsumptionParameters parameters, double result, Exception error, bool cancelled)
        {
            Error = error;
            Params = parameters;
            CreditsConsumption = result;
            Cancelled = cancelled;
        }

        public Exception Error { get; private set; }

        public bool Cancelled { get; private set; }

        public double CreditsConsumption { get; private set; }


        public CreditConsumptionParameters Params { get; private set; }
    }

    public class CreditConsumptionParameters
    {
        public CreditConsumptionParameters()
        {
        }

        /// <summary>
        /// Copies the four counts; AgoUserName is not copied but comes from its initializer, that
        /// is, the user signed in when the copy is made.
        /// </summary>
        public CreditConsumptionParameters(CreditConsumptionParameters call)
        {
            VariableCount = call.VariableCount;
            ServiceAreaCount = call.ServiceAreaCount;
            ReportCount = call.ReportCount;
            AddressCount = call.AddressCount;
        }

        /// <summary>
        /// -1 marks a count as unset; only positive counts are sent to the server, and Merge fills
        /// only negative ones.
        /// </summary>
        public int VariableCount = -1;
        public int ServiceAreaCount = -1;
        public int ReportCount = -1;
        public int AddressCount = -1;

        /// <summary>
        /// Part of equality, so cached costs are kept apart per user.
        /// </summary>
        public string AgoUserName = AGOUtilities.AGOUserName;

        public override bool Equals(object obj)
        {
            if (!(obj is CreditConsumptionParameters))
            {
                return false;
            }
            var call = (CreditConsumptionParameters)obj;
            
            return (ServiceAreaCount == call.ServiceAreaCount) &&
                   (VariableCount == call.VariableCount) &&
                   (ReportCount == call.ReportCount) &&
                   (AddressCount == call.AddressCount) &&
                   (AgoUserName == call.AgoUserName);
        }

        public override int GetHashCode()
        {
            // XOR of the five hashes, so equal objects hash alike; AgoUserName must be non-null
            // here.
            return (ServiceAreaCount.GetHashCode()) ^
                   (VariableCount.GetHashCode()) ^
                   (ReportCount.GetHashCode()) ^
                   (AddressCount.GetHashCode()) ^
                   (AgoUserName.GetHashCode());
        }

        /// <summary>
        /// Fills each count that is still negative from other, e.g. this {Address -1, Report 2}
        /// with other {Address 10, Report 5} gives Address 10, Report 2. AgoUserName is left as it
        /// is.
        /// </summary>
        public void Merge(CreditConsumptionParameters other)
        {
            if (other == null) 
                return;
            if (AddressCount < 0)
                AddressCount = other.AddressCount;
            if (ReportCount < 0)
                ReportCount = other.ReportCount;
            if (ServiceAreaCount < 0)
                ServiceAreaCount = other.ServiceAreaCount;
            if (VariableCount < 0)
                VariableCount = other.VariableCount;
        }
    }

    public class CreditConsumptionCalculator
    {
        public CreditConsumptionCalculator()
        {
        }

        /// <summary>
        /// Static and shared by all calculators, and guarded by the equally static lockObject.
        /// Entries are never removed.
        /// </summary>
        private static Dictionary<CreditConsumptionParameters, double> s_cache =
            new Dictionary<CreditConsumptionParameters, double>();

        internal class AGOCostResponse
        {
            /// <summary>
            /// Stays -1 when the reply lacks this field.
            /// </summary>
            public double transactionCreditCost = -1;
        }

        private static object lockObject = new object();
        /// <summary>
        /// Holds the lock for the whole call, network request included, so concurrent calls run one
        /// after another. A cache hit returns at once without checking cancellation.
        /// </summary>
        public CreditCalculationCompletedResult GetCreditConsumption(CreditConsumptionParameters parameters, CancellationToken cancellationToken = null)
        {
            lock (lockObject)
            {
                Exception error = null;
                bool cancelled = false;

                AGOCostResponse response = null;
                try
                {

                    double res;
                    if (s_cache.TryGetValue(parameters, out res))
                    {
                        return new CreditCalculationCompletedResult(parameters, res, null, false);
                    }
                    
                    string costUrl = string.Format(
                        "{0}/sharing/rest/portals/self/cost", AGOUtilities.Portal);

                    StringBuilder postData = new StringBuilder();

                    // Example: ReportCount 3, VariableCount 5 and the others -1 or 0 give
                    // 'enrichReportCount=3&enrichVariableCount=5&f=json'; zero counts are left out
                    // like unset ones.
                    if (parameters.ReportCount > 0)
                    {
                        postData.Append("enrichReportCount").Append("=").Append(parameters.ReportCount).Append("&");
                    }
                    if (parameters.ServiceAreaCount > 0)
                    {
                        postData.Append("serviceAreaCount").Append("=").Append(parameters.ServiceAreaCount).Append("&");
                    }
                    if (parameters.AddressCount > 0)
                    {
                        postData.Append("geocodeCount").Append("=").Append(parameters.AddressCount).Append("&");
                    }
                    if (parameters.VariableCount > 0)
                    {
                        postData.Append("enrichVariableCount").Append("=").Append(parameters.VariableCount).Append("&");
                    }
                    postData.Append("f=json");

                    // Sent with a token by default; an error reply thrown by checkForError ends up
                    // in error below.
                    string costResponse = ArcGISOnline.getResponse(
                        costUrl, postData.ToString(),
                        cancellationToken);

                    response = Json.Deserialize<AGOCostResponse>(costResponse);
                    // A reply without transactionCreditCost keeps the default of -1 and is not
                    // cached. Add throws if the key is already present, and that exception is
                    // returned as the result's Error.
                    if (response.transactionCreditCost != -1)
                        s_cache.Add(parameters, response.transactionCreditCost);

                }
                catch (Exception ex)
                {
                    error = ex;
                }

                // Checked after the call whether or not it failed, so a cancelled request can
                // report both an Error and Cancelled.
                if (cancellationToken != null && cancellationToken.CancelRequested)
                {
                    cancelled = true;
                }

                // The cost is -1 when no reply was parsed; if the reply parsed but caching threw,
                // the parsed cost is returned along with the error.
                return new CreditCalculationCompletedResult(parameters, response != null ? response.transactionCreditCost : -1, error, cancelled);
            }
        }
    }
}
