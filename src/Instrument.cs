using UnityEngine;

public class Instrument : Base {
	/// <summary>
	/// Seconds a piece stays tinted after a scored hit.
	/// </summary>
	private const float COOLDOWN = 0.1f;

	// Zvuk daneho nastroje.
	public AudioClip Sound;
	// Tlacitko, kterym hrac hraje na tento nastroj.
	public KeyCode KeyCode;
	// Typ nastroje.
	public string Type;
	// Warning v podobe gameobjektu.
	public GameObject Whisperer;
	// Poopicka, ktera se vytvori pri hitu.
	public GameObject HitEffect;
	// Pozice poopicky.
	public float EffectPosition;
	// Identifikuje, jestli byl bubnik trefen (aby nahodou nebyl trefen dvakrat).
	public bool WasHit = false;
	// Cas v sec, ktery už bubnik nemusí čekat na symbol, ale rovnou do něj udeří.
	public float HitCooldown;
	// Koeficient pro zrychleni viditelnosti warningu na kameře.
	private float DistanceCoeficient;
	// Objekt kamery.
	public GameObject MainCamera;
	// Skript kamery.
	private MainCamera CameraScript;
	
	// Use this for initialization
	protected override void Start () {	
		base.Start();
		audio.clip = Sound;
		MainScript = Main.GetComponent<Main>();
		// Replaces whatever was assigned in the inspector with the scene object named MainCamera.
		MainCamera = GameObject.Find("MainCamera");
		CameraScript = MainCamera.gameObject.GetComponent<MainCamera>();
	}

	protected override void Update () {
		base.Update();
		// The key plays the sound on every screen; scoring is decided inside Hit.
		if (Input.GetKeyDown(KeyCode)) {
			Hit();
		}
		
		// Keeps falling below zero; only its sign is used.
		HitCooldown -= Time.deltaTime;
		
		// Pieces without a renderer are skipped.
		if (CameraScript.GetState() == GAME_STATE_DRUMMER_GAME && gameObject.renderer != null) {
			if (HitCooldown > 0) {
				gameObject.renderer.material.color = new Color(1.0f, 1.0f, 0.5f);			
			} else {
				gameObject.renderer.material.color = new Color(1.0f, 1.0f, 1.0f);						
			}
		}
	}

	// Funkce vytvori warning.
	public void CreateWhisperer() {
		if (Whisperer != null) {
			// Example: WhispererTime 2, latency 0.5, Bpm 120 gives 2.5 * 0.6 = 1.5 units ahead
			// along the parent's forward.
			DistanceCoeficient = (MainScript.Song.WhispererTime + MainScript.SongPlayingLatency) * (MainScript.Song.Bpm / 200f);

            GameObject gameObj = Instantiate(Whisperer, transform.position + transform.parent.transform.forward * DistanceCoeficient, transform.rotation) as GameObject;
            Whisperer gameObjWhisperer = gameObj.gameObject.GetComponent<Whisperer>();
            if (gameObjWhisperer != null) {
                gameObjWhisperer.SetLoader();
            }
		}
	}
	
	// Funkce pri udereni do instrumentu.
	public void Hit() {
		// Aktualizujeme hlasitost (muze se zmenit behem hry bud v MainCamera nebo v GameViewe bubnika).
		audio.volume = CameraScript.InstrumentVolume / 100f;
		audio.Play();

		if (GetComponent<Animation>() != null) {
			animation.Play();
		}

		// The F4 piece also animates the object named KickKicker, which must exist in the scene.
		if (Type == "F4") {
			GameObject.Find("KickKicker").gameObject.animation.Play();
		}

		// Only types listed in PlayerInstruments score, and only in the drummer game; other hits
		// just sound.
		if (MainScript.PlayerInstruments.IndexOf(Type) != -1 && CameraScript.GetState() == GAME_STATE_DRUMMER_GAME) {
			Instantiate(HitEffect, transform.position - transform.parent.transform.forward * EffectPosition, transform.rotation);
			MainScript.Hit(Type);
			HitCooldown = COOLDOWN;
		}
	}
}
