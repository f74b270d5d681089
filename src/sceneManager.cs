using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class sceneManager : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine ("LoadAsyncScene");
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	IEnumerator LoadAsyncScene(){
		// Waits two seconds before the load starts, so the loading screen always stays up at least
		// that long.
		yield return new WaitForSeconds (2);

		AsyncOperation asyncLoad = SceneManager.LoadSceneAsync (scenetooload.sceneToLoad);


		//chargement en async de la scene et attente réactivation de la scene
		asyncLoad.allowSceneActivation = false;


		if (!asyncLoad.isDone)
        {
            yield return null;
        }
        else
        {
             yield return asyncLoad;
        }



		if (asyncLoad != null) {
			// Activation is held back until here, so the level appears only after this second
			// delay.
			yield return new WaitForSeconds (2);
			asyncLoad.allowSceneActivation = true; 
		}
		//active le reload de la scene



	}
}
