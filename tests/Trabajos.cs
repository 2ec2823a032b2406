/*
 * Plays each job of the game end to end. Every test opens a scene with Abrir, waits with Frames or
 * FramesHasta, and then reads counters, texts and component state. Many tests choose the battery
 * kind with SoloBaterias. Each frame lasts 0.02 s, so 50 frames make one second of play. To reach
 * a state quickly, some tests move the module aside, switch objects off, or write fields of
 * GameManager, Timer or the missions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played through the example's scenes.</summary>
public class Trabajos : Partidas
{
    [Fact]
    public void Batteries_spawn_on_the_left_no_kind_more_than_four_in_a_row_and_go_at_ReSpawn()
    {
        Abrir("Juego");
        // The module steps aside, so that every battery runs on to ReSpawn.
        Buscar("Jugador").transform.position = new Vector3(0, 50);
        var vistas = new HashSet<GameObject>();
        string ultima = null;
        int seguidas = 0;
        // 4500 frames at 0.02 s are 90 s of play.
        for (int i = 0; i < 4500; i++)
        {
            Frames(1);
            // Sorting by x visits batteries from the left, where new ones appear, so a new
            // arrival's kind is compared with the previous new one.
            foreach (var raiz in Raices("redButton(Clone)").Concat(Raices("blackButton(Clone)")).OrderBy(r => r.transform.GetChild(0).position.x))
            {
                var cuerpo = raiz.transform.GetChild(0);
                // Every live battery stays between x -8 and 4 and never moves left. A speed of 5.1
                // allows a little over 5 units a second.
                Assert.InRange(cuerpo.position.x, -8, 4);
                Assert.InRange(cuerpo.GetComponent<Rigidbody2D>().velocity.x, 0, 5.1f);
                if (vistas.Add(raiz))
                {
                    Assert.Equal(-8, cuerpo.position.x);
                    // The run length restarts at 1 whenever the kind changes. A fifth battery of
                    // the same kind in a row would make it 5 and fail.
                    seguidas = raiz.name == ultima ? seguidas + 1 : 1;
                    ultima = raiz.name;
                    Assert.InRange(seguidas, 1, 4);
                }
            }
        }
        // Over 50 batteries in 90 s means they keep coming rather than stopping after a few.
        Assert.True(vistas.Count > 50);
    }

    [Fact]
    public void Good_battery_gives_energy_and_fills_the_bar_defective_takes_it_one_at_Muerto_just_bursts()
    {
        // The save sets upgrade 1 at level 5, upgrade 3 at level 2 and upgrade 4 at level 3.
        Abrir("Juego", "{\"nivel1\":5,\"nivel3\":2,\"nivel4\":3}");
        var gm = GameManager.gm;
        SoloBaterias(true);
        // 1.7 s + 0.1 s a level of upgrade 3, less the frame's 0.02 s.
        var (energia, barra) = Golpe(() => gm.numGreen);
        // The gain traces as 1.7 + 2 * 0.1 = 1.9, less the 0.02 s drained in that frame, which
        // gives 1.88.
        Assert.Equal(1.88f, energia, 3);
        Assert.Equal(1, barra);
        // The third good battery is on its way already.
        FramesHasta(() => gm.numGreen == 2);
        SoloBaterias(false);
        // 10 s - 0.6 s a level of upgrade 4.
        (energia, barra) = Golpe(() => gm.numRed);
        // The loss traces as 10 - 3 * 0.6 = 8.2, plus the frame's 0.02 s drain, which gives 8.22
        // lost.
        Assert.Equal(-8.22f, energia, 3);
        // A good battery adds 1 to the bar, while a defective one removes 2.
        Assert.Equal(-2, barra);

        Buscar("Jugador").transform.position = new Vector3(0, 50);
        Buscar("ReSpawn").SetActive(false);
        // With the module moved up and ReSpawn off, batteries roll past x 4. The red energy that
        // shows there marks the burst.
        FramesHasta(() => Raices("EnergiaRoja(Clone)").Any(e => e.transform.position.x > 4));
        // Passing the end scores nothing: only the third good battery, already on its way, and the
        // one hit defective battery are counted.
        Assert.Equal((3, 1), (gm.numGreen, gm.numRed));
        Frames(5);
        // Within 5 frames no defective battery is left beyond x 4, so it bursts there rather than
        // rolling on.
        Assert.DoesNotContain(Raices("blackButton(Clone)"), b => b.transform.GetChild(0).position.x > 4);
    }

    [Fact]
    public void A_full_bar_earns_a_charge_and_raises_the_multiplier_and_upgrade_2_shortens_it()
    {
        Abrir("Juego", "{\"nivel1\":20,\"nivel2\":2,\"cargasTotales\":4}");
        var gm = GameManager.gm;
        SoloBaterias(true);
        FramesHasta(() => gm.cargas == 1);
        // With upgrade 2 at level 2, the bar holds 9.
        Assert.Equal(9, gm.barraMultiplicador.maxValue);
        // Nine good batteries fill the bar. That makes the score 9 and charges 4 + 1 = 5, counts 1
        // charge for missions, and empties the bar.
        Assert.Equal((9, 9, 5, 1, 0f), (gm.numGreen, gm.score, gm.cargasTotales, gm.cargasTotalesMisiones, gm.barraMultiplicador.value));
        FramesHasta(() => gm.numGreen == 10);
        // The tenth battery scores at the raised multiplier of 2, so 9 + 2 = 11.
        Assert.Equal(11, gm.score);
    }

    [Fact]
    public void At_zero_energy_the_panel_opens_with_the_round_and_the_eye_and_light_show_death()
    {
        Abrir("Juego");
        var gm = GameManager.gm;
        SoloBaterias(true);
        // The first good battery is in; the second is on its way, then only defective ones come.
        var vividos = FramesHasta(() => gm.numGreen == 1);
        SoloBaterias(false);
        vividos += FramesHasta(() => Timer.tm.timer == 0);
        Morir();
        // The frames counted while waiting, at 0.02 s each, must match the recorded round time
        // within 0.05 s.
        Assert.InRange(gm.totalTime, vividos * 0.02f - 0.05f, vividos * 0.02f + 0.05f);
        // The panel texts read two good batteries (+2), one defective (-2), no charges and a score
        // of 2.
        Assert.Equal(new[] { "2 = +2", "1 = -2", ": 0", "2" }, new[] { "Verdes", "Rojas", "Cargas", "Puntuacion" }.Select(Texto));
        // A round under 60 s shows its seconds rounded, with no minutes.
        Assert.Equal(Mathf.RoundToInt(gm.totalTime) + "''", Texto("Tiempo"));
        Assert.Equal("OjoMuerto", Buscar("Ojo").GetComponent<Animator>().runtimeAnimatorController.name);
        var luz = Buscar("Luz");
        Assert.Equal(0, luz.GetComponent<Light>().intensity);
        // Death turns the light off and removes its animator controller, so no blinking is left.
        Assert.Null(luz.GetComponent<Animator>().runtimeAnimatorController);

        // A good battery after the end gives no energy back.
        SoloBaterias(true);
        Golpe(() => gm.numGreen);
        // The energy stays at 0 even after a good battery is counted.
        Assert.Equal(0, Timer.tm.timer);
    }

    [Fact]
    public void Upgrades_are_selected_priced_bought_with_charges_and_capped()
    {
        // 150 charges are available and upgrade 4 is one level below its cap.
        Abrir("Juego", "{\"cargasTotales\":150,\"nivel4\":9}");
        Morir();
        var comprar = Buscar("Comprar").GetComponent<Button>();
        // 10 * 1.3^9 = 106.04; the tenth level is the cap.
        Click("Mejora4");
        Assert.Equal("106", Texto("Coste"));
        Click("Comprar");
        // 150 - 106 leaves 44 charges, and level 10 closes the upgrade.
        Assert.Equal(("44", "MAX LEVEL", false), (Texto("CargasTotales"), Texto("Coste"), comprar.interactable));

        Click("Mejora3");
        // Level 0 of upgrade 3 costs 10, which 44 charges cover.
        Assert.Equal(("10", true), (Texto("Coste"), comprar.interactable));
        Click("Comprar");
        // 44 - 10 leaves 34 charges. The next level costs 10 * 1.43 = 14.3, shown as 14, and the
        // level slider reads 1.
        Assert.Equal(("34", "14", 1f), (Texto("CargasTotales"), Texto("Coste"), Buscar("NivelMejora").GetComponent<Slider>().value));

        Click("Mejora2");
        Click("Comprar");
        // 34 → 14 shows that upgrade 2's first level cost 20. Its next level costs 28, more than
        // the 14 charges, so Comprar is disabled.
        Assert.Equal(("14", "28", false), (Texto("CargasTotales"), Texto("Coste"), comprar.interactable));
        Click("Comprar");
        // Clicking the disabled button changes nothing: the levels stay 1, 1 and 10, and the
        // charges stay 14.
        Assert.Equal((1, 1, 10, 14), (GameManager.gm.nivel2, GameManager.gm.nivel3, GameManager.gm.nivel4, GameManager.gm.cargasTotales));
    }

    [Fact]
    public void A_completed_mission_shakes_and_a_tap_pays_a_coin_and_replaces_it_after_1_s()
    {
        // Slot 0 holds a type 4 mission with no goal, while slots 1 and 2 need 500 and cannot
        // complete in one round.
        Abrir("Juego", "{\"existePartida\":true,\"listaMisiones\":[{\"tipo\":4,\"posicion\":0,\"descripcion\":\"Gratis\"}," +
            "{\"tipo\":1,\"posicion\":1,\"objetivo\":500,\"descripcion\":\"Aguanta\"},{\"tipo\":2,\"posicion\":2,\"objetivo\":500,\"descripcion\":\"Consigue\"}]}");
        Morir();
        Assert.Equal(new[] { "Gratis", "Aguanta", "Consigue" }, new[] { "TextoMision1", "TextoMision2", "TextoMision3" }.Select(Texto));
        Assert.Null(Buscar("PanelMision2"));
        Frames(2);
        // Only the completed mission's block shakes its scale, while the second block stays at 1.
        Assert.NotEqual(1, Buscar("Bloque1").transform.localScale.y);
        Assert.Equal(1, Buscar("Bloque2").transform.localScale.y);

        Click("PanelMision1");
        Frames(1);
        Assert.Equal(1, DataSaver.ds.savedData.monedasMisiones);
        Frames(48);
        // After 49 frames the old text is still shown.
        Assert.Equal("Gratis", Texto("TextoMision1"));
        Frames(2);
        var nueva = GameManager.gm.misiones.listaMisiones[0];
        // Two frames later, just past one second, slot 0 holds a new, uncompleted mission whose
        // type is not 1 or 2, the types the other slots hold.
        Assert.DoesNotContain(nueva.tipo, new[] { 1, 2 });
        Assert.Equal((false, nueva.descripcion), (nueva.completada, Texto("TextoMision1")));
        Assert.Null(Buscar("PanelMision1"));
        Frames(100);
        // The coin is not paid again in the next 100 frames.
        Assert.Equal(1, DataSaver.ds.savedData.monedasMisiones);

        // A new mission may be of any type that the other two slots do not hold.
        var mc = GameManager.gm.misiones;
        mc.listaMisiones[1].tipo = 4;
        mc.listaMisiones[2].tipo = 5;
        var tipos = new HashSet<int>();
        for (int i = 0; i < 20; i++)
        {
            mc.listaMisiones[0].completada = true;
            mc.panelesMision[0].GetComponent<TactilControlMision1>().mision1 = true;
            // 91 frames outlast the one-second replacement, so every pass draws a fresh mission
            // for slot 0.
            Frames(91);
            tipos.Add(mc.listaMisiones[0].tipo);
        }
        // With types 4 and 5 taken, at least one of the 20 draws must be 2 or 3.
        Assert.Contains(tipos, t => t == 2 || t == 3);
    }

    [Fact]
    public void Restart_keeps_levels_charges_coins_and_missions_and_Home_opens_the_Menu_after_1_s()
    {
        Abrir("Juego", "{\"cargasTotales\":30,\"monedasMisiones\":2}");
        Morir();
        var misiones = GameManager.gm.misiones.listaMisiones.Select(m => (m.tipo, m.descripcion)).ToList();
        // The three starting missions all differ in type.
        Assert.Equal(3, misiones.Select(m => m.tipo).Distinct().Count());
        Click("Mejora1");
        Click("Comprar");
        Click("Restart");
        Frames(2);
        var gm = GameManager.gm;
        // 30 - 15 for upgrade 1 leaves 15 charges, and the coins and level survive the restart.
        Assert.Equal((1, 15, 2), (gm.nivel1, gm.cargasTotales, gm.localSavedData.monedasMisiones));
        Assert.Equal(misiones, gm.misiones.listaMisiones.Select(m => (m.tipo, m.descripcion)));
        // Upgrade 1 starts the round with one more second.
        Assert.Equal(10.98f, Timer.tm.timer, 3);

        Morir();
        Click("Home");
        // After 49 frames the scene is still Juego. After two more, just past one second, the Menu
        // is open.
        Frames(49);
        Assert.Equal("Juego", Escena);
        Frames(2);
        Assert.Equal(("Menu", "2"), (Escena, Texto("Monedas")));
    }

    [Fact]
    public void The_shop_marks_what_the_coins_buy_and_a_purchase_is_paid_unlocked_and_saved()
    {
        Abrir("Menu", "{\"monedasMisiones\":20}");
        Frames(1);
        // An equal balance is enough: 20 coins buy the mood priced 20, not the one priced 25.
        Assert.NotNull(Buscar("ComprarEmocionado"));
        Assert.Null(Buscar("ComprarEnfadado"));
        // The mood bought here costs 15, since 20 - 15 leaves 5 coins.
        Click("ComprarDesconfiado");
        Frames(1);
        Assert.Equal("5", Texto("Monedas"));
        // 5 coins no longer cover the mood priced 20, so its buy button goes.
        Assert.Null(Buscar("ComprarEmocionado"));
        Assert.NotNull(Buscar("ComprarTriste"));

        SceneManager.LoadScene("Menu");
        Frames(2);
        Assert.Equal("5", Texto("Monedas"));
        Assert.Null(Buscar("ComprarDesconfiado"));
        // After the reload, the coins and the unlock are read from the save, and the Desbloqueado
        // marker sits under the bought mood.
        Assert.Equal("Desconfiado", Buscar("Desbloqueado").transform.parent.gameObject.name);
    }

    [Fact]
    public void The_tutorial_goes_from_the_green_battery_through_the_red_stages_to_its_panel()
    {
        Abrir("NuevoItem");
        // A tutorial scene may carry the missions too: they stay empty there.
        new GameObject("Misiones").AddComponent<MissionController>();
        var gm = GameManager.gm;
        var etapas = new (string nombre, System.Func<bool> hecha)[]
        {
            ("EtapaVerde", () => gm.EtapaVerde), ("verdeDestruida", () => gm.verdeDestruida), ("EtapaRoja", () => gm.EtapaRoja),
            ("RojaPulsada", () => gm.RojaPulsada), ("RojaSaltada", () => gm.RojaSaltada), ("EtapaRojaLentaPisada", () => gm.EtapaRojaLentaPisada),
            ("RojaLentaPisada", () => gm.RojaLentaPisada), ("panel", () => gm.panelDead.activeSelf)
        };
        var orden = new List<string>();
        // 600 frames give the tutorial 12 s to run through every stage.
        for (int i = 0; i < 600; i++)
        {
            Frames(1);
            // Each stage name is recorded once, on the first frame its flag holds. Stages that
            // turn true in the same frame keep the array's order.
            orden.AddRange(etapas.Where(e => e.hecha() && !orden.Contains(e.nombre)).Select(e => e.nombre));
        }
        Assert.Equal(etapas.Select(e => e.nombre), orden);
    }

    [Fact]
    public void The_light_flashes_takes_the_burst_colour_and_fades_blinks_under_5_s_and_goes_dark_at_0()
    {
        Abrir("Juego", "{\"nivel1\":10}");
        var luz = Buscar("Luz").GetComponent<Light>();
        SoloBaterias(true);
        FramesHasta(() => luz.intensity > 5);
        // The flash takes the good burst's colour, with red near 0.12 and green 1, at intensity 9.
        Assert.Equal((0.12f, 1f, 9f), (System.MathF.Round(luz.color.r, 2), luz.color.g, luz.intensity));
        // The fade takes its first step at once.
        FramesHasta(() => luz.color.r > 0.5f);
        Assert.Equal((0.9f, 1f, 13f), (luz.color.r, luz.color.g, luz.intensity));
        // The fade ends when green reaches 0.5, with the intensity back at 5.
        FramesHasta(() => luz.color.g == 0.5f);
        Assert.Equal(5, luz.intensity);

        SoloBaterias(false);
        FramesHasta(() => luz.color.g == 0);
        // A defective battery leaves red at 0.9 and drops green to 0, after which red fades below
        // 0.2.
        Assert.Equal(0.9f, luz.color.r);
        FramesHasta(() => luz.color.r < 0.2f);

        Timer.tm.timer = 3;
        Frames(1);
        // An energy of 3 s, under 5, switches the light to the Parpadeo blink controller.
        Assert.Equal("Parpadeo", luz.GetComponent<Animator>().runtimeAnimatorController.name);
        FramesHasta(() => Timer.tm.timer == 0);
        Frames(1);
        Assert.Equal(0, luz.intensity);
        Assert.Null(luz.GetComponent<Animator>().runtimeAnimatorController);
    }

    [Fact]
    public void A_touch_on_the_hidden_bonus_bounces_it_and_counts_once_every_half_second()
    {
        Abrir("Menu");
        Frames(30);
        var cuerpo = Buscar("EasterEgg").GetComponent<Rigidbody2D>();
        // After 30 frames the bonus is falling under gravity.
        Assert.True(cuerpo.velocity.y < 0);
        Comando("touch EasterEgg");
        Frames(1);
        Assert.True(cuerpo.velocity.y > 10);
        // One touch throws it upward faster than 10 and adds 1 to the count.
        Assert.Equal("1", Texto("ContadorEasterEgg"));
        Comando("touch EasterEgg");
        Frames(1);
        // A second touch one frame later, within half a second, adds nothing.
        Assert.Equal("1", Texto("ContadorEasterEgg"));
    }

    [Fact]
    public void The_FPS_text_settles_near_50_and_a_click_on_a_touch_panel_sets_its_flag()
    {
        Abrir("Juego");
        Frames(200);
        // With a fixed 0.02 s frame, the frame rate settles at 1 / 0.02 = 50.
        Assert.InRange(int.Parse(Texto("FPS")), 50, 51);
        Click("PanelTactil");
        Click("PanelTactil2");
        Assert.True(Buscar("PanelTactil").GetComponent<TactilControl>().pulsado);
        Assert.True(Buscar("PanelTactil2").GetComponent<TactilControl2>().pulsado2);
    }
}
