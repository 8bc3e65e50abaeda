/*
 * Fades three UI images (background, circular bar and logo) together and sets the bar's fill.
 * fadeIn or fadeOut sets a direction and starts a fade. Update then moves each image's alpha by
 * direction times fadeSpeed times frame time. When the background's alpha reaches 1 or 0, all
 * three alphas are set to that value and the fade stops. setBar clamps its input to 0..1 before
 * filling the bar, and the content methods show or hide the images.
 */
using UnityEngine;
using UnityEngine.UI;

public class progressBar : MonoBehaviour {

	public Image circularBar;
    public Image background;
    public Image logo;

	/// <summary>
	/// True while either a fade in or a fade out runs.
	/// </summary>
	public bool fadeInProgress;
	
	/// <summary>
	/// +1 while fading in, -1 while fading out, 0 before any fade starts.
	/// </summary>
	private float currentFadeDirection;

	public float fadeSpeed = 0.001f;

	// Use this for initialization
	void Awake () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	void Start(){
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		currentFadeDirection = 0f;
	}
	
	// Update is called once per frame
	void Update () {
		float deltaTime = Time.deltaTime;
		if(fadeInProgress){
			// Alpha changes by fadeSpeed a second.
			Debug.Log(background.color.a + (currentFadeDirection * (deltaTime * fadeSpeed)));
			// Example: with fadeSpeed 0.001 at 60 frames a second, each frame adds about 0.0000167
			// alpha, so a full fade takes about 1000 seconds.
			background.color = new Color(background.color.r,background.color.g,background.color.b,background.color.a + (currentFadeDirection * (deltaTime * fadeSpeed)));
			circularBar.color = new Color(circularBar.color.r,circularBar.color.g,circularBar.color.b,circularBar.color.a + (currentFadeDirection * (deltaTime * fadeSpeed)));
			logo.color = new Color(logo.color.r,logo.color.g,logo.color.b,logo.color.a + (currentFadeDirection * (deltaTime * fadeSpeed)));
			// Only the background's alpha is tested; the bar and logo are then forced to the same
			// end value, whatever alpha they had.
			if(background.color.a >= 1f){
				background.color = new Color(background.color.r,background.color.g,background.color.b,1f);
				circularBar.color = new Color(circularBar.color.r,circularBar.color.g,circularBar.color.b,1f);
				logo.color = new Color(logo.color.r,logo.color.g,logo.color.b,1f);
				fadeInProgress = false;
			}
			if(background.color.a <= 0f){
				background.color = new Color(background.color.r,background.color.g,background.color.b,0f);
				circularBar.color = new Color(circularBar.color.r,circularBar.color.g,circularBar.color.b,0f);
				logo.color = new Color(logo.color.r,logo.color.g,logo.color.b,0f);
				fadeInProgress = false;
			}
		}
	}

	public void fadeIn(){
		fadeInProgress = true;
		currentFadeDirection = 1f;
		print("fadeIn started");
	}

	public void fadeOut(){
		fadeInProgress = true;
		currentFadeDirection = -1f;
	}

	public void setBar(float value){
		if(value < 0f){
			value = 0f;
		}
		if(value > 1f){
			value = 1f;
		}
		circularBar.fillAmount = value;
	}

	/// <summary>
	/// Leaves the background active, whereas activateContent turns all three images on.
	/// </summary>
	public void deactivateContent(){
        logo.gameObject.SetActive(false);
        circularBar.gameObject.SetActive(false);
	}

	public float getTimeToComplete(){
		return 0f;
	}

	public void activateContent(){
        logo.gameObject.SetActive(true);
        circularBar.gameObject.SetActive(true);
        background.gameObject.SetActive(true);
	}
}
