/*
 * Places one clickable card per Dirigidor on the start menu, each to the right of the previous
 * one, and writes the video's name and duration into the card's first two texts. Clicking a card
 * sets the shared VideoPlayer's url, plays it, loads that video's segments from its JSON into
 * CreadorDeSegmentos and hides the start menu. The player's prepareCompleted event, subscribed in
 * Awake, then gives the opened Dirigidor its duration, refreshes its card, saves the whole list of
 * Dirigidores and reloads the point on the bar. dirigidorAbierto carries the opened video from the
 * click to that event.
 */
using System.Collections.Generic;
using Sources.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Sources
{
    public class CreadorDeDirigidores : MonoBehaviour
    {
        public TMP_InputField campoNombre;

        private ExploradorDeArchivos exploradorDeArchivos;
        private DesplazamientoMenuInicio desplazamientoMenuInicio;
        /// <summary>
        /// ultimaTarjeta is the last card placed and is never reset, so later calls keep extending
        /// the same row.
        /// </summary>
        private GameObject ultimaTarjeta;
        private Dirigidor dirigidorAbierto;
        private float distanciaEntreTarjetas = 400f;

        void Awake()
        {
            exploradorDeArchivos = GetComponent<ExploradorDeArchivos>();
            desplazamientoMenuInicio = GetComponent<DesplazamientoMenuInicio>();
            // Needs ExploradorDeArchivos on the same object, with its videoController already set
            // when Awake runs.
            exploradorDeArchivos.videoController.GetVideoPlayer().prepareCompleted += alPrepararVideo;
        }

        public void instanciarUnaListaDeDirigidores(List<Dirigidor> dirigidores, GameObject prefab, Transform parent)
        {
            foreach (Dirigidor dirigidor in dirigidores)
            {
                instanciar(prefab, dirigidor.getURL(), parent, dirigidor);
            }
        }

        public void instanciarDirigidor(string url, Transform parent, Dirigidor dirigidor)
        {
            instanciar(Resources.Load<GameObject>("Dirigidor"), url, parent, dirigidor);
        }

        //toma el nombre ingresado en el menu de inicio, si lo hay, para el video nuevo
        public void HandleInputSubmit(Dirigidor dirigidor)
        {
            // A blank or whitespace-only name leaves the Dirigidor's name and the typed text
            // untouched.
            if (!string.IsNullOrWhiteSpace(campoNombre.text))
            {
                dirigidor.setNombre(campoNombre.text);
                setearTextos(dirigidor.getPrefab(), dirigidor);
                campoNombre.text = "";
            }
        }

        //cada tarjeta se ubica a la derecha de la anterior
        private void instanciar(GameObject prefab, string url, Transform parent, Dirigidor dirigidor)
        {
            // The first card goes at the parent's position plus (300, 540), and each later one 400
            // to the right of the last; with the parent at (0, 0) that gives (300, 540), (700,
            // 540), (1100, 540).
            Vector3 posicion = ultimaTarjeta != null
                ? ultimaTarjeta.transform.position + new Vector3(distanciaEntreTarjetas, 0, 0)
                : parent.position + new Vector3(300f, 540f, 0);

            GameObject tarjeta = Instantiate(prefab, posicion, Quaternion.identity, parent);
            ultimaTarjeta = tarjeta;

            dirigidor.setPrefab(tarjeta);
            setearTextos(tarjeta, dirigidor);
            tarjeta.GetComponent<Button>().onClick.AddListener(() => abrirVideo(url, dirigidor));
            desplazamientoMenuInicio.setSegmentos(tarjeta);
        }

        private void setearTextos(GameObject tarjeta, Dirigidor dirigidor)
        {
            TextMeshProUGUI[] textos = tarjeta.GetComponentsInChildren<TextMeshProUGUI>();
            // Indexes 0 and 1 follow the child order of the Dirigidor prefab: Nombre, then
            // Duracion.
            textos[0].text = dirigidor.getNombreVideo();
            textos[1].text = dirigidor.getDuracionDeVideo();
        }

        //reproduce el video elegido y carga sus segmentos
        private void abrirVideo(string url, Dirigidor dirigidor)
        {
            dirigidorAbierto = dirigidor;
            VideoPlayer videoPlayer = exploradorDeArchivos.videoController.GetVideoPlayer();
            videoPlayer.url = url;
            videoPlayer.Play();

            CreadorDeSegmentos creadorDeSegmentos = exploradorDeArchivos.creadorDeSegmentos;
            creadorDeSegmentos.setJsonAsociado(dirigidor.getJsonAsociado);
            creadorDeSegmentos.inicializarPorJson(dirigidor.getJsonAsociado);
            creadorDeSegmentos.menuInicial.SetActive(false);
        }

        //con el video preparado se conoce su duracion
        private void alPrepararVideo(VideoPlayer videoPlayer)
        {
            dirigidorAbierto.asignarDuracion(videoPlayer);
            setearTextos(dirigidorAbierto.getPrefab(), dirigidorAbierto);
            exploradorDeArchivos.JsonSaver.GuardarDirigidorJson(exploradorDeArchivos.getDirigidores());
            exploradorDeArchivos.creadorDeSegmentos.pointReproductor.cargarPunto();
        }
    }
}
