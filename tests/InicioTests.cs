/*
 * Checks the start menu of saved videos: loading a file through the console file panel, how a card
 * is named and which JSON file it gets, and that a cancelled or missing path loads nothing.
 */
using System.IO;
using Sources;
using Xunit;

public class InicioTests : PruebaDeEscena
{
    [Fact]
    public void ElMenuDeInicioListaLosVideosGuardadosConNombreYDuracion()
    {
        // The first run loads and opens the video and the second reads the list back from saved
        // data; 3725 s is 1 h 2 min 5 s.
        Correr(CargarYAbrir(segundos: 3725));

        string salida = Correr(O("show CargaVideo"));

        Assert.Contains("Nombre [0] \"clase_de_f\"", salida);
        Assert.Contains("Duracion [1] \"01:02:05\"", salida);
    }

    [Fact]
    public void CargarVideoLoNombraPorElCampoOPorElArchivoYLoGuarda()
    {
        string salida = Correr(O("type NombreVideo Fisica I", "click CargarVideo", Video(), "click CargarVideo", Video("Quimica.mov"),
                                 "click CargarVideo", Video("clase_de_filosofia.mp4"), "show CargaVideo"));

        Assert.Contains("Seleccionar video\n  Videos (*.mp4, *.mov)\n  Todos los archivos (*.*)", salida);
        Assert.Contains("Nombre [0] \"Fisica I\"", salida);
        Assert.Contains("Nombre [0] \"Quimica\"", salida);
        string guardados = File.ReadAllText(Path.Combine(carpeta, "dirigidores.json"));
        Assert.Contains("\"nombreVideo\": \"Fisica I\"", guardados);
        Assert.Contains("\"jsonAsociado\": \"clase_de_f.json\"", guardados);
        // The later file also begins with clase_de_f, so its JSON name gets a 2 to stay apart from
        // the first.
        Assert.Contains("\"jsonAsociado\": \"quimica.json\"", guardados);
        Assert.Contains("\"jsonAsociado\": \"clase_de_f2.json\"", guardados);
        Assert.Equal(3, Componente<ExploradorDeArchivos>("CargaVideo").getCantidadRepository());
    }

    [Fact]
    public void UnPanelCanceladoOUnArchivoQueNoExisteNoCarganNada()
    {
        string salida = Correr(O("click CargarVideo", "", "click CargarVideo", Path.Combine(carpeta, "no.mp4"), "show CargaVideo"));

        Assert.DoesNotContain("Dirigidor(Clone)", salida);
        Assert.False(File.Exists(Path.Combine(carpeta, "dirigidores.json")));
    }
}
