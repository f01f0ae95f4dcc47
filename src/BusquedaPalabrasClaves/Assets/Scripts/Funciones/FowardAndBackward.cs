using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Seeks the video found by the tag VideoTag at Start. If that object is missing, every seek does
/// nothing.
/// </summary>
public class FowardAndBackward : MonoBehaviour
{
    private VideoPlayer videoPlayer;
    private float seekSeconds = 5f;  // Variable para ajustar el tiempo de avance/retroceso
    private float seekSeconds15 = 15f;  // Variable para ajustar el tiempo de avance/retroceso

    private void Start() {
        // Buscar el objeto con el tag "VideoTag"
        GameObject videoObject = GameObject.FindGameObjectWithTag("VideoTag");
        
        if (videoObject != null) {
            // Obtener el componente VideoPlayer
            videoPlayer = videoObject.GetComponent<VideoPlayer>();
            
        }
    }

    private void Update(){
        // The arrow keys use the 15 s step; the 5 s step is reached only through the public
        // methods.
        if(Input.GetKeyDown(KeyCode.RightArrow)){
            SeekForward15();
        }
        if(Input.GetKeyDown(KeyCode.LeftArrow)){
            SeekBackward15();
        }
        
    }

    //Avanzar 5 segundos el video
    public void SeekForward5() {
        // This returns without seeking when no player was found or the player cannot set its time.
        if (videoPlayer == null || !videoPlayer.canSetTime) return;
        
        double newTime = videoPlayer.time + seekSeconds;
        
        // Limitar al final del video
        if (newTime > videoPlayer.length) {
            // Clamps to the end, e.g. 118 s plus 5 s on a 120 s video gives 120.
            newTime = videoPlayer.length;
        }
        
        videoPlayer.time = newTime;
    }

    // Retroceder 5 segundos
    public void SeekBackward5() {
        if (videoPlayer == null || !videoPlayer.canSetTime) return;
        
        double newTime = videoPlayer.time - seekSeconds;
        
        // Limitar al inicio del video
        if (newTime < 0) {
            // Clamps to the start, e.g. 3 s minus 5 s gives 0.
            newTime = 0;
        }
        
        videoPlayer.time = newTime;
    }

    // Avanzar
    public void SeekForward15() {
        if (videoPlayer == null || !videoPlayer.canSetTime) return;
        
        double newTime = videoPlayer.time + seekSeconds15;
        
        // Limitar al final del video
        if (newTime > videoPlayer.length) {
            newTime = videoPlayer.length;
        }
        
        videoPlayer.time = newTime;
    }

    // Retroceder
    public void SeekBackward15() {
        if (videoPlayer == null || !videoPlayer.canSetTime) return;
        
        double newTime = videoPlayer.time - seekSeconds15;
        
        // Limitar al inicio del video
        if (newTime < 0) {
            newTime = 0;
        }
        
        videoPlayer.time = newTime;
    }
}
