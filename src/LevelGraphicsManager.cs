/*
 * Builds the level visuals once at start: a border canvas and a background sized to the camera's
 * reachable area plus one card, and one tile per spatial grid cell under grid. OptionsManager
 * shows or hides grid. Everything is sized from CardManager's layout, so CardManager's Start must
 * have run first.
 */
using UnityEngine;

public class LevelGraphicsManager: MonoBehaviour
{
    public GameObject gridCellPrefab;
    public GameObject levelBackgroundPrefab;
    public Canvas canvasLevelBorderPrefab;
    public GameObject gridPrefab;

    [HideInInspector]
    public GameObject grid;

    private void Start()
    {
        var cardManager = GetComponent<CardManager>();

        // Range of camera centres plus one card: bounds −3.6 to 3.6 with a card of 1 give 8.2 per
        // side.
        Vector2 levelGraphicsSize = cardManager.levelPositionMax - cardManager.levelPositionMin + cardManager.cardSize;

        RectTransform levelBorderCanvas = ((Canvas) Instantiate(canvasLevelBorderPrefab)).GetComponent<RectTransform>();
        levelBorderCanvas.sizeDelta = levelGraphicsSize;

        Transform levelBackground = ((GameObject) Instantiate(levelBackgroundPrefab)).transform;
        levelBackground.localScale = levelGraphicsSize;

        grid = (GameObject) Instantiate(gridPrefab);
        // Each tile is inset by 2% of a cell on every side. A 1.2 cell gives tile scale 1.152 and
        // an offset of 0.024 from the cell corner, leaving a 0.048 gap between tiles.
        const float gridBorder = 0.02f;
        for (int i = 0; i < cardManager.gridCellCountX; i++)
            for (int j = 0; j < cardManager.gridCellCountY; j++)
            {
                var cell = (GameObject)Instantiate(gridCellPrefab);                
                cell.transform.SetParent(grid.transform);
                Vector3 position = cell.transform.position;
                position.x = cardManager.gridPosition.x + cardManager.gridCellSize.x * (i + gridBorder);
                position.y = cardManager.gridPosition.y + cardManager.gridCellSize.y * (j + gridBorder);
                Vector3 cellScale = cell.transform.localScale;
                cellScale.x = cardManager.gridCellSize.x * (1f - gridBorder*2f);
                cellScale.y = cardManager.gridCellSize.y * (1f - gridBorder*2f);
                cell.transform.position = position;
                cell.transform.localScale = cellScale;
            }
    }
}
