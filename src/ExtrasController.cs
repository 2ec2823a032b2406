/*
 * Runs a shop screen where six unlockable slots are bought with the saved mission-coin balance
 * held in DataSaver.ds.savedData. Start shows the balance, works out which slots are affordable,
 * then marks as owned every slot whose saved flag is already set. Every frame Update turns the
 * CryBool flags into visible state: affordable slots shake and show a buy button with green cost
 * text, while the others hide the button and show red text. Each ButtonCry method spends the coins
 * for one slot, swaps its locked UI for the unlocked UI, sets the matching saved flag and writes
 * the save.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ExtrasController : MonoBehaviour
{
    private int monedasMisiones;
    public Text textoMonedasMisiones;

    [Header("Particula")]
    public GameObject particula;

    private AudioSource audioSource;

    /// <summary>
    /// Cost in coins of slots 1 to 6. Once a slot is owned its price becomes 10000, so
    /// ActualizarBloqueados reports it unaffordable while the balance stays below that.
    /// </summary>
    int precio1 = 15;
    int precio2 = 20;
    int precio3 = 25;
    int precio4 = 5;
    int precio5 = 8;
    int precio6 = 12;

    /// <summary>
    /// The lists below are read by slot index 0 to 5 in the same order, so each needs at least six
    /// entries in matching order. Update also indexes CryImages, CryButton and TextosCostes by
    /// every index of CryBool.
    /// </summary>
    [Header("TextosCoste")]
    public List<Text> TextosCostes = new List<Text>();

    [Header("Botones")]
    public List<Button> CryButton = new List<Button>();

    [Header("UI Bloqueados")]
    public List<GameObject> UIBloqueados = new List<GameObject>();

    [Header("Imagenes Bloqueados")]
    public List<Image> CryImages = new List<Image>();

    [Header("Imagenes Desbloqueados")]
    public List<GameObject> CryImagesDes = new List<GameObject>();

    [Header("Texto Desbloqueados")]
    public List<GameObject> CryTextosDes = new List<GameObject>();

    /// <summary>
    /// Per-slot flag meaning the slot can be bought right now. ActualizarBloqueados sets it from
    /// the balance, and it is forced false once the slot is owned.
    /// </summary>
    [Header("Bool")]
    public List<bool> CryBool = new List<bool>();

    // Start is called before the first frame update
    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();

        // Concatenating with an empty string turns the int balance into text.
        textoMonedasMisiones.text = "" + DataSaver.ds.savedData.monedasMisiones;

        // Runs before the owned checks below, so those checks can override the affordability it
        // set for slots already bought.
        ActualizarBloqueados();

        // Each of these blocks restores one owned slot from the save. It blocks buying through the
        // flag and the 10000 price, and shows the unlocked image and text in place of the locked
        // UI.
        if (DataSaver.ds.savedData.desconfiado)
        {
            CryBool[0] = false;
            precio1 = 10000;
            CryButton[0].gameObject.SetActive(false);

            CryImagesDes[0].SetActive(true);
            UIBloqueados[0].SetActive(false);
            CryTextosDes[0].SetActive(true);

            DataSaver.ds.savedData.desconfiado = true;
        }

        if (DataSaver.ds.savedData.emocionado)
        {
            CryBool[1] = false;
            precio2 = 10000;
            CryButton[1].gameObject.SetActive(false);

            CryImagesDes[1].SetActive(true);
            UIBloqueados[1].SetActive(false);
            CryTextosDes[1].SetActive(true);

            DataSaver.ds.savedData.emocionado = true;
        }

        if (DataSaver.ds.savedData.enfadado)
        {
            CryBool[2] = false;
            precio3 = 10000;
            CryButton[2].gameObject.SetActive(false);

            CryImagesDes[2].SetActive(true);
            UIBloqueados[2].SetActive(false);
            CryTextosDes[2].SetActive(true);

            DataSaver.ds.savedData.enfadado = true;
        }

        if (DataSaver.ds.savedData.triste)
        {
            CryBool[3] = false;
            precio4 = 10000;
            CryButton[3].gameObject.SetActive(false);

            CryImagesDes[3].SetActive(true);
            UIBloqueados[3].SetActive(false);
            CryTextosDes[3].SetActive(true);

            DataSaver.ds.savedData.triste = true;
        }

        if (DataSaver.ds.savedData.aburrido)
        {
            CryBool[4] = false;
            precio5 = 10000;
            CryButton[4].gameObject.SetActive(false);

            CryImagesDes[4].SetActive(true);
            UIBloqueados[4].SetActive(false);
            CryTextosDes[4].SetActive(true);

            DataSaver.ds.savedData.aburrido = true;
        }

        if (DataSaver.ds.savedData.enamorado)
        {
            CryBool[5] = false;
            precio6 = 10000;
            CryButton[5].gameObject.SetActive(false);

            CryImagesDes[5].SetActive(true);
            UIBloqueados[5].SetActive(false);
            CryTextosDes[5].SetActive(true);

            DataSaver.ds.savedData.enamorado = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so button visibility and cost colour keep following CryBool rather
        // than any SetActive call made elsewhere.
        for(int i = 0; i < CryBool.Count; i++)
        {
            if (CryBool[i] == true)
            {
                // Starts a new iTween scale shake on the locked image on every frame while the
                // slot is affordable.
                iTween.ShakeScale(CryImages[i].gameObject, iTween.Hash("x", 0.25f, "y", 0.15f, "easeType", "easeInOutExpo"));
                CryButton[i].gameObject.SetActive(true);
                TextosCostes[i].color = new Color(0, 1, 0);
            }
            else
            {
                CryButton[i].gameObject.SetActive(false);
                TextosCostes[i].color = new Color(1, 0, 0);
            }
        }
    }

    /// <summary>
    /// Buys slot 1. It does not check the balance itself and relies on its button being active only
    /// while CryBool[0] is true, which Update enforces.
    /// </summary>
    public void ButtonCry1()
    {
        audioSource.Play();

        // Example: with 30 coins, buying slot 1 at 15 leaves 15.
        DataSaver.ds.savedData.monedasMisiones -= precio1;
        textoMonedasMisiones.text = "" + DataSaver.ds.savedData.monedasMisiones;

        // Recomputes affordability from the new balance. In the example, 15 coins leaves slots 1,
        // 4, 5 and 6 affordable and slots 2 and 3 not. It still compares against the old precio1,
        // so the next two lines are needed to mark slot 1 as not buyable.
        ActualizarBloqueados();

        CryBool[0] = false;
        precio1 = 10000;
        CryButton[0].gameObject.SetActive(false);

        CryImagesDes[0].SetActive(true);
        UIBloqueados[0].SetActive(false);
        CryTextosDes[0].SetActive(true);

        // Hides this slot's locked image, the one Update shakes while the slot is affordable.
        CryImages[0].gameObject.SetActive(false);

        DataSaver.ds.savedData.desconfiado = true;

        // The particle spawns at a fixed world position per slot. Slots 1 to 3 use y -0.89 with x
        // of -3.38, 2.7 and 8.26, and slots 4 to 6 use y 4.1.
        Instantiate(particula, new Vector3(-3.38f, -0.89f), Quaternion.identity);

        // Persists the reduced balance and the owned flag straight away.
        DataSaver.ds.SaveData();
    }

    /// <summary>
    /// Same purchase steps as ButtonCry1, applied to slot 2 with precio2, the emocionado flag and
    /// its own particle position.
    /// </summary>
    public void ButtonCry2()
    {
        audioSource.Play();

        DataSaver.ds.savedData.monedasMisiones -= precio2;
        textoMonedasMisiones.text = "" + DataSaver.ds.savedData.monedasMisiones;

        ActualizarBloqueados();

        CryBool[1] = false;
        precio2 = 10000;
        CryButton[1].gameObject.SetActive(false);

        CryImagesDes[1].SetActive(true);
        UIBloqueados[1].SetActive(false);
        CryTextosDes[1].SetActive(true);

        CryImages[1].gameObject.SetActive(false);

        DataSaver.ds.savedData.emocionado = true;

        Instantiate(particula, new Vector3(2.7f, -0.89f), Quaternion.identity);

        DataSaver.ds.SaveData();
    }

    public void ButtonCry3()
    {
        audioSource.Play();

        DataSaver.ds.savedData.monedasMisiones -= precio3;
        textoMonedasMisiones.text = "" + DataSaver.ds.savedData.monedasMisiones;

        ActualizarBloqueados();

        CryBool[2] = false;
        precio3 = 10000;
        CryButton[2].gameObject.SetActive(false);

        CryImagesDes[2].SetActive(true);
        UIBloqueados[2].SetActive(false);
        CryTextosDes[2].SetActive(true);

        CryImages[2].gameObject.SetActive(false);

        DataSaver.ds.savedData.enfadado = true;

        Instantiate(particula, new Vector3(8.26f, -0.89f), Quaternion.identity);

        DataSaver.ds.SaveData();
    }

    /// <summary>
    /// Same purchase steps for slot 4, using precio4 and the triste flag.
    /// </summary>
    public void ButtonCry4()
    {
        audioSource.Play();

        DataSaver.ds.savedData.monedasMisiones -= precio4;
        textoMonedasMisiones.text = "" + DataSaver.ds.savedData.monedasMisiones;

        ActualizarBloqueados();

        CryBool[3] = false;
        precio4 = 10000;
        CryButton[3].gameObject.SetActive(false);

        CryImagesDes[3].SetActive(true);
        UIBloqueados[3].SetActive(false);
        CryTextosDes[3].SetActive(true);

        CryImages[3].gameObject.SetActive(false);

        DataSaver.ds.savedData.triste = true;

        Instantiate(particula, new Vector3(-3.2f, 4.1f), Quaternion.identity);

        DataSaver.ds.SaveData();
    }
    
    /// <summary>
    /// Same purchase steps for slot 5, using precio5 and the aburrido flag.
    /// </summary>
    public void ButtonCry5()
    {
        audioSource.Play();

        DataSaver.ds.savedData.monedasMisiones -= precio5;
        textoMonedasMisiones.text = "" + DataSaver.ds.savedData.monedasMisiones;

        ActualizarBloqueados();

        CryBool[4] = false;
        precio5 = 10000;
        CryButton[4].gameObject.SetActive(false);

        CryImagesDes[4].SetActive(true);
        UIBloqueados[4].SetActive(false);
        CryTextosDes[4].SetActive(true);

        CryImages[4].gameObject.SetActive(false);

        DataSaver.ds.savedData.aburrido = true;

        Instantiate(particula, new Vector3(2.89f, 4.1f), Quaternion.identity);

        DataSaver.ds.SaveData();
    }

    /// <summary>
    /// Same purchase steps for slot 6, using precio6 and the enamorado flag.
    /// </summary>
    public void ButtonCry6()
    {
        audioSource.Play();

        DataSaver.ds.savedData.monedasMisiones -= precio6;
        textoMonedasMisiones.text = "" + DataSaver.ds.savedData.monedasMisiones;

        ActualizarBloqueados();

        CryBool[5] = false;
        precio6 = 10000;
        CryButton[5].gameObject.SetActive(false);

        CryImagesDes[5].SetActive(true);
        UIBloqueados[5].SetActive(false);
        CryTextosDes[5].SetActive(true);

        CryImages[5].gameObject.SetActive(false);

        DataSaver.ds.savedData.enamorado = true;

        Instantiate(particula, new Vector3(8.22f, 4.1f), Quaternion.identity);

        DataSaver.ds.SaveData();
    }

    /// <summary>
    /// Sets each slot's CryBool to whether the current balance covers its price. The comparison
    /// uses &gt;=, so an exact balance counts: with 20 coins, slot 2 (price 20) is affordable.
    /// Owned slots stay false while the balance is under 10000 because their price was raised.
    /// </summary>
    void ActualizarBloqueados()
    {
        if(DataSaver.ds.savedData.monedasMisiones >= precio1)
        {
            CryBool[0] = true;
        }
        else
        {
            CryBool[0] = false;
        }

        if (DataSaver.ds.savedData.monedasMisiones >= precio2)
        {
            CryBool[1] = true;
        }
        else
        {
            CryBool[1] = false;
        }

        if (DataSaver.ds.savedData.monedasMisiones >= precio3)
        {
            CryBool[2] = true;
        }
        else
        {
            CryBool[2] = false;
        }

        if (DataSaver.ds.savedData.monedasMisiones >= precio4)
        {
            CryBool[3] = true;
        }
        else
        {
            CryBool[3] = false;
        }
        
        if (DataSaver.ds.savedData.monedasMisiones >= precio5)
        {
            CryBool[4] = true;
        }
        else
        {
            CryBool[4] = false;
        }

        if (DataSaver.ds.savedData.monedasMisiones >= precio6)
        {
            CryBool[5] = true;
        }
        else
        {
            CryBool[5] = false;
        }
    }
}
