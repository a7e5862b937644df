/*
 * Tracks hit points for a dome, an AI or a soldier on the same object and forwards damage stages
 * to that component. Awake picks the kind and starting HP from whichever component is present. hit
 * subtracts damage, passes each of two thresholds once, and at zero makes the object untargetable
 * and reports its death.
 */
using System;
using UnityEngine;

[Serializable]
public class SCR_enemyTarget : MonoBehaviour
{
    public bool targetable;
    private int hp;
    private bool hpLow;
    private int hpLowLimit = 0;
    private int hpState;
    private int[] hpLimit = new int[2];
    public int type;
    private bool indestructable;
    private SCR_soldier soldier;
    private SCR_dome dome;
    private SCR_ai ai;

    /// <summary>
    /// The checks run in order, so if several components are present the last match wins: soldier
    /// over AI over dome.
    /// </summary>
    public virtual void Awake()
    {
        if ((SCR_dome) GetComponent(typeof (SCR_dome)))
        {
            dome = (SCR_dome) GetComponent(typeof (SCR_dome));
            type = 0;
            hp = 50;
        }
        if ((SCR_ai) GetComponent(typeof (SCR_ai)))
        {
            ai = (SCR_ai) GetComponent(typeof (SCR_ai));
            type = 1;
            hp = 1;
        }
        if ((SCR_soldier) GetComponent(typeof (SCR_soldier)))
        {
            soldier = (SCR_soldier) GetComponent(typeof (SCR_soldier));
            type = 2;
            hp = 100;
        }
        setHPLimit();
    }

    /// <summary>
    /// Thresholds at about two thirds and one third of HP: 50 gives 33 and 17, and 100 gives 67 and
    /// 33.
    /// </summary>
    private void setHPLimit()
    {
        float baseHP = hp;
        hpLimit[0] = (int) Mathf.Round(baseHP*0.6667f);
        hpLimit[1] = (int) Mathf.Round(baseHP*0.3332f);
    }

    public virtual void Update()
    {
    }

    public virtual void hit(int damage, Vector3 hitOrigin)
    {
        if (targetable)
        {
            if (!indestructable)
            {
                hp -= damage;
            }
            // The checks run one after another, so one large hit can pass both thresholds in the
            // same call.
            if (hpState == 0 && hp < hpLimit[0])
            {
                hpState = 1;
                if (type == 0)
                {
                    dome.@event(1);
                }
            }
            if (hpState == 1 && hp < hpLimit[1])
            {
                hpState = 2;
                if (type == 0)
                {
                    dome.@event(2);
                }
                if (type == 2)
                {
                    soldier.@event(0);
                }
            }
            // AI targets hear only about the killing hit; domes and soldiers also get a hit
            // reaction while they survive.
            if (hp <= 0)
            {
                hp = 0;
                targetable = false;
                if (type == 0)
                {
                    dome.@event(0);
                }
                if (type == 1)
                {
                    ai.hit(hitOrigin);
                }
                if (type == 2)
                {
                    soldier.@event(1);
                }
            }
            else
            {
                if (type == 0)
                {
                    dome.hit(hitOrigin);
                }
                if (type == 2)
                {
                    soldier.hit(hitOrigin);
                }
            }
        }
    }

    /// <summary>
    /// Resets HP and thresholds but not hpState, so stages already reached don't fire again.
    /// </summary>
    public virtual void setMaxHP(int newHP)
    {
        hp = newHP;
        setHPLimit();
    }

    public virtual void makeIndestructable()
    {
        indestructable = true;
    }
}
