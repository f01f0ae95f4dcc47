/*
 * Declares the storage contract for Dirigidor objects: add one, add several, and read back the
 * whole collection.
 */
using Sources.Scripts;

using System.Collections.Generic;

namespace Sources.Scripts
{
    public interface IDirigidorRepository
    {
        void saveDirigidores (Dirigidor dirigidor);
        void saveDirigidores(List<Dirigidor> dirigidores);
        List<Dirigidor> getDirigidores();
    }
}
