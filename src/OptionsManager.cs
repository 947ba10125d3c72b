/*
 * Links the options panel to GameSettings and to live game objects. At Start each stored setting
 * is applied through its setter, the control is set to match, and only then is the listener
 * attached, so setting the control does not run the setter again. Setters write GameSettings and
 * change the matching objects; buttons forward to Game or quit. It relies on cards, the grid and
 * the hint objects that other components create in their Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsManager: MonoBehaviour
{
    public Toggle toggleCombineWhenDragging;
    public Toggle toggleSmoothCamera;
    public Toggle toggleHintOnScreen;
    public Toggle toggleHintInGame;
    public Toggle toggleDrawGrid;
    public Toggle toggleShowCardTexture;
    public Toggle toggleShowCardNumbers;
    public Toggle toggleClockwiseRotation;
    public Slider sliderHintTransparency;

    public Button buttonGotoMenu;
    public Button buttonRestart;
    public Button buttonExit;

    private CardManager cardManager;
    private CameraManager cameraManager;
    private HintsManager hintsManager;
    private LevelGraphicsManager graphicsManager;

    // Use this for initialization
    void Start ()
	{	    
	    cardManager = GetComponent<CardManager>();
	    cameraManager = GetComponent<CameraManager>();
	    hintsManager = GetComponent<HintsManager>();
	    graphicsManager = GetComponent<LevelGraphicsManager>();

	    SetCombineWhenDragging(GameSettings.combineWhenDragging);
        toggleCombineWhenDragging.isOn = GameSettings.combineWhenDragging;
        toggleCombineWhenDragging.onValueChanged.AddListener((value) => { SetCombineWhenDragging(value);  });

        SetSmooth(GameSettings.smoothCamera);
        toggleSmoothCamera.isOn = GameSettings.smoothCamera;
        toggleSmoothCamera.onValueChanged.AddListener((value) => { SetSmooth(value); });

        SetShowHintOnScreen(GameSettings.showHintOnScreen);
        toggleHintOnScreen.isOn = GameSettings.showHintOnScreen;
        toggleHintOnScreen.onValueChanged.AddListener((value) => { SetShowHintOnScreen(value); });

        SetShowHintInGame(GameSettings.showHintInGame);
        toggleHintInGame.isOn = GameSettings.showHintInGame;
        toggleHintInGame.onValueChanged.AddListener((value) => { SetShowHintInGame(value); });

        SetDrawGrid(GameSettings.drawGrid);
        toggleDrawGrid.isOn = GameSettings.drawGrid;
        toggleDrawGrid.onValueChanged.AddListener((value) => { SetDrawGrid(value); });

        SetCardTextureVisibility(GameSettings.showCardTexture);
        toggleShowCardTexture.isOn = GameSettings.showCardTexture;
        toggleShowCardTexture.onValueChanged.AddListener((value) => { SetCardTextureVisibility(value);});

        SetCardNumbersVisibility(GameSettings.showCardNumbers);
        toggleShowCardNumbers.isOn = GameSettings.showCardNumbers;
        toggleShowCardNumbers.onValueChanged.AddListener((value) => { SetCardNumbersVisibility(value);});

        SetClockwiseRotation(GameSettings.clockwiseRotation);
        toggleClockwiseRotation.isOn = GameSettings.clockwiseRotation;
        toggleClockwiseRotation.onValueChanged.AddListener((value) => { SetClockwiseRotation(value); });

        SetHintTransparency(GameSettings.hintTransparency);
        sliderHintTransparency.value = GameSettings.hintTransparency;
        sliderHintTransparency.onValueChanged.AddListener((value) => { SetHintTransparency(value);  });

	    // Clicks forward to Game, whose GoToMenu and Restart ignore calls while a fade is running.
	    buttonGotoMenu.onClick.AddListener(()=> {GotoMenu();});
	    buttonRestart.onClick.AddListener(() => {Restart();});
	    buttonExit.onClick.AddListener(() => {Exit();});
	}

    /// <summary>
    /// Switches both digit renderers on all four sides of every card listed in cardManager.cards.
    /// </summary>
    public void SetCardNumbersVisibility(bool value)
    {
        GameSettings.showCardNumbers = value;

        foreach (Card card in cardManager.cards)
        {
            card.left.digitLeft.enabled = value;
            card.left.digitRight.enabled = value;
            card.right.digitLeft.enabled = value;
            card.right.digitRight.enabled = value;
            card.top.digitLeft.enabled = value;
            card.top.digitRight.enabled = value;
            card.bottom.digitLeft.enabled = value;
            card.bottom.digitRight.enabled = value;
        }
    }

    /// <summary>
    /// Shadow and shape switch together while digits stay as they are, so a card can show numbers
    /// alone.
    /// </summary>
    public void SetCardTextureVisibility(bool value)
    {
        GameSettings.showCardTexture = value;
        foreach (var card in cardManager.cards)
        {
            card.cardShadow.enabled = value;
            card.cardShape.enabled = value;
        }
    }
    
    public void GotoMenu()
    {
        GetComponent<Game>().GoToMenu();
    }

    public void Restart()
    {       
        GetComponent<Game>().Restart();
    }

    public void Exit()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }

    /// <summary>
    /// The two flags are always opposite: combining while dragging means not stopping on contact.
    /// </summary>
    public void SetCombineWhenDragging(bool value)
    {
        GameSettings.combineWhenDragging = value;
        GameSettings.stopDragOnContact = !value;
    }

    /// <summary>
    /// CameraManager reads smooth every frame, so turning it off makes any pending pan or zoom snap
    /// on the next frame.
    /// </summary>
    public void SetSmooth(bool value)
    {
        GameSettings.smoothCamera = value;
        cameraManager.smooth = value;
    }

    void SetShowHintOnScreen(bool value)
    {
        GameSettings.showHintOnScreen = value;
        hintsManager.hintOnScreenRect.gameObject.SetActive(value);
    }

    void SetShowHintInGame(bool value)
    {
        GameSettings.showHintInGame = value;
        hintsManager.hintMesh.gameObject.SetActive(value);
    }

    void SetHintTransparency(float value)
    {
        GameSettings.hintTransparency = value;
        // The slider value becomes the alpha of the shared hint material, replacing the 0.3 set by
        // HintsManager and tinting the in-world hint mesh.
        hintsManager.materialHint.color = new Color(1f, 1f, 1f, value);
    }

    void SetDrawGrid(bool value)
    {
        GameSettings.drawGrid = value;
        // grid is created in LevelGraphicsManager's Start and is null until then.
        graphicsManager.grid.SetActive(value);
    }

    void SetClockwiseRotation(bool value)
    {
        // Only records the setting; nothing else changes here.
        GameSettings.clockwiseRotation = value;        
    }
}
