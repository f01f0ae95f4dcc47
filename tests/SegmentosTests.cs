/*
 * Checks segments of an opened video through console commands: creating them from the pause menu,
 * the card menu with its jump, next, previous, delete and edit modes, filtering and time sorting,
 * saving every 300 s and on leaving or quitting, renumbering on reload, and scrolling of both card
 * menus. Each test builds the scene with Iniciar and keeps acting on it with Hacer.
 */
using System.IO;
using System.Linq;
using Sources;
using Sources.Scripts;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class SegmentosTests : PruebaDeEscena
{
    private static VideoPlayer Video() => Componente<VideoPlayer>("Video");
    private static CreadorDeSegmentos Creador() => Componente<CreadorDeSegmentos>("Sistema");
    private string Guardado() => File.ReadAllText(Path.Combine(carpeta, "clase_de_f.json"));

    [Fact]
    public void CrearSegmentosPausaYLaTarjetaMuestraSusDatos()
    {
        // Wait 5 gives the segment a start of 00:00:05, and opening the creation menu pauses the
        // video.
        Iniciar(CargarYAbrir(), O("wait 5", "mouse 1 0", "click CrearSegmento"));
        Assert.NotNull(Host.Find("MenuCreacion"));
        Assert.False(Video().isPlaying);

        Hacer("type Descripcion Introduccion", "type Correlatividades Tema 1", "click Confirmar");
        Assert.True(Video().isPlaying);
        Assert.Null(Host.Find("MenuCreacion"));
        // The card's texts in order are id, description, start, end and correlatividades.
        Assert.Equal(new[] { "1", "Introduccion", "00:00:05", "00:00:01", "Tema 1" },
            Host.Find("Contenido").GetComponentsInChildren<TMPro.TMP_Text>().Select(t => t.text));

        // Return confirms like the button, and the second segment gets id 2.
        Hacer("mouse 2 0", "click CrearSegmento", "type Descripcion Newton", "key Return");
        Assert.Equal(new[] { "Introduccion", "Newton" }, Descripciones());
        Assert.Equal("2", Texto("TextoId#2"));
    }

    [Fact]
    public void ElMenuSeMuestraYOcultaYUnaTarjetaVaASuInicio()
    {
        Iniciar(CargarYAbrir(), CrearSegmento("A"), O("wait 10", "mouse 9 0", "click PlayPausa", "click MostrarSegmentos"));
        // Showing the menu puts MenuDeSegmento at sibling index 1; Escape, a card click and
        // Ocultar each bring it back to 0.
        Assert.Equal(1, Host.Find("MenuDeSegmento").transform.GetSiblingIndex());
        Hacer("key Escape");
        Assert.Equal(0, Host.Find("MenuDeSegmento").transform.GetSiblingIndex());

        Hacer("click MostrarSegmentos", "click Segmento(Clone)");
        Assert.Equal(Creador().getSegmentoRepository()[0].getInicio(), Video().time, 3);
        Assert.Equal(0, Host.Find("MenuDeSegmento").transform.GetSiblingIndex());
        Hacer("click MostrarSegmentos", "click Ocultar");
        Assert.Equal(0, Host.Find("MenuDeSegmento").transform.GetSiblingIndex());
    }

    [Fact]
    public void SiguienteYAnteriorEnLosExtremosYAntesDelPrimero()
    {
        Iniciar(CargarYAbrir(), O("key RightArrow"), CrearSegmento("A"), O("key RightArrow"), CrearSegmento("B"),
            O("key RightArrow"), CrearSegmento("C"), O("mouse 9 0", "click PlayPausa"));
        // Each RightArrow before creating moves the time on, so the starts of A, B and C increase.
        float[] inicios = Creador().getSegmentoRepository().Select(s => s.getInicio()).ToArray();

        double pausa = Video().time;
        // Paused after C's start, Siguiente finds no later segment and leaves the time, and
        // Anterior goes to B rather than to C's own start.
        Hacer("click Siguiente");
        Assert.Equal(pausa, Video().time);
        Hacer("click Anterior");
        Assert.Equal(inicios[1], Video().time, 3);
        Hacer("click Anterior", "click Anterior");
        Assert.Equal(inicios[0], Video().time, 3);
        Hacer("click Siguiente");
        Assert.Equal(inicios[1], Video().time, 3);

        // antes del primer segmento, siguiente lleva al último
        Hacer("click Menos15", "click Menos15", "click Siguiente");
        Assert.Equal(inicios[2], Video().time, 3);
    }

    [Fact]
    public void ModoBorrarPoneRojasLasTarjetasYBorraLaTocada()
    {
        Iniciar(CargarYAbrir(), CrearSegmento("A"), CrearSegmento("B"), CrearSegmento("C"), O("wait 3", "click ModoBorrar"));
        // Delete mode tints the cards red, checked here on the third.
        Assert.Equal(new Color(1.0f, 0.6157f, 0.6157f, 1.0f), Componente<Image>("Segmento(Clone)#3").color);

        Hacer("click Segmento(Clone)#2");
        Assert.Equal(new[] { "A", "C" }, Descripciones());
        // The removal reaches the file only with the next 300-second save.
        Assert.Contains("\"B\"", Guardado());
        Hacer("wait 300");
        Assert.DoesNotContain("\"B\"", Guardado());
        Assert.Contains("\"C\"", Guardado());
    }

    [Fact]
    public void LosIdsSiguenTrasBorrarYVuelvenAEmpezarAlRecargar()
    {
        Iniciar(CargarYAbrir(), CrearSegmento("A"), CrearSegmento("B"), CrearSegmento("C"),
            O("click ModoBorrar", "click Segmento(Clone)#2", "click ModoBorrar"), CrearSegmento("D"));
        // Ids keep counting after a delete, so A, C and D show 1, 3 and 4; after quitting and
        // reopening they are renumbered 1 to 3.
        Assert.Equal(new[] { "1", "3", "4" }, Enumerable.Range(1, 3).Select(i => Texto("TextoId#" + i)));

        Host.Quit();
        Iniciar(O("click Dirigidor(Clone)"));
        Assert.Equal(new[] { "A", "C", "D" }, Descripciones());
        Assert.Equal(new[] { "1", "2", "3" }, Enumerable.Range(1, 3).Select(i => Texto("TextoId#" + i)));
    }

    [Fact]
    public void ModoEdicionCambiaLoIngresadoYDejaLoVacio()
    {
        Iniciar(CargarYAbrir(), CrearSegmento("A", "Tema 1"), O("click ModoEdicion"));
        Assert.Equal(new Color(0.7294f, 1.0f, 0.7451f, 1.0f), Componente<Image>("Segmento(Clone)").color);
        Assert.NotNull(Host.Find("IconoEdicion"));

        // Only the description is typed, and the empty correlatividades field keeps its old value.
        Hacer("click Segmento(Clone)", "type EditarDescripcion Nueva", "click ConfirmarEdicion");
        Assert.Equal("Nueva", Texto("TextoDescripcion"));
        Assert.Equal("Tema 1", Texto("TextoCorrelatividades"));
        Assert.Null(Host.Find("EditarDescripcion"));
    }

    [Fact]
    public void LaBusquedaMiraDescripcionYCorrelatividadesSinMayusculas()
    {
        Iniciar(CargarYAbrir(), CrearSegmento("Introduccion", "Tema 1"), CrearSegmento("Leyes de Newton"), CrearSegmento("Energia", "newton"));

        // NEWTON matches Leyes de Newton by description and Energia by its correlatividades
        // newton, ignoring case, the rule SegmentoFilter applies; an empty filter lists all in
        // creation order.
        Hacer("type Filtro NEWTON");
        Assert.Equal(new[] { "Leyes de Newton", "Energia" }, Descripciones());
        Hacer("type Filtro zzz");
        Assert.Empty(Descripciones());
        Hacer("type Filtro ");
        Assert.Equal(new[] { "Introduccion", "Leyes de Newton", "Energia" }, Descripciones());
    }

    [Fact]
    public void AmbosBotonesOrdenanElMenuPorTiempo()
    {
        // Tarde is made after a forward jump and Temprano after going back, so creation order is
        // the reverse of time order.
        Iniciar(CargarYAbrir(), O("key RightArrow"), CrearSegmento("Tarde"), O("key LeftArrow"), CrearSegmento("Temprano"));
        Assert.Equal(new[] { "Tarde", "Temprano" }, Descripciones());

        Hacer("click OrdenarPorTiempo");
        Assert.Equal(new[] { "Temprano", "Tarde" }, Descripciones());
        // Filtering and then clearing returns to creation order, dropping the sort, while
        // FiltrosPorTiempo sorts by time too.
        Hacer("type Filtro a", "type Filtro ");
        Assert.Equal(new[] { "Tarde", "Temprano" }, Descripciones());
        Hacer("click FiltrosPorTiempo");
        Assert.Equal(new[] { "Temprano", "Tarde" }, Descripciones());
    }

    [Fact]
    public void FinalizarSegmentoPoneElFinYSuTexto()
    {
        Iniciar(CargarYAbrir(), CrearSegmento("A"));
        Segmento segmento = Creador().getSegmentoRepository()[0];

        // 75.5 s shows as 00:01:15, with the half second dropped.
        Creador().finalizarSegmento(segmento, 75.5f);

        Assert.Equal(75.5f, segmento.getFin());
        Assert.Equal("00:01:15", Texto("TextoFin"));
    }

    [Fact]
    public void LosSegmentosSeGuardanCada300SegundosYAlSalirYSeCarganDeNuevo()
    {
        // A, created 3 s in, is not saved until the 300-second save, and Quit writes B, created
        // after that save.
        Iniciar(CargarYAbrir(), O("wait 3"), CrearSegmento("A"));
        Assert.DoesNotContain("\"A\"", Guardado());
        Hacer("wait 300");
        Assert.Contains("\"A\"", Guardado());

        Hacer(CrearSegmento("B"));
        Host.Quit();
        Assert.Contains("\"B\"", Guardado());

        Iniciar(O("click Dirigidor(Clone)"));
        Assert.Equal(new[] { "A", "B" }, Descripciones());
    }

    [Fact]
    public void VolverAlMenuGuardaQuitaLasTarjetasYNoPierdeNada()
    {
        // Volver saves at once and clears the cards, and later waits and Quit keep A.
        Iniciar(CargarYAbrir(), CrearSegmento("A"), O("mouse 9 0", "click Volver"));
        Assert.NotNull(Host.Find("CargaVideo"));
        Assert.Empty(Descripciones());
        Assert.Contains("\"A\"", Guardado());

        Hacer("wait 400");
        Host.Quit();
        Assert.Contains("\"A\"", Guardado());
        Hacer("click Dirigidor(Clone)");
        Assert.Equal(new[] { "A" }, Descripciones());
    }

    [Fact]
    public void ElMenuDeSegmentosSeDesplazaHastaQueLaUltimaTarjetaLlegaAlCentro()
    {
        Iniciar(CargarYAbrir(), CrearSegmento("A"), CrearSegmento("B"), CrearSegmento("C"), CrearSegmento("D"), CrearSegmento("E"));
        Transform ultima = Host.Find("Segmento(Clone)#5").transform;
        // With five cards the last sits at x 1600, right of the 1056 the helper checks against.
        Assert.Equal(1600, ultima.position.x);

        DesplazarHastaElCentro(ultima, "SegmentosDerecha", "SegmentosIzquierda");
    }

    [Fact]
    public void ElMenuDeInicioSeDesplazaSobreLasTarjetasDeVideos()
    {
        Iniciar(O("click CargarVideo", Video("a.mp4"), "click CargarVideo", Video("b.mp4"), "click CargarVideo", Video("c.mp4")));
        Transform ultima = Host.Find("Dirigidor(Clone)#3").transform;
        Assert.Equal(1100, ultima.position.x);

        DesplazarHastaElCentro(ultima, "InicioDerecha", "InicioIzquierda");
    }

    // La última tarjeta va a la izquierda hasta pasar el centro y ahí se detiene; con el otro botón vuelve.
    private static void DesplazarHastaElCentro(Transform ultima, string derecha, string izquierda)
    {
        // One click and 2 s of scrolling bring the last card left of 1056; a second click leaves
        // it in place, and the other button moves it back right.
        Hacer("click " + derecha, "wait 2");
        float movida = ultima.position.x;
        Assert.True(movida < 1056);
        Hacer("click " + derecha, "wait 2");
        Assert.Equal(movida, ultima.position.x);
        Hacer("click " + izquierda, "wait 2");
        Assert.True(ultima.position.x > movida);
    }

    [Fact]
    public void JsonSaverDevuelveListasVaciasSiFaltaElArchivoOEstaRoto()
    {
        var jsonSaver = new JsonSaver();
        // A missing file yields empty lists for both segments and video cards.
        Assert.Empty(jsonSaver.LoadFromJson("falta.json"));
        Assert.Empty(jsonSaver.CargarDirigidores());

        File.WriteAllText(Path.Combine(carpeta, "roto.json"), "{\"segmentos\": [ {");
        File.WriteAllText(Path.Combine(carpeta, "dirigidores.json"), "no es json");
        // Truncated JSON and non-JSON text also give empty lists rather than an error.
        Assert.Empty(jsonSaver.LoadFromJson("roto.json"));
        Assert.Empty(jsonSaver.CargarDirigidores());
    }
}
