using UnityEngine;
using UnityEngine.UI;

public class ListviewData : MonoBehaviour
{
    public GameObject itemGo, listGo;
    public ScrollRect scroll;

    // Use this for initialization
    void Start()
    {
        

        for (int i = 0; i < 1; i++)
        {
            GameObject t_item = GameObject.Instantiate(itemGo, listGo.transform);
            // Reset to unit scale after being parented under the list.
            t_item.transform.localScale = new Vector3(1, 1, 1);
        }
        // A normalized position of 1 shows the top of the list.
        scroll.verticalNormalizedPosition = 1;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
