/*
 * Holds one time segment of a video: description, author, start and end times and a
 * correlatividades text. It also keeps links to the scene object and button that display it. Only
 * the public fields are serialised, so the prefab, button and id exist only at runtime and are
 * empty after loading.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using Sources;

namespace Sources.Scripts
{
    [Serializable] 
    public class Segmento
    {

        PointReproductor pointReproductor;

        private GameObject prefabDeEsteSegmento;
        private Button boton;
        private float posicionDelprefab;
        public string descripcion;
        public string autor;
        public float inicioSegmento;
        public float finSegmento;
        public string correlatividades;
        /// <summary>
        /// Not serialised, so a segment loaded from JSON reports id 0 until asignarId runs.
        /// </summary>
        private int idSegmento;
        public Segmento(string descripcion, string autor, float inicio, float final, string correlatividad)
        {
            this.descripcion = descripcion;
            this.autor = autor;
            inicioSegmento = inicio;
            finSegmento = final;
            correlatividades = correlatividad;
        }
        public void asignarBoton(Button boton)
        {
            this.boton = boton;
        }
        public Button getBoton()
        {
            return boton;
        }

        /// <summary>
        /// Returns the id it stores, so a caller can assign and read it in one step.
        /// </summary>
        public int asignarId(int id)
        {
            this.idSegmento = id;
            return idSegmento;
        }

        public void asignarPrefab(GameObject prefab)
        {
            this.prefabDeEsteSegmento = prefab;
        }

       

        public int getId()
        {
            return idSegmento;
        }

        public string getDescripcion()
        {
            return descripcion;
        }

        public string getAutor()
        {
            return autor;
        }

        public void setFin(float fin)
        {
            this.finSegmento = fin;
        }

        public float getFin()
        {
            return finSegmento;
        }

        public float getInicio()
        {
            return inicioSegmento;
        }

        public GameObject getPrefab()
        {
            return prefabDeEsteSegmento;
        }

        /// <summary>
        /// Unity destroys the object at the end of the frame. The button reference is cleared at
        /// once, and the data fields stay intact.
        /// </summary>
        public void eliminarSegmento()
        {
            if (prefabDeEsteSegmento != null){GameObject.Destroy(prefabDeEsteSegmento);} 
            boton = null;
        }
        
        /// <summary>
        /// Produces the same public-field JSON that JsonSaver writes, for a single segment.
        /// </summary>
        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }

        public string getCorrelatividades()
        {
            return correlatividades;
        }

        public void setCorrelatividades(string correlatividades)
        {
            this.correlatividades = correlatividades;
        }
        
        public void setDescripcion( String descripcion)
        {
            this.descripcion = descripcion;
        }
        

        
    }
}
