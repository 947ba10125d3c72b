/*
 * Sets up two hints of the full picture, a UI image and a translucent in-world mesh, both cropped
 * to the UV window CardManager chose. It reads values CardManager fills in during its own Start,
 * so that must have run first. OptionsManager later shows, hides and re-tints both.
 */
using UnityEngine;

public class HintsManager : MonoBehaviour {

    public RectTransform hintOnScreenRect;
    public UnityEngine.UI.Image hintOnScreenImage;
    public HintMesh hintMesh;
    public Material materialHint;

    // Use this for initialization
    void Start ()
	{	    
	    var game = GetComponent<Game>();
	    var cardManager = GetComponent<CardManager>();

        materialHint.mainTexture = game.cardsSprite.texture;
        materialHint.color = new Color(1f, 1f, 1f, 0.3f);

	    // Fits the picture into a unit box with its longer side 1: aspect 2 gives (1, 0.5) and
	    // aspect 0.5 gives (0.5, 1).
	    float textureX = cardManager.textureAspect;
        float textureY = 1f;
	    if (cardManager.textureAspect > 1f)
	    {
	        textureX = 1f;
	        textureY = 1f/cardManager.textureAspect;
	    }	            

        hintOnScreenImage.sprite = game.cardsSprite;
        hintOnScreenImage.rectTransform.sizeDelta = new Vector2(hintOnScreenImage.rectTransform.sizeDelta.x * textureX,
           hintOnScreenImage.rectTransform.sizeDelta.y * textureY);
        // The rect shrinks to the window's share: a 0.25–0.75 window on an aspect-2 picture scales
        // width by 0.5·1 and height by 1·0.5.
        hintOnScreenRect.sizeDelta = new Vector2(hintOnScreenRect.sizeDelta.x * (cardManager.uvMaxX - cardManager.uvMinX) * textureX,
            hintOnScreenRect.sizeDelta.y * (cardManager.uvMaxY - cardManager.uvMinY) * textureY);

	    Vector2 hintOnScreenSize = hintOnScreenImage.rectTransform.sizeDelta;
	    // Offsets the image by the parts cropped off the left (uvMinX) and top (1 − uvMaxY) of its
	    // full size, so the window lines up with the rect.
	    hintOnScreenImage.rectTransform.anchoredPosition = new Vector2(-cardManager.uvMinX * hintOnScreenSize.x,
	            (1f - cardManager.uvMaxY) * hintOnScreenSize.y);

	    hintMesh.Init(materialHint, cardManager.uvMinX, cardManager.uvMinY, cardManager.uvMaxX, cardManager.uvMaxY);
	    // Spans the whole board at card size times count, without the gaps between cards.
	    hintMesh.transform.localScale = new Vector3(cardManager.cardSize.x * cardManager.cardsCountX,
	        cardManager.cardSize.y*cardManager.cardsCountY, 1f);
	}
}
