using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Lets a UI element be dragged within its parent's rectangle.
/// </summary>
[RequireComponent(typeof(Image))]
public class DragButton : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    private RectTransform rectTransform;
    private Canvas canvas;
    private CanvasGroup canvasGroup;
    private Vector2 offset;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // worldCamera is null on a Screen Space Overlay canvas, which the point conversion
        // accepts.
        canvas = GetComponentInParent<Canvas>();
        canvasGroup = GetComponent<CanvasGroup>();
        
        // Si no existe CanvasGroup, lo añadimos
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Calcular desplazamiento entre el punto inicial y el pivote del botón
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rectTransform.parent as RectTransform,
            eventData.position,
            canvas.worldCamera,
            out Vector2 localPoint
        );
        // Keeps the grab point under the pointer instead of snapping the pivot to it. Grabbing at
        // (10, 5) on a button anchored at (0, 0) gives an offset of (-10, -5).
        offset = rectTransform.anchoredPosition - localPoint;
        
        // Reducir la opacidad durante el arrastre
        canvasGroup.alpha = 0.6f;
        // Lets elements under the dragged one receive pointer events while dragging.
        canvasGroup.blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (rectTransform == null) return;
        
        // Convertir posición del ratón a coordenadas locales
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rectTransform.parent as RectTransform,
            eventData.position,
            canvas.worldCamera,
            out Vector2 localPoint
        );
        
        // Aplicar posición con offset
        rectTransform.anchoredPosition = localPoint + offset;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Restaurar opacidad y raycasts al soltar
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
    }
}
