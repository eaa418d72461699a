using UnityEngine;

/// <summary>
/// Base of the panels that are opened from a prefab and closed by destroying them.
/// </summary>
public class UIPanelBase : MonoBehaviour
{
    public void CloseAndDestoryUI()
    {
        Destroy(gameObject);
    }
}
