using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Makes any UI object clickable when added at runtime. Pointer down tweens the scale to 0.9 and
/// pointer up back to 1 over 0.3 s with DOTween, unless isScale is false. Each event calls one
/// bound callback, and a click also plays the "button" sound unless the audio type is changed.
/// </summary>
public class UIButton : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IPointerClickHandler,IPointerExitHandler {

   
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick, onDown, onUp;

    /// <summary>
    /// This nested AudioType hides the global enum inside the class, so the global one must be
    /// written with global:: when passed to PlayAudio.
    /// </summary>
    public enum AudioType
    {
        None,
        Button,
        Button1,
    }

    /// <summary>
    /// Defaults to Button, so every button plays the click sound unless SetAudioType picks another
    /// value.
    /// </summary>
    AudioType m_audioType = AudioType.Button;
    public bool isScale = true;

    void OnEnable()
    {
        
    }

    public void SetAudioType(AudioType _type)
    {
        m_audioType = _type;
    }


    public void OnPointerDown(PointerEventData eventData)
    {
        if(isScale)
            gameObject.transform.DOScale(0.9f, 0.3f);
        if (onDown != null)
            onDown(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (isScale)
            gameObject.transform.DOScale(1f, 0.3f);
        if (onUp != null)
            onUp(gameObject);
    }


    public void OnPointerClick(PointerEventData eventData)
    {
        // The callback runs before the click sound starts.
        if (onClick != null)
            onClick(gameObject);
        switch (m_audioType)
        {
            case AudioType.Button:
                SEHAudioManager.Instance.PlayAudio("button", false, true, global::AudioType.Sound);
                break;
            // Button1 and None both fall through without playing anything.
            case AudioType.Button1:
                break;
        }
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {

    }



    public virtual void OnBindEventClick(VoidDelegate vd)
    {
        // Assignment replaces any earlier handler rather than adding to it.
        onClick = vd;
    }

    public virtual void OnBindEventDown(VoidDelegate vd)
    {
        onDown = vd;
    }

    public virtual void OnBindEventUp(VoidDelegate vd)
    {
        onUp = vd;
    }
}
