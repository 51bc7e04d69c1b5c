using UnityEngine;

public class ReporterGUI : MonoBehaviour{

	private Reporter reporter;

	// Use this for initialization
	void Awake () {
		// Requires a Reporter on the same GameObject, since OnGUI calls it.
		reporter = gameObject.GetComponent<Reporter> ();
	}
	
	void OnGUI(){
		// Draw is called right at the end of OnGui
		reporter.OnGUIDraw ();
	}
}
