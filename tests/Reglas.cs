/*
 * Checks single game rules through the example's scenes. Each test opens a scene with Abrir,
 * sometimes with save text, and then drives it with frames, clicks or direct calls. It reads the
 * answer back from on-screen texts, buttons and the fields of GameManager, the missions and
 * DataSaver. To meet a rule on its own, some tests write counters or the timer directly and then
 * call ComprobarCompleta or let a few frames pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class Reglas : Partidas
{
    [Fact]
    public void Upgrade_price_is_rounded_before_the_charges_are_compared_and_a_capped_upgrade_opens_at_MAX_LEVEL()
    {
        // The save holds 14 charges, upgrade 1 at level 10 and upgrade 3 at level 1. Before any
        // upgrade is clicked, the panel shows MAX LEVEL and a disabled Comprar.
        Abrir("Juego", "{\"cargasTotales\":14,\"nivel1\":10,\"nivel3\":1}");
        Morir();
        Assert.Equal("MAX LEVEL", Texto("Coste"));
        Assert.False(Buscar("Comprar").GetComponent<Button>().interactable);
        // 10 * 1.43 = 14.3 reads 14, and 14 charges buy it.
        Click("Mejora3");
        Assert.Equal("14", Texto("Coste"));
        Click("Comprar");
        // After the purchase, 14 - 14 leaves 0 charges and upgrade 3 moves from level 1 to level
        // 2.
        Assert.Equal((2, "0"), (GameManager.gm.nivel3, Texto("CargasTotales")));
    }

    [Fact]
    public void Each_mission_type_completes_when_its_own_counter_reaches_the_goal()
    {
        Abrir("Juego");
        Frames(1);
        var gm = GameManager.gm;
        var misiones = gm.misiones.listaMisiones;
        // The other two slots wait for a time that no round reaches.
        misiones[1].tipo = misiones[2].tipo = 1;
        misiones[1].objetivo = misiones[2].objetivo = 10000;
        // Each key is a mission type, mapped to the counter it reads. Type 4 is never tried in
        // this loop.
        var contadores = new Dictionary<int, Action<int>>
        {
            [0] = n => gm.totalNumGreen = n,
            [1] = n => gm.totalTime = n,
            [2] = n => gm.score = n,
            [3] = n => gm.cargasTotalesMisiones = n,
            [5] = n => gm.numGreen = n
        };
        foreach (var (tipo, poner) in contadores)
        {
            misiones[0].tipo = tipo;
            misiones[0].objetivo = 7;
            poner(6);
            gm.misiones.ComprobarCompleta();
            Assert.False(misiones[0].completada, "tipo " + tipo);
            poner(7);
            gm.misiones.ComprobarCompleta();
            Assert.True(misiones[0].completada, "tipo " + tipo);
            // A completed mission that waits for its tap shows again, but is not counted again.
            gm.misiones.panelesMision[0].SetActive(false);
            gm.misiones.ComprobarCompleta();
            Assert.True(gm.misiones.panelesMision[0].activeSelf, "tipo " + tipo);
            misiones[0].completada = false;
        }
        var m = gm.misiones;
        // Each tested type's counter ends at 2 after its one completion, so the re-shown mission
        // added nothing. The untested type 4 reads 1.
        Assert.Equal(new[] { 2f, 2f, 2f, 2f, 1f, 2f }, new[] { m.contador0, m.contador1, m.contador2, m.contador3, m.contador4, m.contador5 });
    }

    [Fact]
    public void The_panel_shows_minutes_and_seconds_only_above_60_s()
    {
        // 125.6 s is 2 minutes and 5.6 s, and 5.6 rounds to 6. Exactly 60 s is not above 60, so it
        // stays in seconds.
        foreach (var (vivido, texto) in new[] { (125.6f, "2' 6''"), (60f, "60''") })
        {
            Abrir("Juego");
            Frames(1);
            GameManager.gm.totalTime = vivido;
            // An energy of 0 ends the round, so the next two frames fill the results panel.
            Timer.tm.timer = 0;
            Frames(2);
            Assert.Equal(texto, Texto("Tiempo"));
        }
    }

    [Fact]
    public void The_save_comes_back_whole_after_a_reload()
    {
        Abrir("Menu");
        var datos = DataSaver.ds.savedData;
        // A fresh save folder means no game has been stored yet.
        Assert.False(datos.existePartida);
        datos.monedasMisiones = 7;
        datos.triste = true;
        datos.nivel4 = 3;
        datos.cargasTotales = 12;
        datos.totalNumGreen = 5;
        datos.cargasTotalesMisiones = 2;
        datos.existePartida = true;
        datos.listaMisiones.Add(new Mission { completada = true, posicion = 1, tipo = 3, objetivo = 75, descripcion = "Consigue 75 cargas en total." });
        DataSaver.ds.SaveData();
        SceneManager.LoadScene("Menu");
        Frames(1);
        // The reloaded Menu builds a new DataSaver that reads the file back. A different object
        // with equal JSON shows that every field survived the trip.
        Assert.NotSame(datos, DataSaver.ds.savedData);
        Assert.Equal(JsonUtility.ToJson(datos), JsonUtility.ToJson(DataSaver.ds.savedData));
    }
}
