using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public bool isFightSequence;
}
