/*
 * Keeps production line states across scene loads. It fills them through StateFileManager, or
 * rebuilds them from the product release table and saves them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductStateManager : SingletonMonoBehaviour<ProductStateManager>
{
    public ProductState[] product { get; set; }     //商品のステート

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(this.gameObject);
    }

    public void LoadProductState()
    {
        product = StateFileManager.Instance.LoadProductState();
    }

    public void ResetProductState()
    {
        // The count 107 is fixed here, so the release table needs at least 107 rows.
        this.product = new ProductState[107];
        ProductRelease[] data = CsvManager.ReadProductRelease();

        for (int i = 0; i < 107; i++)
        {
            this.product[i] = new ProductState();

            // Lines priced zero in both stones and value get status 2, and all others get status
            // 0.
            if(data[i].value_stone == 0 && data[i].value.IsEqual(new BigInt()))
            {
                this.product[i].status = 2;
            }
            else
            {
                this.product[i].status = 0;       //生産中
            }
        }
        StateFileManager.Instance.SaveProductState();
    }

}
