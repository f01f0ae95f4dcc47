/*
 * Scrolls a horizontal row of segment objects with physics pushes until one end of the row reaches
 * the screen centre. Objects are registered through setSegmentos. Each desplazarDerecha or
 * desplazarIzquierda call checks the last or first object against the camera viewport. It then
 * either pushes every object once or zeroes all their velocities. The camera is cached in Start,
 * so the scroll methods depend on Start having run.
 */
using System.Collections.Generic;
using Sources.Scripts;
using UnityEngine;
using UnityEngine.UI;

namespace Sources
{
    public class DesplazamientoMenuInicio : MonoBehaviour
    {
        /// <summary>
        /// Kept in insertion order: index 0 is the left end that desplazarIzquierda tracks, and the
        /// last index is the right end that desplazarDerecha tracks.
        /// </summary>
        private List<GameObject> segmentosPrefabs = new List<GameObject>();
        /// <summary>
        /// Never assigned here, so AddForce receives the enum's default value.
        /// </summary>
        private ForceMode modoFuerza;
        private float fuerzaDesplazamiento = 200000f;
        private Camera mainCamera; // Cámara que detecta la posición de los segmentos
        private float margenCentro = 0.05f; // Margen de tolerancia para el centro

        private void Start()
        {
            mainCamera = Camera.main;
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

            // Viewport x runs from 0 at the left edge to 1 at the right. With the 0.05 margin the
            // row keeps moving left while this x is above 0.55, so 0.8 pushes and 0.52 stops.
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

            // Mirror of the right-hand case: the row keeps moving right while the first object's x
            // is below 0.45, so 0.3 pushes and 0.47 stops.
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
        /// Each call adds one push to every non-null object. Objects without a Rigidbody get one on
        /// first use, with gravity off so they only slide and damping 5 so the motion dies out
        /// between calls.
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

        /// <summary>
        /// Zeroing both velocities halts the row at once instead of letting damping slow it.
        /// </summary>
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

        /// <summary>
        /// There is no null or duplicate check, so a duplicate entry would be pushed twice per
        /// call.
        /// </summary>
        public void setSegmentos(GameObject prefab)
        {
            segmentosPrefabs.Add(prefab);
        }
    }
}
