using System.Reflection;
using System.Security;

namespace dalraRa.BAOClient
{
    /// <summary>
    /// Guards the calls that spend the signed-in account's shared token.
    /// </summary>
    public static class BaoAccount
    {
        /// <summary>
        /// Lets through only this library itself, or an assembly signed with this library's own
        /// public key; any other caller, and any caller of an unsigned build but this library,
        /// gets a SecurityException.
        /// </summary>
        public static void CheckCaller(Assembly caller)
        {
            Assembly own = typeof(BaoAccount).Assembly;
            if (caller == own)
            {
                return;
            }
            byte[] ownKey = own.GetName().GetPublicKey();
            byte[] callerKey = caller == null ? null : caller.GetName().GetPublicKey();
            if (ownKey != null && ownKey.Length > 0 && callerKey != null && Equal(ownKey, callerKey))
            {
                return;
            }
            throw new SecurityException("The calling assembly is not allowed to use the online reports account.");
        }

        private static bool Equal(byte[] a, byte[] b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
