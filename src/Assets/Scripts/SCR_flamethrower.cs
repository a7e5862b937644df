/*
 * Damages defence targets in a cone in front of a flame object. After a 0.35 s warm-up it hits
 * every 0.2 s. After kill it stops emitting and removes itself 0.95 s later through SCR_main.
 * startUp must set the attack power and range.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_flamethrower : MonoBehaviour
{
    private int action;
    private float actionCounter;
    private int attackPower;
    private float[] attackRange = new float[2];
    private float attackAngle = 12.5f;

    public virtual void startUp(int ap)
    {
        attackPower = ap;
        attackRange = new float[]
        {
            1.65f,
            4.25f
        };
    }

    public virtual void Update()
    {
        actionCounter += Time.deltaTime;
        if (action == 0 && actionCounter >= 0.35f)
        {
            action = 1;
            // Setting the counter to 100 makes the action 1 check just below fire on this same
            // frame.
            actionCounter = 100f;
        }
        if (action == 1 && actionCounter >= 0.2f)
        {
            hitDefence();
            actionCounter = 0f;
        }
        if (action == 2 && actionCounter >= 0.95f)
        {
            SCR_main scrMain =
                (SCR_main) GameObject.FindWithTag("Main").GetComponent(typeof (SCR_main));
            scrMain.destroyObj(gameObject);
        }
    }

    public virtual void kill()
    {
        // Runs only once, so later kill calls don't restart the 0.95 s removal timer.
        if (action < 2)
        {
            action = 2;
            actionCounter = 0f;
            ((ParticleEmitter) GetComponent(typeof (ParticleEmitter))).emit = false;
        }
    }

    private void hitDefence()
    {
        GameObject[] defences = GameObject.FindGameObjectsWithTag("Defence");
        if (defences.Length > 0)
        {
            GameObject[] targets = defences;
            for (int i = 0; i < targets.Length; i++)
            {
                if ((SCR_enemyTarget) targets[i].GetComponent(typeof (SCR_enemyTarget))
                    && ((SCR_enemyTarget) targets[i].GetComponent(typeof (SCR_enemyTarget))).targetable)
                {
                    float distance = Vector2.Distance(
                        new Vector2(targets[i].transform.position.x, targets[i].transform.position.z),
                        new Vector2(transform.position.x, transform.position.z));
                    // The horizontal distance band is widened by the target's radius; a radius of
                    // 0.5 gives 1.15 to 4.75.
                    if (distance > attackRange[0] - (targets[i].GetComponent(typeof (SCR_defence)) as SCR_defence).radius
                        && distance
                        < attackRange[1] + (targets[i].GetComponent(typeof (SCR_defence)) as SCR_defence).radius)
                    {
                        Vector3 offset = targets[i].transform.position - transform.position;
                        Vector3 forward = transform.forward;
                        // The angle is measured in 3D, so a height difference also counts; the hit
                        // origin is passed at ground level.
                        float angle = Vector3.Angle(offset, forward);
                        if (angle < attackAngle)
                        {
                            ((SCR_enemyTarget) targets[i].GetComponent(typeof (SCR_enemyTarget))).hit(attackPower,
                                new Vector3(transform.position.x, 0f, transform.position.z));
                        }
                    }
                }
            }
        }
    }
}
