// Stand-in for Unity (UnityEngine.UI): UI components that hold their state; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

public class Graphic : UIBehaviour
{
    public RectTransform rectTransform => transform as RectTransform;
}

// fillAmount is kept in 0..1.
public class Image : Graphic
{
    private float m_fFill = 1f;
    public float fillAmount { get => m_fFill; set => m_fFill = Mathf.Clamp01(value); }
}

// SetNativeSize takes the texture's size (nothing without a texture).
public class RawImage : Graphic
{
    public Texture texture;
    public void SetNativeSize()
    {
        if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
    }
}

public class Text : Graphic
{
    private string m_strText = "";
    public string text { get => m_strText; set => m_strText = value ?? ""; }
}

public class InputField : UIBehaviour
{
    private string m_strText = "";
    public string text { get => m_strText; set => m_strText = value ?? ""; }
}
