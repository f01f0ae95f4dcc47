using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Shows segundoBoton's image while the pointer is on the first image, on the button, or pressing
/// the button, and for about 2 s after leaving.
/// </summary>
public class HoverController : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    [Header("Configuración")]
    public GameObject primeraImagen; 
    public Button segundoBoton; 
    private Image imagenBoton;

    /// <summary>
    /// Starts at 2, so the image shows for the first 2 s after Start.
    /// </summary>
    private float tiempoHover = 2.0f;
    private bool cursorEnPrimera = false;
    private bool cursorEnBoton = false;
    private bool botonPresionado = false; // Estado para controlar el botón presionado

    void Start() {
        if (segundoBoton != null) {
            imagenBoton = segundoBoton.GetComponent<Image>();
            imagenBoton.enabled = false;

            // Configurar eventos del botón
            segundoBoton.onClick.AddListener(OnBotonClick);
            // Handlers added here receive pointer events from the button's own object; this
            // component only receives its own.
            EventTrigger trigger = segundoBoton.gameObject.AddComponent<EventTrigger>();
            
            // Evento de entrada
            EventTrigger.Entry entryEnter = new EventTrigger.Entry();
            entryEnter.eventID = EventTriggerType.PointerEnter;
            entryEnter.callback.AddListener((data) => { OnBotonEnter((PointerEventData)data); });
            trigger.triggers.Add(entryEnter);
            
            // Evento de salida
            EventTrigger.Entry entryExit = new EventTrigger.Entry();
            entryExit.eventID = EventTriggerType.PointerExit;
            entryExit.callback.AddListener((data) => { OnBotonExit((PointerEventData)data); });
            trigger.triggers.Add(entryExit);

            // Evento de mouse presionado
            EventTrigger.Entry entryDown = new EventTrigger.Entry();
            entryDown.eventID = EventTriggerType.PointerDown;
            entryDown.callback.AddListener((data) => { OnBotonDown((PointerEventData)data); });
            trigger.triggers.Add(entryDown);

            // Evento de mouse soltado
            EventTrigger.Entry entryUp = new EventTrigger.Entry();
            entryUp.eventID = EventTriggerType.PointerUp;
            entryUp.callback.AddListener((data) => { OnBotonUp((PointerEventData)data); });
            trigger.triggers.Add(entryUp);
        }
    }

    void Update() {

        // Only the timer and the first image keep the image on here. The timer goes negative while
        // the pointer stays on the first image.
        if (tiempoHover > 0 || cursorEnPrimera) 
        {
            imagenBoton.enabled = true;
            tiempoHover -= Time.deltaTime;
        } 
        else 
        {
            imagenBoton.enabled = false;
        }
    }

    // Detección del mouse sobre la primera imagen
    public void OnPointerEnter(PointerEventData eventData) {
        cursorEnPrimera = true;
        imagenBoton.enabled = true;
    }

    public void OnPointerExit(PointerEventData eventData) {
        cursorEnPrimera = false;
        ActualizarEstadoBoton();
        // Restarting the timer after ActualizarEstadoBoton lets Update show the image for 2 more
        // seconds.
        tiempoHover = 2.0f;

    }

    // Métodos para el botón
    private void OnBotonEnter(PointerEventData eventData) {
        cursorEnBoton = true;
        imagenBoton.enabled = true;
    }

    private void OnBotonExit(PointerEventData eventData) {
        cursorEnBoton = false;
        ActualizarEstadoBoton();
        tiempoHover = 2.0f;
    }

    // Mouse presionado y soltado en el botón
    private void OnBotonDown(PointerEventData eventData) {
        botonPresionado = true;
        imagenBoton.enabled = true; // Mostrar imagen al presionar
    }

    private void OnBotonUp(PointerEventData eventData) {
        botonPresionado = false;
        ActualizarEstadoBoton(); // Actualizar estado al soltar
        tiempoHover = 2.0f;
    }

    private void OnBotonClick() {
        
    }
        
    

    // Oculta la imagen si el cursor no está en ella ni en el botón, ni el botón está presionado
    private void ActualizarEstadoBoton() {
        if (!cursorEnPrimera && !cursorEnBoton && !botonPresionado) {
            imagenBoton.enabled = false;
        }
    }
    //indica si el raton esta en la imagen raw
    public bool IsCursorEnPrimera() {
        return cursorEnPrimera;
    }
}
