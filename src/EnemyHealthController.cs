using UnityEngine;

public class EnemyHealthController : MonoBehaviour
{
    public float health = 100;

    public void ReduceHealthEnemy(float amount)
    {
        health -= amount;
    }
}
