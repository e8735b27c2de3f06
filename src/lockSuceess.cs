/*
 * Shows the success dialog after an unlock: Start places the current theme's icon under m_Icon,
 * and StartClick opens the unlocked theme through HallViews.ClickThem, which now finds it unlocked
 * and slides the theme view in.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockSuceess : MonoBehaviour
{
    public Transform m_Icon;
    // Use this for initialization
    void Start()
    {
        GameObject icon = (GameObject)Instantiate(ResourcesLoad.Load("Prefab/Ui/Continu/theme" + (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() + 1)), Vector3.zero, Quaternion.identity);
        icon.SetActive(true);
        icon.transform.SetParent(m_Icon.transform, false);
        icon.transform.localScale = new Vector3(1, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartClick()
    {
        HallViews.Instance.ClickThem(ControlsBase<UserBaseInfoControl>.Instance.getLockChooseTheme());
    }

}
