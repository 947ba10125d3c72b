using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// Darkens the screen through a full-screen image: a scene opens fading out from black,
// and fading in to black loads sceneTarget.
public class Fading: MonoBehaviour
{
    public enum FadeDirection
    {
        Out = -1,
        Hold = 0,
        In = 1
    }

    public Image fadeImage;
    public float fadeSpeed = 2f;

    [HideInInspector]
    public FadeDirection fadeDirection = FadeDirection.Out;
    [HideInInspector]
    public string sceneTarget;

    private float alpha = 1f;

    void Update()
    {
        alpha = Mathf.Clamp01(alpha + (int)fadeDirection * fadeSpeed * Time.deltaTime);
        fadeImage.color = new Color(0f, 0f, 0f, alpha);

        if (fadeDirection == FadeDirection.Out && alpha == 0f)
            fadeDirection = FadeDirection.Hold;
        else if (fadeDirection == FadeDirection.In && alpha == 1f)
            SceneManager.LoadScene(sceneTarget);
    }

    public void BeginFade(int direction)
    {
        fadeDirection = (FadeDirection)direction;
    }
}
