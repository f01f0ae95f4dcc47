using System;
using System.Collections.Generic;
using System.Linq;

namespace Sources.Scripts
{
    public static class SegmentoFilter
    {
        /// <summary>
        /// Devuelve los segmentos cuya descripcion o correlatividades contienen el texto, sin importar mayusculas.
        /// </summary>
        public static List<Segmento> FiltrarPorCoincidencia(List<Segmento> segmentos, string texto)
        {
            return segmentos.Where(segmento => contiene(segmento.getDescripcion(), texto)
                                            || contiene(segmento.getCorrelatividades(), texto)).ToList();
        }

        private static bool contiene(string campo, string texto)
        {
            return campo != null && campo.IndexOf(texto, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
