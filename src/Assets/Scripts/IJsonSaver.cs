/*
 * Declares a contract for persisting a Segmento list under a caller-given name and a Dirigidor
 * list, each paired with a method that loads it back.
 */
using System.Collections.Generic;

using UnityEngine;

namespace Sources.Scripts
{
    public interface IJsonSaver
    {
        void SaveToJson(List<Segmento> dataList, string nombreDelJson);
        List<Segmento> LoadFromJson(string nombreDelJson);
        void GuardarDirigidorJson(List<Dirigidor> dirigidores);
        List<Dirigidor> CargarDirigidores();
    }
}
