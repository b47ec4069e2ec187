using System;

/// <summary>
/// index: 0 and 1 the summon items, 2 the musou count item, 3 to 8 the six bombs.
/// </summary>
[Serializable]
public class RaidItemState
{
    public int[] index { get; set; }

    public RaidItemState()
    {
        index = new int[9];
    }
}
