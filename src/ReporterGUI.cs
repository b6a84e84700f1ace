/*
 * Draws the Reporter overlay by passing each OnGUI call to the Reporter on the same GameObject,
 * which Awake looks up once.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
	Reporter reporter;

	void Awake() {
		reporter = gameObject.GetComponent<Reporter>();
	}

	void OnGUI()
	{
		reporter.OnGUIDraw();
	}

}
