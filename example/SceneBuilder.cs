// The host's part of the engine assets: builds in code the scene and the prefabs that the Unity
// editor would hold. Each is its component with a child for each field that it needs; blank
// placeholders where src/ names no class. No project logic lives here.
using System;
using System.Reflection;
using InitScriptName;
using UnityEngine;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>Sets the app's identity, registers the prefabs and builds the scene; returns the UI root.</summary>
    public static GameObject Build()
    {
        Application.version = "1.0.0";
        Application.identifier = "com.example.money";
        Application.productName = "Money";
        RegisterPrefabs();

        Root<GameInit>("GameInit");
        Root<TalkingDataAPI>("TalkingDataAPI");
        Root<ADRoot>("ADRoot");
        Root<InitScript>("InitScript");

        // Filled while inactive and then switched on, as a loaded scene comes alive.
        GameObject uiRoot = new GameObject("UIRoot");
        uiRoot.SetActive(false);
        uiRoot.AddComponent<UIManager>().parentTrans = uiRoot.transform;
        GameObject main = Child(uiRoot, "PanelMain");
        main.AddComponent<UIPanelMain>();
        Child(main, "Coin").AddComponent<CoinCom>();
        GameObject money = Child(main, "Money");
        money.AddComponent<SwitchCom>();
        Make<CashCom>(Child(money, "Cash"));
        UIGamePanelRight game = Make<UIGamePanelRight>(Child(uiRoot, "PanelGame"));
        Make<CashCom>(game.objCash);
        Child(uiRoot, "PanelRegisterRedbag").SetActive(false);
        uiRoot.SetActive(true);
        return uiRoot;
    }

    private static void RegisterPrefabs()
    {
        Prefab<UIHintMessage>("PanelHintMessage");
        Prefab<UIMessage>("PanelMessage");
        Make<ShopItemCom>(Prefab<UIPanelDuiHuan>("PanelDuiHuan").objShopItem).gameObject.SetActive(false);
        Prefab<UIPanelDuiHuanDetail>("PanelDuiHuanDetail");
        UIPanelDuiHuanResult result = Prefab<UIPanelDuiHuanResult>("PanelDuiHuanResult");
        result.textHint.text = "暂无兑换记录";
        Make<ExchangeGoodRecordItemCom>(result.objShopItem).gameObject.SetActive(false);
        Prefab<UIPanelExchangeDetail>("PanelExchangeDetail");
        Prefab<UIPanelAddress>("PanelAddress");
        Prefab<UIPanelRedbagMultiGet>("PanelRedbagMultiGet");
        Prefab<UIPanelNewReward>("PanelNewReward");
        Prefab<UIPanel3StarsReward>("Panel3StarsReward");
        UIPanelPrivacy privacy = Prefab<UIPanelPrivacy>("PanelPrivacy");
        privacy.textContent.text = "欢迎使用{0}，请阅读并同意隐私政策和用户协议";
        // The QR code sits in a frame of its own, hidden until a code arrives.
        GameObject frame = Child(privacy.gameObject, "QRCodeFrame");
        privacy.imageQRCode.transform.SetParent(frame.transform);
        frame.SetActive(false);
        foreach (string blank in new[] { "PanelRedbagResult", "PanelRedbagRewardInGame", "PanelCashReward" })
            Prefab<Transform>(blank);
    }

    private static T Prefab<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        Resources.Register("Prefabs/UI/" + name, go);
        return typeof(T) == typeof(Transform) ? go.GetComponent<T>() : Make<T>(go);
    }

    private static void Root<T>(string name) where T : Component
    {
        new GameObject(name).AddComponent<T>();
    }

    /// <summary>Adds T to go and a child, named after the field, for each of T's widget and object fields.</summary>
    private static T Make<T>(GameObject go) where T : Component
    {
        T component = go.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = field.FieldType;
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                continue;
            GameObject child = Child(go, field.Name);
            if (type == typeof(GameObject))
                field.SetValue(component, child);
            else if (type == typeof(Transform))
                field.SetValue(component, child.transform);
            else
                field.SetValue(component, child.AddComponent(type));
        }
        return component;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }
}
