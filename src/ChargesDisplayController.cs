/*
 * Shows a charge count as text and, after each new count, fades a glow image's alpha from about
 * two thirds down to zero over 0.75 seconds. A new count restarts the fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChargesDisplayController : MonoBehaviour
{
    public Text chargesDisplayText;
    public Image chargesDisplayGlow;

    public void SetNumberOfCharges(int numberOfCharges)
    {
        chargesDisplayText.text = numberOfCharges.ToString();
        // An earlier fade still running is stopped, so only the newest one writes alpha.
        StopAllCoroutines();
        StartCoroutine(ApplyGlowAnimation());
    }

    /// <summary>
    /// Waits one frame, then lowers alpha each frame by how much time is left, and finally sets it
    /// to exactly zero.
    /// </summary>
    private IEnumerator ApplyGlowAnimation()
    {
        //just to skip one frame
        yield return null;

        var timeCounter = 0f;
        var timeDuration = 0.75f;
        var c = chargesDisplayGlow.color;

        while (timeCounter < timeDuration)
        {
            yield return null;
            timeCounter += Time.deltaTime;
            var remainingTime = timeDuration - timeCounter;
            c = chargesDisplayGlow.color;
            // Alpha is the remaining fraction divided by 1.5, so it starts just under 0.67; with
            // 0.375 s left it is 0.5 / 1.5, about 0.33.
            c.a = (remainingTime / timeDuration) / 1.5f;
            chargesDisplayGlow.color = c;
        }
        yield return null;
        // The last loop step can pass the duration and leave alpha at or below zero, so it is set
        // to exactly 0.
        c = chargesDisplayGlow.color;
        c.a = 0.0f;
        chargesDisplayGlow.color = c;
        yield return null;
    }
}
