/*
 * Shows objectToShow over a video. While the video plays, it appears when the mouse moves and
 * hides after inactivityHideTime seconds without movement. While the video is not playing, it
 * stays shown every frame. Leaving the pointer area hides it. Separately, the system cursor is
 * hidden 4 seconds after the last mouse-axis movement.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HoverRawImage : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Configuración")]
    [Tooltip("Objeto que aparecerá al pasar el cursor")]
    public GameObject objectToShow;
    
    [Tooltip("Tiempo de retraso antes de mostrar (segundos)")]
    public float showDelay = 0.3f;
    
    [Tooltip("Tiempo de inactividad para ocultar (segundos)")]
    public float inactivityHideTime = 2f;
    
    public Vector3 hoverOffset = new Vector3(0, 0, 0);
    public VideoController videoController;
    private bool isHovering = false;
    private float hoverTimer = 0f;
    private float mouseHoverTime = 0f;
    private float inactivityTimer = 0f;
    private Vector3 lastMousePosition;


    void Start()
    {   
        lastMousePosition = Input.mousePosition;   
    }

    void Update()
    {
        // When not playing, the object is forced on every frame, so a hide from OnPointerExit is
        // undone on the next frame.
        if (videoController.GetVideoPlayer().isPlaying)
        {
            // Movement is detected by an exact change in screen position since the last frame.
            if (Input.mousePosition != lastMousePosition)
            {
                lastMousePosition = Input.mousePosition;
                inactivityTimer = 0f; 
                
                ShowObject();
            }
            else
            {
                inactivityTimer += Time.deltaTime;
                // With inactivityHideTime at 2, the object hides once the mouse has been still for
                // about 2 seconds of playback.
                if (objectToShow.activeSelf && inactivityTimer >= inactivityHideTime)
                {
                    HideObject();
                }
            }
        }
        else
        {
            ShowObject();
        }
        
        
        CheckMouseInactivity();
        
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovering = true;
        hoverTimer = 0f;
        inactivityTimer = 0f;
        
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovering = false;
        // Resetting here lets the inactivity count start from zero the next time the pointer
        // enters.
        inactivityTimer = 0f;
        HideObject();
    }

    public void ShowObject()
    {
        if (objectToShow != null)
            objectToShow.SetActive(true);
    }

    public void HideObject()
    {
        if (objectToShow != null && objectToShow.activeSelf)
            objectToShow.SetActive(false);
    }
    private void CheckMouseInactivity()
    {
        // Cancelling before Invoke keeps only one pending HideCursor, so each movement restarts
        // the 4-second countdown.
        if (Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0)
        {
            Cursor.visible = true;
            CancelInvoke("HideCursor");
            Invoke("HideCursor", 4.0f);
        }
    }

    void HideCursor()
    {
        Cursor.visible = false;
    }
}
