/*
 * Holds Segmento objects in a list created by the constructor and gives each one an id as it is
 * saved.
 */
using System.Collections.Generic;

namespace Sources.Scripts
{
    public class SegmentoRepository
    {
        private List<Segmento> segmentos;
        private int IdSegmento;

        /// <summary>
        /// Guarda un segmento.
        /// </summary>
        public void saveSegmento (Segmento segmento)
        {
            // Ids start at 1 and go up by one across both overloads: three single saves followed
            // by a list of two assign ids 1 through 5.
            segmento.asignarId(IdSegmento+1);

            segmentos.Add(segmento);
            IdSegmento++;
        }

        public void saveSegmento(List <Segmento> segmentos)
        {
            foreach( Segmento segmento in segmentos)
            {
                segmento.asignarId(IdSegmento + 1);
                this.segmentos.Add(segmento);
                IdSegmento++;
            }
        }

        public List<Segmento> getSegmentos()
        {
            // Returns the live list, so callers that sort or edit it change the stored order or
            // contents.
            return segmentos;
        }

        public SegmentoRepository()
        {
            segmentos = new List<Segmento>();

        }
    }
}
