/*
 * Formats a whole number of seconds as zero-padded hours:minutes:seconds text; for example, 3725
 * gives 01:02:05.
 */
using UnityEngine;
using UnityEngine.Video;

public class ContadorDeVideo : MonoBehaviour
{
    public static string ConvertirIntAHoraMinutoSegundo(int tiempoEnSegundos) {
        int horas = tiempoEnSegundos / 3600;
        int minutos = (tiempoEnSegundos % 3600) / 60;
        int segundos = tiempoEnSegundos % 60;
        
        return string.Format("{0:D2}:{1:D2}:{2:D2}", horas, minutos, segundos);
    }

}
