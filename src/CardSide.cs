using UnityEngine;

// One side of a card: the number of its edge in the picture, shown as two symbols (none on the border).
public class CardSide: MonoBehaviour
{
    public SpriteRenderer digitLeft;
    public SpriteRenderer digitRight;

    [HideInInspector]
    public int number;

    public void SetNumber(int number, Game game)
    {
        this.number = number;
        int symbolsCount = game.cardManager.symbolsCount;
        digitLeft.sprite = number == 0 ? null : game.font[number / symbolsCount];
        digitRight.sprite = number == 0 ? null : game.font[number % symbolsCount];
    }
}
