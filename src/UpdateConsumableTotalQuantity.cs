/*
 * Each frame writes the owned amount of its power-up as "x" plus the count, for example "x3", and
 * leaves the label empty for the normal ball.
 */
using static GlobalDeclarations;
using UnityEngine;
using UnityEngine.UI;

public class UpdateConsumableTotalQuantity : MonoBehaviour
{
    [HideInInspector]
    public PowerUps PowerUpType; //The power-up assigned to that button.

    private void Update()
    {
        Text text = GetComponent<Text>(); //The quantity text

        if (PowerUpType.Equals(PowerUps.NormalBall))
        {
            text.text = string.Empty;
        }
        else
        {
            text.text = "x" + InventoryManager.GetBallAmount(PowerUpType);
        }
    }
}
