/*
 * Drives a creature's attacks: most public methods set the "attack" integer on the dragon
 * animator, spawn effects, play sounds or move parts of the body rig. AttackFire and BiteAttack
 * pick one tagged target near a point two units ahead of the parent, switch off its movement
 * components and store it in currentCollider. LateUpdate then turns the parent toward that target
 * once, and KillEnemy deals damage by tag and releases it. A bite also parents the victim to
 * headOfCroc, and ChewAndSpit drops it after 1.5 s and runs a range 3 area attack.
 * SetEmptyBodyParent and RemoveEmptyBodyParent work as a pair, since the second restores the local
 * pose the first saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DinoAttackController : MonoBehaviour
{
    /// <summary>
    /// Footprint particle systems, restarted on each step call.
    /// </summary>
    [SerializeField] ParticleSystem RightFootPrint, LeftFootPrint;
    public GameObject stompEffect, stompEffect2, tailtrail;
    public Transform stompAttackTransform, stompAttackTransform2;
    /// <summary>
    /// Filled by the overlap query in AttackFire or BiteAttack and read only inside that same loop.
    /// </summary>
    Collider[] allColliders;
    /// <summary>
    /// EmptyBody moves between BodyParent and RootParent; headOfCroc carries a bitten victim.
    /// </summary>
    public Transform EmptyBody, BodyParent, RootParent, headOfCroc;
    public GameObject FirePosition1;
    public GameObject attackPoint;
    public GameObject ShoulderPosition1, CrawlPosition1, ShoulderPosition2, CrawlPosition2;

    /// <summary>
    /// Local pose of EmptyBody saved before reparenting and written back when it returns to
    /// RootParent.
    /// </summary>
    Vector3 emptybodylastPosition;
    Vector3 emptybodylastRotation;
    /// <summary>
    /// Target held between selection and KillEnemy; while it is set, AttackFire and BiteAttack skip
    /// the search and only set the animator value.
    /// </summary>
    Collider currentCollider;
    /// <summary>
    /// Request flag read by LateUpdate.
    /// </summary>
    bool turn;
    /// <summary>
    /// Searches a 20-unit sphere centred 2 units ahead of the parent, so a parent at the origin
    /// facing +z gives a centre of (0,0,2). The first collider with one of the four tags, in the
    /// order OverlapSphere returns them, becomes the target. If a target is already held or none is
    /// found, attack is still set to 1.
    /// </summary>
    public void AttackFire()
    {
        #region Choose Next Enemy Target
        if (currentCollider == null)
        {
            allColliders = null;
            allColliders = Physics.OverlapSphere(transform.parent.position + transform.parent.forward * 2, 20.0f);
            foreach (Collider c in allColliders)
            {
                if (c.CompareTag("Enemy") || c.CompareTag("Robot") || c.CompareTag("TrafficCar") || c.CompareTag("SuperVillian"))
                {
                    // Freeze the enemy!!

                    currentCollider = c;
                    // LateUpdate turns the parent toward this target once, then clears turn;
                    // KillEnemy lets the target go.
                    turn = true;
                    // Each movement component present on the target is switched off so it stands
                    // still; TrafficAI is stopped through its active flag instead of enabled.
                    if (c.GetComponent<NPCSuperVillian>())
                        c.GetComponent<NPCSuperVillian>().enabled = false;
                    if (c.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>())
                        c.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
                    if (c.GetComponent<NPCRobotMovement>())
                        c.GetComponent<NPCRobotMovement>().enabled = false;
                    if (c.GetComponent<UnityEngine.NavMeshAgent>())
                        c.GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
                    if (c.GetComponent<WanderingAI>())
                        c.GetComponent<WanderingAI>().enabled = false;
                    if (c.GetComponent<TrafficAI>())
                        c.GetComponent<TrafficAI>().active = false;
                    // Returning on the first match means only one target is frozen per call.
                    References.Instance.DragonAnimator.SetInteger("attack", 1);
                    return;
                }
            }
        }
        #endregion
        References.Instance.DragonAnimator.SetInteger("attack", 1);
        return;
    }
    /// <summary>
    /// Same selection as AttackFire but with a 3-unit radius and attack value 5; a caught target
    /// also gets stompEffect2 at its position and starts ChewAndSpit.
    /// </summary>
    public void BiteAttack()
    {
        #region Choose Next Enemy Target
        if (currentCollider == null)
        {
            allColliders = null;
            allColliders = Physics.OverlapSphere(transform.parent.position + transform.parent.forward * 2, 3.0f);
            foreach (Collider c in allColliders)
            {
                if (c.CompareTag("Enemy") || c.CompareTag("Robot") || c.CompareTag("TrafficCar") || c.CompareTag("SuperVillian"))
                {
                    // Freeze the enemy!!

                    currentCollider = c;
                    turn = true;
                    if (c.GetComponent<NPCSuperVillian>())
                        c.GetComponent<NPCSuperVillian>().enabled = false;

                    if (c.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>())
                        c.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;

                    if (c.GetComponent<NPCRobotMovement>())
                        c.GetComponent<NPCRobotMovement>().enabled = false;

                    if (c.GetComponent<UnityEngine.NavMeshAgent>())
                        c.GetComponent<UnityEngine.NavMeshAgent>().enabled = false;

                    if (c.GetComponent<WanderingAI>())
                        c.GetComponent<WanderingAI>().enabled = false;

                    if (c.GetComponent<TrafficAI>())
                        c.GetComponent<TrafficAI>().active = false;

                    References.Instance.DragonAnimator.SetInteger("attack", 5);

                    // While parented, the victim's transform follows the head's animation until
                    // ChewAndSpit clears the parent.
                    c.transform.parent = headOfCroc;
                    Instantiate(stompEffect2, c.transform.position, Quaternion.identity);
                    StartCoroutine(ChewAndSpit(c.transform));
                    return;
                }
            }
        }
        #endregion
        References.Instance.DragonAnimator.SetInteger("attack", 5);
        return;
    }
    /// <summary>
    /// After 1.5 s detaches the victim to the scene root if it still exists (a destroyed object
    /// tests false), then runs a range 3 area attack whether or not the victim is still there.
    /// currentCollider is not cleared here.
    /// </summary>
    IEnumerator ChewAndSpit(Transform victim)
    {
        yield return new WaitForSeconds(1.5f);
        if (victim)
        {
            victim.parent = null;
        }
        AttackTarget(3);
    }


    /// <summary>
    /// Only sets the animator value, with no targeting; SimpleAttack does the same with value 2.
    /// </summary>
    public void tailAttack()
    {

        References.Instance.DragonAnimator.SetInteger("attack", 3);

    }

    public void SimpleAttack()
    {
        References.Instance.DragonAnimator.SetInteger("attack", 2);

    }
    /// <summary>
    /// Spawns a bullet effect and a mouth blast at FirePosition1 with its rotation, then a second
    /// blast 0.5 s later. Invoke uses the method name as a string, so renaming SecondFireBall would
    /// silently stop that second blast.
    /// </summary>
    public void Fire()
    {
        SingeltonBase<SoundManager>.Instance.playPlayerSound(1);
        Instantiate(Resources.Load("Effects/BulletEffect"), FirePosition1.transform.position, FirePosition1.transform.rotation);
        Instantiate(Resources.Load("Effects/MouthBlast"), FirePosition1.transform.position, FirePosition1.transform.rotation);

        Invoke("SecondFireBall", 0.5f);
    }

    void SecondFireBall()
    {
        Instantiate(Resources.Load("Effects/MouthBlast"), FirePosition1.transform.position, FirePosition1.transform.rotation);
    }

    /// <summary>
    /// Both shoulder points fire at once, each getting a bullet and a ShoulderBlast effect;
    /// FireCrawl does the same at the crawl points with ShoulderFire.
    /// </summary>
    public void FireNew()
    {
        SingeltonBase<SoundManager>.Instance.playPlayerSound(1);
        Instantiate(Resources.Load("Effects/BulletEffect"), ShoulderPosition1.transform.position, ShoulderPosition1.transform.rotation);
        Instantiate(Resources.Load("Effects/ShoulderBlast"), ShoulderPosition1.transform.position, ShoulderPosition1.transform.rotation);
        Instantiate(Resources.Load("Effects/BulletEffect"), ShoulderPosition2.transform.position, ShoulderPosition2.transform.rotation);
        Instantiate(Resources.Load("Effects/ShoulderBlast"), ShoulderPosition2.transform.position, ShoulderPosition2.transform.rotation);
    }

    public void FireCrawl()
    {
        SingeltonBase<SoundManager>.Instance.playPlayerSound(1);
        Instantiate(Resources.Load("Effects/BulletEffect"), CrawlPosition1.transform.position, CrawlPosition1.transform.rotation);
        Instantiate(Resources.Load("Effects/ShoulderFire"), CrawlPosition1.transform.position, CrawlPosition1.transform.rotation);
        Instantiate(Resources.Load("Effects/BulletEffect"), CrawlPosition2.transform.position, CrawlPosition2.transform.rotation);
        Instantiate(Resources.Load("Effects/ShoulderFire"), CrawlPosition2.transform.position, CrawlPosition2.transform.rotation);
    }


    /// <summary>
    /// Stop followed by Play restarts the particle system from the beginning, so each step emits a
    /// fresh print even while the previous one is still playing.
    /// </summary>
    public void LeaveRightFootPrint()
    {
        if (UserPrefs.isSound)
            SingeltonBase<SoundManager>.Instance.playPlayerSound(0);
        RightFootPrint.Stop();
        RightFootPrint.Play();
    }

    public void LeaveLeftFootPrint()
    {
        if (UserPrefs.isSound)
            SingeltonBase<SoundManager>.Instance.playPlayerSound(0);
        LeftFootPrint.Stop();
        LeftFootPrint.Play();
    }

    public void StompEffect()
    {
        Instantiate(stompEffect, stompAttackTransform.position, Quaternion.identity);
    }

    public void TailEffect()
    {
        tailtrail.SetActive(true);
        // The trail stays visible for 1 s; Invoke finds HideTailTrail by name.
        Invoke("HideTailTrail", 1f);
    }

    void HideTailTrail()
    {
        tailtrail.SetActive(false);
    }

    /// <summary>
    /// Switches the game sound state, hits everything in range 5, shakes the camera and shows the
    /// tail trail.
    /// </summary>
    public void SimpleStomp()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELUPSOUND);
        AttackTarget(5);
        CameraShakeOnStompAttack();
        TailEffect();
    }

    /// <summary>
    /// All area damage here goes through the detection manager as STOMP; only the range differs: 3
    /// after a bite, 5 for a stomp, 15 in KillEnemy.
    /// </summary>
    void AttackTarget(int attackRange)
    {
        References.Instance._npcDetectionManager.AttackTarget(Constants.AttackType.STOMP,attackRange);
    }

    /// <summary>
    /// Needs the main camera to carry an ObjectShake; the duration is set before enabling so the
    /// shake lasts 0.1 s.
    /// </summary>
    public void CameraShakeOnStompAttack()
    {
        Camera.main.GetComponent<ObjectShake>().shakeDuration = 0.1f;
        Camera.main.GetComponent<ObjectShake>().enabled = true;
    }

    /// <summary>
    /// SetParent keeps the world pose by default, so the body does not jump; the local pose saved
    /// first is the one relative to the old parent.
    /// </summary>
    public void SetEmptyBodyParent()
    {
        emptybodylastPosition = EmptyBody.localPosition;
        emptybodylastRotation = EmptyBody.localEulerAngles;
        EmptyBody.SetParent(BodyParent);
    }
    /// <summary>
    /// Puts EmptyBody back under RootParent and restores the saved local position and angles.
    /// </summary>
    public void RemoveEmptyBodyParent()
    {
        EmptyBody.SetParent(RootParent);
        EmptyBody.transform.localPosition = emptybodylastPosition;
        EmptyBody.transform.localEulerAngles = emptybodylastRotation;
    }

    /// <summary>
    /// Turns the parent toward the held target once per selection, and only while the target still
    /// has one of the four tags.
    /// </summary>
    void LateUpdate()
    {
        if (turn == true && currentCollider != null)
        {
            if (currentCollider.CompareTag("Enemy") || currentCollider.CompareTag("Robot") || currentCollider.CompareTag("TrafficCar") || currentCollider.CompareTag("SuperVillian"))
            {
                Vector3 tempDir = currentCollider.gameObject.transform.position - transform.parent.position;
                Quaternion _lookRotation = Quaternion.LookRotation(tempDir);
                transform.parent.localEulerAngles = new Vector3(-_lookRotation.eulerAngles.z, _lookRotation.eulerAngles.y, _lookRotation.eulerAngles.x);
                transform.parent.transform.LookAt(currentCollider.gameObject.transform);
                // Zeroing pitch and roll after LookAt keeps the parent upright, so a target above
                // and ahead changes only the yaw.
                transform.parent.localEulerAngles = new Vector3(0, transform.parent.localEulerAngles.y, 0);
                // Clearing the flag makes the turn happen once; if the tag check fails, the flag
                // stays set.
                turn = false;
            }
        }
    }

    /// <summary>
    /// Damage depends on the target's tag. Super villains and robots lose 50 health; traffic and
    /// enemies get a range 15 stomp with an effect at the player. Any other tag clears
    /// Variables.isAttack, and so does an attack with no target held. The target is let go after.
    /// </summary>
    public void KillEnemy()
    {

        if (currentCollider == null)
        {
            Variables.isAttack = false;
        }
        else if (currentCollider.gameObject.CompareTag("SuperVillian"))
        {
            // Requires the villain to carry NPCSuperVillian and an Animator.
            currentCollider.gameObject.GetComponent<NPCSuperVillian>().ReduceHeath(50f);
            currentCollider.gameObject.GetComponent<Animator>().SetBool("GotHit", true);

            // The integer Random.Range excludes its upper bound, so the index stays valid; for
            // example, a length of 3 gives 0 to 2.
            int randomEffect = Random.Range(0, References.Instance._playerAttackController.hit_effects.Length);
            GameObject playerHitInstance = Instantiate(References.Instance._playerAttackController.hit_effects[randomEffect], References.Instance._playerAttackController.player_hit_Effect_position.position, Quaternion.identity) as GameObject;


            // The hit effect at the player is destroyed after 0.3 s.
            Destroy(playerHitInstance, .3f);
        }
        else if (currentCollider.gameObject.CompareTag("Robot"))
        {
            currentCollider.gameObject.GetComponent<EnemyHealthController>().ReduceHealthEnemy(50);
        }
        else if (currentCollider.CompareTag("TrafficCar"))
        {
            AttackTarget(15);
            Instantiate(Resources.Load("Effects/Effect7"), References.Instance.player.position, Quaternion.identity);
        }
        else if (currentCollider.CompareTag("Enemy"))
        {
            AttackTarget(15);
            Instantiate(Resources.Load("Effects/Effect7"), References.Instance.player.position, Quaternion.identity);
        }
        else
        {
            Variables.isAttack = false;
        }
        // Cleared in every branch so the next AttackFire or BiteAttack searches again.
        currentCollider = null;
    }

}
