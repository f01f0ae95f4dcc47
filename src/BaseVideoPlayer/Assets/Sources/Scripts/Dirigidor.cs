/*
 * Holds the data for one registered video, stored in the dirigidores file: its path, the name of
 * the JSON file holding its segments, a display name and a duration text.
 */
using UnityEngine;
using System;
using UnityEngine.Video;

namespace Sources.Scripts
{
    [Serializable]
    public class Dirigidor
    {
        public string url;
        public string jsonAsociado;
        public string nombreVideo;
        public string duracionDeVideo;
        /// <summary>
        /// This field is private and not marked for serialisation, so the UI object is not saved
        /// and is null after loading.
        /// </summary>
        private GameObject prefab;

        public Dirigidor(string url, string jsonAsoc, string nombreVideo)
        {
            this.url = url;
            this.jsonAsociado = jsonAsoc;
            this.nombreVideo = nombreVideo;
            // Keeps this default text until asignarDuracion is called.
            this.duracionDeVideo = "00:00:00";
        }

        public string getDuracionDeVideo()
        {
            return duracionDeVideo;
        }

        public void asignarDuracion(VideoPlayer videoPlayer)
        {
            // The length in seconds is cast to int, dropping the fraction, so 125.9 becomes 125
            // before formatting.
            this.duracionDeVideo = ContadorDeVideo.ConvertirIntAHoraMinutoSegundo((int)videoPlayer.length);
        }


        public string getURL()
        {
            return url;
        }

        public string getJsonAsociado => jsonAsociado;


        public void setJsonAsociado(string jsonAsociado)
        {
            this.jsonAsociado = jsonAsociado;
        }

        public string getNombreVideo()
        {
            return nombreVideo;
        }

        public void setNombre(string nombre)
        {
            this.nombreVideo = nombre;
        }

        public void setPrefab(GameObject prefab)
        {
            this.prefab = prefab;
        }

        public GameObject getPrefab()
        {
            return prefab;
        }
    }
}
