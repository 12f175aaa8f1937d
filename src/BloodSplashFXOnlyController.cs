using UnityEngine;

public class BloodSplashFXOnlyController : MonoBehaviour
{
    /// <summary>
    /// Destroys the splash object; called by the splash animation's end event.
    /// </summary>
    public void Kill()
    {
        Destroy(gameObject);
    }
}
