using static GlobalDeclarations;
using UnityEngine;
using UnityEngine.UI;

public class UpdateConsumableQuantity : MonoBehaviour
{
    [HideInInspector]
    public PowerUps PowerUpType; //The power-up assigned to that button.

    /// <summary>
    /// Rewritten every frame as "owned/max", for example "3/5", and needs a Text on the same
    /// object.
    /// </summary>
    private void Update()
    {
        Text text = GetComponent<Text>(); //The quantity text

        text.text = InventoryManager.GetBallAmount(PowerUpType) + "/" + InventoryManager.GetPowerBallMaxAmount(PowerUpType);
    }
}
