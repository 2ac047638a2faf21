using UnityEngine;

public class NPCRobotMovement : MonoBehaviour
{
}
