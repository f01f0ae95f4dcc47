/*
 * Holds a list of Dirigidor objects as one serializable JSON root.
 */
using System;
using System.Collections.Generic;

namespace Sources.Scripts
{
    [Serializable]
    public class DirigidorWrapper
    {
        public List<Dirigidor> dirigidores;
    }
}
