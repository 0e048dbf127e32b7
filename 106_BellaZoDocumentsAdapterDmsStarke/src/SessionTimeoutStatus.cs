using System;

namespace BellaZo.Documents.AdapterDmsStarke
{
    /// <summary>
    /// The session at the DMS: it ends once the timeout (minutes, as the logon reports it) has
    /// passed since the last request.
    /// </summary>
    public class SessionTimeoutStatus
    {
        private readonly int _timeout;

        public SessionTimeoutStatus(int timeout, DateTime lastRequest)
        {
            _timeout = timeout;
            LastRequest = lastRequest;
        }

        public DateTime LastRequest { get; set; }

        public bool TimeoutExceeded => DateTime.Now.Subtract(LastRequest).TotalMinutes >= _timeout;
    }
}
