/*
 * Closes the out-of-credits pop-up once credits become infinite, asking the map UI manager first
 * and the menu logic otherwise.
 */
using UnityEngine;

public class AutoCloseOutOfCreditsPopUp : TrickBehaviour2D {
    private bool _isClosing;

	void OnEnable()
	{
	    _isClosing = false;
	}

	// Update is called once per frame
	void Update ()
	{
	    if (_isClosing)
	        return;

		if (InventoryManager.IsInfiniteCredits())
		{
		    // Set first so later frames skip the check; OnEnable clears it when the pop-up opens
		    // again.
		    _isClosing = true;

		    if (MapLevelUIManager.Instance != null)
		        MapLevelUIManager.Instance.CloseOutOfCreditsPopUp();
		    else if (MenuLogic2d.Instance != null)
		        MenuLogic2d.Instance.CloseOutOfCreditsPopUp();

		}
	}
}
