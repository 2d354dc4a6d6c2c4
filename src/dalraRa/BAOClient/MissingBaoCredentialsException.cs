using System;

namespace dalraRa.BAOClient
{
    /// <summary>
    /// Thrown by Bao when no one is signed in with an organizational account, which the online
    /// reports service requires. Utilities.HandleOnlineException turns it into the user message.
    /// </summary>
    public class MissingBaoCredentialsException : Exception
    {
        public MissingBaoCredentialsException()
            : base("The online reports service requires a sign-in with an organizational account.")
        {
        }
    }
}
