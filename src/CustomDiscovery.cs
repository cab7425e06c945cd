/*
 * Passes each received discovery broadcast's sender address to the registered client's
 * NetworkManagerController, so RegisterClient must run before any broadcast arrives.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CustomDiscovery : NetworkDiscovery {
	private GameObject client;
	public override void OnReceivedBroadcast (string fromAddress, string data)
	{
		client.GetComponent<NetworkManagerController>().AutoDiscoveryConnect(fromAddress);
	}

	public void RegisterClient(GameObject _client){
		client = _client;
	}
}
