// Stand-in for Photon networking, which does not run here: the host's part sets each view's owner.
namespace Photon {
	public class MonoBehaviour : UnityEngine.MonoBehaviour {
		public PhotonView photonView => GetComponent<PhotonView>();
	}
}

public class PhotonView : UnityEngine.MonoBehaviour {
	public int ownerId;
}
