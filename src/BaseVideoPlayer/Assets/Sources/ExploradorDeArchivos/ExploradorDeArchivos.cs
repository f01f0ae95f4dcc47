/*
 * Manages the list of registered videos. At start it loads them from the saved dirigidores file
 * and builds their UI entries through creadorDeDirigidores. readVideo lets the user pick a video
 * file, registers it as a Dirigidor, builds its entry and rewrites the file. Each Dirigidor holds
 * the video path, a display name and the name of the JSON file that stores its segments.
 * dirigidorRepository is the state shared by all these steps.
 */
using System.Collections.Generic;
using Sources.Scripts;
using UnityEngine;
using SFB; // Necesario para abrir ventanas de exploración
using TMPro;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Sources
{
    public class ExploradorDeArchivos : MonoBehaviour
    {

        private JsonSaver json = new JsonSaver();
        private DirigidorRepository dirigidorRepository = new DirigidorRepository();
        public VideoController videoController;
        public CreadorDeDirigidores creadorDeDirigidores;
        public CreadorDeSegmentos  creadorDeSegmentos;
        private Transform menuDesactivado;

        private GameObject targetMenu;
        /// <summary>
        /// The repository is filled before cargarVideos so the saved videos get entries. An object
        /// tagged CargaVideo must exist, because its transform is passed to every entry creation.
        /// </summary>
        void Start()
        {
            dirigidorRepository.saveDirigidores(json.CargarDirigidores());
            targetMenu = GameObject.FindGameObjectWithTag("CargaVideo");
            menuDesactivado = targetMenu.transform;
            cargarVideos();        
            
        }

        public void cargarVideos()
        {

            creadorDeDirigidores.instanciarUnaListaDeDirigidores(dirigidorRepository.getDirigidores(), 
                                                                    Resources.Load<GameObject>("Dirigidor"),menuDesactivado);

        }

        public void readVideo()
        {
            ExtensionFilter[] extensions = new[] {
                new ExtensionFilter("Videos", "mp4", "mov"),
                new ExtensionFilter("Todos los archivos", "*")
            };


            // Multiselect is off, so at most one path comes back. An empty array or an empty first
            // entry means nothing was chosen, and nothing changes.
            string[] path = StandaloneFileBrowser.OpenFilePanel("Seleccionar video", "", extensions, false);

            if (path.Length != 0 && !string.IsNullOrEmpty(path[0]))
            {

                string videoPath = path[0];

                // The JSON name is computed before this video joins the repository, so the
                // name-clash check sees only the videos registered earlier.
                Dirigidor dirigidor = new Dirigidor(videoPath, crearNuevoJson(videoPath), crearNombreVideo(videoPath));

                // The repository is updated before GuardarDirigidorJson so that the rewritten file
                // includes the new video.
                dirigidorRepository.saveDirigidores(dirigidor);

                creadorDeDirigidores.instanciarDirigidor(path[0], menuDesactivado, dirigidor);
                creadorDeDirigidores.HandleInputSubmit(dirigidor);
                json.GuardarDirigidorJson(dirigidorRepository.getDirigidores());
                Debug.Log(json.CargarDirigidores()[0].getURL());
            }
        }

        /// <summary>
        /// Builds the segment file name by dropping every non-word character, keeping the first 10
        /// characters and lowercasing. For example, "Mi Video (final).mp4" gives "MiVideofinal",
        /// then "MiVideofin", then "mivideofin.json". If a different path already owns that name,
        /// the loop tries "mivideofin2.json", then 3 and so on. The same path keeps its existing
        /// name.
        /// </summary>
        private string crearNuevoJson(string videoPath)
        {
            string nombreArchivo = Path.GetFileNameWithoutExtension(videoPath);
            
            
            string nombreLimpio = Regex.Replace(nombreArchivo, @"[^\w]", "");
            
            
            string nombreParaJson = nombreLimpio.Length >= 10 ? 
                                     nombreLimpio.Substring(0, 10) : 
                                     nombreLimpio;
            
            
            // otro video con el mismo nombre recortado recibe un número, para no pisar sus segmentos
            string nombreJson = nombreParaJson.ToLower() + ".json";
            for (int copia = 2; dirigidorRepository.getDirigidores().Exists(d => d.getJsonAsociado == nombreJson && d.getURL() != videoPath); copia++)
            {
                nombreJson = nombreParaJson.ToLower() + copia + ".json";
            }
            return nombreJson;
        }

        public List<Dirigidor> getDirigidores()
        {
            return dirigidorRepository.getDirigidores();
        }

        public JsonSaver JsonSaver {
            get
            {
                return json;
            }
        }

        /// <summary>
        /// Unlike the JSON name, the display name keeps spaces and symbols and is only cut to 10
        /// characters, so "Mi Video (final)" shows as "Mi Video (".
        /// </summary>
        private string crearNombreVideo(string videoPath)
        {
            // Extraer el nombre del archivo sin extensión
            string nombreArchivo = Path.GetFileNameWithoutExtension(videoPath);

            // Si tiene menos de 10 caracteres, devolverlo tal cual
            if (nombreArchivo.Length < 10)
            {
                return nombreArchivo;
            }

            // Si tiene 10 o más caracteres, devolver solo los primeros 10
            return nombreArchivo.Substring(0, 10);
        }


        /// <summary>
        /// Returns 0 when the repository hands back a null list.
        /// </summary>
        public int getCantidadRepository()
        {
            return dirigidorRepository.getDirigidores() != null ? dirigidorRepository.getDirigidores().Count : 0;
        }

        public List<Dirigidor> dirigidorRepo()
        {
            return dirigidorRepository.getDirigidores();
        }

    }
}
