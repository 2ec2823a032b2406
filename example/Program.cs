/*
 * Runs a scene from the console: Main takes the scene and the save folder from the arguments,
 * Cargar registers and loads the scene, and each line of standard input then goes to Comando.
 * frames steps Host, touch queues a touch for the next frame, click calls the click handlers at
 * once, and show prints the active hierarchy through Mostrar. Buscar and Mostrar both skip an
 * inactive object together with all its children.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's play mode as a console program: loads a scene, then runs frames, delivers taps and
/// clicks and prints the screen, one command a line from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // args[0] is the scene name, Juego when missing; args[1], when given, is the folder of the
        // save file.
        if (args.Length > 1)
        {
            // Set before the scene loads, because DataSaver.Awake reads the save file during that
            // load.
            Application.persistentDataPath = args[1];
        }
        Cargar(args.Length > 0 ? args[0] : "Juego");
        string linea;
        while ((linea = Console.ReadLine()) != null)
        {
            Comando(linea, Console.Out);
        }
    }

    /// <summary>Registers the scenes and loads one; the load ends the first frame.</summary>
    public static void Cargar(string escena)
    {
        // Registrar must come first, as LoadScene looks up a builder by name; the Frame after it
        // is what builds the scene, since the load happens at the end of a frame.
        Escenas.Registrar();
        SceneManager.LoadScene(escena);
        Host.Frame();
    }

    public static void Comando(string linea, TextWriter salida)
    {
        // Split at the first space only: "click PanelMision1" gives the command and the name, and
        // a bare command gives an empty name.
        var partes = linea.Trim().Split(' ', 2);
        var nombre = partes.Length > 1 ? partes[1].Trim() : "";
        switch (partes[0])
        {
            case "":
                return;
            case "frames":
                // int.Parse throws on a missing or non-numeric N; zero or a negative N runs no
                // frame.
                for (int i = int.Parse(nombre); i > 0; i--) Host.Frame();
                return;
            case "show":
                foreach (var raiz in SceneManager.GetActiveScene().GetRootGameObjects()) Mostrar(raiz.transform, "", salida);
                return;
            case "click":
            case "touch":
                var go = Buscar(nombre);
                if (go == null)
                {
                    salida.WriteLine("no active object named " + nombre);
                }
                else if (partes[0] == "touch")
                {
                    // The touch is only queued at the object's world position; the scripts see it
                    // during the next frame that runs, and for that frame only.
                    Host.Touch(go.transform.position);
                }
                else
                {
                    // click bypasses the frame loop and input: every IPointerClickHandler on the
                    // object gets OnPointerClick right away, with an empty event.
                    foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData());
                }
                return;
            default:
                salida.WriteLine("commands: frames N, click NAME, touch NAME, show");
                return;
        }
    }

    /// <summary>The first active object of that name in the scene.</summary>
    public static GameObject Buscar(string nombre)
    {
        // Searches root by root, depth first, and returns null when no active object has that
        // name.
        return SceneManager.GetActiveScene().GetRootGameObjects().Select(g => Buscar(g.transform, nombre)).FirstOrDefault(g => g != null);
    }

    static GameObject Buscar(Transform t, string nombre)
    {
        // An inactive object hides its whole subtree, even children that are themselves active.
        if (!t.gameObject.activeSelf) return null;
        if (t.gameObject.name == nombre) return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            var go = Buscar(t.GetChild(i), nombre);
            if (go != null) return go;
        }
        return null;
    }

    static void Mostrar(Transform t, string camino, TextWriter salida)
    {
        var go = t.gameObject;
        if (!go.activeSelf) return;
        camino += go.name;
        var datos = new List<string>();
        if (go.GetComponent<Rigidbody2D>() != null) datos.Add("at " + t.position);
        // Newlines are escaped so each object stays on one output line.
        if (go.GetComponent<Text>() is Text texto) datos.Add("\"" + texto.text.Replace("\n", "\\n") + "\"");
        if (go.GetComponent<Slider>() is Slider barra) datos.Add("slider " + barra.value + "/" + barra.maxValue);
        if (go.GetComponent<Button>() is Button boton) datos.Add(boton.interactable ? "interactable" : "not interactable");
        if (go.GetComponent<Image>() is Image imagen) datos.Add("colour " + imagen.color);
        if (go.GetComponent<Light>() is Light luz) datos.Add("light " + luz.color + " intensity " + luz.intensity);
        if (go.GetComponent<Animator>() is Animator animador) datos.Add("animator " + (animador.runtimeAnimatorController ? animador.runtimeAnimatorController.name : "none"));
        salida.WriteLine(camino + (datos.Count > 0 ? ": " + string.Join(", ", datos) : ""));
        // Children get the path with a slash, as in Canvas/PanelDead/Verdes.
        for (int i = 0; i < t.childCount; i++) Mostrar(t.GetChild(i), camino + "/", salida);
    }
}
