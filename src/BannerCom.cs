using UnityEngine;

/// <summary>
/// Ties the banner's visibility to this object's active state.
/// </summary>
public class BannerCom : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// This function is called when the behaviour becomes disabled or inactive.
    /// </summary>
    void OnDisable()
    {
        // Also runs when the object is destroyed or its scene unloads, so the banner hides then
        // too.
        ADManager.HideBanner();
    }

    /// <summary>
    /// This function is called when the object becomes enabled and active.
    /// </summary>
    void OnEnable()
    {
        ADManager.ShowBanner();

    }
}
