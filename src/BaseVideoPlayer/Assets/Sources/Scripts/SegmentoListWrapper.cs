/*
 * Holds a list of Segmento objects as one serializable JSON root.
 */
using System;
using System.Collections.Generic;

namespace Sources.Scripts
{
    [Serializable]
    public class SegmentoListWrapper
    {
        public List<Segmento> segmentos;
    }
}
