/*
 * Drives the segment panel: showing and hiding it, scrolling its segment objects, and switching
 * every segment button between three modes. In normal mode a click seeks the player to the segment
 * start, in delete mode it removes the segment, and in edit mode it opens the segment for editing.
 * Each switch recolours the buttons and replaces their runtime click listeners. The toggles return
 * to normal mode before entering the other mode. Scrolling pushes the registered objects with
 * physics until the first or last one reaches the screen centre.
 */
using System.Collections.Generic;
using Sources.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Sources
{
    public class MenuSegmentos : MonoBehaviour
    {
        public PlayButton playButton;
        public GameObject menuSegmento;
        public PointReproductor pointReproductor;
        public CreadorDeSegmentos creadorDeSegmentos;
        public Button botonModoEdicion;

        /// <summary>
        /// These are the scene objects shown in the panel, separate from the Segmento data in
        /// creadorDeSegmentos' repository. removePrefab drops an object from this list when its
        /// segment goes.
        /// </summary>
        private List<GameObject> segmentosPrefabs = new List<GameObject>();
        private bool modoEdicion = false;
        private bool modoBorrar = false;

        private ForceMode modoFuerza;
        private float fuerzaDesplazamiento = 200000f;
        private Camera mainCamera; // Cámara que detecta la posición de los segmentos
        private float margenCentro = 0.05f; // Margen de tolerancia para el centro

        private void Start()
        {
            // A lower sibling index draws the panel earlier, so later siblings cover it.
            // MostrarMenuSegmento's index 1 brings it in front of the first sibling.
            menuSegmento.transform.SetSiblingIndex(0);
            mainCamera = Camera.main;
        }
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OcultarMenuSegmento();
                volverDeCualquierModo();
            }
            // While no segment objects exist, this resets the buttons on every frame, so no mode
            // stays active on an empty panel.
            if (segmentosPrefabs.Count == 0)
            {
                volverDeCualquierModo();
            }

        }

        public void desplazarDerecha()
        {
            if (segmentosPrefabs == null || segmentosPrefabs.Count == 0)
            {
                Debug.LogError("No hay segmentos para desplazar.");
                return;
            }

            // Tomar el último segmento de la lista
            GameObject ultimoSegmento = segmentosPrefabs[segmentosPrefabs.Count - 1];
            
            if (ultimoSegmento == null)
                return;

            // Keeps pushing left while the last object's viewport x is above 0.55, so 0.7 pushes
            // and 0.5 stops every object.
            Vector3 viewportPosicion = mainCamera.WorldToViewportPoint(ultimoSegmento.transform.position);

            // Si el último segmento todavía no llegó al centro derecho, continúa desplazando
            if (viewportPosicion.x > 0.5f + margenCentro)
            {
                AplicarFuerza(Vector3.left);
            }
            else
            {
                Debug.Log("El último segmento ha alcanzado el centro derecho");
                DetenerMovimiento();
            }
        }

		public void desplazarIzquierda()
        {
            if (segmentosPrefabs == null || segmentosPrefabs.Count == 0)
            {
                Debug.LogError("No hay segmentos para desplazar.");
                return;
            }

            // Tomar el primer segmento de la lista
            GameObject primerSegmento = segmentosPrefabs[0];

            if (primerSegmento == null)
                return;

            // Pushes right while the first object's viewport x is below 0.45 and stops the row
            // otherwise.
            Vector3 viewportPosicion = mainCamera.WorldToViewportPoint(primerSegmento.transform.position);

            // Si el primer segmento todavía no llegó al centro izquierdo, continúa desplazando
            if (viewportPosicion.x < 0.5f - margenCentro)
            {
                AplicarFuerza(Vector3.right);
            }
            else
            {
                Debug.Log("El primer segmento ha alcanzado el centro izquierdo");
                DetenerMovimiento();
            }
        }

        /// <summary>
        /// A Rigidbody is added on the first push, with no gravity and damping 5, so each call
        /// gives one decaying slide.
        /// </summary>
        private void AplicarFuerza(Vector3 direccion)
        {
            foreach (var segmento in segmentosPrefabs)
            {
                if (segmento != null)
                {
                    Rigidbody rb = segmento.GetComponent<Rigidbody>();

                    if (rb == null)
                    {
                        rb = segmento.AddComponent<Rigidbody>();
                        rb.isKinematic = false;
                        rb.useGravity = false;
                        rb.linearDamping = 5f;
                    }
                    rb.AddForce(direccion * fuerzaDesplazamiento, modoFuerza);
                }
            }
        }

        private void DetenerMovimiento()
        {
            foreach (var segmento in segmentosPrefabs)
            {
                if (segmento != null)
                {
                    Rigidbody rb = segmento.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        rb.linearVelocity = Vector3.zero;
                        rb.angularVelocity = Vector3.zero;
                    }
                }
            }
        }

        public void MostrarMenuSegmento()
        {
            menuSegmento.transform.SetSiblingIndex(1);
        }

        public void OcultarMenuSegmento()
        {
            menuSegmento.transform.SetSiblingIndex(0);
            volverDeCualquierModo();
        }

        public void setSegmentos(GameObject prefab)
        {
            segmentosPrefabs.Add(prefab);
        }

        /// <summary>
        /// Returns the live list itself, so any change a caller makes affects this panel.
        /// </summary>
        public List<GameObject> getSegmentos()
        {
            return segmentosPrefabs;
        }

        /// <summary>
        /// From edit mode this resets first, clearing the edit icons and listeners, then enters
        /// delete mode. Pressing it in delete mode returns to normal mode.
        /// </summary>
        public void ToggleModeBorrar()
        {
            if (modoBorrar)
            {
                volverDeCualquierModo();
            }
            else
            {
                if (modoEdicion)
                {
                    volverDeCualquierModo();
                    cambiarAModoBorrar(creadorDeSegmentos.getJsonAsociado());
                }
                else
                {
                    cambiarAModoBorrar(creadorDeSegmentos.getJsonAsociado());
                }
            }
        }

        
        
        /// <summary>
        /// Follows the same pattern as ToggleModeBorrar, with the two modes swapped.
        /// </summary>
        public void ToggleModoEdicion()
        {
            if (modoEdicion)
            {
                volverDeCualquierModo();
            }
            else
            {
                if (modoBorrar)
                {
                    volverDeCualquierModo();
                    cambiarAModoEdicion();
                }
                else
                {
                    cambiarAModoEdicion();
                }
            }
        }

        /// <summary>
        /// Does nothing and leaves modoBorrar false when the panel has no segment objects, even if
        /// the repository holds segments.
        /// </summary>
        private void cambiarAModoBorrar(string jsonAsociado)
        {
            Color colorRojo = new Color(1.0f, 0.6157f, 0.6157f, 1.0f);

            if (segmentosPrefabs.Count == 0)
            {

            }
            else
            {
                foreach (Segmento segmento in creadorDeSegmentos.getSegmentoRepository())
                {

                    cambiarColorABoton(segmento.getBoton(), colorRojo);
                    // Desuscribir eventos anteriores antes de añadir uno nuevo
                    segmento.getBoton().onClick.RemoveAllListeners();
                    // The foreach variable is fresh on each iteration, so each button deletes its
                    // own segment. jsonAsociado is captured when the mode is entered.
                    segmento.getBoton().onClick.AddListener(() => creadorDeSegmentos.eliminarSegmento(segmento, jsonAsociado));


                }
                modoBorrar = true;
            }
        }

        /// <summary>
        /// Restores every repository segment to normal mode: the button turns white, a click seeks
        /// the player to the segment start, and the edit icon and the description and correlation
        /// inputs are hidden. Both flags are cleared even when the repository is empty.
        /// </summary>
        public void volverDeCualquierModo()
        {
                foreach (Segmento segmento in creadorDeSegmentos.getSegmentoRepository())
                {

                    cambiarColorABoton(segmento.getBoton(), Color.white);
                    // Desuscribir eventos anteriores antes de añadir uno nuevo
                    segmento.getBoton().onClick.RemoveAllListeners();
                    segmento.getBoton().onClick.AddListener(() => pointReproductor.irASegmento(segmento.getInicio()));
                    activarIconoEdicion(segmento, false);
                    creadorDeSegmentos.activarIngresoDeDescYCorr(segmento, false);


                }

            modoEdicion = false;
            modoBorrar = false;
        }

        private void cambiarColorABoton(Button boton, Color color)
        {
            // Cambiar el color de la imagen del botón
            boton.image.color = color;
        }

        /// <summary>
        /// Removes only the first matching entry from this list and does not destroy the object.
        /// </summary>
        public void removePrefab(Segmento segmento)
        {
            segmentosPrefabs.Remove(segmento.getPrefab());
        }

        /// <summary>
        /// Buttons turn light green, the edit icons appear, and a click hands the segment to
        /// creadorDeSegmentos for editing.
        /// </summary>
        public void cambiarAModoEdicion()
        {
            Color colorVerde = new Color(0.7294f, 1.0f, 0.7451f, 1.0f);
            foreach (Segmento segmento in creadorDeSegmentos.getSegmentoRepository())
            {
                cambiarColorABoton(segmento.getBoton(), colorVerde);
                segmento.getBoton().onClick.RemoveAllListeners();
                segmento.getBoton().onClick.AddListener(() => creadorDeSegmentos.cambiarAEdicionLosPrefabs(segmento));
                activarIconoEdicion(segmento, true);
            }
            modoEdicion = true;
        }

        /// <summary>
        /// The icon is the ninth child of the prefab's first child. A missing prefab raises a null
        /// reference, which is logged instead of thrown.
        /// </summary>
        public void activarIconoEdicion(Segmento segmento, bool activarIcono)
        {
            try
            {
                segmento.getPrefab().transform.GetChild(0).GetChild(8).gameObject.SetActive(activarIcono);
            }
            catch (System.NullReferenceException e)
            {
                Debug.LogError("Error al activar el icono de edicion: " + e.Message);
            }
        }
    }
}
