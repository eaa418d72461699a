/*
 * Another independent panel manager, with a separate static Instance and back stack, so it works
 * beside the other managers without sharing state. OpenUI shows one named child and can hide the
 * rest. CheckPressBack hides the most recent stacked panel that is still open, and OpenUIPrefab
 * spawns panels from Resources.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManagerTop : MonoBehaviour
{
    /// <summary>
    /// Panels pushed by OpenUI with closeAll false, in opening order.
    /// </summary>
    List<GameObject> uiGameObjects = new List<GameObject> ();


    public static UIManagerTop Instance;//单例	
    public Transform parentTrans;	//UI根节点

    void Awake ()
    {
        // Only the first instance survives. Later ones are destroyed before they can replace
        // Instance or its stack.
        if (Instance != null) {	//检测单例
            Destroy (gameObject);
            return;
        }
        Instance = this;	//保存单例
        DontDestroyOnLoad (gameObject);	//不销毁
    }

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {
	
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="closeAll"></param>
    /// <returns></returns>
    public static GameObject OpenUI (string uiName, bool closeAll = true)
    {
        GameObject go = null;
        for (int i=0; i<Instance.transform.childCount; i++) {
            Transform ui = Instance.transform.GetChild (i);
            if (ui.name == uiName) {
                ui.gameObject.SetActive (true);
                go = ui.gameObject;
            } else {
                // With closeAll true, every other child is hidden, and nothing is pushed onto the
                // back stack.
                if (closeAll) {
                    ui.gameObject.SetActive (false);
                }
            }
        }


        if (!closeAll && go != null && !go.name.Equals ("PanelWin") && !go.name.Equals ("PanelWinResult")) {
            Instance.uiGameObjects.Add (go);
        }

        return go;
    }


    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <param name="uiGameObject"></param>
    public static void CloseUI (GameObject uiGameObject)
    {
        if (uiGameObject != null) {
            uiGameObject.SetActive(false);
            Debug.Log("CloseUI:" + uiGameObject.name);
        }
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="uiName"></param>
    /// <param name="closeAll"></param>
    /// <returns></returns>
    public static GameObject OpenUIPrefab (string uiName, bool closeAll = true)
    {
        // Loads from Resources under Prefabs/UI, so uiName must match a prefab path there. The
        // clone is activated even if the prefab was saved inactive.
        GameObject go = Instantiate (Resources.Load ("Prefabs/UI/" + uiName), Instance.parentTrans) as GameObject;
        go.SetActive (true);
        return go;
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    /// <returns></returns>
    public static GameObject CheckPressBack ()
    {

        GameObject result = null;
        // Walks from the newest entry, skipping ones already hidden. It closes at most one panel
        // per call.
        for (int i=Instance.uiGameObjects.Count-1; i>=0; i--) {	
            GameObject ui = Instance.uiGameObjects [i];
            if (ui.activeSelf) {
                ui.SetActive (false);
                result = ui;
                break;
            }
        }

        for (int i=Instance.uiGameObjects.Count-1; i>=0; i--) {	
            if (!Instance.uiGameObjects [i].activeSelf) {
                Instance.uiGameObjects.RemoveAt (i);
            }
        }
        return result;
    }

    /// <summary>
    /// 查看当前是否有该ui面板
    /// </summary>
    /// <param name="uiName"></param>
    /// <returns></returns>
    public static bool HasUIPanel (string uiName)
    {
        // Answers whether a child exists, not whether it is visible.
        return Instance.transform.Find (uiName);
    }
}
