/*
 * Mirrors the GameSettings values into the menu controls when the scene starts, and copies the
 * player's choices back when a game begins before fading toward the "game" scene. Escape or
 * GameEnd quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {

  public InputField inputDifficulty;
  public Toggle toggleRandomPlacement, toggleRandomRotation, toggleForceNxN, toggleShuffle;
  public Fading fading;

  public Dropdown dropdownImage;

  void Start () {
    inputDifficulty.text = GameSettings.difficulty.ToString ();
    toggleRandomPlacement.isOn = GameSettings.randomPlacement;
    toggleRandomRotation.isOn = GameSettings.randomRotation;
    toggleForceNxN.isOn = GameSettings.forceNxN;
    toggleShuffle.isOn = GameSettings.shuffle;

    // The dropdown index is stored as the image number, so option order must match the images.
    dropdownImage.value = GameSettings.imageNumber;
  }

  // Update is called once per frame
  void Update () {
    if (Input.GetKeyDown (KeyCode.Escape)) {
      Application.Quit ();
    }
  }

  public void GameStart()
  {
    int difficulty;
    // Text that isn't a number leaves the previous difficulty in place.
    if (int.TryParse (inputDifficulty.text, out difficulty))
    {
      // Clamped to 2–30, so 50 becomes 30 and 1 becomes 2.
      GameSettings.difficulty = Mathf.Max (2, Mathf.Min (30, difficulty));
    }
    GameSettings.randomPlacement = toggleRandomPlacement.isOn;
    GameSettings.randomRotation = toggleRandomRotation.isOn;
    GameSettings.forceNxN = toggleForceNxN.isOn;
    GameSettings.shuffle = toggleShuffle.isOn;

    GameSettings.imageNumber = dropdownImage.value;
    fading.BeginFade ((int)Fading.FadeDirection.In);
    fading.sceneTarget = "game";
  }

  public void GameEnd() {
    Application.Quit ();
  }
}
