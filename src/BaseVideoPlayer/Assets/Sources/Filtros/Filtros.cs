/*
 * Reorders the segment list shown in the panel: filtrarPorTiempo sorts the repository's segments
 * by start time and hands the result to creadorDeSegmentos to rebuild the list.
 */
using System.Collections.Generic;
using Sources.Scripts;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;




namespace Sources{
    public class Filtros : MonoBehaviour
    {
        private List<Segmento> segmentosFiltrados;
        public MenuSegmentos menuSegmentos;
        public CreadorDeSegmentos creadorDeSegmentos;
        
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

    /// <summary>
    /// OrderBy is stable, so segments with equal start times keep their repository order.
    /// </summary>
    public void filtrarPorTiempo() {

                segmentosFiltrados = creadorDeSegmentos.getSegmentoRepository()
                                     .OrderBy(segmento => segmento.inicioSegmento)
                                     .ToList();
    
            

    
        creadorDeSegmentos.recargarSegmentos(segmentosFiltrados);
    }


                                    


    public void filtrarPorPrioridad() {

    }
    }
}
