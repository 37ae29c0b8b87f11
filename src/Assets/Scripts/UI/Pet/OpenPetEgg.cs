/*
 * Plays an egg-opening animation by setting the sprite to egg_1 through egg_8, one frame each,
 * then opens the pet-gain window for the stored change ID and destroys its own object. Create
 * loads the prefab under the message-box panel and passes the change ID. Ready casts its parameter
 * to int, so it must receive a boxed int.
 */
using System.Collections;
using UnityEngine;

public class OpenPetEgg : MonoBehaviour
{
    private const int OPEN_FRAMES = 8;
    public UISprite spEgg;
    private int m_iChangeID;

    private void Ready(object param)
    {
        m_iChangeID = (int)param;
        StartCoroutine(Open());
    }

    IEnumerator Open()
    {
        for (int i = 1; i <= OPEN_FRAMES; ++i)
        {
            spEgg.spriteName = "egg_" + i;
            yield return new WaitForEndOfFrame();
        }
        WndPetGain.Create(m_iChangeID);
        Destroy(gameObject);
    }

    public static void Create(int changeID)
    {
        AssetBundleLoader.AddChild(GameObject.Find("PanelUI 2 MessageBox"), "DynamicPrefabs/Pet/OpenPetEgg", changeID, null);
    }
}
