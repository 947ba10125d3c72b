/*
 * Holds shared assets and scene changes. Awake picks the picture by GameSettings.imageNumber and
 * builds a digit-only font from the first ten font sprites, optionally shuffling both. It runs
 * before any Start, so CardManager and HintsManager can read these. GameOver and the fade-based
 * scene switches are called from CardManager, ControlsManager and OptionsManager.
 */
using UnityEngine;
using System;

public class Game : MonoBehaviour 
{
    public Sprite[] cardsSprites;
    [HideInInspector]
    public Sprite cardsSprite;

    public Sprite[] font;
    [HideInInspector]
    public Sprite[] fontDigitsOnly;

    public GameOverMessage gameOverMessage;
    public Fading fading;
    [HideInInspector]
    public CardManager cardManager;

    public void Awake()
    {
        cardManager = GetComponent<CardManager>();
        cardsSprite = cardsSprites[GameSettings.imageNumber];
        fontDigitsOnly = new Sprite[10];
        // The copy is taken before shuffling, so the digits come from the unshuffled first ten.
        // Array.Copy throws if font has fewer than ten sprites, and the two arrays are shuffled
        // separately, so their orders differ.
        Array.Copy(font, fontDigitsOnly, 10);

        if (GameSettings.shuffle)
        {
            var random = new System.Random();
            Shuffle(random, font);
            Shuffle(random, fontDigitsOnly);
        }
    }

    /// <summary>
    /// In-place Fisher–Yates shuffle: rng.Next(n--) picks k below the old n and swaps it into the
    /// last unshuffled slot. Length 3 swaps slot 2 with one of 0–2, then slot 1 with one of 0–1;
    /// arrays of length 0 or 1 are left unchanged.
    /// </summary>
    public static void Shuffle<T>(System.Random rng, T[] array)
    {
        int n = array.Length;
        while (n > 1)
        {
            int k = rng.Next(n--);
            T temp = array[n];
            array[n] = array[k];
            array[k] = temp;
        }
    }

    public void GameOver()
    {
        gameOverMessage.Show();
    }

    public void GoToMenu()
    {
        // Acts only while the fade is holding, so repeated calls during a fade are ignored;
        // Restart follows the same rule.
        if (fading.fadeDirection == Fading.FadeDirection.Hold)
        {
            fading.BeginFade((int)Fading.FadeDirection.In);
            fading.sceneTarget = "menu";
        }
    }

    public void Restart()
    {
        if (fading.fadeDirection == Fading.FadeDirection.Hold)
        {
            fading.BeginFade((int)Fading.FadeDirection.In);
            fading.sceneTarget = "game";
        }
    }
}
