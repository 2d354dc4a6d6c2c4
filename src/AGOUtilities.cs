/*
 * Tracks whether the user is signed in to an ArcGIS portal and supplies tokens, the portal
 * address, locator credentials and request batch sizes, plus small data types for geography
 * levels, features and polygons. Credentials come from two sources: global properties flagged
 * AGO_IsSignedInExternally, and a COM object created once in the static constructor. SignedIn,
 * GetToken, Portal and the level 2 check read the global properties first, while AGOUserName asks
 * the COM object first. When the global properties hold a user but no token, GetTokenViaREST gets
 * one from the portal's generateToken endpoint and caches it for 30 minutes. A three-second timer
 * polls SignedIn and raises SignedInStateChanged when the state differs from the last one seen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using dalraRa.Common.GEClient;
using System.Security.Cryptography;
using System.Diagnostics;
using System.Threading;
using dalraRa.Common;
using System.Linq;
using System.Web.Script.Serialization;
using System.Dynamic;
using System.Security.Principal;
using Microsoft.Win32;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using System.Timers;
using ESRI.ArcGIS.Output;


/// <summary>
/// Placing this declaration here to avoid circular dependencies in project files.
/// </summary>
public class TokenResponse
{
    /// <summary>
    /// JavaScriptSerializer fills these fields in GetTokenViaREST by matching JSON member names to
    /// the field names.
    /// </summary>
    public bool ssl;
    public string token;
    public long expires;
}

namespace dalraRa.Common
{
    public class AGOUtilities
    {
        /// <summary>
        /// Null when the COM class could not be created. ApplySignOnProperties checks for null and
        /// returns; members that call it inside try blocks read the failure as not signed in.
        /// </summary>
        static BAInterfaces.IBAAGOUtilities s_unmanagedUtilities = null;

        static System.Timers.Timer timerToCheckSignIn;
        public static event Action SignedInStateChanged;
        /// <summary>
        /// This is the last state CheckSignedInStateChanged acted on. It starts false, so the first
        /// poll that finds the user signed in raises the event.
        /// </summary>
        private static bool wasSignedInWhenChecked;

        static AGOUtilities()
        {
            try
            {
                // CLSID matches default CLSID in BAReportingCore.idl
                Type t = Type.GetTypeFromCLSID(new Guid("26666BAD-8E85-4168-B14A-FD0BCAC7B233"));
                // The COM object is created before the timer, so if creation throws, the catch
                // leaves the field null and the timer is never created. SignedInStateChanged is
                // then never raised by polling.
                s_unmanagedUtilities = (BAInterfaces.IBAAGOUtilities)Activator.CreateInstance(t);

                // System.Timers.Timer raises Elapsed on a thread-pool thread every 3000 ms, so
                // SignedInStateChanged handlers run off the UI thread.
                timerToCheckSignIn = new System.Timers.Timer(3000);
                timerToCheckSignIn.Enabled = true;

                timerToCheckSignIn.Elapsed += (s, e) => CheckSignedInStateChanged();
            }
            catch
            {
                s_unmanagedUtilities = null;
            }
        }

        private static BAInterfaces.IBAAGOUtilities UnmanagedUtilities
        {
            get { return s_unmanagedUtilities; }
        }

        // logged onto ArcGIS portal:
        public static string AGOUserName
        {
            // The COM object's name takes priority. Only when that name is empty or the call
            // throws does the external flag choose between AGO_User and an empty string.
            get
            {
                string sign_in = "";
                try
                {
                    sign_in = UnmanagedUtilities.AGOUserName;
                }
                catch {}

                if (String.IsNullOrEmpty(sign_in))
                {
                    BAGlobalProperties globals = new BAGlobalProperties();
                    if ((globals.GetProperty("AGO_IsSignedInExternally") as string) == "True")
                    {
                        string userName = globals.GetProperty("AGO_User") as string;
                        return userName;
                    }
                    else
                    {
                        return "";
                    }
                }
                return sign_in;
            }
        }

        public static bool SignedIn
        {
             			// External sign-in counts as signed in without any token check. Otherwise
             			// GetToken must return a non-empty token, and any exception from it counts
             			// as signed out.
             			get
			{
				string token = "";
				string referer = "";

				BAGlobalProperties globals = new BAGlobalProperties();
				if ((globals.GetProperty("AGO_IsSignedInExternally") as string) == "True")
				{
					return true;
				}

				try
				{
					GetToken(out token, out referer);
				}
				catch { }
				
				return !String.IsNullOrEmpty(token);
			}
		}

		/// <summary>
		/// A stored AGO_Token is used as is. When it is blank and AGO_User is set, a token is
		/// generated over REST against AGO_Portal, or Portal when that is blank. A blank result
		/// from either step falls through to the COM object.
		/// </summary>
		public static void GetToken(out string token, out string referer) 
		{
			BAGlobalProperties globals = new BAGlobalProperties();
      if ((globals.GetProperty("AGO_IsSignedInExternally") as string) == "True")
      {
        token = globals.GetProperty("AGO_Token") as string;
        referer = globals.GetProperty("AGO_Referer") as string;
        String agoPortal = globals.GetProperty("AGO_Portal") as string; 
        if ( string.IsNullOrWhiteSpace(agoPortal) )
          agoPortal = Portal;
        string agoUser = globals.GetProperty("AGO_User") as string;
        string agoPassword = globals.GetProperty("AGO_Password") as string;

        if ( string.IsNullOrWhiteSpace(token) && !string.IsNullOrWhiteSpace(agoUser) )
          GetTokenViaREST(agoPortal, agoUser, agoPassword, out token, out referer);
        if (!string.IsNullOrWhiteSpace(token))
          return;
      }
                       
			bool ssl = false;
      bool isOrg = false;
			// false asks the COM object for a token without showing sign-in UI. The ssl and isOrg
			// results are not passed back to the caller.
			UnmanagedUtilities.GetToken(out token, false, out ssl, out isOrg, out referer);
		}

        /// cached token
        static string _cachedToken = "";
        static string _cachedReferer = "";
        /// <summary>
        /// The key is the portal string exactly as passed in, joined to the user by a newline. The
        /// same portal written two ways, for example with and without www, gets separate entries,
        /// and only one entry is kept at a time.
        /// </summary>
        static string _cachedFor = "";
        static DateTime _cachedTime = DateTime.MinValue;

        static JavaScriptSerializer jss = new JavaScriptSerializer();
        /// <summary>
        /// A token is reused for 30 minutes for the portal and user it was generated for.
        /// </summary>
        public static void GetTokenViaREST(string agoPortal, string agoUser, string agoPassword, out string token, out string referer)
        {
            
            // Age is measured from the last generation. Past 30 minutes the token is cleared, so
            // the key check below fails and a new token is requested.
            TimeSpan timeFromCache = DateTime.Now - _cachedTime;
            if (timeFromCache.TotalMinutes > 30)
            {
                _cachedToken = "";
            }
            if (!string.IsNullOrEmpty(_cachedToken) && _cachedFor == agoPortal + "\n" + agoUser)
            {
                token = _cachedToken;
                referer = _cachedReferer;
                return;
            }


            if (agoPortal == null)
              throw new ArgumentException("Parameter cannot be null", "agoPortal");
            if (agoUser == null)
              throw new ArgumentException("Parameter cannot be null", "agoUser");
            if (agoPassword == null)
              throw new ArgumentException("Parameter cannot be null", "agoPassword");

            // referer keeps the portal exactly as passed in. It is sent in the request and becomes
            // the cache key; only the URL below is normalized.
            token = null;
            referer = agoPortal;
            agoPortal = agoPortal.Replace("http://", "https://");
            agoPortal = Regex.Replace(agoPortal, @"(^|\W)www\.", "$1");
            agoPortal = Regex.Replace(agoPortal, @"/\s*$", "");

            string tokenUrl = agoPortal + "/sharing/generateToken";

            // Each value is URI-escaped, so an & or = inside a user name or password cannot break
            // the form encoding.
            string postData = "username=" + Uri.EscapeDataString(agoUser) + "&password=" + Uri.EscapeDataString(agoPassword) + "&client=referer&referer=" + Uri.EscapeDataString(referer) + "&f=json";
            bool useToken = false;
            string responseStr = ArcGISOnline.getResponse(tokenUrl, postData, null, useToken);
            TokenResponse tr = jss.Deserialize<TokenResponse>(responseStr);

            // If the reply carries no token, null is cached. The IsNullOrEmpty test above then
            // makes the next call request a token again instead of reusing it.
            token = tr.token;
            _cachedToken = token;
            _cachedReferer = referer;
            _cachedFor = referer + "\n" + agoUser;

            _cachedTime = DateTime.Now;
        }

		public static string Portal
		{
			get
			{
				BAGlobalProperties globals = new BAGlobalProperties();
				if ((globals.GetProperty("AGO_IsSignedInExternally") as string) == "True")
				{
					string agoPortal = globals.GetProperty("AGO_Portal") as string;
					if (!string.IsNullOrEmpty(agoPortal))
					{
						char lastChar = agoPortal[agoPortal.Length - 1];
						if (lastChar != '\\' && lastChar != '/')
							agoPortal += '/';
						return agoPortal;
					}
				}

        String portalUrl = UnmanagedUtilities.Portal;
        if(UnmanagedUtilities.UseSSL == true && portalUrl.IndexOf("http://", StringComparison.InvariantCultureIgnoreCase) == 0 ) {
          portalUrl = "https://" + portalUrl.Substring("http://".Length);
        }
        return portalUrl;
			}
		}

		public static bool PortalIsArcGISOnline
		{
            get
            {
                // This is a case-insensitive substring test, so any address containing arcgis.com
                // counts, including devext.arcgis.com and qaext.arcgis.com.
                return Portal.IndexOf("arcgis.com", StringComparison.InvariantCultureIgnoreCase) >= 0;
            }
		}

		public static bool PortalConsumeCredits
		{
			get
			{
				// consume credits must be true for ArcGIS Online
				return PortalIsArcGISOnline;
			}
		}

		public static bool SignedInWithOrganizationalLevel2Account
		{
            // External sign-in is treated as a level 2 organizational account without asking the
            // COM object or ArcGISOnline.
            get
            {
                BAGlobalProperties globals = new BAGlobalProperties();
                if ((globals.GetProperty("AGO_IsSignedInExternally") as string) == "True")
                {
                    return true;
                }

                return SignedInWithOrganizationalAccount && ArcGISOnline.IsLevel2Account;
            }
		}

		/// <summary>
		/// Asks the COM object directly rather than going through GetToken, so external credentials
		/// are not consulted. An empty token or any exception gives false.
		/// </summary>
		private static bool SignedInWithOrganizationalAccount
		{
			get
			{
				string token = "";
				string referer = "";
				bool ssl = false;
				bool isOrganizational = false;

				try
				{
					UnmanagedUtilities.GetToken(out token, false, out ssl, out isOrganizational, out referer);
				}
				catch { }

				if (String.IsNullOrEmpty(token))
					return false;

				return isOrganizational;
			}
		}	

		public static void SignOut()
		{
            UnmanagedUtilities.SignOut();
		}

		private static DateTime m_lastAttemptToSignIn = DateTime.Now - TimeSpan.FromDays(1); // arbitrarily far in past so can sign-in right away
		/// <summary>
		/// Tries not to be annoying; don't show the UI too frequently
		/// </summary>
		private static bool CanDisplayUI
		{
			get
			{
				// Example: after UI is shown, automatic UI stays blocked until more than one
				// minute has passed. Only AttemptSignIn with a null choice reads this.
				return (DateTime.Now - m_lastAttemptToSignIn > TimeSpan.FromMinutes(1));
			}
		}

		private static void UIDisplayed()
		{
			m_lastAttemptToSignIn = DateTime.Now;
		}

		/// <summary>
		/// Attempts a signIn, showing UI if necessary or possible. Returns true on updated signed-in state.
		/// </summary>
		/// <param name="showSignInUI">true to show UI prompting the user to sign-in; false to attempt to sign in without UI; 
		/// null to show UI if possible, UI is possible if .exe is ArcMap or ArcCatalog</param>
		/// <param name="forceOrganizationalLevel2SignIn">if true, may force user to sign out and back in if logged in 
		/// with an account that is not an organizational level 2 account</param>
		/// <returns>true on success</returns>
		public static bool AttemptSignIn(bool? showSignInUI, bool forceOrganizationalLevel2SignIn = false)
        {
			string token = "";
			string referer = "";
			bool ssl = false;
			bool isOrganizational = false;

			// An explicit true or false bypasses both the application check and the one-minute
			// pause.
			if (!showSignInUI.HasValue) {
                showSignInUI = InApplicationUI && CanDisplayUI; // don't display UI unless inside application AND we can display it
            }

			try
			{
				UnmanagedUtilities.GetToken(out token, showSignInUI.Value, out ssl, out isOrganizational, out referer);
				if (forceOrganizationalLevel2SignIn)
				{
					// The loop repeats while a signed-in user has no SSL token and lacks a level 2
					// organizational account. Each pass warns, signs out and asks again with the
					// same UI choice. It stops once the new sign-in qualifies or SignedIn turns
					// false.
					while (SignedIn && (!ssl && (!isOrganizational || !ArcGISOnline.IsLevel2Account))) {
						// User is not signed in with a level 2 org account so allow re-signin explicitly
						MessageBox.Show(res.localization.IDS_MISSING_BAO_CREDENTIALS_NON_ORG); // warn user why signing in is necessary/also sign-in status bar info
						SignOut();
						UnmanagedUtilities.GetToken(out token, showSignInUI.Value, out ssl, out isOrganizational, out referer);
					}
				}
			}
			catch { }
			// This is recorded whenever UI was allowed, even if the token call threw, so the
			// one-minute pause starts from the attempt.
			if (showSignInUI.Value)
				UIDisplayed();

			// The result is the level 2 check, not whether a token came back, so a plain signed-in
			// account yields false.
			return SignedInWithOrganizationalLevel2Account;
		}

		/// <summary>
		/// True if we are running inside the ArcGIS application (ArcMap or ArcCatalog)
		/// </summary>
		public static bool InApplicationUI
		{
			get
			{
				try
				{
					// Any exception while reading the process module is read as not being in the
					// application. The name comparison below is exact and case-sensitive.
					string name = Process.GetCurrentProcess().MainModule.FileName; // full path to the EXE
					string filename = System.IO.Path.GetFileName(name);

					if (filename == "ArcMap.exe" || filename == "ArcCatalog.exe")
						return true;
				}
				catch { }

				return false;
			}
		}

		public static void CheckCredentials()
		{
			// A signed-in user with the wrong kind of account gets the non-organizational message
			// and code. Anyone else gets the missing-credentials error.
			if (!SignedInWithOrganizationalLevel2Account)
			{
				if (SignedIn)
					throw new AGOException(RMW.GetStr("IDS_MISSING_BAO_CREDENTIALS_NON_ORG", typeof(Utilities)), null, Utilities.agoNotOrganizationalExceptionCode);
				throw new AGOException(RMW.GetStr("IDS_MISSING_BAO_CREDENTIALS", typeof(Utilities)), null, -2147220220);
			}
		}

		// This function is used to determined whether a given locator name is specific to a portal
		public static bool IsPortalLocator(ESRI.ArcGIS.Geodatabase.ILocator locator)
		{
            bool isSearchBBOXSupported;
            bool retVal;
            // The locator must implement ILocatorDataset, or this cast throws
            // InvalidCastException.
            ILocatorName tempName = ((ILocatorDataset)locator).FullName;
            UnmanagedUtilities.IsPortalLocatorName(tempName, out retVal, out isSearchBBOXSupported);
            return retVal;
		}

		// This function is used to attach the security credentials to the given locator
		public static void ApplySignOnProperties(ref ESRI.ArcGIS.Geodatabase.ILocator locator)
		{
			// Without the COM object, the caller's locator is left untouched.
			if (UnmanagedUtilities == null)
				return;

			bool isPortalLocator = IsPortalLocator(locator);
			if (isPortalLocator)
			{
				// A null choice lets AttemptSignIn decide whether to show UI. If the result is not
				// a level 2 organizational sign-in, CheckCredentials throws AGOException and the
				// locator is not replaced.
				if (!AttemptSignIn(null))
					CheckCredentials();

                ILocator lpLocator;
				UnmanagedUtilities.ApplyPortalSignOnProperties(locator, true, out lpLocator);
                // Because the parameter is ref, the caller's variable is replaced by the locator
                // the COM object returns.
                locator = lpLocator;
			}
		}

        public static IEnumerable<string> GetLocatorURLs()
        {
            // The portal description is read at call time, while the URL projection runs lazily
            // each time the result is enumerated.
            return ArcGISOnline.PortalDescription.helperServices.geocode.Select(url => url.URL);
        }

		// Retrieves the locator names as predefined in the system
		public static IEnumLocatorName DefaultLocatorNames
		{
			get
			{
				return UnmanagedUtilities.DefaultLocatorNames;
			}
		}

		public static bool IsDevExtPortal
		{
			get
			{
				// A new ArcGISOnlineInfo is built on every read, and its Portal is tested as a
				// case-insensitive substring.
				return GetIsDevExtPortalEx(new ArcGISOnline.ArcGISOnlineInfo());
			}
		}

        public static bool GetIsDevExtPortalEx(ArcGISOnline.ArcGISOnlineInfo agoInfo)
		{
			return agoInfo.Portal.IndexOf("devext.arcgis.com", StringComparison.InvariantCultureIgnoreCase) >= 0;
		}

		public static bool IsQAExtPortal
		{
			get
			{
				return GetIsQAExtPortalEx(new ArcGISOnline.ArcGISOnlineInfo());
			}
		}

		public static bool GetIsQAExtPortalEx(ArcGISOnline.ArcGISOnlineInfo agoInfo)
		{
			return agoInfo.Portal.IndexOf("qaext.arcgis.com", StringComparison.InvariantCultureIgnoreCase) >= 0;
		}

		public static int MaxStudyAreasNumberInRequest
		{ 
			get 
			{
				// Values of 0 or below count as unset. For example, with global 50, optimal 100
				// and max 200 the result is 50. With only optimal 100 and max 80 it is 80, and
				// with no max it is 100. With only global 300 and max 200 it is 100, half of max.
				// With neither set it is half of max, but never below 1.
				int batchSizeFromGlobalProps = BAGlobalProperties.MaxStudyAreasInEnrichRequest;
				int batchSizeFromBackend = ServiceLimits.OptimalStudyAreasNumberInRequest;
                int batchSizeFromBackendMax = ServiceLimits.MaxStudyAreasNumberInRequest;

				// Halving uses the max before it is replaced below, so an unset max of 0 gives 0,
				// which is raised to 1. A max of 1 also gives 1, since integer division yields 0
				// first.
				int halfOfMaxBatchSizeFromBackend = batchSizeFromBackendMax / 2;
				if (halfOfMaxBatchSizeFromBackend < 1)
					halfOfMaxBatchSizeFromBackend = 1;
				// Setting int.MaxValue makes the Math.Min calls below ignore an unset max.
				if (batchSizeFromBackendMax < 1)
					batchSizeFromBackendMax = int.MaxValue;

                if (batchSizeFromGlobalProps > 0 && batchSizeFromBackend > 0)
                    return Math.Min(Math.Min(batchSizeFromGlobalProps, batchSizeFromBackend), batchSizeFromBackendMax);
                else if (batchSizeFromBackend > 0)
                    return Math.Min(batchSizeFromBackend, batchSizeFromBackendMax);
                else if (batchSizeFromGlobalProps > 0)
                    return Math.Min(batchSizeFromGlobalProps, halfOfMaxBatchSizeFromBackend);

				return halfOfMaxBatchSizeFromBackend;
			}
		}

        /// <summary>
        /// Nothing happens while no handler is attached, not even a read of SignedIn. A change made
        /// during that time is reported on the first poll after someone subscribes.
        /// </summary>
        public static void CheckSignedInStateChanged()
        {
            if (SignedInStateChanged != null)
            {
                bool signIn = SignedIn;
                if (signIn != wasSignedInWhenChecked)
                {
                    SignedInStateChanged();
                    // The stored state is updated only after the handlers return.
                    wasSignedInWhenChecked = signIn;
                }
            }
        }
	}


    public class StandardGeographyLevel
    {
        public StandardGeographyLevel()
        {
            Depth = -1;
        }

        public string ID { get; set; }
        public string Name { get; set; }
        public string BranchID { get; set; }
        public int Depth { get; set; }

        /// <summary>
        /// Equality depends on which fields this instance has. With ID and Name both set, both must
        /// match; with only ID set, only ID must match; with ID null, the result is false for any
        /// argument. BranchID and Depth are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            StandardGeographyLevel o = obj as StandardGeographyLevel;
            if (o != null)
            {
                if (ID != null && Name != null)
                    return ID == o.ID && Name == o.Name;  // only check ID if null, default impl of string.Equals returns true for null string objects.
                else if(ID != null)
                    return ID == o.ID;
            }
            return false;
        }

        /// <summary>
        /// Hashing ID alone keeps equal instances on the same hash, because every true result from
        /// Equals requires matching IDs. A null ID hashes as the empty string.
        /// </summary>
        public override int GetHashCode()
        {
            if(ID !=null) {
            return ID.GetHashCode();
            }
            return "".GetHashCode();
        }
    }

    public class StandardGeographyLevelInfo
    {
        /// <summary>
        /// Level and IsWholeCountry can only be set by the constructor or by derived classes.
        /// </summary>
        public StandardGeographyLevel Level { get; protected set; }

        public bool IsWholeCountry { get; protected set; } 

        public StandardGeographyLevelInfo(StandardGeographyLevel level, bool _isWholeCountry)
        {
            Level = level;
            this.IsWholeCountry = _isWholeCountry;
        }
    }

    public class StdLayerClass
    {
        /// <summary>
        /// The geography layer name, e.g "US.BlockGroups"
        /// </summary>
        public string geographyLevel { get; set; }
        /// <summary>
        /// An array of the geography id's that are included in this feature layer.
        /// </summary>
        public string[] geographyIDs { get; set; }
    }

    public class FeatureInfoComparer : IComparer<FeatureInfo>, IEqualityComparer<FeatureInfo>
    {
        /// <summary>
        /// The constructor is private, so this shared instance is the only way to get one.
        /// </summary>
        public static readonly FeatureInfoComparer Default = new FeatureInfoComparer();

        private FeatureInfoComparer()
        {
        }

        #region IComparer<FeatureInfo> Members

        /// <summary>
        /// Orders items by FeatureID using invariant-culture string comparison; a null FeatureID
        /// sorts before any text.
        /// </summary>
        public int Compare(FeatureInfo x, FeatureInfo y)
        {
            return StringComparer.InvariantCulture.Compare(x.FeatureID, y.FeatureID);
        }

        #endregion

        #region IEqualityComparer<FeatureInfo> Members

        public bool Equals(FeatureInfo x, FeatureInfo y)
        {
            return x.FeatureID == y.FeatureID;
        }

        public int GetHashCode(FeatureInfo obj)
        {
            return obj.FeatureID.GetHashCode();
        }

        #endregion
    }

	public class ObjectUtils
	{
		public static IEnumerable<object> ToEnumerable(object objOfEnumOfObject)
		{
			// Any IEnumerable<object> passes through unchanged, including arrays and lists of
			// reference types through covariance. Anything else becomes a one-element array,
			// including null, strings and lists of value types.
			IEnumerable<object> asEnum = objOfEnumOfObject as IEnumerable<object>;
			return asEnum != null ? asEnum : new object[] { objOfEnumOfObject };
		}

		public static IEnumerable<T> ToEnumerable<T>(object objOfEnumOfObject, bool nonNullOnly)
		{
			// The null filter and the cast run only when the result is enumerated. An element that
			// is not a T throws InvalidCastException at that point.
			return ToEnumerable(objOfEnumOfObject)
				.Where(o => o != null || !nonNullOnly)
				.Cast<T>();
		}

		public static IEnumerable<T> ObjectToTypedArray<T>(object dictionaryOrArrayOfDictionaries)
			where T : IAssignableFromDictionary<T>, new()
		{
			return ToEnumerable<Dictionary<string, object>>(dictionaryOrArrayOfDictionaries, true)
				.Select(dict => {
									// For value types, default(T) is non-null and is used. For
									// reference types it is null, so a new T is made for each
									// dictionary.
									T item = default(T) != null ? default(T) : new T();
									return item.FromDictionary(dict);
			});
		}
	}

	public static class UtilExtensionMethods
	{
		public static bool TryDoForValue<TValueReal>(this IDictionary<string, object> dict, string key, Action<TValueReal> action)
		{
			TValueReal val;
			object objVal;
			// The action runs only when the key exists and its value converts to TValueReal. The
			// return value says whether it ran.
			if (dict.TryGetValue(key, out objVal) && TypeConverterUtils.TryConvertTo<TValueReal>(objVal, out val))
			{
				action.Invoke(val);
				return true;
			}
			return false;
		}
	}

	public class FeatureInfo : IAssignableFromDictionary<FeatureInfo>
	{
		public string FeatureID { get; set; }
		public string FeatureName { get; set; }

		/// <summary>
		/// Fills this instance in place and returns it. A key that is missing or does not convert
		/// leaves its property unchanged, and a null dictionary returns null.
		/// </summary>
		public FeatureInfo FromDictionary(Dictionary<string, object> dict)
		{
			if (dict == null)
				return null;
			dict.TryDoForValue<string>("FeatureID", v => FeatureID = v);
			dict.TryDoForValue<string>("FeatureName", v => FeatureName = v);
			return this;
		}
	}

	public class FeaturesInfo
	{
		public FeatureInfo[] Feature { get; set; }
	}

	public class FeaturesSearchResponse
	{
		public FeaturesInfo[] results { get; set; }
	}

    public class BAOPolygon
    {
        private static object missing = Type.Missing;

        public BAOSpatialReference spatialReference { get; set; }
        public double[][][] rings;
        /// <summary>
        /// Each double[][] becomes one ring, and each double[] becomes one point with coord[0] as X
        /// and coord[1] as Y; further coordinates are ignored. spatialReference must be set before
        /// this is called.
        /// </summary>
        public IPolygon Creategeometry()
        {
            ESRI.ArcGIS.Geometry.Polygon pLinPoly = new ESRI.ArcGIS.Geometry.Polygon();
            (pLinPoly as IGeometry).SpatialReference = spatialReference.CreateSR();
            ESRI.ArcGIS.Geometry.Ring pRing;
            ESRI.ArcGIS.Geometry.Point pPoint;
            foreach (double[][] ring in rings)
            {
                pRing = new Ring();
                pRing.Project((pLinPoly as IGeometry).SpatialReference);

                foreach (double[] coord in ring)
                {
                    pPoint = new ESRI.ArcGIS.Geometry.PointClass();
                    pPoint.PutCoords(coord[0], coord[1]);
                    (pRing as IPointCollection).AddPoint(pPoint, ref missing, ref missing);
                }
                (pLinPoly as IGeometryCollection).AddGeometry(pRing, ref missing, ref missing);
            }

            return (IPolygon)pLinPoly;
        }
    }

    public class BAOSpatialReference
    {

        private static ISpatialReferenceFactory fact;
        public static ISpatialReferenceFactory Factory
        {
            get
            {
                // The factory is created on first use and then shared by all instances.
                if (fact == null)
                {
                    fact = new SpatialReferenceEnvironmentClass();
                }
                return fact;
            }
        }
        public int wkid { get; set; }

        public ISpatialReference CreateSR()
        {
            // wkid is passed as a geographic coordinate system code.
            return Factory.CreateGeographicCoordinateSystem(wkid);
        }

    }

	class FeaturesInfosResult 
	{
		public FeaturesInfo[] results { get; set; }
	}
}
