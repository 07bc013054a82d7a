/*
 * Moves its object toward a named instrument object at a tempo-based speed and destroys it on
 * arrival. After SetLoader, it also grows the object from zero scale.
 */
using UnityEngine;

public class Whisperer : Base {
    private GameObject Instrument;
    public string InstrumentName;
	private bool Loader = false;
	private Vector3 FullScale;
	private float Latency = 0.01f;
	private float SpeedCoeficient;
	private float ScaleCoeficient;

    public Whisperer(){}
        
    protected override void Start()
    {
		base.Start();
        Instrument = GameObject.Find(InstrumentName);
        Main = GameObject.Find("Main");
        MainScript = Main.GetComponent<Main>();
		// The sum terms cancel when nonzero, leaving 60 / Bpm; at 120 BPM the scale grows by half
		// the full scale per second, reaching it after two seconds.
		ScaleCoeficient = (MainScript.Song.WhispererTime + MainScript.SongPlayingLatency)* (60.0f / MainScript.Song.Bpm) * (1.0f / (MainScript.Song.WhispererTime + MainScript.SongPlayingLatency));
		// This likewise reduces to Bpm / 200 units per second, which is 0.6 at 120 BPM.
		SpeedCoeficient = (MainScript.Song.WhispererTime + MainScript.SongPlayingLatency)* (MainScript.Song.Bpm / 200.0f) * (1.0f / (MainScript.Song.WhispererTime + MainScript.SongPlayingLatency));
    }

    protected override void Update () {
        base.Update();
		if (Loader)
		{
			transform.localScale += ScaleCoeficient*Time.deltaTime*FullScale;
		}
		// Growth has no cap and continues until the object comes within Latency of the instrument
		// and is destroyed.
		if (Vector3.Distance (Instrument.transform.position,transform.position) > Latency) {
			transform.position = Vector3.MoveTowards (transform.position,Instrument.transform.position,SpeedCoeficient*Time.deltaTime);
		} else {
			Destroy(gameObject);
		}
    }
	public void SetLoader()
	{
		Loader = true;
		FullScale = transform.localScale;
		transform.localScale = new Vector3 (0, 0, 0);
	}
}
