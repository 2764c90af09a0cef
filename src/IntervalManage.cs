/*
 * Picks a random AI action by mapping a roll onto fixed, non-overlapping ranges set up in the
 * constructor.
 */
using System.Collections.Generic;

using UnityEngine;

class Interval
{
    AIState id;
    int min;
    int max;

    public Interval(AIState val0,int val1,int val2)
	{
        id = val0;
        min = val1;
        max = val2;
	}

    public AIState State { get { return id; } }

    public bool Belong(int seed)
    {
        // Both bounds are inclusive.
        return seed >= min && seed <= max;
    }
};

class IntervalManage : TSingleton<IntervalManage>
{
    List<Interval> lists = new List<Interval>();

    public IntervalManage()
	{
        Interval interval_roll = new Interval(AIState.Roll,1,15);
        Interval interval_run = new Interval(AIState.Run,16,70);
        Interval interval_jump = new Interval(AIState.Jump,71,100);
        lists.Add(interval_roll);
        lists.Add(interval_run);
        lists.Add(interval_jump);

	}

    public AIState getState()
    {
        // The int overload of Range excludes its max, so seed runs from 1 to 99. That gives Roll
        // 15 values, Run 55 and Jump 29 (71..99).
        int seed = UnityEngine.Random.Range(1,100);
        foreach (Interval it in lists)
        {
            if (it.Belong(seed))
                return it.State;
        }
        return AIState.Run;
    }
};
