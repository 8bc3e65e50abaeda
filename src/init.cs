using UnityEngine;

public class init : MonoBehaviour {

	public int playerMaxHits = 3;

	// Use this for initialization
	void Start () {
		GlobalDataContainer.Instance.storeIntValue(playerMaxHits, "playerMaxHits");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
