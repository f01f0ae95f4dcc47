/*
 * Drives the opened 100-second test video through console commands and checks play and pause,
 * clamped seeking, speed buttons, the progress dot and bar, and the hiding of controls, cursor and
 * the bar's second button after idle times.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

public class ReproduccionTests : PruebaDeEscena
{
    private static VideoPlayer Video() => Componente<VideoPlayer>("Video");

    [Fact]
    public void AbrirUnaTarjetaReproduceElVideoYCargaSusSegmentos()
    {
        File.WriteAllText(Path.Combine(carpeta, "clase_de_f.json"),
            "{\"segmentos\":[{\"descripcion\":\"Guardado\",\"autor\":\"Autor\",\"inicioSegmento\":30,\"finSegmento\":1,\"correlatividades\":\"\"}]}");

        Iniciar(CargarYAbrir(), O("wait 1"));

        Assert.Null(Host.Find("CargaVideo"));
        Assert.True(Video().isPlaying);
        // Video() writes an mvhd box with timescale 1000 and duration 100000, so the length read
        // is 100 s, saved as 00:01:40.
        Assert.Equal(100, Video().length);
        Assert.Contains("\"duracionDeVideo\": \"00:01:40\"", File.ReadAllText(Path.Combine(carpeta, "dirigidores.json")));
        Assert.Equal("00:00:01", Texto("Contador"));
        Assert.Equal(new[] { "Guardado" }, Descripciones());
    }

    [Fact]
    public void PlayPausaConBotonYEspacioCambiaLosSpritesYMuestraElIcono()
    {
        Iniciar(CargarYAbrir(), O("click PlayPausa"));
        Assert.False(Video().isPlaying);
        Assert.Equal("Play", Componente<Image>("PlayPausa").sprite.name);
        Assert.NotNull(Host.Find("IconoCentral"));

        Hacer("wait 0.6");
        Assert.Null(Host.Find("IconoCentral"));

        Hacer("key Space");
        Assert.True(Video().isPlaying);
        Assert.Equal("Pausa", Componente<Image>("PlayPausa").sprite.name);
    }

    [Fact]
    public void EspacioNoHaceNadaAlCrearUnSegmentoNiEnElMenuDeInicio()
    {
        Iniciar(CargarYAbrir(), O("mouse 1 0", "click CrearSegmento", "key Space"));
        Assert.False(Video().isPlaying);

        // Confirmar resumes playback, so the video still playing after Space in the start menu
        // shows Space did not toggle it there.
        Hacer("click Confirmar", "mouse 2 0", "click Volver", "key Space");
        Assert.NotNull(Host.Find("CargaVideo"));
        Assert.True(Video().isPlaying);
    }

    [Fact]
    public void AvanzarYRetrocederQuedaEntreCeroYElLargo()
    {
        Iniciar(CargarYAbrir(), O("click PlayPausa"));

        // Paused near 0, going back 15 s clamps to 0; then 0 + 5 + 15 - 5 gives 15.
        Hacer("click Menos15");
        Assert.Equal(0, Video().time);
        Hacer("click Mas5", "click Mas15", "click Menos5");
        Assert.Equal(15, Video().time, 3);
        // The six presses end clamped at the 100-second length, and one LeftArrow goes back to 85.
        Hacer("key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow");
        Assert.Equal(100, Video().time);
        Hacer("key LeftArrow");
        Assert.Equal(85, Video().time);
    }

    [Fact]
    public void LasVelocidadesCambianElVideoYElTonoDelAudio()
    {
        Iniciar(CargarYAbrir());
        foreach (var (boton, velocidad) in new[] { ("X1.2", 1.2f), ("X1.5", 1.5f), ("X2", 2f), ("X1", 1f) })
        {
            Hacer("click " + boton);
            Assert.Equal(velocidad, Video().playbackSpeed);
            Assert.Equal(velocidad, Componente<AudioSource>("Audio").pitch);
        }
        // At speed 2, one second of waiting after rewinding to 0 moves the video about two
        // seconds.
        Hacer("click X2", "mouse 1 0", "click PlayPausa", "click Menos15", "click PlayPausa", "wait 1", "click PlayPausa");
        Assert.Equal(2.04, Video().time, 2);
    }

    [Fact]
    public void ElPuntoSigueAlVideoYArrastrarloOPresionarLaBarraBusca()
    {
        Iniciar(CargarYAbrir(), O("wait 10", "mouse 1 0", "click PlayPausa"));
        Assert.Equal("00:00:10", Texto("Contador"));
        // The dot's x maps 0 to 100 s linearly onto -2628 to 1258, a span of 3886.
        Assert.Equal(-2628 + 3886 * Video().time / 100, Host.Find("Punto").transform.localPosition.x, 1);

        Hacer("drag Punto 1943 0");
        Assert.Equal(50, Video().time, 1);
        Assert.Equal("00:00:50", Texto("Contador"));

        // A press with the pointer outside the bar does not seek; after entering the bar the same
        // press seeks to 90 s.
        Hacer("mouse 3497.4 0", "press");
        Assert.Equal(50, Video().time, 1);
        Hacer("enter Barra", "press");
        Assert.Equal(90, Video().time, 1);
    }

    [Fact]
    public void LosControlesSeOcultanQuietosAlReproducirYElCursorALos4Segundos()
    {
        Iniciar(CargarYAbrir(), O("mouse 1 0", "wait 2.1"));
        Assert.Null(Host.Find("Controles"));

        Hacer("mouse 2 0");
        Assert.NotNull(Host.Find("Controles"));
        // The cursor hides between 3.9 and 4.1 s after the last mouse move, while paused controls
        // stay shown.
        Hacer("wait 3.9");
        Assert.True(Cursor.visible);
        Hacer("wait 0.2");
        Assert.False(Cursor.visible);

        Hacer("key Space", "wait 3");
        Assert.NotNull(Host.Find("Controles"));
    }

    [Fact]
    public void ElSegundoBotonSeVeConElPunteroEnLaBarraOEnElY2SegundosDespues()
    {
        Iniciar(O("wait 2.5"));
        Image boton = Componente<Image>("BotonBarra");
        Assert.False(boton.enabled);

        Hacer("enter Barra", "wait 5");
        Assert.True(boton.enabled);
        // After leaving the bar the button stays for about two seconds: shown at 1.9 s, hidden at
        // 2.1 s.
        Hacer("exit Barra", "wait 1.9");
        Assert.True(boton.enabled);
        Hacer("wait 0.2");
        Assert.False(boton.enabled);

        Hacer("enter BotonBarra", "wait 3");
        Assert.True(boton.enabled);
    }

    [Fact]
    public void ElBotonArrastradoSigueAlPunteroConAlfa06()
    {
        // The button ends at (200, 150), the pointer's travel from (100, 100) to (300, 250), and
        // its alpha is 1 once the drag is over.
        Iniciar(O("mouse 100 100", "drag CrearSegmento 300 250"));
        Assert.Equal(new Vector2(200, 150), (Vector2)Host.Find("CrearSegmento").transform.localPosition);
        Assert.Equal(1f, Componente<CanvasGroup>("CrearSegmento").alpha);

        // Calling OnBeginDrag alone leaves the drag open, so the alpha stays at 0.6.
        Componente<DragButton>("CrearSegmento").OnBeginDrag(new PointerEventData { position = new Vector2(300, 250) });
        Assert.Equal(0.6f, Componente<CanvasGroup>("CrearSegmento").alpha);
    }
}
