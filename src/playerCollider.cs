using UnityEngine;

public class playerCollider : MonoBehaviour {

	public string playerTag = "MainCamera";

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	void OnCollisionEnter(Collision col){
		// Only objects tagged with playerTag lower the count; each new contact costs exactly one
		// hit.
		if(col.collider.tag == playerTag){
			int current = GlobalDataContainer.Instance.getIntValue("playerMaxHits");
			// Has no lower bound, so the stored value can go below zero.
			GlobalDataContainer.Instance.storeIntValue(current-1,"playerMaxHits");
		}
	}
}
