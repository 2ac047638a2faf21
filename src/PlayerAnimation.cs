using UnityEngine;

public class PlayerAnimation
{
    Animator animator;

    public PlayerAnimation(Animator animator)
    {
        this.animator = animator;
    }

    public void GetHitAnimation()
    {
        animator.SetTrigger("Hit");
    }
}
