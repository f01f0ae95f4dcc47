/*
 * Builds and manages video segments and the clickable cards that show them in a menu. A segment is
 * built from the input fields and the current video time and stored in segmentoRepository. Its
 * card is cloned from the Resources prefab "Segmento" under the first child of the object tagged
 * "MenuDeSegmento", and menuSegmentos keeps the list of cards. Filtering and sorting only rebuild
 * the cards, while the repository keeps every segment and is what gets saved. inicializarPorJson
 * loads a list and starts a repeating autosave, which volverAlMenu saves once, cancels and clears.
 * Start has to run first, since it loads the prefab and finds the menu parent.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Sources;
using Sources.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class CreadorDeSegmentos : MonoBehaviour
{
    //------menu de inicio-----------
    public GameObject menuInicial;
    //-------------------------------
    public GameObject menuCreacion; // Referencia al objeto del canvas de creación de segmentos
    /// <summary>
    /// Holds the list of instantiated card objects; instanciarUnSegmento reads it by index to place
    /// the next card and appends each new card to it.
    /// </summary>
    public MenuSegmentos menuSegmentos;
    private GameObject targetMenu;
    /// <summary>
    /// First child of the tagged menu object, set in Start; every card is instantiated as its
    /// child.
    /// </summary>
    private Transform menuDesactivado;

    /// <summary>
    /// Last result of the text filter, rebuilt on every non-empty change of filtroDeBusqueda.
    /// </summary>
    private List<Segmento> segmentosFiltrados;

    public PlayButton playButton;
    public PointReproductor pointReproductor;
    public ContadorDeVideo contadorDeVideo;
    /// <summary>
    /// Both sizes are read once when the component is created and are not updated here, so
    /// instanciarUnSegmento compares against the resolution at that moment.
    /// </summary>
    private float screenWidth = Screen.width;
    private float screenHeight = Screen.height;

    //----datos del segmento asocioadoa la interfaz----------
    private string autor;
    private string descripcion;
    private string correlatividad;
    /// <summary>
    /// Taken from the video time when the segment is created.
    /// </summary>
    private float inicioDelSegmento;
    /// <summary>
    /// Set to 1 at creation and replaced later through finalizarSegmento.
    /// </summary>
    private float finDelSegmento;
    public float idUltimoJason;
    /// <summary>
    /// X position of the newest non-first card, computed from the previous card's world x.
    /// </summary>
    private float posicionX;
    /// <summary>
    /// Index into menuSegmentos' card list of the card the next one is placed after. It stays 0 for
    /// the first card and is raised after each later one, so while cards are only appended it
    /// equals the card count minus one. eliminarSegmento lowers it and DestruirPrefabs resets it to
    /// 0.
    /// </summary>
    public int contadorDeSegmentos;
    /// <summary>
    /// Card count read at the start of the last placement; 0 selects the first-card position.
    /// </summary>
    public int lista;
    private List<GameObject> prefabsSegmentos; 
    
    //--------------------------------------------------
    //--------------Datos de la lista de videos-------
    private string jsonAsociado;
    /// <summary>
    /// Loads segment lists from a path and writes them back; both calls take a path string.
    /// </summary>
    public JsonSaver jsonSaver = new JsonSaver();

    

    //---------------------------------------------------
    public TMP_InputField inputField;
    public TMP_InputField inputFieldCorrelatividad;
    /// <summary>
    /// Each change of its text calls OnFiltroCambiado, registered in Start.
    /// </summary>
    public TMP_InputField filtroDeBusqueda;

    
    /// <summary>
    /// Template loaded in Start. setearTextos writes onto it right before each Instantiate, so
    /// every clone starts with that segment's texts.
    /// </summary>
    private GameObject segmentPrefab;
    private SegmentoRepository segmentoRepository = new SegmentoRepository();

    
    //distancia entre casillas del segmento
    public Vector3 distanciaEntreSegmentos = Vector3.zero;

    /// <summary>
    /// One flag shared by all cards, not kept per segment; it records whether edit fields were last
    /// opened or closed.
    /// </summary>
    public bool intpuTextsDesplegados = false;

    /// <summary>
    /// Set after an empty filter has rebuilt the full list, so further empty-text events do not
    /// rebuild it again.
    /// </summary>
    private bool _yaSeEjecuto = false;
    void Awake()
    {   

    }
    /// <summary>
    /// Order matters: the creation menu is hidden, then the template is loaded, and then the parent
    /// for cards is found. FindGameObjectWithTag returns null when no object has the tag, so the
    /// next line then throws.
    /// </summary>
    void Start()
    {
        menuCreacion.SetActive(false); // Desactiva el objeto al inicio
        segmentPrefab = Resources.Load<GameObject>("Segmento");
        targetMenu = GameObject.FindGameObjectWithTag("MenuDeSegmento");
        menuDesactivado = targetMenu.transform.GetChild(0);
        contadorDeSegmentos = 0;

        filtroDeBusqueda.onValueChanged.AddListener(OnFiltroCambiado);
    }
    void Update(){
        // Enter only creates a segment while the creation menu is visible. crearSegmento hides
        // that menu, so holding or repeating Enter does not add a second one.
        if (Input.GetKeyDown(KeyCode.Return)) { // Si presionan Enter
            if (menuCreacion.activeSelf == true) {
                crearSegmento(jsonAsociado);
                InstanciarSegmento();
            }
        }

        
    }

    public void crearSegmentoPorBoton(){
        crearSegmento(jsonAsociado);
        InstanciarSegmento();
    }

    public void crearMenuCreacionSegmento(){
        ToggleMenu();
    }

    /// <summary>
    /// Opening the menu pauses the video and puts playButton into creation mode; closing it resumes
    /// playback and leaves that mode. The button image is refreshed in both cases.
    /// </summary>
    void ToggleMenu(){
        
        if (menuCreacion.activeSelf == false)
        {
            menuCreacion.SetActive(true);
            playButton.pausarVideo();
            playButton.crearSegmentoTrue();
            
        }
        else
        {
            menuCreacion.SetActive(false);
            playButton.reproducirVideo();
            playButton.crearSegmentoFalse();
        }
        playButton.UpdateButtonImage();
    }
    //este metodo esta para crear un segmento dentro de la lista de segmentos
    public void crearSegmento(string jsonAsociado){
        
        // The input fields are read but not cleared here, so the next creation starts with the
        // same text.
        descripcion = inputField.text;
        correlatividad = inputFieldCorrelatividad.text;
        autor = "Autor";

    
        // The start is the current video time; the end stays at the placeholder 1 until
        // finalizarSegmento sets it.
        inicioDelSegmento = pointReproductor.getVideoTime();
        finDelSegmento = 1;

        Segmento segmento = new Segmento(descripcion, autor, inicioDelSegmento, finDelSegmento, correlatividad);
        
        segmentoRepository.saveSegmento(segmento);

        // Closes the creation menu after saving, toggles play/pause on playButton and clears its
        // creation mode.
        menuCreacion.SetActive(false); 
        playButton.TogglePlayPause(); 
        playButton.crearSegmentoFalse();
    }
    
    //--------Definir en donde se instancia el segmento----------
    public void InstanciarSegmento(){
        
       
        // Relies on the segment just saved by crearSegmento being last in the repository list.
        // Last throws InvalidOperationException on an empty list.
        Segmento ultimoSegmento = segmentoRepository.getSegmentos().Last();
       
        // Texts go onto the template before cloning, so the new card carries them.
        setearTextos(segmentPrefab, ultimoSegmento);
        instanciarUnSegmento(segmentPrefab, ultimoSegmento);
           
        
    }

    /// <summary>
    /// Returns whatever list the repository's getSegmentos gives; eliminarSegmento,
    /// recargarSegmentos and DestruirTodos call Remove and Clear on that list.
    /// </summary>
    public List<Segmento> getSegmentoRepository(){
        return segmentoRepository.getSegmentos() ;
    }

    /// <summary>
    /// Removes the segment in three places: the segment's own eliminarSegmento, the repository list
    /// and the card list through removePrefab.
    /// </summary>
    public void eliminarSegmento(Segmento segmento, string jsonAsociado){
        segmento.eliminarSegmento();

        segmentoRepository.getSegmentos().Remove(segmento);
        menuSegmentos.removePrefab(segmento);

        // Keeps the placement index from going below 0.
        if(contadorDeSegmentos > 0){
            contadorDeSegmentos--;
        }

    }

    //instancia un unico segmento
    private void instanciarUnSegmento(GameObject segmentPrefab, Segmento ultimoSegmento){

        // Steps used for placing cards. At 1920x1080 a new card goes 400 right of the previous
        // card at y 600. At 1366x768 it goes 200 right at y 400. Any other resolution leaves both
        // at 0, so cards stack on the previous x at y 0.
        float metodoPosicionY = 0f; // valor por defecto en caso de que no sea ninguna de las dos opciones
        float metodoPosicionX = 0f; // valor por defecto en caso de que no sea ninguna de las dos opciones

        if (screenHeight == 1080f && screenWidth == 1920f) {
            metodoPosicionY = 400f;
            metodoPosicionX =  600f;

        } else if (screenHeight == 768f && screenWidth == 1366f) {
            metodoPosicionY = 200f;
            metodoPosicionX = 400f;
        }

        GameObject nuevaTarjeta;
        
        // This is the template's RectTransform, not the clone's, so the scale set below changes
        // the template for every later clone.
        RectTransform rectTransform = segmentPrefab.GetComponent<RectTransform>();

        lista = menuSegmentos.getSegmentos().Count;
        

        //si la lista posee algun objeto instanciado, entonces se rubrica el siguiente a partir de ese
        if(lista != 0){
            // Reads the card at contadorDeSegmentos, which while cards are only appended is the
            // latest one. For example, the second card reads index 0 and raises the counter to 1,
            // and the third reads index 1.
            GameObject objetoUltimo = menuSegmentos.getSegmentos()[contadorDeSegmentos];
            // With 1920x1080 and a previous card at world x 500, posicionX is 900 and the card
            // goes to (900, 600, 0).
            posicionX = objetoUltimo.transform.position.x + metodoPosicionY;
            distanciaEntreSegmentos = new Vector3(posicionX, metodoPosicionX, 0);
            
            rectTransform.localScale = new Vector3(0.06265531f, 0.1165326f, 0.1165326f);
            // The position is in world space; menuDesactivado only becomes the parent.
            nuevaTarjeta = Instantiate(segmentPrefab,  distanciaEntreSegmentos, Quaternion.identity, menuDesactivado);
            
            contadorDeSegmentos++; 

        }else{//caso en donde es el primer elemento
            
            // The first card sits above this component's position by metodoPosicionY, which is the
            // horizontal step for later cards. The counter is left at 0 so the second card reads
            // index 0.
            nuevaTarjeta = Instantiate(segmentPrefab,  this.transform.position + new Vector3(0, metodoPosicionY, 0), Quaternion.identity, menuDesactivado);
        }
        

        // The card's root Button is bound to the segment so asignarSegmento can add its click
        // handler; the button must be assigned before that call.
        Button btn = nuevaTarjeta.GetComponent<Button>();
        ultimoSegmento.asignarBoton(btn);


        asignarSegmento(ultimoSegmento);
        // Replaces the template reference with the clone, so later edits through getPrefab reach
        // the live card.
        ultimoSegmento.asignarPrefab(nuevaTarjeta);
        menuSegmentos.setSegmentos(nuevaTarjeta);
    }
    
    private void asignarSegmento(Segmento segmento){
        
        segmento.getBoton().onClick.AddListener(delegate {
            // A click seeks the video to this segment's start.
            pointReproductor.irASegmento(segmento.getInicio());
        });
    }

    /// <summary>
    /// Points each segment at the template, stores the whole list in the repository, then builds
    /// one card per segment in list order.
    /// </summary>
    public void inicializarSegmentos(List<Segmento> segmentoList){
        
        foreach(Segmento segm in segmentoList){
            segm.asignarPrefab(segmentPrefab);
        }
        segmentoRepository.saveSegmento(segmentoList);
        foreach(Segmento segmento in segmentoList){
            setearTextos(segmentPrefab, segmento);
            instanciarUnSegmento(segmentPrefab, segmento);
        }
        
    }

    /// <summary>
    /// Same card building as inicializarSegmentos, but the repository is left untouched; used when
    /// only the visible cards change.
    /// </summary>
    public void inicializarSegmentosFiltrados(List<Segmento> segmentoList){
        
        foreach(Segmento segm in segmentoList){
            segm.asignarPrefab(segmentPrefab);
        }
        foreach(Segmento segmento in segmentoList){
            setearTextos(segmentPrefab, segmento);
            instanciarUnSegmento(segmentPrefab, segmento);
        }
        
    }

    

    
    /// <summary>
    /// guardarSegmentos writes to this field, not to the path passed to inicializarPorJson, so it
    /// has to be set separately.
    /// </summary>
    public void setJsonAsociado(string jsonAsoc){
        jsonAsociado = jsonAsoc;
    }

    public string getJsonAsociado(){
        return jsonAsociado;
    }
    

    /// <summary>
    /// Integer division truncates: 3725 gives 1 hour, 125 % 3600 / 60 gives 2 minutes and 3725 % 60
    /// gives 5 seconds, so the result is 01:02:05.
    /// </summary>
    private string ConvertirIntAHoraMinutoSegundo(int tiempoEnSegundos) {
        int horas = tiempoEnSegundos / 3600;
        int minutos = (tiempoEnSegundos % 3600) / 60;
        int segundos = tiempoEnSegundos % 60;
        
        return string.Format("{0:D2}:{1:D2}:{2:D2}", horas, minutos, segundos);
    }

    //usado en la instanciacion de los prefabs
    private void setearTextos(GameObject segmentPrefab, Segmento ultimoSegmento){

        // Only an empty array is skipped. Any non-empty one is indexed up to 4, so the object
        // needs at least five TextMeshProUGUI children in the order id, description, start, end,
        // correlatividades.
        TextMeshProUGUI[] textoModificable = segmentPrefab.GetComponentsInChildren<TextMeshProUGUI>();

        // Casting to int drops fractions, so a start of 75.8 shows as 00:01:15.
        string tiempoIn = ConvertirIntAHoraMinutoSegundo((int)ultimoSegmento.getInicio());
        string tiempoFin = ConvertirIntAHoraMinutoSegundo((int)ultimoSegmento.getFin());

        if(textoModificable.Length != 0){
            textoModificable[0].text =  ultimoSegmento.getId().ToString();
            textoModificable[1].text = ultimoSegmento.getDescripcion();
            textoModificable[2].text = tiempoIn;
            textoModificable[3].text = tiempoFin;
            textoModificable[4].text = ultimoSegmento.getCorrelatividades();
        }
    }

    //crea el boton auxiliar para editar la interfaz
    public void cambiarAEdicionLosPrefabs(Segmento segmento){

        // Child 7 of the card's first child is the same confirm button that
        // activarIngresoDeDescYCorr shows and hides.
        GameObject segmentPrefab = segmento.getPrefab();
        GameObject hijoprefab = segmentPrefab.transform.GetChild(0).gameObject;
        GameObject botonEditorClick = hijoprefab.transform.GetChild(7).gameObject;

        //si se toca el segmento tambien se activa ingresar descripcion y correlatividades
        ToggleDescYCorr(segmento);

        // A listener is added on every call to this method.
        botonEditorClick.GetComponent<Button>().onClick.AddListener(delegate {
            setDescripcionyCorrelatividad(segmento);            
        });
            
    }

    //metodo que activa los input para el nuevo valor de ingresar correlatividades y descripcion en la interfaz del segmento
    public void activarIngresoDeDescYCorr( Segmento segmento, bool activacion){
        
        GameObject segmentPrefab = segmento.getPrefab();
        GameObject hijoprefab = segmentPrefab.transform.GetChild(0).gameObject;

        // Children 5 and 6 hold the description and correlatividades inputs, and child 7 is the
        // confirm button; all three are shown or hidden together.
        GameObject campoDescripcion = hijoprefab.transform.GetChild(5).gameObject;
        GameObject campoCorrelatividades = hijoprefab.transform.GetChild(6).gameObject;
        GameObject botonConfirmar = hijoprefab.transform.GetChild(7).gameObject;


        campoDescripcion.SetActive(activacion);
        campoCorrelatividades.SetActive(activacion);
        botonConfirmar.SetActive(activacion);
        intpuTextsDesplegados = activacion;

        // Tells playButton whether edit mode is on.
        playButton.modoEdicionActivo(activacion);

    }
    //alterna las descripciones y correlatividades
    private void ToggleDescYCorr(Segmento segmento){

        // Because the flag is shared, the direction depends on the last change made on any card,
        // not on this segment's own fields.
        if(intpuTextsDesplegados){
            activarIngresoDeDescYCorr(segmento, false);
        }else{
            activarIngresoDeDescYCorr(segmento, true);
        }

    }

    public void setDescripcionyCorrelatividad(Segmento segmento){

        GameObject segmentPrefab = segmento.getPrefab();
        GameObject hijoprefab = segmentPrefab.transform.GetChild(0).gameObject;

        GameObject campoDescripcion = hijoprefab.transform.GetChild(5).gameObject;
        GameObject campoCorrelatividades = hijoprefab.transform.GetChild(6).gameObject;

        TMP_InputField inputDescripcion = campoDescripcion.GetComponentInChildren<TMP_InputField>();
        TMP_InputField inputCorrelatividades = campoCorrelatividades.GetComponentInChildren<TMP_InputField>();

        string descripcion = inputDescripcion.text;
        string correlatividades = inputCorrelatividades.text;
        
        // Blank or whitespace-only input keeps the old value; for example, "   " leaves the
        // description unchanged.
        if(!string.IsNullOrWhiteSpace(descripcion)){
            segmento.setDescripcion(descripcion);
        }

        if(!string.IsNullOrWhiteSpace(correlatividades)){      
            segmento.setCorrelatividades(correlatividades);
        }

        // getPrefab now returns the live clone, so its texts are rewritten in place.
        setearTextos(segmento.getPrefab(), segmento);
        activarIngresoDeDescYCorr(segmento, false);

        // Cleared so the next edit starts with empty fields.
        inputDescripcion.text = "";
        inputCorrelatividades.text = ""; 
        

    }

    //recarga los segmentos en el menu de seegmentos, un refresco
    public void recargarSegmentos(List<Segmento> segmentos){

        // Clears the list the repository gives, saves the new list into it, then rebuilds the
        // cards from that same list.
        segmentoRepository.getSegmentos().Clear();
        segmentoRepository.saveSegmento(segmentos);
        filtrarSegmentos(segmentos);
    }

    //funcion que filtra en cualquiere momento los segmentos que ya existen en la lista de segmentos
    public void filtrarSegmentos(List<Segmento> segmentosAfiltrar){

        // The cards are destroyed and the card list emptied before rebuilding, so the count is 0
        // and the first card goes back to the base position.
        DestruirPrefabs();
        menuSegmentos.getSegmentos().Clear();
        inicializarSegmentosFiltrados(segmentosAfiltrar);
    }

    public void filtrarPorTiempo(){
        // Only the cards are reordered; OrderBy builds a new sequence, so repository order and
        // what gets saved are unchanged.
        filtrarSegmentos(listaporTiempo());
    }

    private List<Segmento> listaporTiempo(){

        List<Segmento> listaSegs = getSegmentoRepository();
        //se ordena la lista
        var listaSegmentsOrdenada = listaSegs.OrderBy(segmento => segmento.inicioSegmento);
        //y se vuelve a convertir a lista
        return listaSegmentsOrdenada.ToList();
    }

    public void volverAlMenu(){
        //se guardan los segmentos antes de vaciar la lista, y ningun guardado posterior escribe la lista vacia
        guardarSegmentos();
        // Stops the repeating save started in inicializarPorJson.
        CancelInvoke("guardarSegmentos");
        jsonAsociado = null;
        // Destroys the cards and empties both the repository list and the card list.
        DestruirTodos();
        menuInicial.SetActive(true);
    }

    private void DestruirTodos(){
        DestruirPrefabs();
        segmentoRepository.getSegmentos().Clear();
        menuSegmentos.getSegmentos().Clear();
    }

    private void DestruirPrefabs(){
        
        foreach (var prefab in menuSegmentos.getSegmentos())
        {
            // Entries already destroyed compare equal to null in Unity and are skipped. The
            // counter is reset only when at least one live card exists.
            if(prefab != null){
                Destroy(prefab);
                contadorDeSegmentos = 0;
                
            }
        }
        
        
    }

    public void finalizarSegmento(Segmento segmento, float tiempoFinal){

        GameObject hijoprefab = segmento.getPrefab().transform.GetChild(0).gameObject;
        // Child 3 of the card's first child is the end-time text, the same element setearTextos
        // fills at index 3.
        GameObject campoFin = hijoprefab.transform.GetChild(3).gameObject;

        TMP_Text textoFinal = campoFin.GetComponent<TMP_Text>();

        segmento.setFin(tiempoFinal);
        // For example, a tiempoFinal of 3725.9 is truncated to 3725 and shows as 01:02:05.
        string tiempoFin = ConvertirIntAHoraMinutoSegundo((int)tiempoFinal);
        textoFinal.text = tiempoFin;
        setearTextos(segmento.getPrefab(), segmento);
    }

    //el jsonasociado es llamado desde la pantalla de carga de la comision
    //le pasa la ruta tanto de los videos como del json
    public void inicializarPorJson(string jsonAsociado){
        // Loads from the path argument; the field jsonAsociado that saving uses is not changed
        // here.
        List<Segmento> listSegm = jsonSaver.LoadFromJson(jsonAsociado);
        inicializarSegmentos(listSegm);

        // First save after 2 seconds, then every 300 seconds until CancelInvoke in volverAlMenu.
        InvokeRepeating("guardarSegmentos",2f,300f);
        
    }
    //guarda los datos en modo temporal
    public void guardarSegmentos(){
        // Saves the full repository list, not the filtered cards, so an active filter does not
        // drop segments from the file.
        jsonSaver.SaveToJson(segmentoRepository.getSegmentos(), jsonAsociado);
    }
    //guarda los datos finales en la salida de la aplicacion
    void OnApplicationQuit(){
        guardarSegmentos();
    }
    /// <summary>
    /// Typing "ab" builds cards for the matches and clears _yaSeEjecuto; deleting back to "" then
    /// rebuilds all segments once and sets it. Later empty-text events do nothing until some text
    /// is typed again.
    /// </summary>
    private void OnFiltroCambiado(string texto){


        if (string.IsNullOrEmpty(texto)){
            if(!_yaSeEjecuto)
            {
                filtrarSegmentos(getSegmentoRepository());
                _yaSeEjecuto = true;
            }
        }
        else
        {
            segmentosFiltrados = SegmentoFilter.FiltrarPorCoincidencia(getSegmentoRepository(), texto);
            filtrarSegmentos(segmentosFiltrados);
            _yaSeEjecuto = false;
        }

    }

}
