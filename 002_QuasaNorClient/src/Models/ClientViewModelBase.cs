using System;

namespace QuasaNor.Client.Models
{
    /// <summary>
    /// The base class for view models that talk to a recorder through a CoreClient. It owns and
    /// disposes that client.
    /// </summary>
    public class ClientViewModelBase : ViewModelBase
    {
        private CoreClient _coreClient;

        public ClientViewModelBase(CoreClient coreClient)
        {
            _coreClient = coreClient;
        }

        public CoreClient CoreClient { get { return _coreClient; } }

        public virtual void ConnectClientTo(ConnectionSession connectionSession) { _coreClient.ConnectFor(connectionSession); }
        /// <summary>
        /// Disconnects by connecting with a null session.
        /// </summary>
        public virtual void DisconnectClient() { _coreClient.ConnectFor(null); }

        /// <summary>
        /// Default behavior for a HandleRequestException forces the app back to the portal or shows confirmation.
        /// </summary>
        public virtual void HandleRequestException(RequestException requestException) { App.HandleDeviceConnectionException(requestException); }

        /// <summary>
        /// Default behavior for a TryHandleRequestException is to throw the exception if it's not a request exception.
        /// </summary>
        public virtual void TryHandleRequestException(Exception exception)
        {
            // Errors that are not request errors are thrown again from within the callback that
            // reported them.
            if (exception is RequestException) { HandleRequestException(exception as RequestException); }
            else { throw exception; }
        }

        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (_coreClient != null)
            {
                // The client is disposed only once. Setting it to null makes a second Dispose do
                // nothing.
                _coreClient.Dispose();
                _coreClient = null;
            }
        }
    }
}
