/*
 * Drives the NetworkManager on the same object for LAN play. StartHost starts broadcasting through
 * the tagged CustomDiscovery and starts a server. AutoConnectClient registers this object with
 * discovery and starts listening, and the discovery callback AutoDiscoveryConnect stops discovery
 * and connects to the sender's address. StopHost also resets and stops the tagged PlaybackEngine
 * and destroys every TracksUI-tagged object.
 */
using System.ComponentModel;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(NetworkManager))]
[EditorBrowsable(EditorBrowsableState.Never)]
[AddComponentMenu("Network/NetworkManagerController")]
public class NetworkManagerController : MonoBehaviour {
	private NetworkManager manager;

	/// <summary>
	/// Awake caches manager before any of the other methods use it.
	/// </summary>
	private void Awake() {
		manager = GetComponent<NetworkManager> ();
	}
		
	public void StartHost() {
		var discovery = GameObject.FindGameObjectWithTag("networkDiscovery").GetComponent<CustomDiscovery>();
		if (discovery != null) {
			discovery.Initialize ();
			discovery.StartAsServer ();
		}
        manager.StartServer ();
	}

	public void AutoConnectClient(){
		var discovery = GameObject.FindGameObjectWithTag ("networkDiscovery").GetComponent<CustomDiscovery> ();

		if (discovery != null) {
			discovery.Initialize();
			discovery.RegisterClient (this.gameObject);
			discovery.StartAsClient ();
		}
	}

	///Kun client löytää serun lähetyksellä eli käytännössä Join LanGame
	public void AutoDiscoveryConnect(string ip){
		var discovery = GameObject.FindGameObjectWithTag("networkDiscovery").GetComponent<CustomDiscovery>();
		// Stops discovery first so that later broadcasts do not start a second connection.
		discovery.StopBroadcast ();
		manager.networkAddress = ip;
		manager.StartClient ();
	}

	public void StopHost()
	{
		manager.StopHost ();
		PlaybackEngine mPlayBackEngine = GameObject.FindGameObjectWithTag ("musicmanager").GetComponent<PlaybackEngine>();
		mPlayBackEngine.ResetSong ();
		mPlayBackEngine.Stop ();
		GameObject[] musicControllerObjects = GameObject.FindGameObjectsWithTag ("TracksUI");
		foreach (GameObject musicControllerObject in musicControllerObjects) {
			Destroy (musicControllerObject);
		}
	}

	public void DisconnectClient(){
		manager.StopClient ();
	}
}
