using UnityEngine;

public class WndPetGain : BaseWnd
{
    public UISprite spPet;
    public UILabel lbName;
    public GameObject btExit;
    public GameObject btOK;

    // Use this for initialization
    void Start()
    {
        GlobalMethod.RegistObjectMessage(btExit, gameObject, "ButtonExit");
        GlobalMethod.RegistObjectMessage(btOK, gameObject, "ButtonExit");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Init(int petID)
    {
        var petAdd = new G_PetAddition();
        ScriptInfo.GetPetAddition(petID, ref petAdd);
        lbName.text = ChatInput.BytesToString(petAdd.cName);
        WndPet.CreatePetHead(petID, spPet, WndPet.PetFixPos.Bottom);
    }

    void ButtonExit(GameObject go)
    {
        OnClose();
        if (PetData.myData.bFirstGet)
        {
            PetData.myData.bFirstGet = false;
            WndPet.Create();

        }
    }

    public static void Create(int petID)
    {
        AssetBundleLoader.AddChild(GameObject.Find("PanelUI 2 MessageBox"), "DynamicPrefabs/Pet/WndPetGain", null, delegate(GameObject go)
        {
            go.GetComponent<WndPetGain>().Init(petID);
        });
    }
}
