/*
 * Plays and pauses the scene's video player from the space key or a button, and keeps two images
 * in step with the player's state. After each toggle, a separate icon is shown for half a second.
 * Other scripts set the creandoSegmento and editandoSegmento flags so that space does not toggle
 * while a segment is being created or edited.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

namespace Sources.Scripts
{
    public class PlayButton : MonoBehaviour
    {
        
        private VideoPlayer videoPlayer; 
        public Image buttonImage;
        private Image iconImage;
        public GameObject buttonGameObject;
        public Sprite playSprite; 
        public Sprite pauseSprite;
        private bool creandoSegmento = false;
        private bool editandoSegmento = false;
        private GameObject menuBotones;
        private float contadorDePausa = 0.0f;

        /// <summary>
        /// Needs objects tagged VideoTag and CargaVideo. Without the video player, every toggle and
        /// image update does nothing.
        /// </summary>
        void Start()
        {
            // Encontrar el VideoPlayer por el tag
            GameObject videoObject = GameObject.FindGameObjectWithTag("VideoTag");
            menuBotones = GameObject.FindGameObjectWithTag("CargaVideo");
            if (videoObject != null)
            {
                videoPlayer = videoObject.GetComponent<VideoPlayer>();
            }

            buttonImage.sprite = pauseSprite;
            iconImage = buttonGameObject.GetComponent<Image>();
            
            iconImage.sprite = playSprite;
        }

        void Update()
        {
            // Detectar la tecla espacio
            if (Input.GetKeyDown(KeyCode.Space) && !creandoSegmento && !editandoSegmento && !menuBotones.activeSelf)
            {
                // Space is ignored while the video list menu is active.
                TogglePlayPause();
            }

            UpdateButtonImage();
            // The counter drops by the frame time each frame. A value of 0.5 after a toggle keeps
            // the icon visible for about half a second, then it hides.
            if (contadorDePausa > 0.0f)
            {
                buttonGameObject.SetActive(true);
                contadorDePausa -= Time.deltaTime;
            }
            else
            {
                buttonGameObject.SetActive(false);
            }
        }

        public void crearSegmentoTrue() { creandoSegmento = true; }
        public void crearSegmentoFalse() {  creandoSegmento = false; }
        

        public void TogglePlayPause()
        {
            if (videoPlayer == null) return;

            if (videoPlayer.isPlaying)
            {
                videoPlayer.Pause();
                
            }
            else{
               
                videoPlayer.Play();
            }
            contadorDePausa = 0.5f;
        }


        /// <summary>
        /// buttonImage shows pause while playing and play while stopped, and the icon shows the
        /// opposite, matching the action just taken.
        /// </summary>
        public void UpdateButtonImage()
        {
            if (buttonImage == null || playSprite == null || pauseSprite == null || videoPlayer == null)
                return;

            // Cambiar la imagen según el estado
            buttonImage.sprite = videoPlayer.isPlaying ? pauseSprite : playSprite;
            iconImage.sprite = videoPlayer.isPlaying ? playSprite : pauseSprite;
        }


        public VideoPlayer videoStatus()
        {
            return videoPlayer;
        }
        
        /// <summary>
        /// Unlike TogglePlayPause, these do not check for a missing player and do not show the
        /// icon.
        /// </summary>
        public void pausarVideo(){videoPlayer.Pause();}
        public void reproducirVideo(){videoPlayer.Play();}

        public void modoEdicionActivo(bool estado)
        {
            editandoSegmento = estado;
        }


        public void crearSegmento(bool active)
        {
            this.creandoSegmento = active;
        }
        
    }
}
