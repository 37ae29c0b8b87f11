/*
 * Raises a flag that stays true until the end of the current frame. Setting CaptureFlag to true
 * lazily creates a hidden host object kept across scene loads and starts a coroutine on it that
 * clears the flag after WaitForEndOfFrame; setting false just clears it, and each true starts
 * another coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 战斗切换前截屏，截屏完成后清除 CaptureFlag
/// </summary>
public class ScreenCapture : MonoBehaviour
{
    private static bool m_bCapture = false;
    private static ScreenCapture m_Instance = null;

    public static bool CaptureFlag
    {
        get { return m_bCapture; }
        set
        {
            m_bCapture = value;
            if (value)
            {
                if (m_Instance == null)
                {
                    GameObject go = new GameObject("ScreenCapture");
                    DontDestroyOnLoad(go);
                    m_Instance = go.AddComponent<ScreenCapture>();
                }
                m_Instance.StartCoroutine(m_Instance.Capture());
            }
        }
    }

    private IEnumerator Capture()
    {
        yield return new WaitForEndOfFrame();
        m_bCapture = false;
    }
}
