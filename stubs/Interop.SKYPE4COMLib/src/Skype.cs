// Stand-in for Skype4COM's Skype object, written for this project from its callers (039, 043):
// Skype can't be had here. The client counts as running, every call placed is kept (Calls, and
// the trace) and stays active until it is put on hold.
using System.Collections.Generic;
using System.Diagnostics;

namespace SKYPE4COMLib
{
    public class Skype
    {
        private static readonly List<Call> _Calls = new List<Call>();

        /// <summary>
        /// The calls placed in this process, oldest first.
        /// </summary>
        public static IReadOnlyList<Call> Calls
        {
            get
            {
                lock (_Calls)
                {
                    return _Calls.ToArray();
                }
            }
        }

        public CallCollection ActiveCalls
        {
            get
            {
                lock (_Calls)
                {
                    return new CallCollection(_Calls.FindAll(c => c.Status == TCallStatus.clsInProgress));
                }
            }
        }

        public Client Client { get; } = new Client();

        public User CurrentUserProfile { get; } = new User();

        public Call PlaceCall(string target)
        {
            var call = new Call(target);
            lock (_Calls)
            {
                _Calls.Add(call);
            }
            Trace.WriteLine("Skype (Stand-in): Anruf an " + target);
            return call;
        }
    }
}
