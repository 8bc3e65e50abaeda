using UnityEngine;

public class player : MonoBehaviour {

	// Use this for initialization
	void Start () {
			}
	
	// Update is called once per frame
	void Update () {
		// Logs on every frame once the shared counter reaches zero or below.
		if(GlobalDataContainer.Instance.getIntValue("playerMaxHits") <= 0){
			Debug.Log("TOT");
		}
	}
}
