/*
 * Holds one note of a song: an instrument type string, a time value, and three status flags that
 * start false.
 */
using UnityEngine;

public class Hit {
	
	/// <summary>
	/// Leaves Type null, Time zero and every flag false.
	/// </summary>
	public Hit() {}
	
	public Hit(string type, float time) {
		Type = type;
		Time = time;
		Played = false;
		Animated = false;
		Failed = false;
	}
	
	public string Type {
		get;
		set;
	}

	public float Time {
		get;
		set;
	}
	
	public bool Played {
		get;
		set;
	}
	
	public bool Animated {
		get;
		set;
	}

	public bool Failed {
		get;
		set;
	}
}
