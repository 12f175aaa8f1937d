using UnityEngine;

[ExecuteInEditMode]
public class PixelateShader : MonoBehaviour
{

    public Material material;

    public Vector4 targetResolution;
    // Start is called before the first frame update
    void Start()
    {
        // Sent only once; later targetResolution changes need Start to run again.
        material.SetVector("_MainTexTarget", targetResolution);
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
