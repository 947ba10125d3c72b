using UnityEngine;

// The message shown once the puzzle is solved; its object is hidden until then.
public class GameOverMessage: MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
