using UnityEngine;

public class NPCDetectionManager : MonoBehaviour
{
    /// <summary>
    /// Kills every Enemy and TrafficCar within range of the player, a point each.
    /// </summary>
    public void AttackTarget(Constants.AttackType attackType, int range)
    {
        foreach (Collider c in Physics.OverlapSphere(References.Instance.player.position, range))
        {
            if (c.CompareTag("Enemy") || c.CompareTag("TrafficCar"))
            {
                Destroy(c.gameObject);
                Variables.points++;
            }
        }
    }
}
