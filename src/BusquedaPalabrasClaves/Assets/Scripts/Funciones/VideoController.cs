using UnityEngine;
using UnityEngine.Video;

public class VideoController : MonoBehaviour
{
    private VideoPlayer videoPlayer;

    //devuelve el VideoPlayer del objeto con el tag "VideoTag"
    public VideoPlayer GetVideoPlayer()
    {
        if (videoPlayer == null)
        {
            videoPlayer = GetComponent<VideoPlayer>();
        }
        return videoPlayer;
    }
}
