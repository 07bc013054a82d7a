using UnityEngine;

public class HitEffect : MonoBehaviour {
	// Use this for initialization
	void Start () {		
	}
	
	// Update is called once per frame
	void Update () {
		// Removes the effect's object once all its particles have finished.
		if (!particleSystem.IsAlive()) {
            Destroy(this.gameObject);
        }
	}
}
