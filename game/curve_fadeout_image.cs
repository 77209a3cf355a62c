using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its Image out: incrementStep runs from 0 to 1 over duration and the alpha follows as
/// 1 - incrementStep. Enabling it or fade_in restarts the fade.
/// </summary>
public class curve_fadeout_image : MonoBehaviour
{
    public float incrementStep;
    public float duration = 1.0f;

    void OnEnable()
    {
        fade_in();
    }

    public void fade_in()
    {
        incrementStep = 0.0f;
    }

    void Update()
    {
        incrementStep = Mathf.MoveTowards(incrementStep, 1.0f, Time.deltaTime / duration);
        Image image = GetComponent<Image>();
        image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f - incrementStep);
    }
}
