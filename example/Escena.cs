// La parte de Unity: arma en código la escena y los prefabs "Segmento" y "Dirigidor", y lee las órdenes del
// usuario (clics, teclas, puntero) desde la entrada estándar. Los sprites son marcadores en blanco.
using Sources;
using Sources.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Video;

public static class Escena
{
    /// <summary>
    /// Construir must run before the first Host.Frame, because that frame sends Awake and Start to
    /// every behaviour, and they need the fields wired at the end of Construir. The show command
    /// then prints only the CargaVideo subtree before the command loop starts.
    /// </summary>
    public static void Main()
    {
        Construir();
        Host.Frame();
        Host.Command("show CargaVideo");
        Host.Run();
    }

    public static void Construir()
    {
        // Reset empties the roots, the pending invokes, the pointer state and the registered
        // prefabs, so a second call builds the scene afresh rather than beside the old one.
        Host.Reset();
        // Both prefabs are built as roots, and RegisterPrefab takes them back out of the scene.
        // They get no frames and are reached only through Resources.Load, by the names "Segmento"
        // and "Dirigidor".
        Host.RegisterPrefab(PrefabSegmento());
        Host.RegisterPrefab(PrefabDirigidor());
        // The two sprites are bare named markers; PlayButton receives them below as its play and
        // pause images.
        var play = new Sprite { name = "Play" };
        var pausa = new Sprite { name = "Pausa" };

        // Camera.main looks up the MainCamera tag, so without it that property gives null.
        var camara = new GameObject("Main Camera") { tag = "MainCamera" };
        camara.AddComponent<Camera>();
        var canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();

        // Sistema carries the behaviours that have no view of their own; each gets its references
        // in the wiring block at the end.
        GameObject sistema = Objeto("Sistema", canvas);
        var playButton = sistema.AddComponent<PlayButton>();
        var fowardAndBackward = sistema.AddComponent<FowardAndBackward>();
        var creadorDeSegmentos = sistema.AddComponent<CreadorDeSegmentos>();
        var menuSegmentos = sistema.AddComponent<MenuSegmentos>();
        var filtros = sistema.AddComponent<Filtros>();
        // No reference to ControlDeVelocidad is kept, because the speed buttons call its static
        // methods and pass the VideoPlayer themselves.
        sistema.AddComponent<ControlDeVelocidad>();

        // la vista del video y el menu de segmentos son los dos hijos de un mismo padre
        GameObject pantalla = Objeto("Pantalla", canvas);
        GameObject video = Objeto("Video", pantalla);
        video.tag = "VideoTag";
        // VideoController finds its player with GetComponent on its own object, so the VideoPlayer
        // must sit on this same object.
        var videoPlayer = video.AddComponent<VideoPlayer>();
        var videoController = video.AddComponent<VideoController>();
        var hoverRawImage = video.AddComponent<HoverRawImage>();
        Objeto("Audio", video).AddComponent<AudioSource>();

        GameObject menuDeSegmento = Objeto("MenuDeSegmento", pantalla);
        menuDeSegmento.tag = "MenuDeSegmento";
        Objeto("Tarjetas", menuDeSegmento);
        Boton("Ocultar", menuDeSegmento, menuSegmentos.OcultarMenuSegmento);
        Boton("ModoBorrar", menuDeSegmento, menuSegmentos.ToggleModeBorrar);
        // The edit-mode button is kept so MenuSegmentos can receive it as botonModoEdicion.
        Button modoEdicion = Boton("ModoEdicion", menuDeSegmento, menuSegmentos.ToggleModoEdicion);
        Boton("OrdenarPorTiempo", menuDeSegmento, creadorDeSegmentos.filtrarPorTiempo);
        Boton("FiltrosPorTiempo", menuDeSegmento, filtros.filtrarPorTiempo);
        Boton("SegmentosIzquierda", menuDeSegmento, menuSegmentos.desplazarIzquierda);
        Boton("SegmentosDerecha", menuDeSegmento, menuSegmentos.desplazarDerecha);
        TMP_InputField filtro = Entrada("Filtro", menuDeSegmento);

        GameObject controles = Objeto("Controles", canvas);
        Button playPausa = Boton("PlayPausa", controles, playButton.TogglePlayPause);
        GameObject iconoCentral = Objeto("IconoCentral", controles);
        iconoCentral.AddComponent<Image>();
        Boton("Menos5", controles, fowardAndBackward.SeekBackward5);
        Boton("Mas5", controles, fowardAndBackward.SeekForward5);
        Boton("Menos15", controles, fowardAndBackward.SeekBackward15);
        Boton("Mas15", controles, fowardAndBackward.SeekForward15);
        // Each lambda captures the local videoPlayer, so the speed change goes to the player on
        // the Video object.
        Boton("X1", controles, () => ControlDeVelocidad.SpeedX1(videoPlayer));
        Boton("X1.2", controles, () => ControlDeVelocidad.SpeedX12(videoPlayer));
        Boton("X1.5", controles, () => ControlDeVelocidad.SpeedX15(videoPlayer));
        Boton("X2", controles, () => ControlDeVelocidad.SpeedX2(videoPlayer));
        Boton("CrearSegmento", controles, creadorDeSegmentos.crearMenuCreacionSegmento).gameObject.AddComponent<DragButton>();
        Boton("MostrarSegmentos", controles, menuSegmentos.MostrarMenuSegmento);
        // These lambdas read creadorDeSegmentos.pointReproductor when clicked, not now, because
        // that field is only assigned further down.
        Boton("Anterior", controles, () => creadorDeSegmentos.pointReproductor.irAAntterior());
        Boton("Siguiente", controles, () => creadorDeSegmentos.pointReproductor.irASiguienteSegmento());
        Boton("Volver", controles, creadorDeSegmentos.volverAlMenu);
        // la barra tiene su propio Canvas: el punto y el clic se miden desde ella, de x=0 (inicio) a x=3886 (fin)
        GameObject barra = Objeto("Barra", controles, 2628, 100);
        barra.AddComponent<Image>();
        // The bar's own Canvas becomes PointReproductor.targetCanvas.
        var canvasBarra = barra.AddComponent<Canvas>();
        var hoverController = barra.AddComponent<HoverController>();
        GameObject punto = Objeto("Punto", barra);
        punto.AddComponent<Image>();
        var pointReproductor = punto.AddComponent<PointReproductor>();
        // BotonBarra does nothing on click itself; it is handed to HoverController as
        // segundoBoton.
        Button botonBarra = Boton("BotonBarra", barra, () => { });
        var contador = Objeto("Contador", controles).AddComponent<TextMeshProUGUI>();

        GameObject menuCreacion = Objeto("MenuCreacion", canvas);
        TMP_InputField descripcion = Entrada("Descripcion", menuCreacion);
        TMP_InputField correlatividades = Entrada("Correlatividades", menuCreacion);
        Boton("Confirmar", menuCreacion, creadorDeSegmentos.crearSegmentoPorBoton);

        GameObject cargaVideo = Objeto("CargaVideo", canvas);
        cargaVideo.tag = "CargaVideo";
        var exploradorDeArchivos = cargaVideo.AddComponent<ExploradorDeArchivos>();
        var creadorDeDirigidores = cargaVideo.AddComponent<CreadorDeDirigidores>();
        var desplazamientoMenuInicio = cargaVideo.AddComponent<DesplazamientoMenuInicio>();
        // CreadorDeDirigidores.HandleInputSubmit reads this field for the name of a newly loaded
        // video.
        creadorDeDirigidores.campoNombre = Entrada("NombreVideo", cargaVideo);
        Boton("CargarVideo", cargaVideo, exploradorDeArchivos.readVideo);
        Boton("InicioIzquierda", cargaVideo, desplazamientoMenuInicio.desplazarIzquierda);
        Boton("InicioDerecha", cargaVideo, desplazamientoMenuInicio.desplazarDerecha);

        // From here on every object exists, so references can point anywhere, and all of this runs
        // before the first frame, so each Awake and Start already sees them.
        playButton.buttonImage = playPausa.image;
        playButton.buttonGameObject = iconoCentral;
        playButton.playSprite = play;
        playButton.pauseSprite = pausa;

        creadorDeSegmentos.menuInicial = cargaVideo;
        creadorDeSegmentos.menuCreacion = menuCreacion;
        creadorDeSegmentos.menuSegmentos = menuSegmentos;
        creadorDeSegmentos.playButton = playButton;
        creadorDeSegmentos.pointReproductor = pointReproductor;
        // ContadorDeVideo is added to Sistema here and reached only through CreadorDeSegmentos.
        creadorDeSegmentos.contadorDeVideo = sistema.AddComponent<ContadorDeVideo>();
        creadorDeSegmentos.inputField = descripcion;
        creadorDeSegmentos.inputFieldCorrelatividad = correlatividades;
        creadorDeSegmentos.filtroDeBusqueda = filtro;

        menuSegmentos.playButton = playButton;
        menuSegmentos.menuSegmento = menuDeSegmento;
        menuSegmentos.pointReproductor = pointReproductor;
        menuSegmentos.creadorDeSegmentos = creadorDeSegmentos;
        menuSegmentos.botonModoEdicion = modoEdicion;

        filtros.menuSegmentos = menuSegmentos;
        filtros.creadorDeSegmentos = creadorDeSegmentos;

        hoverRawImage.objectToShow = controles;
        hoverRawImage.videoController = videoController;

        hoverController.primeraImagen = barra;
        hoverController.segundoBoton = botonBarra;

        pointReproductor.menuSegmentos = menuSegmentos;
        pointReproductor.creadorDeSegmentos = creadorDeSegmentos;
        pointReproductor.videoController = videoController;
        pointReproductor.counterText = contador;
        pointReproductor.targetCanvas = canvasBarra;
        pointReproductor.hoverController = hoverController;

        // CreadorDeDirigidores.Awake subscribes to the VideoPlayer through
        // exploradorDeArchivos.videoController, so this assignment has to come before the first
        // frame.
        exploradorDeArchivos.videoController = videoController;
        exploradorDeArchivos.creadorDeDirigidores = creadorDeDirigidores;
        exploradorDeArchivos.creadorDeSegmentos = creadorDeSegmentos;
    }

    // Tarjeta de segmento: en su hijo 0, id, descripcion, inicio, fin, correlatividades, las dos entradas de edicion,
    // el boton que confirma la edicion y el icono de edicion (estos cuatro inactivos).
    private static GameObject PrefabSegmento()
    {
        // The card root is a button with a no-op action and no parent, so it starts as a scene
        // root until RegisterPrefab removes it.
        GameObject segmento = Boton("Segmento", null, () => { }).gameObject;
        GameObject contenido = Objeto("Contenido", segmento);
        // The texts are created in this fixed order, so they are Contenido's first five children
        // and come first in any search of the card's children.
        foreach (string nombre in new[] { "TextoId", "TextoDescripcion", "TextoInicio", "TextoFin", "TextoCorrelatividades" })
        {
            Objeto(nombre, contenido).AddComponent<TextMeshProUGUI>();
        }
        Entrada("EditarDescripcion", contenido).gameObject.SetActive(false);
        Entrada("EditarCorrelatividades", contenido).gameObject.SetActive(false);
        Boton("ConfirmarEdicion", contenido, () => { }).gameObject.SetActive(false);
        GameObject iconoEdicion = Objeto("IconoEdicion", contenido);
        iconoEdicion.AddComponent<Image>().sprite = new Sprite { name = "Editar" };
        iconoEdicion.SetActive(false);
        return segmento;
    }

    private static GameObject PrefabDirigidor()
    {
        // Nombre must come before Duracion, because CreadorDeDirigidores.setearTextos writes the
        // name to the first TextMeshProUGUI among the card's children and the duration to the
        // second.
        GameObject dirigidor = Boton("Dirigidor", null, () => { }).gameObject;
        Objeto("Nombre", dirigidor).AddComponent<TextMeshProUGUI>();
        Objeto("Duracion", dirigidor).AddComponent<TextMeshProUGUI>();
        return dirigidor;
    }

    /// <summary>
    /// A null parent leaves the object a scene root; x and y are local, so they offset it from its
    /// parent, as with the bar's (2628, 100) under Controles.
    /// </summary>
    private static GameObject Objeto(string nombre, GameObject padre, float x = 0, float y = 0)
    {
        var objeto = new GameObject(nombre);
        objeto.transform.SetParent(padre?.transform);
        objeto.transform.localPosition = new Vector3(x, y, 0);
        return objeto;
    }

    /// <summary>
    /// Every button gets an Image, and its action becomes an onClick listener, which is what the
    /// host's click command invokes.
    /// </summary>
    private static Button Boton(string nombre, GameObject padre, UnityAction accion)
    {
        GameObject objeto = Objeto(nombre, padre);
        objeto.AddComponent<Image>();
        var boton = objeto.AddComponent<Button>();
        boton.onClick.AddListener(accion);
        return boton;
    }

    /// <summary>
    /// The input field gets no child text objects; callers use its text property directly.
    /// </summary>
    private static TMP_InputField Entrada(string nombre, GameObject padre)
    {
        return Objeto(nombre, padre).AddComponent<TMP_InputField>();
    }
}
