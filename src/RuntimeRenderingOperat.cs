/*
 * Switches Standard-shader materials between rendering modes at run time and animates their colour
 * with coroutines. Start gathers the renderers and sets material m to premultiplied transparency.
 * AlphaOperat makes renderers with the given tag opaque and switches the others to the requested
 * mode, fading each of their materials toward a target alpha. When a fade ends near full alpha,
 * every renderer goes back to opaque. HeightLightOperat tints toward the highlight colour, and
 * ReturnDefault makes every renderer opaque.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class RuntimeRenderingOperat : MonoBehaviour
{
    /// <summary>
    /// These values are cast to int and written to _Mode, so the order must stay 0 to 3.
    /// </summary>
    public enum Renderingtype
    {
        OPAQUE,//不透明
        CUTOUT,//镂空
        FADE,//渐变
        TRANSPARENT//半透明
    }
    public enum FadeType
    {
        IN,//入场
        OUT//出场
    }
    public Renderingtype renderingType = new Renderingtype();
    public FadeType fadeType = new FadeType();
    IEnumerator materialCoroutine;//透明渐变协程
    public Material m;
    public List<Color> defaultAbledo = new List<Color>();//高亮之前反射率
    public Color hightLightAbledo = Color.white;//高亮时的反射率
    public Color fadeOutColor = Color.white;//出场动画颜色
    public Color fadeInColor = Color.white;//入场动画颜色
    /// <summary>
    /// Multiplies Time.deltaTime in each lerp step, so a larger value means a faster animation.
    /// </summary>
    public float fadeRate = 2;//动画渐变进度
    public List<Renderer> rd = new List<Renderer>();//相同物体Render

    public GameObject ui;
    public void Start()
    {
        // Reads only the Renderers on this GameObject, not its children, and adds them to any
        // already set in the Inspector.
        rd.AddRange(GetComponents<Renderer>());//获得场景中所有相同物体Render

        //设置渲染模式
        m.SetInt("_Mode", (int)Renderingtype.TRANSPARENT);
        m.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
        m.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        m.SetInt("_ZWrite", 0);
        m.DisableKeyword("_ALPHATEST_ON");
        m.DisableKeyword("_ALPHABLEND_ON");
        m.EnableKeyword("_ALPHAPREMULTIPLY_ON");
        // 3000 is Unity's Transparent render queue.
        m.renderQueue = 3000;
    }
    public void AlphaOperat(Renderingtype rt, FadeType ft, string tag)//动画的执行
    {
        fadeType = ft;
        renderingType = rt;
        for (int i = 0; i < rd.Count; i++)
        {
            if (rd[i].gameObject.tag.Equals(tag))
            {
                SwapMode(rd[i], Renderingtype.OPAQUE);
                // These lines use fixed positions in rd, so the list needs at least seven entries.
                // Tag "3" shows the last renderer and hides the one at index 6.
                if (tag.Equals("3"))
                {
                    rd[rd.Count - 1].gameObject.SetActive(true);
                    rd[6].gameObject.SetActive(false);
                }
            }
            else
            {
                // Runs once for every renderer whose tag differs, so the same objects are set
                // again on each pass.
                if (tag.Equals("2"))
                {
                    rd[rd.Count - 1].gameObject.SetActive(false);
                    rd[5].gameObject.SetActive(true);
                    rd[6].gameObject.SetActive(true);
                }

                SwapMode(rd[i], rt);
                for (int j = 0; j < rd[i].materials.Length; j++)
                {
                    switch (fadeType)//动画类型
                    {
                        case FadeType.IN:
                            // Only the alpha of fadeInColor or fadeOutColor is used as the target.
                            // Red, green and blue keep the material's own values.
                            materialCoroutine = ChangeAlpha(rd[i].materials[j], fadeInColor.a);
                            break;
                        case FadeType.OUT:
                            materialCoroutine = ChangeAlpha(rd[i].materials[j], fadeOutColor.a);
                            break;
                        default:
                            break;
                    }
                    // Each material gets its own coroutine, which ends by itself. The field keeps
                    // only the one started last.
                    StartCoroutine(materialCoroutine);
                }
            }
        }
    }
    public void ReturnDefault()//将颜色恢复默认
    {
        for (int i = 0; i < rd.Count; i++)
        {
            SwapMode(rd[i], Renderingtype.OPAQUE);
        }

    }
    public void HeightLightOperat()//高亮执行
    {
        // These locals hide the rd list and the m field. Only the first Renderer on this object is
        // highlighted.
        Renderer rd = GetComponent<Renderer>();
        renderingType = Renderingtype.OPAQUE;
        SwapMode(rd, renderingType);
        foreach (var m in rd.materials)
        {
            materialCoroutine = ChangeAbledos(m, hightLightAbledo);
            StartCoroutine(materialCoroutine);
        }
    }
    /// <summary>
    /// All materials of the renderer are switched together.
    /// </summary>
    private void SwapMode(Renderer rd, Renderingtype rdt)//渲染模式转化
    {
        foreach (var item in rd.materials)
        {
            // The mode is written as a float, though it comes from the enum's integer value.
            item.SetFloat("_Mode", (int)rdt);
            switch (rdt)
            {
                case Renderingtype.OPAQUE://不透明
                    item.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    item.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                    item.SetInt("_ZWrite", 1);
                    item.DisableKeyword("_ALPHATEST_ON");
                    item.DisableKeyword("_ALPHABLEND_ON");
                    item.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    // A queue of -1 makes the material use its shader's default queue.
                    item.renderQueue = -1;
                    // Alpha is forced to 1, so a later fade starts from fully opaque.
                    item.color = new Color(item.color.r, item.color.g, item.color.b, 1);
                    break;
                case Renderingtype.CUTOUT://镂空
                    item.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    item.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
                    item.SetInt("_ZWrite", 1);
                    item.EnableKeyword("_ALPHATEST_ON");
                    item.DisableKeyword("_ALPHABLEND_ON");
                    item.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    // 2450 is Unity's AlphaTest queue.
                    item.renderQueue = 2450;
                    break;
                case Renderingtype.FADE://渐变
                    item.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
                    item.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    item.SetInt("_ZWrite", 0);
                    item.DisableKeyword("_ALPHATEST_ON");
                    item.EnableKeyword("_ALPHABLEND_ON");
                    item.DisableKeyword("_ALPHAPREMULTIPLY_ON");
                    item.renderQueue = 3000;
                    break;
                case Renderingtype.TRANSPARENT://半透明
                    item.SetFloat("_Mode", (int)Renderingtype.TRANSPARENT);
                    // Only this case sets the RenderType tag. The other modes leave it as they
                    // find it.
                    item.SetOverrideTag("RenderType", "Transparent");
                    item.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
                    item.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                    item.SetInt("_ZWrite", 0);
                    item.DisableKeyword("_ALPHATEST_ON");
                    item.DisableKeyword("_ALPHABLEND_ON");
                    item.EnableKeyword("_ALPHAPREMULTIPLY_ON");
                    item.renderQueue = 3000;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Fades up or down: it loops while alpha is more than 0.015 from the target. At 60 fps with
    /// fadeRate 2, each frame closes about 3.3% of the gap, so going from 1 to 0 takes about 2
    /// seconds.
    /// </summary>
    IEnumerator ChangeAlpha(Material mat, float color)//Color.a渐变
    {

        while (Mathf.Abs(mat.color.a - color) > 0.015f)
        {
            yield return null;
            // The yield comes first, so the first change lands on the next frame.
            mat.color = Color.Lerp(mat.color, new Color(mat.color.r, mat.color.g, mat.color.b, color), Time.deltaTime * fadeRate);
        }
        // After a fade-in finishes, all renderers in rd become opaque, not only the one that
        // faded. A fade-out leaves their modes as they are.
        if (mat.color.a > 0.95f)
        {
            renderingType = Renderingtype.OPAQUE;
            for (int i = 0; i < rd.Count; i++)
            {
                SwapMode(rd[i], renderingType);
            }
        }
        yield break;
    }
    IEnumerator ChangeAbledos(Material mat, Color color)//Color渐变
    {
        // Runs until each of red, green and blue is within 0.015 of the target, up or down.
        while (Mathf.Abs(mat.color.r - color.r) > 0.015f || Mathf.Abs(mat.color.g - color.g) > 0.015f || Mathf.Abs(mat.color.b - color.b) > 0.015f)
        {
            yield return null;
            // The lerp moves alpha as well, although the loop only checks red, green and blue.
            mat.color = Color.Lerp(mat.color, color, Time.deltaTime * fadeRate);
        }
        Debug.Log("Over");
        yield break;
    }
}
