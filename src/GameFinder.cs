using UnityEngine;
using System.Net.Sockets;
using System.Net.NetworkInformation;

public static class GameFinder {

	/// <returns>The lan ip.</returns>
	/// <param name="port">Port.</param>
	public static string FindLanIp(int port){
		string ipAsString=null;
		UnityEngine.Ping p;
		for (int i = 1; i >= 0; i--) {
			for (int q = 0; q < 256; q++) {
				try {
					string ip = "192.168."+i+"."+q;
					p = new UnityEngine.Ping (ip);
					// The ping answers on its own thread; give it a moment before reading isDone.
					var until = System.DateTime.Now.AddMilliseconds (10);
					while (!p.isDone && System.DateTime.Now < until)
						System.Threading.Thread.Sleep (1);
					if (p.isDone) {
						var _ = p.time;
						ipAsString = ip;
					}
					p.DestroyPing ();
				} catch (System.Exception e) {
					Debug.Log ("Virhettä IPn haussa"+e);
				}
			}
		}
		return ipAsString;
	}
}
