/*
 * Positions and animates a layered reticle on the screen. setOffset moves the shared offset a
 * tenth of the way toward each value passed in. Update places every layer at the screen centre
 * plus that offset times a per-layer factor. FixedUpdate flips each of four rotation directions at
 * random, rotates layers 0 to 3 about the forward axis, and advances a colour wobble position that
 * wraps at 2.5.
 */
using UnityEngine;

public class reticuleMover : MonoBehaviour {

	public GameObject[] layers;
	private Vector2 offset;
	private Vector2 screenWH;
	private Vector2 center;
	System.Random internRand;
	private float move1,move2,move3,move4;
	[Range(0f,20f)]public float rotationSpeed = 10f;
	[Range(0f,0.1f)]public float directionChangeChance = 0.01f;
	public Color wobbleColor;
	[Range(0f,1f)]public float colorWobbleSpeed = 0.5f;
	private float colorWobblePosition;


	public void setOffset(Vector2 offsetSet){
		// Exponential smoothing: from (10,0), passing (0,0) twice gives (9,0), then (8.1,0).
		offset = offsetSet * 0.1f + offset * 0.9f;
	}

	// Use this for initialization
	void Start () {
		offset = new Vector2(10f,0f);
		screenWH = new Vector2(Screen.width,Screen.height);
		center = screenWH / 2;
		internRand = new System.Random();
		move1 = -1;
		move2 = -1;
		move3 = -1;
		move4 = -1;
	}
	
	// Update is called once per frame
	void Update () {
		screenWH = new Vector2(Screen.width,Screen.height);
		center = screenWH / 2;
		int layerCount = layers.Length;
		// Each layer gets its own scale factor, layers.Length/layerCount*2: with four layers 2,
		// 8/3, 4 and 8.
		foreach(GameObject g in layers){
			g.GetComponent<RectTransform>().position = center + offset * ((float)layers.Length / layerCount*2f);
			layerCount--;
		}
	}

	void FixedUpdate(){
		internRand = new System.Random();
		// Next(0,100)/100 gives 0.00 to 0.99 in steps of 0.01, so the default chance of 0.01 flips
		// only when Next returns 0.
		if(internRand.Next(0,100)/100f < directionChangeChance){
			move1 = -move1;
		}
		if(internRand.Next(0,100)/100f < directionChangeChance){
			move2 = -move2;
		}
		if(internRand.Next(0,100)/100f < directionChangeChance){
			move3 = -move3;
		}
		if(internRand.Next(0,100)/100f < directionChangeChance){
			move4 = -move4;
		}
		colorWobblePosition += Time.deltaTime/colorWobbleSpeed;
		if(colorWobblePosition > 2.5f){
			colorWobblePosition -= 2.5f;
		}
        // Layers 0 to 3 are indexed, so the array needs at least four entries.
        layers[3].transform.Rotate(Vector3.forward,rotationSpeed * move1 * Time.deltaTime);
        layers[2].transform.Rotate(Vector3.forward, rotationSpeed * move2 * Time.deltaTime);
        layers[1].transform.Rotate(Vector3.forward, rotationSpeed * move3 * Time.deltaTime);
        layers[0].transform.Rotate(Vector3.forward, rotationSpeed * move4 * Time.deltaTime);
	}
}
