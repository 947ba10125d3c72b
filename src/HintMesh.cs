// The whole picture shown under the cards as a hint.
public class HintMesh: CardMesh
{
}
