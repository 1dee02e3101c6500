/*
 * Tints a text label with the hover colour while the pointer is over it, and restores the colour
 * captured at Start when the pointer leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonHoverTinter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Color hover;
    private Color original;
    TMPro.TextMeshPro text;

    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TMPro.TextMeshPro>();
        original = text.color;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        text.color = hover;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        text.color = original;
    }
}
