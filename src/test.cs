/*
 * Each frame, sets every material on two mesh renderers to the Standard shader's premultiplied
 * transparent settings. The colour is fixed, with its alpha taken from the slider.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    public MeshRenderer mrd;
    public MeshRenderer mrd2;

    public UnityEngine.UI.Slider slider;
    public Material m;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Each read of materials returns a new array of the renderer's own material instances.
        // These settings change only this renderer, not the shared material asset.
        for (int i = 0; i<mrd.materials.Length; i++)
        {
            // The slider value becomes alpha. With the slider's default range of 0 to 1, this runs
            // from invisible to opaque.
            mrd.materials[i].SetColor("_Color", new Color(1, 0.25f, 1,slider.value));

            // Mode 3 is the same value as TRANSPARENT in RuntimeRenderingOperat's enum.
            mrd.materials[i].SetFloat("_Mode", 3);
            mrd.materials[i].SetOverrideTag("RenderType", "Transparent");
            mrd.materials[i].SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            mrd.materials[i].SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            mrd.materials[i].SetInt("_ZWrite", 0);
            mrd.materials[i].DisableKeyword("_ALPHATEST_ON");
            mrd.materials[i].DisableKeyword("_ALPHABLEND_ON");
            mrd.materials[i].EnableKeyword("_ALPHAPREMULTIPLY_ON");
            mrd.materials[i].renderQueue = 3000;
        }
        // The same settings are applied to the second renderer.
        for (int i = 0; i < mrd2.materials.Length; i++)
        {
            mrd2.materials[i].SetColor("_Color", new Color(1, 0.25f, 1, slider.value));       
            mrd2.materials[i].SetFloat("_Mode", 3);
            mrd2.materials[i].SetOverrideTag("RenderType", "Transparent");
            mrd2.materials[i].SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
            mrd2.materials[i].SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
            mrd2.materials[i].SetInt("_ZWrite", 0);
            mrd2.materials[i].DisableKeyword("_ALPHATEST_ON");
            mrd2.materials[i].DisableKeyword("_ALPHABLEND_ON");
            mrd2.materials[i].EnableKeyword("_ALPHAPREMULTIPLY_ON");
            mrd2.materials[i].renderQueue = 3000;
        }
    }
}
