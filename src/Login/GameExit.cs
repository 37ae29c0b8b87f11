/*
 * Tears down persistent objects and singletons left from a session. ClearData runs on Awake and is
 * also called by the login scene setup.
 */
using UnityEngine;

public class GameExit : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        ClearData();
    }
	
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// GameObject.Find matches active objects only, and a missing name is skipped; setting go to
    /// null clears only the local variable.
    /// </summary>
    public static void DelObject(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go != null)
        {
            Destroy(go);
            go = null;
        }
    }
    public static void ClearData()
    {
        DelObject("NetControl");
        DelObject("MasterEvent");
        ChatInput.Destroy();
        SacrificeData.Destroy();
        DuplicateWorldMap.Destroy();
        DuplicateScenario.Destroy();
        SocialData.Destroy();
        Debug.LogWarning("Exit.. & Cleard data");
    }
}
