using UnityEngine;

public class Number : MonoBehaviour
{
    private const int DIGIT_WIDTH = 30;
    private const string PREFIX = "num_";

    public void SetValue(string strValue)
    {
        for (int i = transform.childCount - 1; i >= 0; --i)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < strValue.Length; ++i)
        {
            GameObject go = new GameObject(i.ToString());
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3((i - (strValue.Length - 1) / 2f) * DIGIT_WIDTH, 0, 0);
            UISprite sp = go.AddComponent<UISprite>();
            sp.spriteName = PREFIX + strValue[i];
        }
    }
}
