/*
 * Stores the settings for one boss entry: its hp, reward, image and background ids, and the count
 * and hp of its small enemies. BossStateClass.SetInitEnemy reads img_id, small_hp and
 * max_small_count from it.
 */
using UnityEngine;

[System.Serializable]
public class BossManageClass
{
    public BossManageClass(
        BigInt _max_hp,
        int _reward,
        int _img_id,
        int _back,
        int _front,
        int _small_count,
        BigInt _small_hp)
    {
        // Both BigInt arguments are wrapped in new BigInt instances instead of storing the
        // references that were passed in.
        max_hp = new BigInt(_max_hp);
        reward = _reward;
        img_id = _img_id;
        bg_back_id = _back;
        bg_front_id = _front;
        max_small_count = _small_count;
        small_hp = new BigInt(_small_hp);
    }

    public BigInt max_hp { get; set; }
    public int reward { get; set; }
    public int img_id { get; set; }
    public int bg_back_id { get; set; }
    public int bg_front_id { get; set; }
    public int max_small_count { get; set; }
    public BigInt small_hp { get; set; }
}
