public class NetworkPlayer : Photon.MonoBehaviour {
	// The local player's.
	public static NetworkPlayer MyInstance;

	void Awake() {
		MyInstance = this;
	}
}
