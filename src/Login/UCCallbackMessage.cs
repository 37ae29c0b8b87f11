/*
 * Creates one persistent object named UCCallbackMessage; later calls find it by name and return.
 */
using UnityEngine;

public class UCCallbackMessage : MonoBehaviour
{
    public static void Init()
    {
        if (GameObject.Find("UCCallbackMessage") != null)
            return;
        GameObject go = new GameObject("UCCallbackMessage");
        go.AddComponent<UCCallbackMessage>();
        DontDestroyOnLoad(go);
    }
}
