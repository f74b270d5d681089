/*
 * Builds the crate pool in Awake, then spawns one unit prefab at each unit spawn point and a
 * randomly picked crate at each crate spawn point. Each frame it finds the blue and red units by
 * tag, shows red's share of all units in a fill image, and writes both death counters to text. A
 * flag moves the main camera's colour grading toward a darker, colder night look or back to the
 * day look set in Awake.
 */
using FMOD.Studio;
using FMODUnity;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Spawn Cubes at UnitySpawns
/// Spawn Crates at CratesSpawns
/// And update RedAndBlueTim's Counter
/// </summary>

//SpawnCube
public class SpawnCubeAtSpawnsPos : MonoBehaviour
{
    public GameObject[] Crates_Unit, Crates_Chaos, Crates_Peace, Crates_Objects;//Crates
    public GameObject[] Spawns_Units, Spawns_Crates;//Spawns
    public GameObject[] Unit_CurrentlySpawn, Entity_Item_InCrates;// Unit and Item instantiate

    public GameObject chaos_Crate, Peace_Crate;
    public GameObject[] GONZZBLEU, GONZZROUGE;

    public float DeathBlueCounter, DeathRedCounter;
    public Text BlueDeath, RedDeath;
    public Image CounterDeath;
    public float DeathTotal, deathRedFinal, deathBlueFinal;

    [EventRefAttribute]
    public string CaisseBreak;
    public EventInstance Caisse_Break;
    public bool fadeforNight;
    private void Awake()
    {
        // Sets the day look: exposure 0.6 and neutral temperature, the same values that the day
        // branch of Update eases back to.
        PostProcessingBehaviour PPB = Camera.main.GetComponent<PostProcessingBehaviour>();
        var ppSettings = PPB.profile.colorGrading.settings;
        ppSettings.basic.postExposure = 0.6f;
        PPB.profile.colorGrading.settings = ppSettings;

        ppSettings.basic.temperature = 0;
        PPB.profile.colorGrading.settings = ppSettings;

        // The combined pool must exist before spawncube_Crates runs, because every crate is drawn
        // from it.
        Crates_Objects = Crates_Chaos.Concat(Crates_Peace).ToArray();

        spawncube_Unit();
        spawncube_Crates();

        // The counters start at 1 and the shown values subtract one, so both labels begin at 0.
        DeathRedCounter = 1f;
        DeathBlueCounter = 1f;


        deathRedFinal = DeathRedCounter - 1;
        deathBlueFinal = DeathBlueCounter - 1;

        BlueDeath.text = "BlueGonz Dead : " + deathRedFinal;
        RedDeath.text = deathBlueFinal + " : RedGonz Dead";


    }

    /// <summary>
    /// Waits three seconds, then freezes each unit's physics and navigation for 0.2 s, one unit at
    /// a time, blue before red; with 5 blue and 4 red it ends after 3 + 9 × 0.2 = 4.8 s.
    /// </summary>
    IEnumerator debugg()
    {
        yield return new WaitForSeconds(3);
        Debug.Log("Debut de la void de Debug");
        for (int i = 0; i < GONZZBLEU.Length; i++)
        {
            GONZZBLEU[i].GetComponent<Rigidbody>().isKinematic = true;
            GONZZBLEU[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
            yield return new WaitForSeconds(0.2f);
            GONZZBLEU[i].GetComponent<Rigidbody>().isKinematic = false;
            GONZZBLEU[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
        }
        for (int i = 0; i < GONZZROUGE.Length; i++)
        {
            GONZZROUGE[i].GetComponent<Rigidbody>().isKinematic = true;
            GONZZROUGE[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
            yield return new WaitForSeconds(0.2f);
            GONZZROUGE[i].GetComponent<Rigidbody>().isKinematic = false;
            GONZZROUGE[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = false;
        }

    }



    public void PlayBreakCase()
    {
        // Each call creates a fresh FMOD instance, and releasing it right after start lets it free
        // itself once the sound ends, so several calls can play at once.
        Caisse_Break = RuntimeManager.CreateInstance(CaisseBreak);
        Caisse_Break.start();
        Caisse_Break.release();

    }






    private void Update()
    {
        if (fadeforNight)
        {
            PostProcessingBehaviour PPB = Camera.main.GetComponent<PostProcessingBehaviour>();
            var ppSettings = PPB.profile.colorGrading.settings;
            // The velocity is a new local each frame, so SmoothDamp builds up no speed between
            // frames and every step starts from the same velocity.
            float vel = -2f;
            ppSettings.basic.postExposure = Mathf.SmoothDamp(ppSettings.basic.postExposure, -0.6f, ref vel, 4);
            PPB.profile.colorGrading.settings = ppSettings;
            float vel2 = -5f;
            ppSettings.basic.temperature = Mathf.SmoothDamp(ppSettings.basic.temperature, -60f, ref vel2, 4);
            PPB.profile.colorGrading.settings = ppSettings;
        }
        else
        {
            var ppSettings = Camera.main.GetComponent<PostProcessingBehaviour>().profile.colorGrading.settings;

            // Exposure is brought back first; temperature only eases back once exposure is back at
            // 0.6.
            if (ppSettings.basic.postExposure < 0.6f)
            {
                PostProcessingBehaviour PPB = Camera.main.GetComponent<PostProcessingBehaviour>();
                var ppSett = PPB.profile.colorGrading.settings;
                float vel = 2f;
                ppSett.basic.postExposure = Mathf.SmoothDamp(ppSett.basic.postExposure, 0.6f, ref vel, 1);
                PPB.profile.colorGrading.settings = ppSett;
            }
            else if (ppSettings.basic.temperature <= 0)
            {
                PostProcessingBehaviour PPB = Camera.main.GetComponent<PostProcessingBehaviour>();
                var ppSett = PPB.profile.colorGrading.settings;
                float vel = 10f;
                ppSett.basic.temperature = Mathf.SmoothDamp(ppSett.basic.temperature, 0f, ref vel, 1);
                PPB.profile.colorGrading.settings = ppSett;
            }
        }



        // Uses the unit arrays found on the previous frame, because GETGONZNUMBER refreshes them
        // only afterwards; with 3 red and 1 blue the fill is 3 / 4 = 0.75.
        DeathTotal = GONZZBLEU.Length + GONZZROUGE.Length;
        CounterDeath.fillAmount = GONZZROUGE.Length / DeathTotal;

        GETGONZNUMBER();

        deathRedFinal = DeathRedCounter - 1;
        deathBlueFinal = DeathBlueCounter - 1;

        BlueDeath.text = "BlueGonz Dead : " + deathBlueFinal;
        RedDeath.text = deathRedFinal + " : RedGonz Dead";

    }

    //Instantiate the List Spawn_Unit
    public void spawncube_Unit()
    {
        for (int i = 0; i < Spawns_Units.Length; i++)
        {
            // Prefab i is paired with spawn i, so Crates_Unit and Unit_CurrentlySpawn need at
            // least as many entries as Spawns_Units.
            GameObject unitInstance = Instantiate(Crates_Unit[i], Spawns_Units[i].transform.position, Spawns_Units[i].transform.rotation);
            Unit_CurrentlySpawn[i] = unitInstance;
        }


    }
    //Instantiate the List Spawn_Crate
    public void spawncube_Crates()
    {
        for (int i = 0; i < Spawns_Crates.Length; i++)
        {
            // Integer Random.Range excludes its upper bound, so any pool entry can be picked; with
            // 3 chaos prefabs and 1 peace prefab, each crate is chaos 75% of the time.
            GameObject CratePrefab = Crates_Objects[Random.Range(0, Crates_Objects.Length)];
            GameObject Crate = Instantiate(CratePrefab, Spawns_Crates[i].transform.position, Spawns_Crates[i].transform.rotation);
            // After the loop this field holds the last crate spawned.
            chaos_Crate = Crate;
        }
    }



    //Get the Gonzs of each team by their tag
    public void GETGONZNUMBER()
    {
        // Only active objects with these tags are found, and Update calls this every frame.
        GONZZBLEU = GameObject.FindGameObjectsWithTag("Bleu");
        GONZZROUGE = GameObject.FindGameObjectsWithTag("Rouge");
    }

    //Create Spawn_Unit when one died
    public void Create_Missed_Crate_Unit(GameObject go, GameObject spawnMissed)
    {
        // Unlike spawncube_Unit, this does not store the new instance in any array.
        Instantiate(go, spawnMissed.transform.position, spawnMissed.transform.rotation);
    }
    //Create Spawn_Crate when one disapear
    public void Create_Missed_Crates(GameObject go, GameObject spawnMissed)
    {
        Instantiate(go, spawnMissed.transform.position, spawnMissed.transform.rotation);
    }
}
