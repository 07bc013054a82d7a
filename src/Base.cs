using UnityEngine;
using System.Globalization;

public class Base : MonoBehaviour {	
	// Reference na main object.	
	public GameObject Main;
	// Reference na main script.
	protected Main MainScript;
	// Identifikuje, jestli hrac chce v danem momente cokoliv udelat (klika na neco)	
	protected bool Pressed = false;
	// Pozice, kde hrac prave stiskl mys.	
	protected Vector3 PressedPosition;
	// Skin pouzity v GUI.	
	public GUISkin Skin;
	// Aktualni prave obrazovka (u kazde scene jiny).	
	protected int State;
	// Objekt do ktereho se viseji gameobjecty.	
	protected GameObject GameObjects;
	// Rychlost scrollovani.	
	protected float ScrollingSpeed = 0.5f;
	// Lokalni kultura potrebna pro spravny tisk obrazovky vysledku.
	protected CultureInfo cs = new CultureInfo("cs-CZ");

	protected const int GAME_STATE_MENU = 0;
	protected const int GAME_STATE_DRUMMER = 1;
	protected const int GAME_STATE_JAM = 2;
	protected const int GAME_STATE_DRUMMER_GAME = 4;
	protected const int GAME_STATE_DRUMMER_RESULT = 5;
	protected const int GAME_STATE_SCORE = 6;
	protected const int GAME_STATE_OPTIONS_PROFILE = 7;
	protected const int GAME_STATE_OPTIONS = 8;
	protected const int GAME_STATE_SCORE_DETAIL = 9;
	protected const int GAME_STATE_PLAYGROUND = 10;
	protected const int GAME_STATE_DRUMMER_PAUSE = 11;
	protected const int GAME_STATE_JAM_PAUSE = 12;
	protected const int GAME_STATE_JAM_SONG = 13;
	protected const int GAME_STATE_NEWS = 14;
	protected const int GAME_STATE_CONCERTS = 15;
	protected const int GAME_STATE_NEW = 16;
	protected const int GAME_STATE_OPTIONS_CITY = 17;
	protected const int GAME_STATE_CONCERT = 18;
	protected const int GAME_STATE_ABOUT = 19;
	
	// Zakladni vyska obrazovky v portrait rezimu.	
	protected const float BASE_PORTRAIT_HEIGHT = 1136;
	// Zakladni vyska obrazovky v landscape rezimu.	
	protected const float BASE_LANDSCAPE_HEIGHT = 640;
	// Zakladni sirka pozadi.	
	protected const float BACKGROUND_WIDTH = 880;
	// Zakladni vyska pozadi.	
	protected const float BACKGROUND_HEIGHT = 680;
	// Konstanty pro pripojeni k PushBots.	
	protected const string APPLICATION_NAME = "sampleband";
	protected const string APPLICATION_KEY = "YOUR_PUSHBOTS_APPLICATION_KEY";

	// Na starte nastavime GameObjects (objekt do ktereho zaklepavame assety za behu).	
	protected virtual void Start() {
		GameObjects = GameObject.Find("GameObjects");
	}
	
	/// <summary>
	/// Scales a size given for the base screen height to the real one. Example: landscape,
	/// Screen.height 1280, size 20 gives 20 * (1280 / 640) = 40. Every orientation other than
	/// LandscapeLeft uses the portrait base of 1136.
	/// </summary>
	public static float CalcSize(float size) {
		if (Screen.orientation == ScreenOrientation.LandscapeLeft) {
			return size * (Screen.height / BASE_LANDSCAPE_HEIGHT);
		} else {
			return size * (Screen.height / BASE_PORTRAIT_HEIGHT);
		}
	}

	// Zjisti, jestli hrajeme nejakou hru (pokud ma hrdina pauzu, tak hru nehrajeme).	
	protected bool IsGameVisible() {
		// Also true on the pause, result and jam song screens, not only during active play.
		if (State == GAME_STATE_DRUMMER_GAME || State == GAME_STATE_DRUMMER_RESULT || State == GAME_STATE_JAM || State == GAME_STATE_JAM_PAUSE || State == GAME_STATE_JAM_SONG || State == GAME_STATE_DRUMMER_PAUSE) {
			return true;
		} else {
			return false;
		}
	}
	
	// On GUI celkove nastavi GUISkin do kteryho pak jen dodavame styly a bajedne od sebe.	
	protected virtual void OnGUI() {
		// Overrides must call base so the skin is in place before their own drawing.
		GUI.skin = Skin;
	}
	
	// Update zjistuje opakovane jestli hrac neco nedela (klika / tapi).	
	protected virtual void Update() {
		// PressedPosition follows the mouse every frame while the button is held.
		if (Input.GetMouseButton(0)) {
			Pressed = true;
			PressedPosition = Input.mousePosition;
		}

		// Only a single touch counts; with two or more fingers Pressed keeps its last value.
		if (Input.touchCount == 1) {
        	if (Input.GetTouch(0).phase == TouchPhase.Began) {
				Pressed = true;
				PressedPosition = Input.GetTouch(0).position;
			}
        }

		// Release checks run after the press checks so a release in the same frame wins.
		if (Input.GetMouseButtonUp(0)) {
			Pressed = false;
		}
		
		if (Input.touchCount == 1) {
        	if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				Pressed = false;
			}
		}
	}
	
	// Funkce vraci pouze pozici v okamziku pokud je hrac klikne na nebo na tapne na mobilu.	
	protected Vector3 GetClicked() {
		// Mouse is checked before touch. A zero vector means there was no new press this frame.
		if (Input.GetMouseButtonDown(0)) {
			return Input.mousePosition;
		}

		if (Input.touchCount == 1) {
        	if (Input.GetTouch(0).phase == TouchPhase.Began) {
				return Input.GetTouch(0).position;
			}
        }

		return new Vector3(0, 0, 0);
	}
	
	// Funkce vraci true pokud je klikle na nebo tapne na mobilu.	
	protected bool IsClicked() {
		if (Input.GetMouseButtonDown(0)) {
			return true;
		}
	
		if (Input.touchCount == 1) {
        	if (Input.GetTouch(0).phase == TouchPhase.Began) {
				return true;
			}
        }
		
		return false;
	}

	// Funkce vraci true pokud je pusti (prestane) tapat na mobilu.	
	protected bool IsReleased() {
		if (Input.GetMouseButtonUp(0)) {
			return true;
		}
		
		if (Input.touchCount == 1) {
        	if (Input.GetTouch(0).phase == TouchPhase.Ended) {
				return true;
			}
        }
		
		return false;
	}
	
	// Pokud je urcita pozice nad objektem, funkce vraci objekt pod to pozici.	
	protected RaycastHit GetObject(Vector3 position) {
		RaycastHit hit = new RaycastHit();
		// When nothing is hit, the default RaycastHit is returned and its collider is null.
		// Camera.main must exist.
		Physics.Raycast(Camera.main.ScreenPointToRay(position), out hit);
		return hit;
	}

	// Funkce vraci true, pokud je na teto pozici objekt.	
	protected bool IsObject(Vector3 position) {
		RaycastHit hit = new RaycastHit();
		return Physics.Raycast(Camera.main.ScreenPointToRay(position), out hit);
	}
}
