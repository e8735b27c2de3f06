using UnityEngine;

public class Bazizhenyan : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // The object stays visible only on channel 1 and hides itself on every other channel.
        if (AppConst.channel_type == 1)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
