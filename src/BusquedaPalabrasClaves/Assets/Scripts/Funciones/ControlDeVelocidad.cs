using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class ControlDeVelocidad : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }


    /// <summary>
    /// Each speed method sets the video rate and the pitch of the player's child AudioSource to the
    /// same factor. The player must have an AudioSource child; otherwise the pitch line throws
    /// after the video rate has already changed.
    /// </summary>
    public static void SpeedX1(VideoPlayer videoPlayer) {
        AudioSource audioSource = videoPlayer.GetComponentInChildren<AudioSource>();
        
        videoPlayer.playbackSpeed = 1f; // Cambiar la velocidad de reproducción a la velocidad normal
        audioSource.pitch = 1f;
    }
    public static void SpeedX12(VideoPlayer videoPlayer) {
        AudioSource audioSource = videoPlayer.GetComponentInChildren<AudioSource>();
        
        videoPlayer.playbackSpeed = 1.2f; // Cambiar la velocidad de reproducción a 1.2 veces más rápido
        audioSource.pitch = 1.2f;
    }
    public static void SpeedX15(VideoPlayer videoPlayer) {
        AudioSource audioSource = videoPlayer.GetComponentInChildren<AudioSource>();
        
        videoPlayer.playbackSpeed = 1.5f; // Cambiar la velocidad de reproducción a 1.5 veces más rápido
        audioSource.pitch = 1.5f;
    }
    public static void SpeedX2(VideoPlayer videoPlayer) {
        AudioSource audioSource = videoPlayer.GetComponentInChildren<AudioSource>();

        videoPlayer.playbackSpeed = 2f; // Cambiar la velocidad de reproducción a 2 veces más rápido
        audioSource.pitch = 2f;
    }
}
