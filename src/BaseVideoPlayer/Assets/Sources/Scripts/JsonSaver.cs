/*
 * Reads and writes the app's JSON files in Application.persistentDataPath using JsonUtility.
 * Segment lists go to a file named by the caller, and the video list always goes to
 * dirigidores.json. Each list is wrapped in an object because JsonUtility cannot serialise a bare
 * list. No failure reaches the caller: saves log the error, and loads log it and return an empty
 * list.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

namespace Sources.Scripts
{
    public class JsonSaver : IJsonSaver
    {
        public void SaveToJson(List<Segmento> dataList, string nombreDelJson)
        {
            try
            {


                SegmentoListWrapper wrapper = new SegmentoListWrapper { segmentos = dataList };
                // The output is pretty-printed. Only public fields of Segmento are written, so
                // ids, buttons and prefabs are not stored.
                string json = JsonUtility.ToJson(wrapper, true);

                string path = Path.Combine(Application.persistentDataPath, nombreDelJson);
                // Overwrites any existing file with that name.
                File.WriteAllText(path, json);
                Debug.Log("Datos guardados en: " + path);
                Debug.Log("Contenido JSON:\n" + json);
            }
            catch (Exception e)
            {
                Debug.LogError("Error al guardar JSON: " + e.Message);
            }
        }

        public List<Segmento> LoadFromJson(string nombreDelJson)
        {
            string path = Path.Combine(Application.persistentDataPath, nombreDelJson);

            // A missing file yields an empty list, not an error.
            if (!File.Exists(path))
            {
                Debug.LogWarning("Archivo no encontrado. Devolviendo lista vacía.");
                return new List<Segmento>();
            }

            try
            {
                string json = File.ReadAllText(path);
                SegmentoListWrapper wrapper = JsonUtility.FromJson<SegmentoListWrapper>(json);
                Debug.Log("Datos cargados correctamente");
                // A null wrapper throws here and is caught below, which also returns an empty
                // list.
                return wrapper.segmentos ?? new List<Segmento>();
            }
            catch (Exception e)
            {
                Debug.LogError("Error al cargar JSON: " + e.Message);
                return new List<Segmento>();
            }
        }
        
        public void GuardarDirigidorJson(List<Dirigidor> dirigidores)
        {
            try
            {


                DirigidorWrapper wrapper = new DirigidorWrapper { dirigidores = dirigidores };
                string json = JsonUtility.ToJson(wrapper, true);

                // The name is fixed, so every save replaces the whole video list.
                string path = Path.Combine(Application.persistentDataPath, "dirigidores.json");
                File.WriteAllText(path, json);

                Debug.Log("Dirigidores guardados en: " + path + "\nContenido: " + json);

            }
            catch (Exception e)
            {
                Debug.LogError("Error al guardar JSON: " + e.Message + "\nStackTrace: " + e.StackTrace);
            }
        }

        public List<Dirigidor> CargarDirigidores()
        {
            string path = Path.Combine(Application.persistentDataPath, "dirigidores.json");

            if (!File.Exists(path))
            {
                Debug.LogWarning("Archivo no encontrado. Se creará uno nuevo al guardar.");
                return new List<Dirigidor>();
            }

            try
            {
                string json = File.ReadAllText(path);
                DirigidorWrapper wrapper = JsonUtility.FromJson<DirigidorWrapper>(json);

                // The null wrapper is checked explicitly here, whereas LoadFromJson relies on its
                // catch.
                if (wrapper == null)
                {
                    Debug.LogError("El wrapper se deserializó como null");
                    return new List<Dirigidor>();
                }

                return wrapper.dirigidores ?? new List<Dirigidor>();
            }
            catch (Exception e)
            {
                Debug.LogError("Error al cargar JSON: " + e.Message + "\nStackTrace: " + e.StackTrace);
                return new List<Dirigidor>();
            }
        }
        


    }
}
