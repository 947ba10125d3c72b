/*
 * Builds the puzzle board. It sizes square cards from the main camera view and GameSettings,
 * chooses the window of the picture texture to show, and spawns one card per board slot with its
 * own slice of that window. It also keeps a spatial grid whose per-cell chains let FindHighestCard
 * find the topmost card under a point. Start must run InitCard, InitGameArea and PlaceCards in
 * that order, since each reads fields the previous one sets, and it needs Game's Awake to have set
 * cardsSprite. CameraManager, HintsManager and LevelGraphicsManager read its sizes, UV window and
 * bounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardManager: MonoBehaviour
{
    private const float cardContactDistance = 0.2f; // card pickup distance, percent of cardSize
    private const float cardOffsetFactor = 0.4f; // playfield grid cell offset, percent of cardSize

    public GameObject cardPrefab;
    public Material materialCard;

    [HideInInspector]
    public List<Card> cards = new List<Card>();

    public int cardsCountX { get; private set; }
    public int cardsCountY { get; private set; }

    public int cardMaxIndex { get; private set; }
    public int symbolsCount { get; private set; }

    /// <summary>
    /// Number of separate blocks, starting at one per card. Setting it to 1 shows the game-over
    /// message through Game, which also happens during setup when the board has a single card.
    /// </summary>
    public int BlocksCount
    {
        get { return blocksCount; }
        set
        {
            blocksCount = value;
            if (blocksCount == 1)
                game.GameOver();
        }
    }
    private int blocksCount;

    [HideInInspector]
    public float zMin; // visible to Block

    [HideInInspector]
    public Vector2 cardSize; // visible to Block
    [HideInInspector]
    public Vector2 cardSizeHalf; // visible to Block
    [HideInInspector]
    public Vector2 cardActiveArea; // visible to Block
    [HideInInspector]
    public int cardMaxIndexCurrent; // visible to Block

    public float textureAspect { get; private set; }
    /// <summary>
    /// UV window of the texture shown by the whole board; the min fields stay 0 unless an InitCard
    /// branch crops that axis.
    /// </summary>
    public float uvMinX { get; private set; }
    public float uvMinY { get; private set; }
    public float uvMaxX { get; private set; }
    public float uvMaxY { get; private set; }

    public int gridCellCountX { get; private set; }
    public int gridCellCountY { get; private set; }
    /// <summary>
    /// Lower-left corner of the spatial grid in world units; cells are gridCellSize wide.
    /// </summary>
    public Vector2 gridPosition { get; private set; }
    public Vector2 gridSize { get; private set; }
    public Vector2 gridCellSize { get; private set; }
    /// <summary>
    /// Head of each cell's chain of cards, followed through Card.nextCardGrid by FindHighestCard.
    /// </summary>
    [HideInInspector]
    public Card[,] gridFirst;
    [HideInInspector]
    public Card[,] gridLast;
    /// <summary>
    /// Half a cell inside the grid edges; CameraManager clamps the camera to this box.
    /// </summary>
    public Vector2 levelPositionMin { get; private set; }
    public Vector2 levelPositionMax { get; private set; }

    private Game game;
    private Vector2 fieldSizeMax;
    private Vector2 cardOffset;
    private Vector2 fieldCellSize;
    private float fieldWidth;
    private float fieldHeight;
    private Vector2 fieldPosition;

    // Use this for initialization
	void Start()
	{
	    game = GetComponent<Game>();
        var cardsTexture = game.cardsSprite.texture;
	    materialCard.mainTexture = cardsTexture;
        textureAspect = cardsTexture.width/(float)cardsTexture.height;
	    InitCard();
        InitGameArea();
        PlaceCards();
    }

    void InitCard()
    {        
        int cardsCount = GameSettings.difficulty;
        // orthographicSize is half the view height, so fieldSizeMax is 0.8 of the half view on
        // each axis; size 5 with aspect 16/9 gives (7.11, 4).
        float fieldSizeClamp = Camera.main.orthographicSize * 0.8f;
        fieldSizeMax = new Vector2(fieldSizeClamp * Camera.main.aspect, fieldSizeClamp);

	    if (GameSettings.forceNxN)
	    {
	        // N×N board fitted to the shorter side, with the texture centre-cropped to a square:
	        // aspect 2 gives uvMinX 0.25 and uvMaxX 0.75 at full height.
	        cardSize.x = Mathf.Min(fieldSizeMax.x, fieldSizeMax.y) / cardsCount;
	        cardSize.y = cardSize.x;

	        cardsCountX = cardsCount;
	        cardsCountY = cardsCount;

	        if (textureAspect > 1f) // horisontal texture
	        {
	            uvMaxX = 1f / textureAspect;
	            uvMaxY = 1f;
	            
                uvMinX = (1f - uvMaxX) / 2f;
	            uvMaxX = uvMinX + uvMaxX;
	        }
            else // vertical texture or square texture
            {
                // Aspect 0.5 gives uvMinY 0.25 and uvMaxY 0.75 at full width, while uvMinX stays
                // 0.
                uvMaxX = 1f;
                uvMaxY = textureAspect;

                uvMinY = (1f - uvMaxY) / 2f;
                uvMaxY = uvMinY + uvMaxY;
            }
	    }
        else
	    {            
	        if (textureAspect > 1f) // horisontal texture
	        {
	            // fieldSizeMax.x is maximized due to texture's proportions
	            cardSize.x = fieldSizeMax.x / cardsCount;
	            cardSize.y = cardSize.x;

	            cardsCountX = cardsCount;
	            // Rows cover the smaller of the field height and the picture's height when
	            // stretched to field width, rounded up. For (7.11, 4), aspect 1.5 and N 4: the
	            // card is 1.78 and the picture height is 4.74, so 4 / 1.78 = 2.25 gives 3 rows.
	            cardsCountY = (int)Mathf.Ceil(Mathf.Min(fieldSizeMax.y, fieldSizeMax.x * (1f / textureAspect)) / cardSize.y);

	            uvMaxX = 1f; // use all texture X            
	            // Covered height over picture height: 5.33 / 4.74 = 1.125. When the result is
	            // under 1, the window starts at uv 0 because uvMinY stays 0.
	            uvMaxY = (cardsCountY * cardSize.y) / (fieldSizeMax.x * (1f / textureAspect));

                // Rows run past the picture, so full height is kept and X is narrowed
                // symmetrically. Ratio 0.889 gives uvMinX 0.056 and uvMaxX 0.944, which keeps each
                // slice square in texture pixels.
                if (uvMaxY > 1f)
                {
                    float ratio = uvMaxX / uvMaxY;
                    uvMinX = 0.5f - ratio / 2f;
                    uvMaxX = 0.5f + ratio / 2f;
                    uvMaxY = 1f;
                }
	        }
	        else // vertical or square texture
	        {
	            // fieldSizeMax.y is maximized due to texture's proportions
	            cardSize.x = fieldSizeMax.y / cardsCount;
	            cardSize.y = cardSize.x;

	            // Mirror of the horizontal case: columns cover the smaller of the field width and
	            // the picture width at field height, and extra width crops Y symmetrically.
	            cardsCountX = (int)Mathf.Ceil(Mathf.Min(fieldSizeMax.x, fieldSizeMax.y * textureAspect) / cardSize.x);
	            cardsCountY = cardsCount;

	            uvMaxX = (cardsCountX*cardSize.x)/(fieldSizeMax.y*textureAspect);
                uvMaxY = 1f; // use all texture Y

                if (uvMaxX > 1f)
                {
                    float ratio = uvMaxY / uvMaxX;
                    uvMinY = 0.5f - ratio / 2f;
                    uvMaxY = 0.5f + ratio / 2f;
                    uvMaxX = 1f;
                }
	        }
	    }


        cardSizeHalf = cardSize/2f;
        // 20% of card size per axis; a card of 1.78 gives 0.356.
        cardActiveArea = cardSize * cardContactDistance;
        BlocksCount = cardsCountX*cardsCountY;

        // Counts neighbouring card pairs, horizontal pairs per row times rows plus vertical pairs:
        // 3×3 gives 3·2 + 2·3 = 12. cardMaxIndexCurrent starts one above it.
        cardMaxIndex = cardsCountY*(cardsCountX - 1) + (cardsCountY - 1)*cardsCountX;
        cardMaxIndexCurrent = cardMaxIndex + 1;

        symbolsCount = 10;
	    // Up to 99, ten symbols are used and game.font is swapped for its ten-sprite copy: 7×7
	    // gives 84 and stays on digits, while 8×8 gives 112 and counts every font sprite.
	    if (cardMaxIndex > 99)
	        symbolsCount = game.font.Length;
	    else
	        game.font = game.fontDigitsOnly;

	}

    void InitGameArea()
    {
        // The gap is 40% of a card and fieldCellSize is the pitch. Three cards of size 1 give
        // width 3.8 and first centre −1.4, so centres fall at −1.4, 0 and 1.4, centring the field
        // on the origin.
        cardOffset = new Vector2(cardSize.x*cardOffsetFactor, cardSize.y*cardOffsetFactor);
        fieldCellSize = cardSize + cardOffset;

        fieldWidth = cardsCountX*cardSize.x + (cardsCountX - 1)*cardOffset.x;
        fieldHeight = cardsCountY*cardSize.y + (cardsCountY - 1)*cardOffset.y;
        fieldPosition = new Vector2(-fieldWidth/2f + cardSize.x/2f, -fieldHeight/2f + cardSize.y/2f);

        // Cards are always square, so cell counts match on both axes. A 3.8 field gives 7.6 / 1.2
        // = 6.33, rounded up to 7 cells, a grid of 8.4 starting at −4.2, and level bounds −3.6 to
        // 3.6.
        gridCellSize = cardSize*1.2f;
        float fieldSize = Mathf.Max(fieldWidth, fieldHeight)*2f; // *2f because some large cards can move
                                                                 // far from their start positions
        gridCellCountX = (int) Mathf.Ceil(fieldSize/gridCellSize.x);
        gridCellCountY = (int)Mathf.Ceil(fieldSize/gridCellSize.y);
        gridSize = new Vector2(gridCellCountX*gridCellSize.x, gridCellCountY*gridCellSize.y);

        gridPosition = new Vector2(-gridSize.x/2f, -gridSize.y/2f);

        gridFirst = new Card[gridCellCountX, gridCellCountY];
        gridLast = new Card[gridCellCountX, gridCellCountY];
        levelPositionMin = gridPosition + gridCellSize*0.5f;
        levelPositionMax = gridPosition + gridSize - gridCellSize*0.5f;
    }

    void PlaceCards()
    {
        bool randomPlacement = GameSettings.randomPlacement;        
        bool randomRotation = GameSettings.randomRotation;

        var cardScale = new Vector3(cardSize.x, cardSize.y, 1);
        for (int j = 0; j < cardsCountY; j++)
            for (int i = 0; i < cardsCountX; i++)
            {
                Vector3 cardPosition;
                // Random spots fall in a fieldSizeMax box centred on the origin; otherwise row j,
                // from the bottom up, and column i follow the tidy layout.
                if (randomPlacement)
                    cardPosition = new Vector3(Random.Range(-fieldSizeMax.x/2f, fieldSizeMax.x/2f),
                                            Random.Range(-fieldSizeMax.y/2f, fieldSizeMax.y/2f), 0f);
                else
                    cardPosition = new Vector3(fieldPosition.x + i*fieldCellSize.x, fieldPosition.y + j*fieldCellSize.y, 0);


                var card = ((GameObject)Instantiate(cardPrefab, cardPosition, Quaternion.identity)).GetComponent<Card>();
                card.transform.localScale = cardScale;
                card.Init(game, i, j);

                // Each card gets its column and row share of the window: a window of 0.25–0.75
                // over 2 columns gives 0.25–0.5 and 0.5–0.75, and row 0 gets the bottom slice.
                float uvMinX = this.uvMinX + (this.uvMaxX - this.uvMinX)*(i/(float)cardsCountX);
                float uvMaxX = this.uvMinX + (this.uvMaxX - this.uvMinX)*((i + 1)/(float)cardsCountX);
                float uvMinY = this.uvMinY + (this.uvMaxY - this.uvMinY)*(j/(float)cardsCountY);
                float uvMaxY = this.uvMinY + (this.uvMaxY - this.uvMinY)*((j + 1)/(float)cardsCountY);

                card.cardMesh.Init(materialCard, uvMinX, uvMinY, uvMaxX, uvMaxY);

                if (randomRotation)
                {
                    // Random.Range with ints excludes the upper bound, so Rotate runs 0 to 3
                    // times.
                    int rotationCount = Random.Range(0, 4);
                    for (int k = 0; k < rotationCount; k++)                    
                        card.Rotate();                   
                }
            }
    }

    public int GetCellX(float x)
    {
        // The cast truncates toward zero, so an x up to one cell left of gridPosition still yields
        // 0. Further out the result is negative, and there is no upper clamp, so callers check
        // IsCellInsideGrid.
        return (int)((x - gridPosition.x) / gridCellSize.x);
    }

    public int GetCellY(float y)
    {
        return (int)((y - gridPosition.y)/gridCellSize.y);
    }

    public bool IsCellInsideGrid(int x, int y)
    {
        return x >= 0 && x < gridCellCountX && y >= 0 && y < gridCellCountY;
    }

    /// <summary>
    /// Searches the point's cell and its eight neighbours, so a card is found only if it is chained
    /// in one of these nine cells. Smaller block z counts as higher. highestZ starts at 1, so
    /// blocks at z ≥ 1 are never returned, ties keep the first card found, and the result is null
    /// when nothing qualifies.
    /// </summary>
    public Card FindHighestCard(Vector3 position)
    {
        Card highestCard = null;
        float highestZ = 1f;

        int positionCellX = GetCellX(position.x);
        int positionCellY = GetCellY(position.y);
        for (int dx = -1; dx <= 1; dx++)
            for (int dy = -1; dy <= 1; dy++)
            {
                int cellX = positionCellX + dx;
                int cellY = positionCellY + dy;
              
                if (!IsCellInsideGrid(cellX, cellY))
                    continue;

                var card = gridFirst[cellX, cellY];
                // Stops walking a cell's chain after 1000 cards, logs an error, and moves on to
                // the next cell.
                int iterations = 0;
                while (card)
                {
                    iterations++;
                    if (iterations > 1000) {
                        Debug.LogError("possible endless loop here");
                        break;
                    }

                    if (card.block.z < highestZ)
                    {
                        float cardPositionX = card.transform.position.x;
                        float cardPositionY = card.transform.position.y;
                        float cardX1 = cardPositionX - cardSizeHalf.x;
                        float cardY1 = cardPositionY - cardSizeHalf.y;
                        float cardX2 = cardPositionX + cardSizeHalf.x;
                        float cardY2 = cardPositionY + cardSizeHalf.y;
                        // Strict comparisons, so a point exactly on a card edge does not hit it.
                        bool cardOnCursor = cardX1 < position.x
                                            && cardY1 < position.y
                                            && cardX2 > position.x
                                            && cardY2 > position.y;
                        if (cardOnCursor)
                        {
                            highestCard = card;
                            highestZ = highestCard.block.z;
                        }
                    }

                    card = card.nextCardGrid;
                }
            }

        return highestCard;
    }   
}
