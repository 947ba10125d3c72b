// The example host's scenes: builds "menu" and "game" in code, with the objects, components and
// references that the scene files would hold. The art is blank placeholders of the right shapes.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scenes
{
    /// <summary>
    /// Order shared by the menu dropdown's options and game.cardsSprites, so option k and sprite k
    /// are the same image.
    /// </summary>
    public static readonly string[] imageNames = { "wide", "tall", "square" };
    /// <summary>
    /// Row k gives the width and height of the placeholder for imageNames[k].
    /// </summary>
    private static readonly int[,] imageSizes = { { 1600, 900 }, { 600, 1000 }, { 800, 800 } };
    /// <summary>
    /// One 32x32 font placeholder per character, named by it, so the host's view shows a side's
    /// symbols as these characters.
    /// </summary>
    private const string symbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

    public static void BuildMenu()
    {
        var canvas = BuildCommon();
        // BuildControls makes one child control per UI field of Menu, dropdownImage included,
        // before its options are added below.
        var menu = new GameObject("menu").AddComponent<Menu>();
        BuildControls(menu, canvas);
        foreach (var imageName in imageNames)
            menu.dropdownImage.options.Add(new Dropdown.OptionData { text = imageName });
        // The buttons are objects of their own found by name, so the host's "click buttonStart"
        // reaches GameStart.
        UI<Button>("buttonStart", canvas).onClick.AddListener(menu.GameStart);
        UI<Button>("buttonExit", canvas).onClick.AddListener(menu.GameEnd);
        menu.fading = BuildFading(canvas);
    }

    public static void BuildGame()
    {
        var canvas = BuildCommon();
        // Every component here is added while Engine is loading a scene, so no Awake runs until
        // the whole scene and its references are built.
        var level = new GameObject("game", typeof(Game), typeof(CardManager), typeof(HintsManager),
            typeof(LevelGraphicsManager), typeof(OptionsManager), typeof(CameraManager), typeof(ControlsManager));

        var game = level.GetComponent<Game>();
        game.cardsSprites = Enumerable.Range(0, imageNames.Length).Select(
            k => Placeholder(imageNames[k], imageSizes[k, 0], imageSizes[k, 1])).ToArray();
        game.font = symbols.Select(symbol => Placeholder(symbol.ToString(), 32, 32)).ToArray();
        game.gameOverMessage = UI<GameOverMessage>("game over", canvas);
        // Hidden until shown; while inactive, neither the host's view nor its commands see it.
        game.gameOverMessage.gameObject.SetActive(false);

        var hints = level.GetComponent<HintsManager>();
        hints.hintOnScreenRect = UI<RectTransform>("hint on screen", canvas);
        hints.hintOnScreenRect.sizeDelta = new Vector2(320f, 320f);
        hints.hintOnScreenImage = UI<Image>("hint image", hints.hintOnScreenRect);
        hints.hintOnScreenImage.rectTransform.sizeDelta = new Vector2(320f, 320f);
        hints.hintMesh = Make<HintMesh>("hint in game", null, typeof(MeshFilter), typeof(MeshRenderer));
        hints.hintMesh.transform.position = new Vector3(0f, 0f, 1f);
        hints.materialHint = new Material();

        var optionsWindow = UI<OptionsWindow>("options", canvas);
        // The window starts hidden and its controls become its children below, so the host finds
        // them only while it is open.
        optionsWindow.gameObject.SetActive(false);
        level.GetComponent<ControlsManager>().optionsWindow = optionsWindow;
        var options = level.GetComponent<OptionsManager>();
        BuildControls(options, optionsWindow.transform);

        // Objects made until the flag is cleared stay out of Engine.objects and their behaviours
        // are not registered, so these prefabs neither run nor show; the fade below must come
        // after clearing it.
        Engine.buildingPrefab = true;
        var cardManager = level.GetComponent<CardManager>();
        cardManager.cardPrefab = BuildCard();
        cardManager.materialCard = new Material();
        var graphics = level.GetComponent<LevelGraphicsManager>();
        graphics.gridCellPrefab = Make<SpriteRenderer>("grid cell", null).gameObject;
        graphics.levelBackgroundPrefab = Make<SpriteRenderer>("level background", null).gameObject;
        graphics.canvasLevelBorderPrefab = UI<Canvas>("level border", null);
        // Named "grid", one of the names the host lists as shown while an active object carries
        // it.
        graphics.gridPrefab = new GameObject("grid");
        Engine.buildingPrefab = false;

        game.fading = BuildFading(canvas);
    }

    // Gives each UI field of the owner a control of its type, named as the field.
    private static void BuildControls(Component owner, Transform parent)
    {
        // GetFields without flags gives public fields only; a field counts as a control when its
        // type comes from UnityEngine.UI, such as Toggle or Slider.
        foreach (var field in owner.GetType().GetFields())
            if (field.FieldType.Namespace == "UnityEngine.UI")
            {
                // Naming RectTransform makes it the object's transform, as for any UI element.
                var control = new GameObject(field.Name, typeof(RectTransform));
                control.transform.SetParent(parent);
                field.SetValue(owner, control.AddComponent(field.FieldType));
            }
    }

    private static Transform BuildCommon()
    {
        Make<Camera>("camera", null).transform.position = new Vector3(0f, 0f, -10f);
        Make<EventSystem>("event system", null);
        return UI<Canvas>("canvas", null).transform;
    }

    private static Fading BuildFading(Transform canvas)
    {
        var fading = UI<Fading>("fade", canvas);
        fading.fadeImage = fading.gameObject.AddComponent<Image>();
        return fading;
    }

    private static GameObject BuildCard()
    {
        var card = Make<Card>("card", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(CardMesh));
        // These fields point at the prefab's own parts; Instantiate remaps them to each clone's
        // parts.
        card.cardMesh = card.GetComponent<CardMesh>();
        card.cardShape = card.GetComponent<MeshRenderer>();
        // The shadow and the four sides are children, so they are cloned with the card.
        card.cardShadow = Make<SpriteRenderer>("shadow", card.transform);
        card.left = BuildSide("left", card.transform);
        card.right = BuildSide("right", card.transform);
        card.top = BuildSide("top", card.transform);
        card.bottom = BuildSide("bottom", card.transform);
        return card.gameObject;
    }

    private static CardSide BuildSide(string name, Transform card)
    {
        var side = Make<CardSide>(name, card);
        side.digitLeft = Make<SpriteRenderer>("digit left", side.transform);
        side.digitRight = Make<SpriteRenderer>("digit right", side.transform);
        return side;
    }

    private static Sprite Placeholder(string name, int width, int height)
    {
        // A blank texture of the image's size, giving the right shape without real art.
        return new Sprite { name = name, texture = new Texture2D(width, height) };
    }

    private static T UI<T>(string name, Transform parent) where T: Component
    {
        return Make<T>(name, parent, typeof(RectTransform));
    }

    private static T Make<T>(string name, Transform parent, params Type[] types) where T: Component
    {
        // The constructor takes the first Transform type among these as the transform and adds the
        // rest, so UI<RectTransform> gives one RectTransform that is both the transform and the
        // result.
        var gameObject = new GameObject(name, types.Append(typeof(T)).ToArray());
        gameObject.transform.SetParent(parent);
        return gameObject.GetComponent<T>();
    }
}
