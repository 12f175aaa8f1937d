using UnityEngine;

public class BloodSplashFXOnlyController : MonoBehaviour
{
    /// <summary>
    /// Destroys the splash object; no caller in these scripts, likely invoked from outside.
    /// </summary>
    public void Kill()
    {
        Destroy(gameObject);
    }
}
