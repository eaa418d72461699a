/*
 * Checks two things: the three UI manager types share one static API, which the tests call by
 * reflection, and singletons that persist across scenes remove a later copy of themselves after
 * one frame.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class NavigationTests : GameTest
{
    [Theory]
    [InlineData(typeof(UIManager))]
    [InlineData(typeof(UIManager640))]
    [InlineData(typeof(UIManagerTop))]
    public void ManagerOpensClosesGoesBackFindsMakesPrefabsAndStaysSingle(Type t)
    {
        // OpenUIPrefab loads by this path, so the prefab must be registered under it first.
        Resources.Register("Prefabs/UI/PanelCashReward", new GameObject("PanelCashReward"));
        GameObject m = new GameObject("M"), a = new GameObject("A"), b = new GameObject("B");
        a.transform.SetParent(m.transform);
        b.transform.SetParent(m.transform);
        Component mgr = m.AddComponent(t);
        t.GetField("parentTrans").SetValue(mgr, m.transform);
        // Invokes a static method by name, so the same steps run against each manager type.
        var call = (string n, params object[] x) => t.GetMethod(n).Invoke(null, x);

        // Opening with true hides the other panels, so B goes inactive. Opening B with false then
        // leaves A active.
        Assert.Same(a, call("OpenUI", "A", true));
        Assert.False(b.activeSelf);
        Assert.Same(b, call("OpenUI", "B", false));
        Assert.True(a.activeSelf && b.activeSelf);
        // Back closes the most recently opened panel and returns it. Pressing again returns null
        // even though A is still active.
        Assert.Same(b, call("CheckPressBack"));
        Assert.False(b.activeSelf);
        Assert.Null(call("CheckPressBack"));
        call("CloseUI", a);
        Assert.False(a.activeSelf);
        Assert.Equal(true, call("HasUIPanel", "B"));
        Assert.Equal(false, call("HasUIPanel", "X"));
        // The prefab is cloned under parentTrans and shown, so its name gains "(Clone)".
        GameObject p = (GameObject)call("OpenUIPrefab", "PanelCashReward", true);
        Assert.Equal("PanelCashReward(Clone)", p.name);
        Assert.Same(m.transform, p.transform.parent);
        Assert.True(p.activeInHierarchy);

        // This second manager destroys itself on the next frame, and Instance still points at the
        // first one.
        GameObject copy = new GameObject("C");
        copy.AddComponent(t);
        Player.RunFrame();
        Assert.False(copy);
        Assert.Same(mgr, t.GetField("Instance").GetValue(null));
    }

    [Fact]
    public void SecondCopiesOfPersistentSingletonsDestroyThemselves()
    {
        BuildScene();
        ADRoot ad = ADRoot.instance;
        TalkingDataAPI td = TalkingDataAPI.getInstance();
        // Each copy goes on its own new object. After one frame every copy is gone, and the
        // originals stay both alive and registered.
        GameObject[] copies = new[] { typeof(ADRoot), typeof(TalkingDataAPI) }.Select(t => new GameObject("C").AddComponent(t).gameObject).ToArray();
        Player.RunFrame();
        Assert.All(copies, c => Assert.False(c));
        Assert.True(ad && td);
        Assert.Same(ad, ADRoot.instance);
        Assert.Same(td, TalkingDataAPI.getInstance());
    }
}
