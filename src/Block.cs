using UnityEngine;
using System.Collections.Generic;

// Cards that move as one. Lower z is on top.
public class Block: MonoBehaviour
{
    private const float zStep = 0.001f;

    [HideInInspector]
    public float z;

    public bool Dragged { get; set; }

    private readonly List<Card> cards = new List<Card>();
    private CardManager cardManager;

    public void Init(CardManager cardManager, Card card)
    {
        this.cardManager = cardManager;
        cards.Add(card);
        GoToTop();
    }

    public void GoToTop()
    {
        cardManager.zMin -= zStep;
        z = cardManager.zMin;
        MoveCards(Vector3.zero);
    }

    // Returns how far the actual move differs from moveVector: the snap of a join and the level's bounds.
    public Vector3 Move(Vector3 moveVector)
    {
        if (!Dragged)
            return Vector3.zero;
        moveVector.z = 0f;
        return Shift(moveVector) - moveVector;
    }

    // A quarter turn of the whole block about the card.
    public void Rotate(Card card)
    {
        var center = card.transform.position;
        float turn = GameSettings.clockwiseRotation ? -1f : 1f;
        foreach (var blockCard in cards)
        {
            var offset = blockCard.transform.position - center;
            blockCard.transform.position = center + new Vector3(-offset.y * turn, offset.x * turn, 0f);
            blockCard.Rotate();
        }
        Shift(Vector3.zero);
    }

    private Vector3 Shift(Vector3 move)
    {
        foreach (var card in cards)
        {
            var position = card.transform.position;
            move.x = Mathf.Min(Mathf.Max(move.x, cardManager.levelPositionMin.x - position.x), cardManager.levelPositionMax.x - position.x);
            move.y = Mathf.Min(Mathf.Max(move.y, cardManager.levelPositionMin.y - position.y), cardManager.levelPositionMax.y - position.y);
        }
        MoveCards(move);

        Vector3 snap;
        while (Join(out snap))
            move += snap;
        return move;
    }

    private void MoveCards(Vector3 move)
    {
        foreach (var card in cards)
        {
            var position = card.transform.position + move;
            position.z = z;
            card.transform.position = position;
            card.UpdateGridCell();
        }
    }

    // Takes the block of a card that faces one of ours across sides of the same number
    // and lies within cardActiveArea of its place beside it; snap is how far this block moved to it.
    private bool Join(out Vector3 snap)
    {
        foreach (var card in cards)
        {
            var position = card.transform.position;
            int cellX = cardManager.GetCellX(position.x);
            int cellY = cardManager.GetCellY(position.y);
            for (int dx = -1; dx <= 1; dx++)
                for (int dy = -1; dy <= 1; dy++)
                {
                    if (!cardManager.IsCellInsideGrid(cellX + dx, cellY + dy))
                        continue;

                    for (var other = cardManager.gridFirst[cellX + dx, cellY + dy]; other; other = other.nextCardGrid)
                    {
                        var beside = Beside(card, other);
                        snap = other.transform.position - beside - position;
                        snap.z = 0f;
                        if (other.block != this && beside != Vector3.zero
                            && Mathf.Abs(snap.x) < cardManager.cardActiveArea.x && Mathf.Abs(snap.y) < cardManager.cardActiveArea.y)
                        {
                            MoveCards(snap);
                            Take(other.block);
                            return true;
                        }
                    }
                }
        }
        snap = Vector3.zero;
        return false;
    }

    // Where the other card stands from the card when their facing sides carry the same number, else zero.
    private Vector3 Beside(Card card, Card other)
    {
        var size = cardManager.cardSize;
        if (Facing(card.right, other.left))
            return new Vector3(size.x, 0f, 0f);
        if (Facing(card.left, other.right))
            return new Vector3(-size.x, 0f, 0f);
        if (Facing(card.top, other.bottom))
            return new Vector3(0f, size.y, 0f);
        if (Facing(card.bottom, other.top))
            return new Vector3(0f, -size.y, 0f);
        return Vector3.zero;
    }

    private static bool Facing(CardSide side, CardSide otherSide)
    {
        return side.number != 0 && side.number == otherSide.number;
    }

    private void Take(Block other)
    {
        foreach (var card in other.cards)
        {
            card.block = this;
            cards.Add(card);
        }
        MoveCards(Vector3.zero);
        Destroy(other.gameObject);
        if (GameSettings.stopDragOnContact)
            Dragged = false;
        cardManager.BlocksCount--;
    }
}
