/*
 * Opens a message-box prefab and fills its title and body from one string. It stores the target,
 * function and parameter on the box, and wires its buttons back to the box itself. OK destroys the
 * box and then sends the stored function to the target; Cancel only destroys it.
 */
using UnityEngine;

// a modal box; text is "title&body"; confirming sends funcName(param) to target
public class MessageBox : MonoBehaviour
{
    public enum MB
    {
        CONFIRM,
        F_OK,
        F_CONFIRM,
    }

    public UILabel m_lbTitle;
    public UILabel m_lbText;
    public GameObject m_btOK;
    public GameObject m_btCancel;

    GameObject m_target;
    string m_strFunc;
    object m_param;

    public static void Show(MB type, string text, GameObject target = null, string funcName = null, object param = null, object arg6 = null, object arg7 = null)
    {
        AssetBundleLoader.AddChild(null, "DynamicPrefabs/UIMessageBox/MessageBox", null, delegate(GameObject go)
        {
            MessageBox box = go.GetComponent<MessageBox>();
            int split = text.IndexOf('&');
            // Only the first '&' splits: "A&B&C" gives title "A" and body "B&C", while text
            // without '&' gives an empty title and the whole text as body.
            box.m_lbTitle.text = split < 0 ? string.Empty : text.Substring(0, split);
            box.m_lbText.text = split < 0 ? text : text.Substring(split + 1);
            box.m_target = target;
            box.m_strFunc = funcName;
            box.m_param = param;
            // The cancel button shows only for the two confirm types, so F_OK offers a single
            // button.
            box.m_btCancel.SetActive(type == MB.CONFIRM || type == MB.F_CONFIRM);
            GlobalMethod.RegistObjectMessage(box.m_btOK, go, "OnOK");
            GlobalMethod.RegistObjectMessage(box.m_btCancel, go, "OnCancel");
        });
    }

    void OnOK()
    {
        // Destroy takes effect at the end of the frame, so the message below is still sent after
        // it.
        Destroy(gameObject);
        if (m_target != null && !string.IsNullOrEmpty(m_strFunc))
            m_target.SendMessage(m_strFunc, m_param, SendMessageOptions.DontRequireReceiver);
    }

    void OnCancel()
    {
        Destroy(gameObject);
    }
}
