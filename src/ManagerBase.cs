using UnityEngine;

/// <summary>
/// Hides updates when necessary by calling Disable or Enable
/// </summary>
public abstract class ManagerBase : MonoBehaviour {

	void Update () {
        // Subclasses put per-frame work in UpdateManager, and Disable pauses it without disabling
        // the component.
        if (isActive)
        {
            UpdateManager();
        }
	}

    public void Disable()
    {
        isActive = false;
    }

    public void Enable()
    {
        isActive = true;
    }

    protected abstract void UpdateManager();
    private bool isActive = true;
}
