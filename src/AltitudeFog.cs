using UnityEngine;

[ExecuteInEditMode]
public class AltitudeFog : MonoBehaviour
{
    public Material material;
    public float fogStart, fogEnd;
    private Renderer fogRenderer;
    private Material fogMaterial;

    // Use this for initialization
    void Start()
    {        
        fogRenderer = this.GetComponent<Renderer>();
        OnValidate();
    }

    void OnValidate()
    {
        // Before Start assigns the renderer, edits in the inspector change nothing.
        if (fogRenderer != null)
        {
            // Each validation makes a fresh copy, so the source material asset never receives
            // these fog values; the previous copy is destroyed.
            if (fogMaterial != null) DestroyImmediate(fogMaterial);
            fogMaterial = Instantiate(material);
            fogRenderer.sharedMaterial = fogMaterial;

            fogRenderer.sharedMaterial.SetFloat("_FogStart", fogStart);
            fogRenderer.sharedMaterial.SetFloat("_FogEnd", fogEnd);
        }
    }
}
