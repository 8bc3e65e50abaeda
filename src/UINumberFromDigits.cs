/*
 * Shows a whole number as a row of digit images made from the sprites in numberCatalog.
 * generateNumber peels digits off from the least significant end and places each one further left.
 * It reuses child images that already exist and only creates new ones when the number is longer.
 * clearNumber removes every child.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Draws a non-negative integer as digit Image children from right to left, one child per digit,
/// reusing existing children.
/// </summary>
public class UINumberFromDigits : MonoBehaviour
{
    /// <summary>
    /// Indexed directly by digit value, so it must hold sprites for 0 through 9 in that order.
    /// </summary>
    public Sprite[] numberCatalog;
    public GameObject imagePrefab;
    public int digitWidth = 50;
    /// <summary>
    /// With the defaults, each digit sits 50 + (-7) = 43 units further left than the one before it.
    /// </summary>
    public int digitSpacing = -7;

    int lastGenerated = -1;

    public void clearNumber()
    {
        foreach (Transform child in gameObject.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
    }

    public void generateNumber(int number)
    {
        // When the number equals lastGenerated, nothing is redrawn.
        if (number != lastGenerated)
        {
            int curChildren = gameObject.transform.childCount;
            // Fixed aspect for every digit; a width of 50 gives a height of 29.5.
            float digitHeight = digitWidth * 0.59f;
            float currentXoffset = 0;
            int digitCounter = 0;

            // Zero is drawn as one 0 digit; with a negative number, no digits are drawn; children
            // left from a longer earlier number are removed below.
            while (number > 0 || (number == 0 && digitCounter == 0))
            {
                int thisDigit = number % 10;
                number = number / 10;

                float digitWidthAdjust = digitWidth;

                // The offset grows before the first digit is placed, so digit 0 lands at -43 and
                // digit 1 at -86.
                currentXoffset += digitWidthAdjust + digitSpacing;

                // Only digits beyond the existing child count get a new object, a size and a
                // position.
                if (digitCounter > curChildren - 1)
                {
                    GameObject newChild = new GameObject();
                    newChild.name = "digit" + digitCounter;

                    newChild.AddComponent<Image>();
                    Image newImage = newChild.GetComponent<Image>();
                    newImage.sprite = numberCatalog[thisDigit];
                    newImage.preserveAspect = true;
                    // With worldPositionStays false, the new child starts at the parent's pivot
                    // before being shifted left.
                    newImage.rectTransform.SetParent(gameObject.transform, false);

                    Vector3 currentPosition = newImage.transform.position;
                    currentPosition.x -= currentXoffset;
                    newImage.transform.position = currentPosition;

                    newImage.rectTransform.sizeDelta = new Vector2(digitWidthAdjust, digitHeight);

                }
                else
                {
                    // A reused child keeps its old position and size; only its sprite changes.
                    Image newImage = gameObject.transform.GetChild(digitCounter).GetComponent<Image>();
                    newImage.sprite = numberCatalog[thisDigit];
                }

                digitCounter++;
            }
            // Removes children left over from a number with more digits.
            for (int i = digitCounter; i < curChildren; i++)
            {
                GameObject.Destroy(gameObject.transform.GetChild(i).gameObject);
            }
        }
    }
}
