// Settings that outlive scene loads: the menu sets the deal, the options window the rest.
public static class GameSettings
{
    public static int difficulty = 4;
    public static bool randomPlacement = true;
    public static bool randomRotation;
    public static bool forceNxN;
    public static bool shuffle;
    public static int imageNumber;

    public static bool combineWhenDragging = true;
    public static bool stopDragOnContact;
    public static bool smoothCamera = true;
    public static bool showHintOnScreen = true;
    public static bool showHintInGame;
    public static bool drawGrid = true;
    public static bool showCardTexture = true;
    public static bool showCardNumbers = true;
    public static bool clockwiseRotation = true;
    public static float hintTransparency = 0.3f;
}
