using UnityEngine;

public class PlayerAttackController : MonoBehaviour
{
    public GameObject[] hit_effects;
    public Transform player_hit_Effect_position;
}
