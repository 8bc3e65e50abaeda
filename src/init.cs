using UnityEngine;

public class init : MonoBehaviour {

	public int playerMaxHits = 3;

	// Use this for initialization
	void Start () {
		// Stores the literal 3, so the playerMaxHits field set in the Inspector has no effect.
		GlobalDataContainer.Instance.storeIntValue(3, "playerMaxHits");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
