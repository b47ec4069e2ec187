/*
 * Holds a board's buy button, set when the SHOP scene is built.
 */
using UnityEngine;
using UnityEngine.UI;

// ファームショップの商品ボード
public class ShopFarmBoardClass : MonoBehaviour
{
    public Button buy;
}
