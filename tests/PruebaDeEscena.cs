using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Cada prueba corre el programa como `dotnet run --project example`, con sus órdenes y su propia carpeta de datos.
public abstract class PruebaDeEscena
{
    /// <summary>
    /// The environment variable and the Console redirection are process-wide, which is why tests
    /// run one at a time.
    /// </summary>
    protected readonly string carpeta = Directory.CreateTempSubdirectory("program").FullName;
    private int movimientos;

    protected PruebaDeEscena()
    {
        // Set before the scene runs, so every saved file lands in this test's own folder.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", carpeta);
    }

    protected static string Correr(params IEnumerable<string>[] ordenes)
    {
        var salida = new StringWriter();
        // The final newline makes the last order a complete line.
        Console.SetIn(new StringReader(string.Join("\n", ordenes.SelectMany(o => o)) + "\n"));
        Console.SetOut(salida);
        Console.SetError(TextWriter.Null);
        Escena.Main();
        return salida.ToString();
    }

    // Arma la escena del ejemplo, corre su primer cuadro y las órdenes dadas, sin salir.
    protected static string Iniciar(params IEnumerable<string>[] ordenes)
    {
        Console.SetError(TextWriter.Null);
        Escena.Construir();
        Host.Frame();
        return Hacer(ordenes.SelectMany(o => o).ToArray());
    }

    protected static string Hacer(params string[] ordenes)
    {
        var salida = new StringWriter();
        Console.SetIn(new StringReader(string.Join("\n", ordenes)));
        Console.SetOut(salida);
        string orden;
        while ((orden = Console.ReadLine()) != null)
        {
            Host.Command(orden);
        }
        return salida.ToString();
    }

    protected static string[] O(params string[] ordenes) => ordenes;

    // Un video mp4 con solo la caja moov/mvhd que da su duración.
    protected string Video(string nombre = "clase_de_fisica_1.mp4", int segundos = 100)
    {
        string ruta = Path.Combine(carpeta, nombre);
        // 28 bytes hold the size, the type, 12 bytes of version, flags and two dates, then
        // timescale 1000 and the duration in thousandths. Both are big-endian on a little-endian
        // host, so 100 seconds is stored as 100000.
        byte[] mvhd = new byte[] { 0, 0, 0, 28 }.Concat("mvhd"u8.ToArray()).Concat(new byte[12])
            .Concat(BitConverter.GetBytes(1000).Reverse()).Concat(BitConverter.GetBytes(segundos * 1000).Reverse()).ToArray();
        // 36 is the 8-byte moov header plus the 28-byte mvhd box.
        File.WriteAllBytes(ruta, new byte[] { 0, 0, 0, 36 }.Concat("moov"u8.ToArray()).Concat(mvhd).ToArray());
        return ruta;
    }

    protected string[] CargarYAbrir(int segundos = 100) => O("click CargarVideo", Video(segundos: segundos), "click Dirigidor(Clone)");

    // Mueve el puntero para que se vean los controles, y crea un segmento con el botón.
    protected string[] CrearSegmento(string descripcion, string correlatividades = "") =>
        O($"mouse {++movimientos} 0", "click CrearSegmento", "type Descripcion " + descripcion,
          "type Correlatividades " + correlatividades, "click Confirmar");

    protected static T Componente<T>(string nombre) => Host.Find(nombre).GetComponent<T>();

    protected static string Texto(string nombre) => Componente<TMPro.TMP_Text>(nombre).text;

    /// <summary>
    /// Reads at most twenty cards and stops at the first missing index.
    /// </summary>
    protected static List<string> Descripciones() =>
        Enumerable.Range(1, 20).Select(i => Host.Find("TextoDescripcion#" + i)).TakeWhile(g => g != null)
            .Select(g => g.GetComponent<TMPro.TMP_Text>().text).ToList();
}
