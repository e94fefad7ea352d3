/*
 * A listener started with ServiceClientInfo and a timeout defaulting to 4000 ms, raising
 * PingbackReceived or TimedOut until StopListening.
 */
using QuasaNor.Api.Network;
using System;

namespace QuasaNor.Client.Network
{
    public interface IPingBackMonitor
    {
        void StartListening(ServiceClientInfo serviceClientInfo, double timeoutMilliseconds = 4000);
        event EventHandler PingbackReceived;
        event EventHandler TimedOut;
        void StopListening();
    }
}
