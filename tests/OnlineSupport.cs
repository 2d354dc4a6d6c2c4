using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using Microsoft.Win32;
using OnlineServices;

namespace dalraRa.Common.Tests
{
    /// <summary>
    /// Signs in externally, through the global settings, to the one local stand-in of the online
    /// services of the test process (the library caches its token and portal description for the
    /// process, so every test talks to this one server and user), trusts its certificate, and puts
    /// back every setting it changed when disposed.
    /// </summary>
    sealed class OnlineSession : IDisposable
    {
        public const string User = "analyst";
        public const string Password = "pw-analyst";

        static readonly Lazy<OnlineServer> s_server = new Lazy<OnlineServer>(() =>
        {
            OnlineServer server = new OnlineServer().Start();
            server.Service<PortalService>().AddUser(User, Password, "2");
            return server;
        });

        static readonly string GlobalKey = BARegistryUtilities.BA_KEY_PATH + @"\" + BARegistryUtilities.BA_GLOBAL_PROPERTIES_KEY_NAME;
        readonly Dictionary<string, object> m_saved = new Dictionary<string, object>();
        readonly RemoteCertificateValidationCallback m_savedCallback = ServicePointManager.ServerCertificateValidationCallback;
        readonly bool m_hadSettings;

        public OnlineSession(bool signedIn = true)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(GlobalKey))
                m_hadSettings = key != null;
            ServicePointManager.ServerCertificateValidationCallback =
                (sender, certificate, chain, errors) => certificate.GetCertHashString() == Server.Certificate.GetCertHashString();
            Set("AGO_IsSignedInExternally", signedIn ? "True" : null);
            Set("AGO_Portal", Server.Url);
            Set("AGO_User", User);
            Set("AGO_Password", Password);
            Set("AGO_Token", null);
            Set("AGO_Referer", null);
        }

        public static OnlineServer Server { get { return s_server.Value; } }

        public static PortalService Portal { get { return Server.Service<PortalService>(); } }

        /// <summary>Sets a global setting for the session.</summary>
        public void Set(string name, object value)
        {
            if (!m_saved.ContainsKey(name))
                m_saved[name] = BARegistryUtilities.GetGlobalProperty(name);
            BARegistryUtilities.SetGlobalProperty(name, value);
        }

        public void Dispose()
        {
            foreach (KeyValuePair<string, object> saved in m_saved)
                BARegistryUtilities.SetGlobalProperty(saved.Key, saved.Value);
            if (!m_hadSettings)
                Registry.CurrentUser.DeleteSubKeyTree(GlobalKey, false);
            ServicePointManager.ServerCertificateValidationCallback = m_savedCallback;
        }
    }
}
