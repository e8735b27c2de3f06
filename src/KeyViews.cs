/*
 * Confirms a theme unlock in the dialog that HallViews.lockKey opens. Start writes the key cost of
 * the theme chosen for unlocking, in Chinese when the language is "C" and in English otherwise,
 * and places that theme's icon; ClickLock calls HallViews.LockSuceess.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyViews : MonoBehaviour
{

    public Text m_TipText;
    public Transform m_Icon;

    // Use this for initialization
    void Start()
    {
        if (ControlsBase<UserBaseInfoControl>.Instance.getLanguage() == "C")
        {
            m_TipText.text = "解锁需要消耗<color=#fc5e10>" + ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getLockChooseTheme()].key + "</color>个钥匙";
        }
        else
        {
            m_TipText.text = "Need <color=#fc5e10>" + ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getLockChooseTheme()].key + "</color> keys to unclock new theme";
        }

        // The icon follows the current theme while the cost follows the lock choice;
        // HallViews.ClickThem sets both to the same theme before lockKey.
        GameObject icon = (GameObject)Instantiate(ResourcesLoad.Load("Prefab/Ui/Continu/theme" + (ControlsBase<UserBaseInfoControl>.Instance.getCurrentTheme() + 1)), Vector3.zero, Quaternion.identity);
        icon.SetActive(true);
        icon.transform.SetParent(m_Icon.transform, false);
        icon.transform.localScale = new Vector3(1, 1, 1);

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ClickLock()
    {
        // The key count is checked again on confirm; if it is too low, nothing happens and the
        // dialog stays open.
        if (ControlsBase<UserBaseInfoControl>.Instance.getInfoData()[ControlsBase<UserBaseInfoControl>.Instance.getLockChooseTheme()].key <= ControlsBase<UserBaseInfoControl>.Instance.getKeyPropNum())
        {
            HallViews.Instance.LockSuceess(ControlsBase<UserBaseInfoControl>.Instance.getLockChooseTheme());
        }
    }


}
