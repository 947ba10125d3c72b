/*
 * Init numbers a piece's sides from its place (i, j), adds it to the CardManager's list and grid,
 * and gives it a block of its own. The grid keeps a singly linked list per cell, from gridFirst
 * through nextCardGrid to gridLast; AddToGrid appends the card, and UpdateGridCell unlinks and
 * re-appends it once its position leaves the cell it was listed in. Rotate turns the side
 * references and the transform together.
 */
using UnityEngine;

// A square part of the picture. Its sides are named by where they face now: a turn turns them too.
public class Card: MonoBehaviour
{
    public CardMesh cardMesh;
    public Renderer cardShape;
    public Renderer cardShadow;
    public CardSide left;
    public CardSide right;
    public CardSide top;
    public CardSide bottom;

    [HideInInspector]
    public int i;
    [HideInInspector]
    public int j;
    [HideInInspector]
    public Block block;
    [HideInInspector]
    public Card nextCardGrid; // next card in the list of the same grid cell

    private CardManager cardManager;
    private int cellX;
    private int cellY;

    public void Init(Game game, int i, int j)
    {
        this.i = i;
        this.j = j;
        cardManager = game.cardManager;

        // edges between horizontal neighbours are numbered first, row by row, then those between vertical ones
        int countX = cardManager.cardsCountX;
        // With 3x2 cards horizontalEdges is 4; card (1,0) gets left 1, right 2, bottom 0 and top 4
        // + 0 + 1 + 1 = 6, and card (1,1) gets bottom 4 + 0 + 1 + 1 = 6, so facing sides match.
        int horizontalEdges = cardManager.cardsCountY * (countX - 1);
        left.SetNumber(i > 0 ? j * (countX - 1) + i : 0, game);
        right.SetNumber(i < countX - 1 ? j * (countX - 1) + i + 1 : 0, game);
        bottom.SetNumber(j > 0 ? horizontalEdges + (j - 1) * countX + i + 1 : 0, game);
        top.SetNumber(j < cardManager.cardsCountY - 1 ? horizontalEdges + j * countX + i + 1 : 0, game);

        cardManager.cards.Add(this);
        AddToGrid();
        // Each card starts alone in a new block, which Block.Init puts on top.
        block = new GameObject("block").AddComponent<Block>();
        block.Init(cardManager, this);
    }

    public void Rotate()
    {
        // top is saved because it is the first reference overwritten.
        var side = top;
        if (GameSettings.clockwiseRotation)
        {
            top = left;
            left = bottom;
            bottom = right;
            right = side;
        }
        else
        {
            top = right;
            right = bottom;
            bottom = left;
            left = side;
        }
        float angle = transform.rotation.eulerAngles.z + (GameSettings.clockwiseRotation ? -90f : 90f);
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
    }

    // Moves the card to the list of the grid cell under it.
    public void UpdateGridCell()
    {
        if (cellX == cardManager.GetCellX(transform.position.x) && cellY == cardManager.GetCellY(transform.position.y))
            return;

        Card previous = null;
        // Walks the list of the cell the card was listed in to find its predecessor; the card must
        // be in that list.
        for (var card = cardManager.gridFirst[cellX, cellY]; card != this; card = card.nextCardGrid)
            previous = card;
        if (previous)
            previous.nextCardGrid = nextCardGrid;
        else
            cardManager.gridFirst[cellX, cellY] = nextCardGrid;
        // When the card was the tail, its predecessor becomes the tail, or null if the list is now
        // empty.
        if (cardManager.gridLast[cellX, cellY] == this)
            cardManager.gridLast[cellX, cellY] = previous;
        nextCardGrid = null;
        AddToGrid();
    }

    private void AddToGrid()
    {
        cellX = cardManager.GetCellX(transform.position.x);
        cellY = cardManager.GetCellY(transform.position.y);
        if (cardManager.gridLast[cellX, cellY])
            cardManager.gridLast[cellX, cellY].nextCardGrid = this;
        else
            cardManager.gridFirst[cellX, cellY] = this;
        cardManager.gridLast[cellX, cellY] = this;
    }
}
