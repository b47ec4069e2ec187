using System;
using UnityEngine;

[Serializable]
public class ExCharaReinforce
{
    public int stone { get; set; }
    public int x_attack { get; set; }

    public ExCharaReinforce(int Stone, int X_Attack)
    {
        this.stone = Stone;
        this.x_attack = X_Attack;
    }

}
