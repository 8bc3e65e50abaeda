/*
 * Sizes this UI bar to fill the gap left above or below a centered band whose height is the screen
 * width divided by ratio. It resizes again whenever the screen dimensions change.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIstretchBG : MonoBehaviour
{
    public Image LogoCutOut;
    private float ratio = 3.1923077f;
    // Use this for initialization
    RectTransform myself;
    int currentHeight;
    int currentWidth;
    void Start()
    {
        currentHeight = Screen.height;
        currentWidth = Screen.width;
        myself = GetComponent<RectTransform>();
        float ourHeight = currentWidth / ratio;
        // With 1920×1080, the band is about 601.4 high, so the bar gets (1080 − 601.4) / 2 + 1 ≈
        // 240.3.
        myself.sizeDelta = new Vector2(
            currentWidth,
            ((currentHeight - ourHeight) / 2f) + 1
        );
    }

    // Update is called once per frame
    void Update()
    {
        if (currentHeight != Screen.height || currentWidth != Screen.width)
        {
            currentHeight = Screen.height;
            currentWidth = Screen.width;
            float ourHeight = currentWidth / ratio;
            myself.sizeDelta = new Vector2(
                currentWidth,
                ((currentHeight - ourHeight) / 2f) + 1
            );
        }
    }
}
