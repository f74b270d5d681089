/*
 * Spawns unit crates at fixed spawn points, fades the main camera's color grading between day and
 * night, and keeps the team death labels and gauge in step. Awake resets exposure and temperature,
 * merges the crate prefab lists and spawns one unit crate per spawn point. Each Update first moves
 * the grading toward night or day depending on fadeforNight. It then fills the gauge from the
 * tagged team arrays and rewrites the labels from the death counters minus one.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;



public class SpawnCaisseNonAleatoire : MonoBehaviour {

	// Arrays bourrin des objets
	public GameObject[] Crates_Unit;
	public GameObject[] Crates_Chaos;
	public GameObject[] Crates_Peace;
	public GameObject[] Crates_Objects;

	//positions arrays bourrin des crates
	public GameObject[] Spawns_Units;
	public GameObject[] Spawns_Crates;

	//counter des units
	//units counter
	public GameObject[] Unit_CurrentlySpawn;
	public GameObject[] Entity_Item_InCrates;



	//Objets
	public GameObject chaos_Crate;
	public GameObject Peace_Crate;


	//TabGonz
	public GameObject[] GONZZBLEU;
	public GameObject[] GONZZROUGE;

	//CounterDéaths
	public float DeathBlueCounter = 0;
	public float DeathRedCounter = 0;

	public Text BlueDeath;
	public Text RedDeath;
	public Image CounterDeath;
	public float DeathTotal = 0;

	public float deathRedFinal;
	public float deathBlueFinal;

	[FMODUnity.EventRefAttribute] public string CaisseBreak;
	public FMOD.Studio.EventInstance Caisse_Break;



	public bool fadeforNight = false;


	void Awake () {
		
		PostProcessingBehaviour ppBehaviour = Camera.main.GetComponent<PostProcessingBehaviour>();
		var ppSettings = ppBehaviour.profile.colorGrading.settings;  
		ppSettings.basic.postExposure = 0.6f;
        ppBehaviour.profile.colorGrading.settings = ppSettings;

		ppSettings.basic.temperature = 0;
        ppBehaviour.profile.colorGrading.settings = ppSettings;






		// Chaos prefabs come first, then peace prefabs: with 2 chaos and 3 peace, Crates_Objects
		// has 5 entries and indices 0–1 are chaos.
		Crates_Objects = Crates_Chaos.Concat(Crates_Peace).ToArray();
		spawncube_Unit ();

		// The counters start at 1 and the shown values subtract 1, so both labels read 0 until the
		// counters are raised.
		DeathRedCounter = 1;
		DeathBlueCounter = 1;

		deathRedFinal = DeathRedCounter - 1;
		deathBlueFinal = DeathBlueCounter - 1;
		BlueDeath.text = "BlueGonz Dead : " + deathRedFinal;
		RedDeath.text = deathBlueFinal +  " : RedGonz Dead";


	}
	/// <summary>
	/// After 3 seconds, each blue unit and then each red unit is frozen for 0.2 seconds, one at a
	/// time; 4 blue and 3 red take about 4.4 seconds in all.
	/// </summary>
	IEnumerator debugg(){
		yield return new WaitForSeconds (3);
		
		Debug.Log("Debut de la void de Debug");

		for (int i = 0; i < GONZZBLEU.Length; i++)
		{
			// Every tagged unit needs a Rigidbody and a NavMeshAgent, or GetComponent returns null
			// here.
			GONZZBLEU [i].GetComponent<Rigidbody> ().isKinematic = true;
			GONZZBLEU [i].GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = true;
			yield return new WaitForSeconds (0.2f);
			GONZZBLEU [i].GetComponent<Rigidbody> ().isKinematic = false;
			GONZZBLEU [i].GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = false;


		}
		for (int i = 0; i < GONZZROUGE.Length; i++)
		{
			GONZZROUGE [i].GetComponent<Rigidbody> ().isKinematic = true;
			GONZZROUGE [i].GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = true;
			yield return new WaitForSeconds (0.2f);
			GONZZROUGE [i].GetComponent<Rigidbody> ().isKinematic = false;
			GONZZROUGE [i].GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = false;

		}
	}



	public void PlayBreakCase(){
		// The instance is released right after start, so FMOD frees it once playback ends and each
		// call plays its own sound.
		Caisse_Break = FMODUnity.RuntimeManager.CreateInstance(CaisseBreak);
		Caisse_Break.start ();
		Caisse_Break.release ();
	}

	// Update is called once per frame
	void Update () {

		if (fadeforNight) {
			PostProcessingBehaviour ppBehaviour = Camera.main.GetComponent<PostProcessingBehaviour>();
			var ppSettings = ppBehaviour.profile.colorGrading.settings; 
			// The velocity is reset on every frame, so SmoothDamp carries no speed between frames
			// and only takes one step from the current value toward -0.6.
			float velocity = -2f;
			ppSettings.basic.postExposure = Mathf.SmoothDamp(ppSettings.basic.postExposure, -.6f, ref velocity, 4f);
			// The settings are a struct copy, so changes take effect only when assigned back to
			// the profile.
			ppBehaviour.profile.colorGrading.settings = ppSettings;


			float velocity2 = -5f;
			ppSettings.basic.temperature = Mathf.SmoothDamp(ppSettings.basic.temperature, -60f, ref velocity2, 4f);
			ppBehaviour.profile.colorGrading.settings = ppSettings;
		} else {
			PostProcessingBehaviour ppBehaviour = Camera.main.GetComponent<PostProcessingBehaviour>();
			var ppSettings = ppBehaviour.profile.colorGrading.settings; 


			// Coming back from night, exposure is raised to 0.6 first; temperature is only damped
			// back to 0 once exposure is back at 0.6.
			if (ppSettings.basic.postExposure < 0.6f) {
				PostProcessingBehaviour ppBehaviour2 = Camera.main.GetComponent<PostProcessingBehaviour>();
				var ppSettings2 = ppBehaviour2.profile.colorGrading.settings; 
				float velocity2 = 2f;
				ppSettings2.basic.postExposure = Mathf.SmoothDamp(ppSettings.basic.postExposure, 0.6f, ref velocity2, 1f);

				ppBehaviour2.profile.colorGrading.settings = ppSettings2;
			}

		else{
			PostProcessingBehaviour ppBehaviour2 = Camera.main.GetComponent<PostProcessingBehaviour>();

			var ppSettings2 = ppBehaviour2.profile.colorGrading.settings; 

			// Temperature is damped only while it is at or below 0, which includes the night value
			// of -60.
			if (ppSettings2.basic.temperature <= 0f) {
				PostProcessingBehaviour ppBehaviour3 = Camera.main.GetComponent<PostProcessingBehaviour>();
				var ppSettings3 = ppBehaviour3.profile.colorGrading.settings; 
				float velocity2 = 10f;
				ppSettings3.basic.temperature = Mathf.SmoothDamp(ppSettings2.basic.temperature, 0f, ref velocity2, 1f);

				ppBehaviour3.profile.colorGrading.settings = ppSettings3;
			}
		}
		}

		// These arrays still hold the previous frame's lookup, because GETGONZNUMBER runs below;
		// on the first frame they hold the inspector values.
		DeathTotal = GONZZBLEU.Length + GONZZROUGE.Length;

	

		// With 6 blue and 4 red the gauge fills to 0.4; with no units at all, 0/0 gives NaN.
		CounterDeath.fillAmount = GONZZROUGE.Length / DeathTotal;

		GETGONZNUMBER ();

		deathRedFinal = DeathRedCounter - 1;
		deathBlueFinal = DeathBlueCounter - 1;

		BlueDeath.text = "BlueGonz Dead : " + deathBlueFinal;
		RedDeath.text = deathRedFinal +  " : RedGonz Dead";



	}

	public void spawncube_Unit(){


		// Prefab i goes to spawn point i, so Crates_Unit and Unit_CurrentlySpawn need at least as
		// many entries as Spawns_Units.
		for (int i = 0; i < Spawns_Units.Length; i++)
		{
			GameObject objectSpawn = Instantiate (Crates_Unit [i], Spawns_Units [i].transform.position, Spawns_Units [i].transform.rotation);
			Unit_CurrentlySpawn [i] = objectSpawn;

		}


	}
	public void GETGONZNUMBER(){
		// Only active tagged objects are found, so units that are destroyed or disabled drop out
		// of the counts.
		GONZZBLEU = GameObject.FindGameObjectsWithTag ("Bleu");
		GONZZROUGE = GameObject.FindGameObjectsWithTag ("Rouge");
	}



	/// <summary>
	/// The new copy takes the spawn point's position and rotation and is not stored in
	/// Unit_CurrentlySpawn.
	/// </summary>
	public void Create_Missed_Crate_Unit(GameObject go, GameObject spawnMissed){
		Instantiate(go, spawnMissed.transform.position, spawnMissed.transform.rotation);


	}

}
