/*
 * Stores the tutorial's progress: the current step and one done flag for each of the five MIDDLE
 * hints. The order of the State enum matters, because callers compare steps with < and treat every
 * value before MIDDLE as the linear part of the tutorial.
 */
using UnityEngine;

[System.Serializable]
public class TutorialState
{
    public enum State
    {
        T0, T1, T2, T3, T4, T5, T6, T7, T8, T9, T10, T11, T12, MIDDLE, END
    }

    private State state_;
    public bool isT8;
    public bool isT9;
    public bool isT10;
    public bool isT11;
    public bool isT12;

    public State state
    {
        get{ return state_; }
        set{ state_ = value; }
    }

    public TutorialState(State s = TutorialState.State.T1)
    {
        state = s;
        isT8 = false;
        isT9 = false;
        isT10 = false;
        isT11 = false;
        isT12 = false;
    }

    public void EndTutorial()
    {
        // Sets every flag as well as END, so the MIDDLE-phase checks all read as done.
        state = State.END;
        isT8 = true;
        isT9 = true;
        isT10 = true;
        isT11 = true;
        isT12 = true;
    }

    public bool isEnd()
    {
        return state == State.END;
    }

    public bool isPrevMiddle()
    {
        // True for T0 to T12, based on the order of the enum.
        return state < State.MIDDLE;
    }
}
