using UnityEngine;

// The options window: the parent of OptionsManager's controls.
public class OptionsWindow: MonoBehaviour
{
    public void Switch()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }
}
