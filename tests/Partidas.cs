using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's own scenes through its commands, as a player would, each test with a save
/// folder of its own.
/// </summary>
public abstract class Partidas
{
    static GameObject verde, roja;

    protected static void Abrir(string escena, string partida = null)
    {
        var carpeta = Directory.CreateTempSubdirectory().FullName;
        if (partida != null) File.WriteAllText(Path.Combine(carpeta, "partida.json"), partida);
        Application.persistentDataPath = carpeta;
        Program.Cargar(escena);
    }

    protected static void Comando(string linea) => Program.Comando(linea, TextWriter.Null);
    protected static void Frames(int n) => Comando("frames " + n);
    protected static void Click(string nombre) => Comando("click " + nombre);
    protected static GameObject Buscar(string nombre) => Program.Buscar(nombre);
    protected static string Texto(string nombre) => Buscar(nombre).GetComponent<Text>().text;
    protected static string Escena => SceneManager.GetActiveScene().name;

    protected static GameObject[] Raices(string nombre) =>
        SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == nombre).ToArray();

    /// <summary>Runs frames until the condition holds; fails after the limit.</summary>
    protected static int FramesHasta(Func<bool> condicion, int limite = 3000)
    {
        for (int n = 0; n < limite; n++)
        {
            if (condicion()) return n;
            Frames(1);
        }
        throw new Xunit.Sdk.XunitException("the condition never held");
    }

    /// <summary>The spawner sends only good batteries, or only defective ones.</summary>
    protected static void SoloBaterias(bool buenas)
    {
        var spawn = Object.FindObjectOfType<SpawnButton>();
        if (spawn.redButton != spawn.blackButton)
        {
            verde = spawn.redButton;
            roja = spawn.blackButton;
        }
        spawn.redButton = spawn.blackButton = buenas ? verde : roja;
    }

    /// <summary>Defective batteries only, until the results panel has opened.</summary>
    protected static void Morir()
    {
        SoloBaterias(false);
        FramesHasta(() => GameManager.gm.panelDead.activeSelf);
        Frames(1);
    }

    /// <summary>Frames until the count changes; the energy and bar changes of that last frame.</summary>
    protected static (float energia, float barra) Golpe(Func<int> cuenta)
    {
        var n = cuenta();
        float energia = 0, barra = 0;
        FramesHasta(() =>
        {
            if (cuenta() != n) return true;
            (energia, barra) = (Timer.tm.timer, GameManager.gm.barraMultiplicador.value);
            return false;
        });
        return (Timer.tm.timer - energia, GameManager.gm.barraMultiplicador.value - barra);
    }
}
