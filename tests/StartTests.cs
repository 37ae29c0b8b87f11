using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoginSceneStartsWithVersionAndStartPanel()
    {
        EngineLoop.Reset();
        GameObject stale = new GameObject("NetControl");
        GameObject scene = new GameObject("InitLoginScenes");
        scene.SetActive(false);
        GameObject version = new GameObject("Version");
        version.transform.parent = scene.transform;
        InitLoginScenes init = scene.AddComponent<InitLoginScenes>();
        init.m_lbVasion = version.AddComponent<UILabel>();
        scene.SetActive(true);
        EngineLoop.Step();
        EngineLoop.Step();

        Assert.True(stale == null);
        Assert.Equal("v1.005", init.m_lbVasion.text);
        Assert.NotNull(GameObject.Find("NetLogin").GetComponent<ScriptInfo>());
        Assert.NotNull(MasterWnd.GetInstance<StartLoginPanel>());
        Application.LoadLevel("Main");
        EngineLoop.Step();
        Assert.NotNull(GameObject.Find("NetLogin"));
    }
}
