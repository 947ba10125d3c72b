/*
 * Runs the game end to end by feeding text commands to Host.Run and checking the scene, the cards,
 * the camera and the settings that follow. Every test shares the static GameSettings fields,
 * Engine and Host, so parallel runs are turned off and the constructor puts all settings and keys
 * back before each test. Deal opens the menu and starts a game. Mouse, Drag and At turn world
 * positions and grid indices into commands and cards, and AssertPlace checks where a card ended
 * up.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the scenes that the host builds with the host's own commands, as a player would.
public class GameTests
{
    /// <summary>
    /// Taken once, when the type is first used, in GetFields order; the constructor relies on that
    /// same order to match each value to its field.
    /// </summary>
    private static readonly object[] defaults = typeof(GameSettings).GetFields().Select(field => field.GetValue(null)).ToArray();

    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one: it restores the
    /// settings and releases every key, so no key pressed by an earlier test still counts as held.
    /// </summary>
    public GameTests()
    {
        var fields = typeof(GameSettings).GetFields();
        for (int k = 0; k < fields.Length; k++)
            fields[k].SetValue(null, defaults[k]);
        foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            Input.SetKey(key, false);
    }

    /// <summary>
    /// All lines write to one writer, so the returned text holds the output of every command in
    /// order, including notes about skipped commands.
    /// </summary>
    private static string Run(params string[] lines)
    {
        var output = new StringWriter();
        foreach (var line in lines)
            Host.Run(line, output);
        return output.ToString();
    }

    // Starts the program and deals a game from the menu; unless random, cards of size 2 lie 2.8 apart.
    private static CardManager Deal(string difficulty, bool forceNxN = true, int image = 0, bool random = false)
    {
        GameSettings.forceNxN = forceNxN;
        GameSettings.imageNumber = image;
        GameSettings.randomPlacement = GameSettings.randomRotation = random;
        Host.Start();
        Run("set inputDifficulty " + difficulty, "click buttonStart", "frames 70");
        Assert.Equal("game", Engine.sceneName);
        return Host.Find<CardManager>();
    }

    private static Card At(CardManager cardManager, int i, int j)
    {
        // Gives null when no card has these indices.
        return cardManager.cards.Find(card => card.i == i && card.j == j);
    }

    private static string Mouse(Vector3 world)
    {
        // Invariant formatting keeps '.' as the decimal mark in any culture.
        var screen = Camera.main.WorldToScreenPoint(world);
        return FormattableString.Invariant($"mouse {screen.x} {screen.y}");
    }

    private static void Drag(Card card, float dx, float dy, string then = "release mouse0")
    {
        var position = card.transform.position;
        Run(Mouse(position), "press mouse0", Mouse(position + new Vector3(dx, dy, 0f)), then, "release mouse0");
    }

    private static void AssertPlace(Card card, float x, float y)
    {
        // Compared to three decimal places.
        Assert.Equal(x, card.transform.position.x, 3);
        Assert.Equal(y, card.transform.position.y, 3);
    }

    [Fact]
    public void MenuShowsSettingsAndSkipsMistypedCommands()
    {
        GameSettings.difficulty = 7;
        GameSettings.imageNumber = 1;
        Host.Start();
        var view = Run("click nothing", "show");
        Assert.Contains("skipped 'click nothing'", view);
        // The menu controls show the GameSettings values that were set before Host.Start.
        Assert.Contains("inputDifficulty=\"7\" toggleRandomPlacement=on toggleRandomRotation=off toggleForceNxN=off toggleShuffle=off dropdownImage=tall", view);
    }

    [Fact]
    public void StartTakesTheMenuIntoTheGame()
    {
        // Difficulty 1 still deals four blocks, as a two-by-two deal would.
        Assert.Equal(4, Deal("1", image: 2).BlocksCount);
        Run("press Escape", "click buttonGotoMenu", "frames 70", "set inputDifficulty", "set dropdownImage 9", "click buttonStart", "frames 70");
        Assert.Equal("game", Engine.sceneName);
        // After an empty difficulty and an image number of 9, the game starts with difficulty 2
        // and keeps image 2.
        Assert.Equal(2, GameSettings.difficulty);
        Assert.Equal(2, GameSettings.imageNumber);
        Host.Start();
        Run("set inputDifficulty 50", "click buttonStart");
        // 50 is capped at 30.
        Assert.Equal(30, GameSettings.difficulty);
        Host.Start();
        // Text that is not a number still starts the game.
        Run("set inputDifficulty x", "click buttonStart", "frames 70");
        Assert.Equal("game", Engine.sceneName);
    }

    [Fact]
    public void EscapeOrExitQuitsTheMenu()
    {
        Host.Start();
        Run("press Escape");
        Assert.True(Engine.quit);
        Host.Start();
        Run("click buttonExit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void DealingFollowsTheImageAndNumbersTheEdges()
    {
        var mesh = At(Deal("3"), 0, 0).cardMesh.GetComponent<MeshFilter>().mesh;
        Assert.Equal(0.21875f, mesh.uv[0].x, 4); // (1 - 900/1600) / 2
        // The top of the first row's texture lies a third of the way up, so the picture is cut
        // into three rows.
        Assert.Equal(1f / 3f, mesh.uv[2].y, 4);
        Assert.Equal(2, Deal("3", false).cardsCountY);
        Assert.Equal(2, Deal("3", false, 1).cardsCountX);
        var view = Run("show");
        Assert.Contains("cards 2x3, blocks 6", view);
        // Outer edges show "-" and inner edges show a two-digit number.
        Assert.Contains("card (0, 0) at (573, 226) turn 0 block 1 left - top 04 right 01 bottom -", view);
        Assert.Contains("card (1, 1) at (707, 360) turn 0 block 4 left 02 top 07 right - bottom 05", view);

        GameSettings.shuffle = true;
        Deal("3", false, 1);
        Assert.NotEqual(view, Run("show"));

        GameSettings.shuffle = false;
        var large = Deal("30", random: true);
        // On a large deal some edge numbers use a sprite whose name starts with a letter.
        Assert.Contains(large.cards, card => card.right.number > 0 && char.IsLetter(card.right.digitLeft.sprite.name[0]));
        Assert.Contains(large.cards, card => card.transform.rotation.eulerAngles.z == 90f);
        // Random placement breaks the regular 2.8 spacing.
        Assert.NotEqual(1.4f * large.cardSize.x, At(large, 1, 0).transform.position.x - At(large, 0, 0).transform.position.x, 3);
    }

    [Fact]
    public void DraggingMovesTheTopmostBlockInsideTheLevel()
    {
        var cardManager = Deal("2");
        Card first = At(cardManager, 0, 0), second = At(cardManager, 1, 1);
        // Second now lies on first at (-1.4, -1.4) and on top of it, so the next press there picks
        // second: -1.4 + 0.5 = -0.9, and first stays put.
        Drag(second, -2.8f, -2.8f);
        Drag(first, 0.5f, 0f);
        AssertPlace(second, -0.9f, -1.4f);
        AssertPlace(first, -1.4f, -1.4f);
        Drag(second, 100f, 0f);
        Assert.Equal(cardManager.levelPositionMax.x, second.transform.position.x, 3);
    }

    [Fact]
    public void TurningTurnsTheBlockAboutTheClickedCard()
    {
        var cardManager = Deal("2");
        Card first = At(cardManager, 0, 0), second = At(cardManager, 1, 0);
        // Moved 0.8 right to (-0.6, -1.4), first comes 2.0 from second and joins it. The mouse1
        // press turns the block about first to 270, so second's offset (2, 0) becomes (0, -2),
        // which puts it at (-0.6, -3.4).
        Drag(first, 0.8f, 0f, "press mouse1");
        Assert.Equal(270f, first.transform.rotation.eulerAngles.z);
        AssertPlace(second, -0.6f, -3.4f);
        // With the option toggled, the turn about second goes the other way: first's offset (0, 2)
        // becomes (-2, 0), so first lands at (-2.6, -3.4) and the angle is back to 0.
        Run("press Escape", "click toggleClockwiseRotation", "release mouse1", Mouse(second.transform.position), "press mouse1");
        Assert.Equal(0f, first.transform.rotation.eulerAngles.z);
        AssertPlace(first, -2.6f, -3.4f);
    }

    [Fact]
    public void MatchingCardsJoinAndTheDragGoesOnOrStops()
    {
        var cardManager = Deal("2");
        Card first = At(cardManager, 0, 0), right = At(cardManager, 1, 0), above = At(cardManager, 0, 1), last = At(cardManager, 1, 1);
        // First now lies beside the card above, but their edges don't match, so nothing joins.
        Drag(first, 0.8f, 2.8f);
        Assert.Equal(4, cardManager.BlocksCount);
        // First reaches (-0.5, -1.4) and right joins it at (1.5, -1.4). The drag then goes on, and
        // the last move of (-0.1, -1.0) carries both, so right ends at (1.4, -2.4).
        Drag(first, 0.1f, -2.8f, Mouse(new Vector3(-0.6f, -2.4f, 0f)));
        Assert.Equal(3, cardManager.BlocksCount);
        AssertPlace(right, 1.4f, -2.4f);

        // This toggle sets stopDragOnContact, and one mouse1 click turns the card above.
        Run("press Escape", "click toggleCombineWhenDragging", Mouse(above.transform.position), "press mouse1", "release mouse1");
        // The turned card's edges don't match first, so the block count stays at 3.
        Drag(above, 0.8f, -1.8f);
        Assert.Equal(3, cardManager.BlocksCount);
        // Three more turns make four in all, so the card is upright again and now joins without
        // being dragged.
        Run("press mouse1", "release mouse1", "press mouse1", "release mouse1", "press mouse1", "release mouse1");
        Assert.Equal(2, cardManager.BlocksCount);
        // Last touches right at (1.4, -0.3), so the drag stops and the later move to the origin is
        // ignored. It then sits 2.0 above right: -2.4 + 2 = -0.4.
        Drag(last, 0f, -1.7f, Mouse(Vector3.zero));
        AssertPlace(last, 1.4f, -0.4f);
    }

    [Fact]
    public void TheLastJoinWinsAndEscapeThenGoesToTheMenu()
    {
        var cardManager = Deal("2");
        Drag(At(cardManager, 0, 0), 0.8f, 0f);
        Drag(At(cardManager, 0, 1), 0.8f, -0.8f);
        Assert.DoesNotContain("game over", Run("show"));
        // This join puts the last two blocks together, which ends the game.
        Drag(At(cardManager, 1, 1), 0f, -0.8f);
        Assert.Contains("shown: game over", Run("show"));
        Run("press Escape", "frames 70");
        Assert.Equal("menu", Engine.sceneName);
    }

    [Fact]
    public void RestartOrMenuFadesAndIsIgnoredWhileFading()
    {
        Deal("2");
        // Restart starts a fade, and the menu click during that fade is dropped. Escape is
        // released before it is pressed again so the second press counts as new.
        Run("press Escape", "click buttonRestart", "click buttonGotoMenu", "frames 30", "release Escape", "press Escape", "click buttonGotoMenu");
        Assert.Equal("game", Engine.sceneName);
        // Thirty frames later the fade out is still running, and that menu click is dropped too.
        Assert.Equal(Fading.FadeDirection.Out, Host.Find<Fading>().fadeDirection);
        Run("frames 40", "click buttonGotoMenu", "frames 40");
        Assert.Equal("menu", Engine.sceneName);
    }

    [Fact]
    public void OptionsActOnTheGame()
    {
        var card = Deal("2").cards[0];
        // By default Escape shows the options over the hint on screen and the grid.
        Assert.Contains("shown: hint on screen, options, grid\n", Run("press Escape", "show"));
        Run("click toggleDrawGrid", "click toggleShowCardNumbers", "click toggleShowCardTexture", "click toggleHintOnScreen",
            "click toggleHintInGame", "set sliderHintTransparency 0.6", "click toggleSmoothCamera", "click toggleCombineWhenDragging");
        Assert.Contains("shown: hint in game, options\n", Run("show"));
        Assert.False(card.top.digitLeft.enabled || card.cardShape.enabled || card.cardShadow.enabled || Host.Find<CameraManager>().smooth);
        Assert.Equal(0.6f, Host.Find<HintsManager>().materialHint.color.a);
        Assert.True(GameSettings.stopDragOnContact);
        Assert.Contains("shown: hint in game\n", Run("release Escape", "press Escape", "show"));
        Run("release Escape", "press Escape", "click buttonExit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CameraZoomsAndPansInsideTheLevel()
    {
        GameSettings.smoothCamera = false;
        var level = Deal("2");
        var camera = Camera.main;
        // Five scroll-ups bring the view size down to 1.
        Run("scroll 1", "scroll 1", "scroll 1", "scroll 1", "scroll 1");
        Assert.Equal(1f, camera.orthographicSize);
        // The camera moves against the mouse: 36 pixels left with the middle button moves it 0.1
        // right, and 36 pixels up with LeftAlt moves it 0.1 down.
        Run("mouse 640 360", "press mouse2", "mouse 604 360", "release mouse2", "press LeftAlt", "mouse 604 396", "release LeftAlt");
        Assert.Equal(0.1f, camera.transform.position.x, 3);
        Assert.Equal(-0.1f, camera.transform.position.y, 3);
        // A huge move while panning with Space is clamped to the level's lower edge.
        Run("press Space", "press mouse0", "mouse 640 360000");
        Assert.Equal(level.levelPositionMin.y, camera.transform.position.y, 3);
        for (int k = 0; k < 40; k++)
            Run("scroll -1");
        // Zooming out stops at 30.
        Assert.Equal(30f, camera.orthographicSize);
        GameSettings.smoothCamera = true;
        Deal("2");
        Run("scroll 1");
        // With smooth camera on, one scroll only eases the size part of the way.
        Assert.InRange(Camera.main.orthographicSize, 4.5f, 4.99f);
    }
}
