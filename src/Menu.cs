/*
 * Adds one to the shared SoundController's load count, then loads the Tutor scene asynchronously.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	public void StartGame () {
        Debug.Log("LoadScene");
        SoundController.Instance.countLoad++;
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Tutor");
	}

}
