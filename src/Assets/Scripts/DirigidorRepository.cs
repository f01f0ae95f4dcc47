/*
 * Keeps Dirigidor objects in an in-memory list. Both save overloads append in order, with no
 * checks for duplicates or null entries.
 */
using Sources.Scripts;

using System.Collections.Generic;

namespace Sources.Scripts
{
    public class DirigidorRepository : IDirigidorRepository
    {
        private List<Dirigidor> dirigidores = new List<Dirigidor>();

        public void saveDirigidores (Dirigidor dirigidor)
        {
            dirigidores.Add(dirigidor);
        }

        public void saveDirigidores(List<Dirigidor> dirigidores)
        {
            foreach (Dirigidor dirigidor in dirigidores)
            {
                this.dirigidores.Add(dirigidor);
            }
        }

        /// <summary>
        /// Hands back the stored list itself rather than a copy, so any change a caller makes to it
        /// changes the repository's contents.
        /// </summary>
        public List<Dirigidor> getDirigidores()
        {
            return dirigidores;
        }
    }
}
