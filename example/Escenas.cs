/*
 * Builds each scene's objects in code and registers the builders with Host under the names the
 * scripts load. Partida builds the game and, with its flag set, the tutorial variant; Menu builds
 * the shop and the hidden bonus. Small helpers create a named object under a parent at a local
 * position and add a collider, text, image or button to it. Burst and battery hierarchies are
 * built and then taken out of the running scene with Host.Prefab, so only their clones ever play.
 * A builder runs while Engine loads, so every field wired here is set before any Awake reads it,
 * and Awake then follows the order of creation.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's three scenes, built in code the way the editor's inspector wires them, and
/// registered under their names so that the scripts' own SceneManager.LoadScene finds them.
/// </summary>
public static class Escenas
{
    /// <summary>
    /// Only maps names to builders, and registering a name again replaces its builder; nothing is
    /// built until a scene of that name is loaded.
    /// </summary>
    public static void Registrar()
    {
        // Juego and NuevoItem share one builder and differ only in the tutorial flag.
        Host.AddScene("Juego", () => Partida(false));
        Host.AddScene("NuevoItem", () => Partida(true));
        Host.AddScene("Menu", Menu);
    }

    /// <summary>
    /// Creates a named object; x and y end up local to padre, or world coordinates when padre is
    /// null.
    /// </summary>
    static GameObject Objeto(string nombre, Transform padre = null, float x = 0, float y = 0)
    {
        var go = new GameObject(nombre);
        // SetParent keeps the world position, so the local position is set after it; setting it
        // before would make x and y world coordinates instead.
        go.transform.SetParent(padre);
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    /// <summary>
    /// Deactivates the object and hands back the same one, so it can wrap a creation call inline.
    /// </summary>
    static GameObject Inactivo(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Sets the object's tag too; ancho and alto default to a 1 by 1 box.
    /// </summary>
    static BoxCollider2D Caja(GameObject go, bool trigger, string tag = "Untagged", float ancho = 1, float alto = 1)
    {
        go.tag = tag;
        var caja = go.AddComponent<BoxCollider2D>();
        caja.isTrigger = trigger;
        caja.size = new Vector2(ancho, alto);
        return caja;
    }

    static Text Texto(string nombre, Transform padre, string texto = "")
    {
        var t = Objeto(nombre, padre).AddComponent<Text>();
        t.text = texto;
        return t;
    }

    static Image Imagen(string nombre, Transform padre)
    {
        return Objeto(nombre, padre).AddComponent<Image>();
    }

    static Button Boton(string nombre, Transform padre, UnityAction alPulsar)
    {
        var boton = Objeto(nombre, padre).AddComponent<Button>();
        // The button's Image sits on the same object; with a null alPulsar, as for the pause
        // button, onClick gets no listener.
        boton.gameObject.AddComponent<Image>();
        if (alPulsar != null) boton.onClick.AddListener(alPulsar);
        return boton;
    }

    /// <summary>An energy burst prefab: it plays, touches the light's block and goes.</summary>
    static GameObject Estallido(string nombre, string tag)
    {
        // Built with no parent at the origin; gravity scale 0 keeps it from falling, and
        // Host.Prefab then keeps it out of the scene as a template.
        var go = new GameObject(nombre);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        Caja(go, true, tag);
        return Host.Prefab(go);
    }

    /// <summary>A battery prefab: root, moving body, and the part that hits the module.</summary>
    static GameObject Bateria(string nombre, string tagClick, GameObject estallido)
    {
        var raiz = new GameObject(nombre);
        var cuerpo = Objeto("Bateria", raiz.transform);
        cuerpo.AddComponent<ButtonMovement>();
        cuerpo.AddComponent<Rigidbody2D>().gravityScale = 0;
        Caja(cuerpo, true, "RedButton");
        var click = Objeto("Click", cuerpo.transform);
        // The particle is the burst prefab's own component, not a clone of it.
        click.AddComponent<ButtonDestruction>().particle = estallido.GetComponent<ParticleSystem>();
        Caja(click, true, tagClick);
        // Prefab is called only once the whole hierarchy exists, because it takes out of the
        // running scene the root and the children it has at that moment.
        return Host.Prefab(raiz);
    }

    /// <summary>Juego, or with enTutorial the tutorial NuevoItem: no spawner and no missions.</summary>
    static void Partida(bool tutorial)
    {
        // DataSaver comes first: behaviours are awoken in order of creation after the builder
        // returns, and GameManager.Awake reads DataSaver.ds, which DataSaver.Awake sets.
        Objeto("DataSaver").AddComponent<DataSaver>();
        var gm = Objeto("GameManager").AddComponent<GameManager>();
        // Set before GameManager's Awake and Start run, which read it to choose the tutorial path.
        gm.enTutorial = tutorial;
        gm.audioSource = gm.gameObject.AddComponent<AudioSource>();
        // The clips and animator controllers are empty objects that carry only a name.
        gm.botonMejora = new AudioClip { name = "Mejora" };
        gm.botonComprarMejora = new AudioClip { name = "Comprar" };
        gm.botonCambiarMision = new AudioClip { name = "CambiarMision" };
        gm.anmController = new RuntimeAnimatorController { name = "Parpadeo" };
        gm.eyeDeadController = new RuntimeAnimatorController { name = "OjoMuerto" };
        // Timer.Start reads GameManager.gm.nivel1; gm is set in Awake, which runs before any
        // Start.
        Objeto("Timer").AddComponent<Timer>();

        // The module: a zero-gravity trigger tagged Player, with the light cube and the eye as
        // children that move with it.
        var jugador = Objeto("Jugador");
        jugador.AddComponent<PlayerController>();
        jugador.AddComponent<Rigidbody2D>().gravityScale = 0;
        Caja(jugador, true, "Player");
        var cubo = Objeto("LightCube", jugador.transform);
        cubo.AddComponent<LightCube>();
        Caja(cubo, true, "Untagged", 2.5f, 2.5f);
        var luz = Objeto("Luz", cubo.transform);
        luz.AddComponent<Light>().color = new Color(0.1176471f, 0.5f, 0);
        luz.AddComponent<Animator>();
        var ojo = Objeto("Ojo", jugador.transform);
        ojo.AddComponent<Animator>();
        ojo.AddComponent<EyeDeadAnimation>();

        // Both battery prefabs, each with its own burst prefab, are built in both variants; only
        // the branch below decides which script clones them.
        var verde = Bateria("redButton", "RedClick", Estallido("EnergiaAmarilla", "EnergíaAmarilla"));
        var roja = Bateria("blackButton", "BlackClick", Estallido("EnergiaRoja", "EnergíaRoja"));
        if (tutorial)
        {
            gm.bateriaVerde = verde;
            gm.bateriaRoja = roja;
            // In the tutorial GameManager clones the batteries at this point, x = -8.
            gm.puntoSpawn = Objeto("PuntoSpawn", null, -8).transform;
        }
        else
        {
            // Outside the tutorial the spawner, also at x = -8, receives the prefabs instead.
            var spawn = Objeto("Spawner", null, -8).AddComponent<SpawnButton>();
            spawn.redButton = verde;
            spawn.blackButton = roja;
            // The ButtonMovement on the redButton prefab's body, found by searching the root and
            // then its active children; it belongs to the prefab, not to a clone.
            spawn.RedButton = verde.transform.GetComponentInChildren<ButtonMovement>();
        }
        // Objeto's third argument is x, so ReSpawn sits at x = 4 and Muerto at x = 6, to the right
        // of the spawn point at x = -8.
        Caja(Objeto("ReSpawn", null, 4), true, "ReSpawn");
        Caja(Objeto("Muerto", null, 6), true, "Muerto");

        var canvas = Objeto("Canvas").transform;
        gm.barraMultiplicador = Objeto("BarraMultiplicador", canvas).AddComponent<Slider>();
        var fps = Objeto("FPS", canvas);
        fps.AddComponent<FPS>().fpsText = fps.AddComponent<Text>();
        Objeto("PanelTactil", canvas).AddComponent<TactilControl>();
        Objeto("PanelTactil2", canvas).AddComponent<TactilControl2>();
        // No listener: this button is only handed to the results panel.
        var pausa = Boton("OpcionesPausa", canvas, null);
        // Only the full game has missions; GameManager uses misiones only when enTutorial is
        // false.
        if (!tutorial)
        {
            gm.misiones = Misiones(canvas);
        }
        // Built last and returned inactive, so its behaviours are not awoken with the scene but
        // only when GameManager.Update activates it.
        gm.panelDead = PanelDead(canvas, pausa);
    }

    /// <summary>
    /// Builds three mission blocks; entry i of BloqueMision, panelesMision, listaBarras and
    /// listaTextosMision all belong to block i + 1, so the four lists keep the same length and
    /// order.
    /// </summary>
    static MissionController Misiones(Transform canvas)
    {
        var mc = Objeto("Misiones", canvas).AddComponent<MissionController>();
        for (int i = 0; i < 3; i++)
        {
            // Local to Misiones: x is half the screen width, rounded down by integer division,
            // plus 101; y steps down 60 a block, giving 400, 340 and 280.
            var bloque = Objeto("Bloque" + (i + 1), mc.transform, Screen.width / 2 + 101, 400 - 60 * i);
            mc.BloqueMision.Add(bloque);
            var panel = Objeto("PanelMision" + (i + 1), bloque.transform);
            panel.AddComponent<Image>();
            // Each panel gets the click component of its own number, so a click on block 2's panel
            // sets mision2.
            if (i == 0) panel.AddComponent<TactilControlMision1>();
            if (i == 1) panel.AddComponent<TactilControlMision2>();
            if (i == 2) panel.AddComponent<TactilControlMision3>();
            mc.panelesMision.Add(panel);
            mc.listaBarras.Add(Objeto("Barra" + (i + 1), bloque.transform).AddComponent<Slider>());
            mc.listaTextosMision.Add(Texto("TextoMision" + (i + 1), bloque.transform));
        }
        mc.PanelTactilMision = Imagen("PanelTactilMision", mc.transform);
        mc.listaChorricadas.AddRange(new[]
        {
            "Saluda al módulo antes de empezar.",
            "Juega una partida con los ojos abiertos.",
            "Cuenta hasta tres sin baterías."
        });
        return mc;
    }

    static GameObject PanelDead(Transform canvas, Button pausa)
    {
        var panel = Objeto("PanelDead", canvas, Screen.width / 2, -300);
        var pd = panel.AddComponent<PanelDeadController>();
        var t = panel.transform;
        pd.greenText = Texto("Verdes", t);
        pd.redText = Texto("Rojas", t);
        pd.timeText = Texto("Tiempo", t);
        pd.cargasText = Texto("Cargas", t);
        pd.scoreText = Texto("Puntuacion", t);
        pd.coste = Texto("Coste", t);
        pd.descripcion = Texto("Descripcion", t);
        pd.cargasTotales = Texto("CargasTotales", t);
        pd.sliderNivel = Objeto("NivelMejora", t).AddComponent<Slider>();
        pd.sliderNivel.maxValue = 10;
        pd.PanelDer = Imagen("PanelDer", t);
        pd.PanelIzq = Imagen("PanelIzq", t);
        pd.PanelTactilMejoras = Imagen("PanelTactilMejoras", t);
        pd.buttonVidaInicial = Boton("Mejora1", t, pd.BotonMejora1);
        pd.buttonMultiInicial = Boton("Mejora2", t, pd.BotonMejora2);
        pd.buttonVerdeInicial = Boton("Mejora3", t, pd.BotonMejora3);
        pd.buttonRojoInicial = Boton("Mejora4", t, pd.BotonMejora4);
        pd.buttonComprar = Boton("Comprar", t, pd.BotonComprar);
        pd.opcionesPausa = pausa;
        // Restart, Tutorial and Home are kept in no field; they act only through their listeners.
        Boton("Restart", t, pd.Restart);
        Boton("Tutorial", t, pd.RestartenTuto);
        Boton("Home", t, pd.Home);
        // Deactivated only after all its children exist.
        return Inactivo(panel);
    }

    /// <summary>The moods shop and the hidden bonus.</summary>
    static void Menu()
    {
        // DataSaver is created first here too, so it awakes before the shop's behaviours.
        Objeto("DataSaver").AddComponent<DataSaver>();
        var canvas = Objeto("Canvas").transform;
        var tienda = Objeto("Tienda", canvas);
        var ec = tienda.AddComponent<ExtrasController>();
        tienda.AddComponent<AudioSource>();
        ec.textoMonedasMisiones = Texto("Monedas", canvas);
        ec.particula = Estallido("Estallido", "Untagged");
        // The three arrays run in parallel: entry i of each is the name, the price text and the
        // buy handler of slot i.
        string[] animos = { "Desconfiado", "Emocionado", "Enfadado", "Triste", "Aburrido", "Enamorado" };
        string[] precios = { "15", "20", "25", "5", "8", "12" };
        UnityAction[] compras = { ec.ButtonCry1, ec.ButtonCry2, ec.ButtonCry3, ec.ButtonCry4, ec.ButtonCry5, ec.ButtonCry6 };
        // Each slot adds exactly one entry to each of ExtrasController's seven lists, so index i
        // means the same mood in all of them; CryBool starts false for every mood.
        for (int i = 0; i < 6; i++)
        {
            var hueco = Objeto(animos[i], tienda.transform).transform;
            ec.TextosCostes.Add(Texto("Precio", hueco, precios[i]));
            ec.CryButton.Add(Boton("Comprar" + animos[i], hueco, compras[i]));
            ec.UIBloqueados.Add(Objeto("Bloqueado", hueco));
            ec.CryImages.Add(Imagen("Imagen", hueco));
            // The unlocked image and the name text start hidden; Inactivo hands back the
            // GameObject, which is what CryImagesDes and CryTextosDes hold.
            ec.CryImagesDes.Add(Inactivo(Imagen("Desbloqueado", hueco).gameObject));
            ec.CryTextosDes.Add(Inactivo(Texto("Nombre", hueco, animos[i]).gameObject));
            ec.CryBool.Add(false);
        }

        var huevo = Objeto("TouchEasterEgg").AddComponent<TouchEasterEgg>();
        // Inactivo returns the GameObject, so GetComponent fetches the Text back for the field.
        huevo.contadorEasterEgg = Inactivo(Texto("ContadorEasterEgg", canvas).gameObject).GetComponent<Text>();
        // A solid box 20 wide at y = -3 that starts inactive.
        huevo.colaider = Inactivo(Objeto("Colaider", null, 0, -3));
        Caja(huevo.colaider, false, "Untagged", 20);
        var bonus = Objeto("EasterEgg", null, 0, 2);
        bonus.AddComponent<ControlEasterEgg>();
        // Unlike the other bodies in this file, this Rigidbody2D keeps its default gravity scale,
        // and its box is solid rather than a trigger.
        bonus.AddComponent<Rigidbody2D>();
        bonus.AddComponent<AudioSource>();
        Caja(bonus, false, "Player");
        Caja(Objeto("Finish", null, 0, -8), true, "Finish", 40);
    }
}
