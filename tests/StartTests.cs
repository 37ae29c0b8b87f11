/*
 * Builds the login scene on a fresh engine loop. After two frames it checks that a leftover
 * NetControl is gone, the version label reads v1.005, NetLogin carries ScriptInfo and
 * StartLoginPanel is the window, and that NetLogin survives loading Main.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoginSceneStartsWithVersionAndStartPanel()
    {
        EngineLoop.Reset();
        GameObject stale = new GameObject("NetControl");
        InitLoginScenes init = Program.CreateLoginScene();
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
