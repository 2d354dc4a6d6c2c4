/*
 * Sends requests to online endpoints with a token held in a static field and shared across calls.
 * The token is fetched on first use, and a request is retried once after logging on again when the
 * failure is token-related. Error JSON in a response body is turned into a BaoResponseException.
 */
using System.Reflection;
using System.Threading;
using dalraRa.Common;

namespace dalraRa.BAOClient
{
    public static class BaoMaps
    {
		private static string token;
		
		public static string GetResponse(string endPointUrl, string postData, CancellationToken cancellationToken)
		{
			// GetCallingAssembly is evaluated here, in the public entry point, so it reports the
			// external caller.
			BaoAccount.CheckCaller(Assembly.GetCallingAssembly());
			if (token == null) logon();
			// A token failure (the online error code or 498) triggers one fresh logon and one
			// retry. A second failure propagates.
			try { return getResponse(endPointUrl, postData, cancellationToken); }
			catch (BAOnlineException e) { if (e.ErrorCode == Utilities.baoResponseExceptionCode) { logon(); return getResponse(endPointUrl, postData, cancellationToken); } throw; }
			catch (BaoResponseException e) { if (e.Code == 498) { logon(); return getResponse(endPointUrl, postData, cancellationToken); } throw; }
		}

	    private static string getResponse(string endPointUrl, string postData, CancellationToken cancellationToken)
	    {
	        string result;
			try
			{
				try
				{
					result = Bao.GetResponse(endPointUrl, postData, token, cancellationToken);
				}
				catch (BaoResponseException e)
				{
					result = e.ResponseString;
					if (result == null || !result.StartsWith("{\"error\":", System.StringComparison.Ordinal)) throw;
				}
				// A response can succeed at transport level and still carry {"error":...}. Its
				// message and code are parsed into a BaoResponseException.
				if (result.StartsWith("{\"error\":", System.StringComparison.Ordinal))
				{
					var error = Json.Deserialize<ErrorJson>(result);
					throw new BaoResponseException(error.error.message, error.error.code, result, endPointUrl, postData, null);
				}
			}
			catch (System.Exception exception)
			{
				Utilities.HandleOnlineException(exception, endPointUrl, postData);
				throw;
			}
			return result;
	    }

	    private static void logon()
		{
			token = Bao.GetResponse("/rest/report/GetArcGISToken", "");
		}

		internal static void Logout()
		{
			// Clears the shared token, so the next GetResponse logs on again.
			token = null;
		}

        private class ErrorJson
        {
            public Error error;

            public class Error
            {
                public int code;
                public string message;
            }
        }
    }
}
