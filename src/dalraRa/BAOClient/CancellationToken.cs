using System.Net;

namespace dalraRa.BAOClient
{
    /// <summary>
    /// Carries a cancel request to an online call: the call attaches its HTTP request while it
    /// runs (and clears it after), Cancel marks the token and aborts the attached request, and the
    /// call reads CancelRequested afterwards to tell a cancel from a failure.
    /// </summary>
    public class CancellationToken
    {
        private readonly object sync = new object();
        private HttpWebRequest request;
        private volatile bool cancelRequested;

        public bool CancelRequested
        {
            get { return cancelRequested; }
        }

        /// <summary>
        /// The request in flight, or null. A request attached after Cancel is aborted at once.
        /// </summary>
        public HttpWebRequest Request
        {
            get { lock (sync) return request; }
            set
            {
                lock (sync)
                {
                    request = value;
                    if (cancelRequested && request != null)
                    {
                        request.Abort();
                    }
                }
            }
        }

        public void Cancel()
        {
            lock (sync)
            {
                cancelRequested = true;
                if (request != null)
                {
                    request.Abort();
                }
            }
        }
    }
}
