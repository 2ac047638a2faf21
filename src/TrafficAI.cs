using UnityEngine;

public class TrafficAI : MonoBehaviour
{
    public bool active;
}
