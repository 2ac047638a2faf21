using UnityEngine;

public class NPCSuperVillian : MonoBehaviour
{
    public float health = 100;

    public void ReduceHeath(float amount)
    {
        health -= amount;
    }
}
