/*
 * Launches props toward Target in timed bursts on the fixed timestep. After the initial Delay,
 * each stage picks a random prop, speed, burst size and spacing from the inspector arrays and
 * fires one shot. It then fires the remaining burst shots at the chosen spacing until the next
 * stage begins. Each shot goes through Special.GenerateProp, which clones the prop under Box with
 * the aimed velocity.
 */
using System;
using UnityEngine;

// 道具生成器
public class PropGenerator : MonoBehaviour
{
    public Special     special;
    
    // 买买台
    public Transform   Box;

    // 目标
    public Transform   Target;
    
    // 初始延时
    public float       Delay;

    public float[]     StageIntervals;

    public GameObject[]  Props;

    public float[]     Velocitys;

    public int[]       Totals;

    public float[]     TotalIntervals;

    GameObject         Prop;

    float              StageRemain;
    float              Velocity;
    float              TotalInterval;
    float              TotalRemain;
    int                Total;

    void Start()
    {
        if (Target == null)
        {
            // Without a Target there is no direction to aim at, so the component disables itself
            // and FixedUpdate never runs.
            enabled = false;
        }
    }

    void FixedUpdate()
    {
        if (Delay > 0)
        {
            Delay -= Time.fixedDeltaTime;
        }
        else
        {
            // StageRemain starts at zero, so the first stage fires on the first step after Delay
            // has run out.
            StageRemain -= Time.fixedDeltaTime;
            if (StageRemain <= 0)
            {                
                // 随机喷发间歇时间
                if (StageIntervals.Length > 0)
                {
                    // Adding to the remainder, rather than resetting it, carries the overshoot of
                    // this step into the next stage's timing.
                    StageRemain += StageIntervals[UnityEngine.Random.Range(0, StageIntervals.Length)];                    
                }
                else
                {
                    StageRemain += 1f;
                }

                // 随机选取一个道具
                Prop = null;
                // If Props is empty, Prop stays null, and Special.GenerateProp then creates
                // nothing.
                if (Props.Length > 0)
                {
                    Prop = Props[UnityEngine.Random.Range(0, Props.Length)];
                }

                // 随机选取初速度
                Velocity = 0;
                if (Velocitys.Length > 0)
                {
                    Velocity = Velocitys[UnityEngine.Random.Range(0, Velocitys.Length)];
                }

                // 随机选取二次喷发数量, 左闭右开
                Total = 0;
                if (Totals.Length > 0)
                {
                    // Total counts only the follow-up shots, because one shot fires immediately.
                    // For example, a drawn 3 means one shot now and two later. Clamp raises a
                    // drawn 0 (giving -1) back to 0.
                    Total  = Totals[UnityEngine.Random.Range(0, Totals.Length)] - 1;
                    
                    Total = Mathf.Clamp(Total, 0, Total);
                }

                // 随机选取二次喷发间歇时间
                TotalInterval = 0;
                // If there are follow-up shots but TotalIntervals is empty, TotalInterval stays 0
                // and the shots fire on consecutive fixed steps.
                if (Total != 0 && TotalIntervals.Length != 0)
                {
                    TotalInterval = TotalIntervals[UnityEngine.Random.Range(0, TotalIntervals.Length)];
                }
                TotalRemain = TotalInterval;

                // 喷发道具
                GenerateProp();
            }

            // 二次喷发
            if (Total > 0)
            {
                // Follow-up shots reuse this stage's prop and velocity. A new stage overwrites
                // Total, so any unfired shots are dropped.
                TotalRemain -= Time.fixedDeltaTime;
                if (TotalRemain <= 0)
                {
                    TotalRemain += TotalInterval;

                    // 计数
                    Total--;

                    // 喷发道具
                    GenerateProp();
                }
            }
        }
    }

    void GenerateProp()
    {
        // 向目标方向喷射道具
        Vector3 direction = Target.position - this.transform.position;
        // The aim is flattened onto the XY plane and normalized, so the launch speed is exactly
        // Velocity. If Target has the same x and y, Normalize gives zero and the prop gets no
        // launch speed.
        direction.z = 0;

        special.GenerateProp(Prop, this.transform.position, Box, UnityEngine.Vector3.Normalize(direction) * Velocity);
    }

}
