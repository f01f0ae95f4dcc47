/*
 * Drives a horizontal UI handle that both follows and controls a VideoPlayer's playback time. Once
 * cargarPunto has run, each frame places the handle by time divided by length between two fixed x
 * positions and shows the time the handle points at. Dragging moves the handle along x, clamped to
 * minX..maxX, and releasing maps that x back to seconds and seeks there. A left click seeks the
 * same way while hoverController reports the cursor in its first area. Buttons can also jump to
 * the start of the next or previous Segmento taken from creadorDeSegmentos.
 */
using System.Collections.Generic;
using Sources.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Sources.Scripts
{
    public class PointReproductor : MonoBehaviour, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// minX..maxX is the handle's local x range, which MapValue stretches linearly over
        /// 0..video length: x = -685 sits halfway, so a 120 s video maps it to 60 s.
        /// </summary>
        [Header("Límites de movimiento")]
        float minX = -2628;
        float maxX = 1258;
        /// <summary>
        /// These endpoints use the same x values as minX and maxX, so the position drawn from
        /// playback time and the seconds read back from the handle agree.
        /// </summary>
        Vector2 startPosition = new Vector2(-2628, 107);
        Vector2 endPosition = new Vector2(1258, 107);
        public MenuSegmentos menuSegmentos;
        public CreadorDeSegmentos creadorDeSegmentos;
        public VideoController videoController;
        public TMP_Text counterText;
        public Canvas targetCanvas;
        public HoverController hoverController;
        public Vector2 newPosition;


        private RectTransform ballRectTransform;
        private VideoPlayer videoPlayer;

        float nuevaPosx;
        /// <summary>
        /// Last seek target in seconds, set by a click or the end of a drag.
        /// </summary>
        float posicionActual = 0;
        float progress;
        float largoDeVideo;
        public bool isDragging;
        bool draggedOneTime;

        double tiempoDeVideo;

        /// <summary>
        /// Stays false until cargarPunto runs, which keeps Update from touching the handle before
        /// ballRectTransform and the video length exist.
        /// </summary>
        bool videoCargado = false;
        public Vector2 mousePosition = new Vector2();

        void Awake()
        {
            isDragging = false;
            draggedOneTime = false;
        }


        void Start()
        {
            newPosition = Vector2.Lerp(startPosition, endPosition, progress);

            // The player is found by tag; if no object carries the tag, videoPlayer stays
            // unassigned.
            GameObject playerVideo = GameObject.FindGameObjectWithTag("VideoTag");
            if (playerVideo != null)
            {
                videoPlayer = playerVideo.GetComponent<VideoPlayer>();
            }
        }

        void Update()
        {
            if (videoCargado)
            {
                newPosition = Vector2.Lerp(startPosition, endPosition, posicionActual / (float)videoPlayer.length);
                // Example: 30 s into a 120 s video gives 0.25, so the handle goes to x = -2628 +
                // 0.25 * 3886 = -1656.5.
                progress = (float)(videoPlayer.time / videoPlayer.length);
                newPosition = Vector2.Lerp(startPosition, endPosition, progress);
                // While a drag is in progress the handle is left where the pointer put it, so
                // playback cannot pull it back.
                if (!isDragging)
                {
                    ballRectTransform.localPosition = newPosition;
                }
                // The counter reads the handle's position, not the player's time, so during a drag
                // it previews the time the release will seek to.
                counterText.text = ContadorDeVideo.ConvertirIntAHoraMinutoSegundo((int)obtenerTiempoDelVideoPorCirculo());
            }
            mousePosition = GetPointerCanvasLocalPosition();

            // A click seeks only when no drag is active and the cursor is over the area
            // hoverController checks; the pointer x is mapped to seconds by MapValue.
            if (Input.GetMouseButtonDown(0) && !isDragging && hoverController.IsCursorEnPrimera())
            {
                nuevaPosx = GetPointerCanvasLocalPosition().x;
                posicionActual = MapValue(nuevaPosx);
                videoPlayer.time = posicionActual;
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            isDragging = true;
            draggedOneTime = true;

            Vector2 localMousePosition;

            // Obtener el Canvas Rect principal
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                ballRectTransform.parent as RectTransform, Input.mousePosition, null, out localMousePosition);

            // Limita la posición X del _ball
            float constrainedX = Mathf.Clamp(localMousePosition.x, minX, maxX);

            // Solo movernos en X, ya que lo ubicamos de forma horizontla 
            ballRectTransform.localPosition = new Vector2(constrainedX, ballRectTransform.localPosition.y);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // The handle's x is already clamped by OnDrag, so the mapped seek time stays within
            // 0..length.
            nuevaPosx = ballRectTransform.localPosition.x;

            isDragging = false;

            posicionActual = MapValue(nuevaPosx);

            videoPlayer.time = posicionActual;
        }

        /// <summary>
        /// Converts a handle x into seconds; InverseLerp clamps values outside minX..maxX to 0 or
        /// 1, so the result stays within 0..length.
        /// </summary>
        float MapValue(float value)
        {
            float normalized = Mathf.InverseLerp(minX, maxX, value);
            return Mathf.Lerp(0, (float)videoPlayer.length, normalized);
        }

        /// <summary>
        /// Seeks to the given second and closes the segment menu.
        /// </summary>
        public void irASegmento(float nuevaPosicionPorBoton)
        {
            videoPlayer.time = nuevaPosicionPorBoton;
            menuSegmentos.OcultarMenuSegmento();
        }

        public void irASiguienteSegmento()
        {
            List<Segmento> listaSegmento = creadorDeSegmentos.getSegmentoRepository();
            Segmento segmentoObtenido = ObtenerAnteriorOSiguienteSegmento(listaSegmento, (float)videoPlayer.time, 1);
            if (segmentoObtenido != null)
            {
                irASegmento(segmentoObtenido.inicioSegmento);
            }
        }

        public void irAAntterior() {
            List<Segmento> listaSegmento = creadorDeSegmentos.getSegmentoRepository();
            Segmento segmentoObtenido = ObtenerAnteriorOSiguienteSegmento(listaSegmento, (float)videoPlayer.time, -1);
            if (segmentoObtenido != null)
            {
                irASegmento(segmentoObtenido.inicioSegmento);
            }
        }

        /// <summary>
        /// Sorts the passed list in place by start time, then steps indice places from the last
        /// segment starting at or before tiempoActual. With starts 0, 10 and 20 and a time of 15,
        /// +1 gives the segment at 20 and -1 the one at 0. Before the first start, it returns the
        /// last segment whichever direction is asked.
        /// </summary>
        Segmento ObtenerAnteriorOSiguienteSegmento(List<Segmento> segmentos, float tiempoActual, int indice)
        {
            // Ordenar los segmentos por inicio
            segmentos.Sort((a, b) => a.inicioSegmento.CompareTo(b.inicioSegmento));

            // Encontrar el último segmento cuyo inicio es menor o igual al tiempo actual
            int indiceActual = segmentos.FindLastIndex(s => s.inicioSegmento <= tiempoActual);

            if (indiceActual == -1)
            {
                // Si el tiempo actual está antes de todos los segmentos, devolver el último segmento o null si no hay ninguno
                return segmentos.Count > 0 ? segmentos[segmentos.Count - 1] : null;
            }

            int indiceObjetivo = indiceActual + indice;

            // Stepping past either end returns null, which the button handlers treat as nothing to
            // jump to.
            if (indiceObjetivo < 0 || indiceObjetivo >= segmentos.Count)
            {
                return null;  // No hay un segmento anterior o siguiente
            }

            return segmentos[indiceObjetivo];
        }

        /// <summary>
        /// Reads the video length and the handle's RectTransform here, so it has to be called once
        /// the player knows its length.
        /// </summary>
        public void cargarPunto ()
        {
            videoCargado = true;
            ballRectTransform = GetComponent<RectTransform>();
            largoDeVideo = (float) videoPlayer.length;
        }

        public float getVideoTime()
        {
            return (float) videoPlayer.time;
        }

        /// <summary>
        /// Returns 0 until both the handle and the player are available.
        /// </summary>
        public float obtenerTiempoDelVideoPorCirculo()
        {
            if (ballRectTransform == null || videoPlayer == null)
            {
                return 0;
            }

            float ballValue = ballRectTransform.localPosition.x;
            return MapValue(ballValue);
        }

        /// <summary>
        /// Falls back to a Canvas on this object when none is assigned, then converts the mouse
        /// position into that canvas's local coordinates using its world camera.
        /// </summary>
        public Vector2 GetPointerCanvasLocalPosition()
        {

            if (targetCanvas == null)
            {
                targetCanvas = GetComponent<Canvas>();
            }
            Vector2 localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                targetCanvas.GetComponent<RectTransform>(),
                Input.mousePosition,
                targetCanvas.worldCamera,
                out localPosition
            );
            return localPosition;
        }
    }
}
