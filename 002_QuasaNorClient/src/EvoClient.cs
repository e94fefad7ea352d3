/*
 * Sends key presses to the evo service: the two convenience overloads build a KeyPressedRequest
 * and pass it to the request overload, which posts it to /evo/keypress through the base
 * PerformAsync.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using QuasaNor.Api;
using QuasaNor.Api.Requests;
using QuasaNor.Api.Requests.Evo;


namespace QuasaNor.Client
{
	public class EvoClient : ClientBase
	{

		public EvoClient(INetworkService networkService, IJsonSerializer jsonSerializer)
			: base(networkService, jsonSerializer)
		{

		}

		public override string ServiceName
		{
			get
			{
				return "evo";
			}
		}



		/// <summary>
		/// The callbacks are wrapped so a null success or error callback is skipped, and a result
		/// that is not a ValidatingResponse reaches success as null.
		/// </summary>
		public Task KeyPressed(KeyPressedRequest request, Action<ValidatingResponse> success, Action<Exception> error)
		{
			return this.PerformAsync("/evo/keypress", HttpMethod.Post, request, typeof(ValidatingResponse), o => { success?.Invoke(o as ValidatingResponse); }, exception => { error?.Invoke(exception); });
		}

		public Task KeyPressed(KeyPressedRequest.KeyTypeEnum key, bool wasDoublePressed, bool wasPressAndHeld, Action<ValidatingResponse> success, Action<Exception> error)
		{
			// Held wins over double press: with both flags true, the request carries
			// WasPressedAndHeld true and WasDoublePressed false, so at most one flag is ever set.
			if (wasPressAndHeld)
			{
				wasDoublePressed = false;
			}
			if (wasDoublePressed)
			{
				wasPressAndHeld = false;
			}
			return this.KeyPressed(new KeyPressedRequest { KeyType = key, WasDoublePressed = wasDoublePressed, WasPressedAndHeld = wasPressAndHeld }, success, error);
		}

		public Task KeyPressed(string character, Action<ValidatingResponse> success, Action<Exception> error)
		{
			return KeyPressed(new KeyPressedRequest { Character = character }, success, error);
		}
	}
}
