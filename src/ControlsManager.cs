/*
 * Turns mouse and keyboard input into card actions each frame. Escape toggles the options window
 * or, once a single block remains, returns to the menu. A left press grabs the topmost card's
 * block and drags it until release, and a right press rotates a block. All work is in world
 * coordinates from the main camera, and draggedBlock and draggedCard persist between frames.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControlsManager: MonoBehaviour
{
    public OptionsWindow optionsWindow;

    private Block draggedBlock;
    private Card draggedCard;
    private Vector3 mousePositionLast;
    private CardManager cardManager;

	// Use this for initialization
	void Start ()
	{	    
	    cardManager = GetComponent<CardManager>();
	}

    // Update is called once per frame
    void Update ()
    {
        Vector3 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (cardManager.BlocksCount == 1)
                GetComponent<Game>().GoToMenu();
            else
                optionsWindow.Switch();            
        }


        if (draggedBlock) // dragging
        {
            Vector3 moveVector = mousePosition - mousePositionLast;
            // The vector Move returns is added to the tracked cursor point, and that adjusted
            // point becomes mousePositionLast, so the next drag delta is measured from it.
            mousePosition += draggedBlock.Move(moveVector);
        }

        // Space is excluded because CameraManager pans on Space plus a left press; presses over UI
        // are ignored.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject() 
            && !(Input.GetKey(KeyCode.Space))) // interaction with card or deck via mouse
        {
            Card card = cardManager.FindHighestCard(mousePosition);
            if (card)
                DragBegin(card);
        }

        if (!Input.GetMouseButton(0)) // stop dragging
            DragStop();

        mousePositionLast = mousePosition;


        if (Input.GetMouseButtonDown(1) && !EventSystem.current.IsPointerOverGameObject())
        {
            Card card;
            // While dragging, the grabbed card is passed to Rotate without raising its block;
            // otherwise the topmost card's block is raised first.
            if (draggedBlock)
                card = draggedCard;
            else
                card = cardManager.FindHighestCard(mousePosition);

            if (card)
            {
                if (!draggedBlock)
                    card.block.GoToTop();
                card.block.Rotate(card);
            }
        }        
    }    

    

    private void DragBegin(Card card)
    {
        draggedCard = card;
        draggedBlock = card.block;
        draggedBlock.GoToTop();
        draggedBlock.Dragged = true;
    }

    private void DragStop()
    {
        if (draggedBlock)
        { 
            draggedBlock.Dragged = false;
            draggedCard = null;
            draggedBlock = null;
        }
    }
}
