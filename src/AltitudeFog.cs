using UnityEngine;

[ExecuteInEditMode]
public class AltitudeFog : MonoBehaviour
{
    public Material material;
    public float fogStart, fogEnd;
    private Renderer fogRenderer;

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
            // these fog values.
            Material mat = Instantiate(material);
            fogRenderer.sharedMaterial = mat;

            fogRenderer.sharedMaterial.SetFloat("_FogStart", fogStart);
            fogRenderer.sharedMaterial.SetFloat("_FogEnd", fogEnd);
        }
    }
}
