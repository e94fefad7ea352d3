/*
 * Sends key presses to a connected device through an EvoClient. Each press is a KeyPressedRequest
 * that sets a key type or a character, plus an optional double-press or hold flag. Request
 * failures go to TryHandleRequestException. Connecting and disconnecting pass the session first to
 * the base class and then to the Evo client.
 */
using System.Threading.Tasks;
using QuasaNor.Api.Requests.Evo;
using QuasaNor.Client.Models;

namespace QuasaNor.Client.ViewModels
{
	public class EvoViewModel : ClientViewModelBase
	{
		private EvoClient _evoClient;

		public EvoViewModel(CoreClient coreClient, EvoClient evoClient) : base(coreClient)
		{
			_evoClient = evoClient;
		}

		public Task PowerDownDevice()
		{
			return _evoClient.KeyPressed(new KeyPressedRequest()
				{
					KeyType = KeyPressedRequest.KeyTypeEnum.Power
				}, response =>
				{
					// A successful power-key response becomes a RequestException with a shutdown
					// message, which is passed to HandleRequestException.
					if(response.IsSuccessful)
					{
						HandleRequestException(new RequestException("The device is being shutdown."));
					}
				}, TryHandleRequestException);
		}

		public Task CharacterPressed(string character)
		{
			return _evoClient.KeyPressed(new KeyPressedRequest()
				{
					Character = character
				}, null, TryHandleRequestException);
		}

		public Task KeyClicked(KeyPressedRequest.KeyTypeEnum keyType)
		{
			return _evoClient.KeyPressed(new KeyPressedRequest()
				{
					KeyType = keyType
				}, null, TryHandleRequestException);
		}

		public Task KeyDoubleClicked(KeyPressedRequest.KeyTypeEnum keyType)
		{
			return _evoClient.KeyPressed(new KeyPressedRequest()
				{
					KeyType = keyType,
                    WasDoublePressed = true
				}, null, TryHandleRequestException);
		}

		public Task KeyHeld(KeyPressedRequest.KeyTypeEnum keyType)
		{
			return _evoClient.KeyPressed(new KeyPressedRequest()
				{
					KeyType = keyType,
                    WasPressedAndHeld = true
				}, null, TryHandleRequestException);
		}

		public override void ConnectClientTo(ConnectionSession connectionSession)
		{
			base.ConnectClientTo(connectionSession);
			_evoClient.ConnectFor(connectionSession);
		}

		public override void DisconnectClient()
		{
			base.DisconnectClient();
			// A null session detaches the Evo client from the device.
			_evoClient.ConnectFor(null);
		}

		public override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			// The null check and reset make a second Dispose skip the client.
			if (_evoClient != null)
			{
				_evoClient.Dispose();
				_evoClient = null;
			}
		}
	}
}
