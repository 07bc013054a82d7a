/*
 * Builds a list of songs from MusicXML drum charts and runs one song as a timed hit game. Awake
 * turns each chart into hits with start times in seconds. StartSong starts coroutines that wait
 * out the camera rotation, start the audio and schedule two things: a whisperer cue for each hit
 * the player must make, and an automatic sound for every other hit. Hit(string) matches a tap
 * against unplayed hits, and Update marks late hits as failed and scores the song once the clip
 * has run out. The hits' Played and Failed flags are the state shared by all of these steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Main : Base
{
	/// <summary>
	/// Hit types are the unpitched element's first and last child texts joined, so "C" and "5" give
	/// "C5"; the suffixed types come only from notehead overrides.
	/// </summary>
	public const string KICK = "F4";
	public const string SNARE = "C5";
	public const string SNARE_AUTO = "D5";
	public const string TOM_TWO = "E5";
	public const string TOM_THREE = "A4";
	public const string RIDE = "A5";
	public const string CRASH = "G5diamond";
	public const string HI_HAT_CLOSE = "G5x";
	public const string HI_HAT_OPEN = "G5y";

	/// <summary>
	/// Seconds between miss checks in Update; Start also copies it into SongPlayingLatency.
	/// </summary>
	private const float CHECK_COUNTDOWN = 0.1f;

	private TextAsset SongXml;
	private XmlDocument xml;

	public GameObject KickObject;
	public GameObject SnareObject;
	public GameObject TomTwoObject;
	public GameObject TomThreeObject;
	public GameObject RideObject;
	public GameObject CrashObject;
	public GameObject HiHatCloseObject;
	public GameObject HiHatOpenObject;
	public GameObject SnareAutoObject;

	/// <summary>
	/// Indexed in step with XmlSources, so it needs at least as many clips. PlayVoice reads indices
	/// up to 13, so VoiceSources needs at least 14 entries.
	/// </summary>
	public AudioClip[] SongSources;
	public TextAsset[] XmlSources;
	public AudioClip[] VoiceSources;

	/// <summary>
	/// Value of timeSinceLevelLoad when the song audio starts; every Hit.Time is measured from
	/// here.
	/// </summary>
	private float StartTime;

	public GameObject MainCamera;
	private MainCamera CameraScript;

	/// <summary>
	/// The true score. Update raises the displayed Score toward it so the number counts up on
	/// screen.
	/// </summary>
	private float ScoreBuffer;
	private int MaxHitsInARow;
	private float CheckCountdown;

	/// <summary>
	/// Tolerance in seconds between a tap and a hit's time for the tap to count.
	/// </summary>
	public float Accuracy = 0.5f;

	/// <summary>
	/// Hit types the player must tap. Every other type is played automatically and never counts
	/// toward accuracy or misses.
	/// </summary>
	public List<string> PlayerInstruments { get; set; }
	public float TotalStartingTime { get; set; }
	public float SongPlayingLatency { get; set; }
	public float CameraRotationTime { get; set; }
	public bool SongStarted { get; set; }

	public Song Song { get; set; }
	public List<Song> Songs { get; set; }

	public float Score { get; set; }
	public float Multiplicator { get; set; }
	public float MultiplicatorMax { get; set; }
	public int HitsInARow { get; set; }

	/// <summary>
	/// Song Ids start at 1. If a chart has several work or metronome elements, the last one sets
	/// Name or Bpm, and int.Parse throws on a tempo that is not a number.
	/// </summary>
	private void Awake()
	{
		Songs = new List<Song> ();
		PlayerInstruments = new List<string> ();
		PlayerInstruments.Add (KICK);
		PlayerInstruments.Add (SNARE);
		PlayerInstruments.Add (TOM_TWO);
		PlayerInstruments.Add (TOM_THREE);

		for (int i = 0; i < XmlSources.Length; i++) {
			XmlDocument document = new XmlDocument ();
			document.LoadXml (XmlSources [i].text);
			Song song = new Song ();
			song.Id = i+1;
			song.Source = SongSources [i];
			foreach (XmlNode node in document.GetElementsByTagName("work")) {
				song.Name = node.FirstChild.InnerText;
			}
			foreach (XmlNode node in document.GetElementsByTagName("metronome")) {
				song.Bpm = int.Parse(node.LastChild.InnerText);
			}
			// This is the lead time in seconds between a whisperer cue and its hit; 120 bpm gives
			// 2.
			song.WhispererTime = song.Bpm / 60f;
			float time = 0;
			// Hit times accumulate across all measures; each chord advances time once, by the
			// duration of its first note.
			foreach (XmlNode node in document.GetElementsByTagName("measure")) {
				List<string> noteIds = new List<string>();
				foreach (XmlNode subNode in node.ChildNodes) {
					if (subNode.Name.Equals ("note")) {
						// Notes with print-object="no" are skipped and do not advance time.
						bool playable = true;
						float timeIncrement = 0;
						foreach (XmlAttribute subNodeAttribute in subNode.Attributes) {
							if (subNodeAttribute.InnerText == "no" && subNodeAttribute.Name == "print-object") {
								playable = false;
							}
						}
						if(playable){
							// A note without default-x gets an empty id, so after the first such
							// note in a measure the others are skipped by the check below.
							string xId = string.Empty;
							foreach (XmlAttribute subNodeAttribute in subNode.Attributes) {
								if(subNodeAttribute.Name == "default-x"){
									xId = subNodeAttribute.InnerText;
								}
							}
							// Only the first note at each x position goes through here; its
							// partners at that x are handled by the inner scan, and this check
							// skips them later.
							if(noteIds.IndexOf(xId) == -1){
								Hit hit = new Hit();
								bool isAHit = false;
								foreach (XmlNode subSubNode in subNode.ChildNodes) {
									if (subSubNode.Name.Equals ("unpitched")) {
										isAHit = true;
										// If a notehead element comes before unpitched, this
										// assignment overwrites the notehead's override.
										string type = subSubNode.FirstChild.InnerText + subSubNode.LastChild.InnerText;
										hit.Type = type;
									}
									if (subSubNode.Name.Equals ("duration")) {
										hit.Time = time;
										// The duration is divided by 256 to give beats, then
										// multiplied by seconds per beat; a duration of 256 at 120
										// bpm adds 0.5 s.
										timeIncrement = int.Parse(subSubNode.InnerText) / 256f * (60f / song.Bpm);
								
									}
									if (subSubNode.Name.Equals ("notehead") && subSubNode.InnerText == "diamond") {
										hit.Type = CRASH;
									}
									if (subSubNode.Name.Equals ("notehead") && subSubNode.InnerText == "x") {
										hit.Type = HI_HAT_CLOSE;
									}
									if (subSubNode.Name.Equals ("notehead") && subSubNode.InnerText == "arrow down") {
										hit.Type = HI_HAT_OPEN;
									}
								}
								// A note with no unpitched element adds no hit but still advances
								// time by its duration.
								if(isAHit){
									song.Hits.Add(hit);
								}
								// Other notes in the same measure at the same x get the same start
								// time but do not advance time.
								foreach (XmlNode subSubNode in node.ChildNodes) {
									// Every note in the measure is scanned, including those before
									// subNode. The comparison by reference keeps the current note
									// from being added twice.
									if (subSubNode.Name.Equals ("note") && subNode != subSubNode) {
										playable = true;
										foreach (XmlAttribute subNodeAttribute in subSubNode.Attributes) {
											if (subNodeAttribute.InnerText == "no" && subNodeAttribute.Name == "print-object") {
												playable = false;
											}
										}
										if(playable){
											string otherNoteId = string.Empty;
											foreach (XmlAttribute subNodeAttribute in subSubNode.Attributes) {
												if(subNodeAttribute.Name == "default-x"){
													otherNoteId = subNodeAttribute.InnerText;
												}
											}
											if(xId == otherNoteId){
												hit = new Hit();
												isAHit = false;
												foreach (XmlNode subSubSubNode in subSubNode.ChildNodes) {
													if (subSubSubNode.Name.Equals ("unpitched")) {
														isAHit = true;
														string type = subSubSubNode.FirstChild.InnerText + subSubSubNode.LastChild.InnerText;
														hit.Type = type;
													}
													if (subSubSubNode.Name.Equals ("duration")) {
														// A partner note without a duration element keeps
														// Hit's default Time.
														hit.Time = time;												
													}
													if (subSubSubNode.Name.Equals ("notehead") && subSubSubNode.InnerText == "diamond") {
														hit.Type = CRASH;
													}
												}
												if(isAHit){
													song.Hits.Add(hit);
												}
											}
										}
									}
								}
								// Time advances once per x position, after the whole chord is
								// recorded.
								time += timeIncrement;
								noteIds.Add(xId);
							}
						}
					}
				}
			}
			Songs.Add (song);
		}
	}

	protected override void Start () {
		base.Start ();
		SongStarted = false;
		CameraRotationTime = 3f;
		SongPlayingLatency = CHECK_COUNTDOWN;
		Score = 0f;
		ScoreBuffer = 0f;
		Multiplicator = 1f;
		MultiplicatorMax = 5f;
		MaxHitsInARow = 0;
		HitsInARow = 0;
		// Update dereferences CameraScript every frame, so MainCamera must carry a MainCamera
		// component.
		CameraScript = MainCamera.gameObject.GetComponent<MainCamera> ();
	}

	protected override void Update () {
		base.Update ();
		// Misses are checked and the end of the song is detected only while the game is played.
		if (CameraScript.GetState () == GAME_STATE_DRUMMER_GAME && SongStarted) {
			// 10000 points per second, rounded every frame; at 60 fps a buffer 500 ahead is
			// reached in about 3 frames.
			if(ScoreBuffer > Score){
				Score += 10000f * Time.deltaTime;
				Score = Mathf.Round (Score);
			}
			CheckCountdown -= Time.deltaTime;
			if(CheckCountdown <= 0f){
				CheckCountdown = CHECK_COUNTDOWN;
				foreach(Hit hit in this.Song.Hits){
					// A player hit is failed once it is more than 0.3 s in the past; with
					// StartTime 10 at time 15, unplayed hits before 4.7 fail. Each miss resets the
					// streak and the multiplier.
					if(hit.Time < Time.timeSinceLevelLoad - (StartTime + 0.3f) && !hit.Failed && !hit.Played && PlayerInstruments.IndexOf(hit.Type) != -1){
						hit.Failed = true;
						HitsInARow = 0;
						Multiplicator = 1f;
					}
				}
			}

			// The end comes from the clip length, not from the last hit.
			if(Time.timeSinceLevelLoad - StartTime > this.Song.Source.length){
				SongStarted = false;
				this.Song.Score = ScoreBuffer;
				this.Song.HitsInARow = MaxHitsInARow;
				float count = 0;
				float failed = 0;
				
				foreach(Hit hit in this.Song.Hits){
					if (PlayerInstruments.IndexOf(hit.Type) != -1){
						count++;
						if(hit.Failed){
							failed++;
						}
					}
				}
				
				// A song with no player hits has none failed: its accuracy is 100.
				this.Song.Accuracy = count > 0 ? Mathf.Round(((count - failed) / count) * 100) : 100f;
				CameraScript.ResetCamera();
				CameraScript.SetState(GAME_STATE_DRUMMER_RESULT);
				PlayVoice(this.Song.Accuracy);
			}
		}
		if (CameraScript.GetState () == GAME_STATE_DRUMMER_GAME || CameraScript.GetState () == GAME_STATE_JAM) {
			// With one touch this branch is skipped, and the mouse branch handles it, since Unity
			// simulates mouse input from touches by default.
			if(Input.touchCount > 1){
				foreach(Touch touch in Input.touches){
					if(touch.phase == TouchPhase.Began){
						RaycastHit hit = GetObject(touch.position);
						if(hit.collider != null && hit.collider.tag.Equals("Instrument")){
							Instrument instrument = hit.collider.gameObject.GetComponent<Instrument>();
							if(instrument != null){
								instrument.Hit();
							}
						}
					}
				}
			} else if (Input.GetMouseButtonDown (0)) {
				RaycastHit hit = GetObject(Input.mousePosition);
				if(hit.collider != null && hit.collider.tag.Equals("Instrument")){
					Instrument instrument = hit.collider.gameObject.GetComponent<Instrument>();
					if(instrument != null){
						instrument.Hit();
					}
				}
			}
		}
	}

	/// <summary>
	/// Lower accuracy picks higher clip indices: 85 picks index 4 or 3, and below 60 picks 13 or
	/// 12.
	/// </summary>
	private void PlayVoice(float accuracy){
		AudioClip clip = null;
		// random is 0 or 1, because the int overload of Range excludes its maximum, so each
		// accuracy band picks one of two adjacent clips.
		int random = UnityEngine.Random.Range (0, 2);
		if(accuracy < 60){
			clip = VoiceSources[13 - random];
		} else if(accuracy < 70){
			clip = VoiceSources[10 - random];
		} else if(accuracy < 80){
			clip = VoiceSources[7 - random];
		} else if(accuracy < 90){
			clip = VoiceSources[4 - random];
		} else {
			clip = VoiceSources[2 - random];
		}
		this.audio.clip = clip;
		this.audio.Play ();
	}

	/// <summary>
	/// The first unplayed hit of the same type within Accuracy seconds is taken in list order, not
	/// the closest one. A tap with no match breaks the streak.
	/// </summary>
	public void Hit(string type){
		if (SongStarted && PlayerInstruments.IndexOf(type) != -1) {
			Hit bufferedHit = null;
			float time = Time.timeSinceLevelLoad - StartTime;
			foreach (Hit hit in this.Song.Hits) {
				if (EqualsWithinPrecision(hit.Time, time, Accuracy) && !hit.Played && hit.Type == type) {
					bufferedHit = hit;
					break;
				}
			}
			if (bufferedHit != null) {
				bufferedHit.Played = true;
				if (Multiplicator < MultiplicatorMax) {
					Multiplicator += 0.1f;
				}
				// Rounding to tenths keeps repeated +0.1 steps on exact values, so the cap check
				// stops at 5.0; ten hits in a row take 1.0 to 2.0.
				Multiplicator = Mathf.Round (Multiplicator * 10f) / 10f;
				HitsInARow++;
				if(HitsInARow > MaxHitsInARow){
					MaxHitsInARow = HitsInARow;
				}
				// Points fall by 1 for each hundredth of a second off: a tap 0.2 s off at
				// multiplier 1.5 gives 80 × 1.5 = 120.
				ScoreBuffer += Mathf.Round((100f - Mathf.Abs (bufferedHit.Time - time) * 100f) * Multiplicator);
			} else {
				HitsInARow = 0;
				Multiplicator = 1f;
			}
		}
	}

	/// <summary>
	/// Stops everything first, so calling it twice restarts cleanly. With no Song selected it only
	/// stops.
	/// </summary>
	public void StartSong(){
		StopSong ();
		if (this.Song != null) {
			Time.timeScale = 1f;
			StopAllCoroutines();
			CameraScript.ResetCamera();
			CameraScript.RotateCamera(CameraRotationTime);
			StartCoroutine(PrepareSong ());
			StartCoroutine(PrepareWhisperers ());
		}
	}
	
	/// <summary>
	/// Plays the clip without setting SongStarted, so no scoring or miss checks run.
	/// </summary>
	public void PlaySong(){
		if (this.Song != null) {
			Time.timeScale = 1f;
			this.audio.Stop();
			this.audio.volume = CameraScript.MusicVolume / 100f;
			this.audio.clip = this.Song.Source;
			this.audio.Play();
		}
	}

	private IEnumerator PrepareWhisperers(){
		// Cues start R − W seconds after StartSong, while audio starts at max(R, W). Each cue then
		// fires W seconds before its hit: with R = 3 and W = 2, cues begin at 1 s and audio at 3
		// s.
		yield return new WaitForSeconds (CameraRotationTime - this.Song.WhispererTime);	
		foreach (Hit hit in this.Song.Hits){
			if(PlayerInstruments.IndexOf(hit.Type) != -1){
				StartCoroutine(LoadWhisperer(hit));
			}
		}
	}
	
	private IEnumerator PrepareSong(){
		float waitingTime = CameraRotationTime;
		if (waitingTime < this.Song.WhispererTime) {
			waitingTime = this.Song.WhispererTime;
		}
		yield return new WaitForSeconds (waitingTime);	
		// StartTime is set in the same frame as audio.Play, so hit times line up with the clip.
		StartTime = Time.timeSinceLevelLoad;
		SongStarted = true;
		foreach (Hit hit in this.Song.Hits){
			if(PlayerInstruments.IndexOf(hit.Type) == -1){
				StartCoroutine(LoadSound(hit));
			}
		}
		this.audio.Stop();
		this.audio.volume = CameraScript.MusicVolume / 100f;
		this.audio.clip = this.Song.Source;
		this.audio.Play ();
	}

	private IEnumerator LoadSound(Hit hit){
		// WaitForSeconds uses scaled time, so PauseSong's timeScale of 0 also holds these
		// scheduled sounds.
		yield return new WaitForSeconds (hit.Time);
		PlaySound (hit.Type);
		hit.Played = true;
	}

	private IEnumerator LoadWhisperer(Hit hit){
		yield return new WaitForSeconds (hit.Time);
		PlayAnimation (hit.Type);
		hit.Animated = true;
	}

	public void StopSong(){
		GameObject[] whisperers = GameObject.FindGameObjectsWithTag ("Whisperer");
		foreach (GameObject whisperer in whisperers) {
			Destroy (whisperer.gameObject);
		}
		// Stopping coroutines cancels pending cues and automatic sounds. timeScale is reset
		// because a paused game leaves it at 0.
		StopAllCoroutines ();
		Time.timeScale = 1f;
		if (this.Song != null) {
			SongStarted = false;
			this.audio.Stop();
			this.Song.Reset();
			HitsInARow = 0;
			MaxHitsInARow = 0;
			Score = 0f;
			ScoreBuffer = 0f;
			Multiplicator = 1f;
		}
	}

	public void RestartSong(){
		if (this.Song != null) {
			StopSong();
			StartSong();
		}
	}

	public void PauseSong(){
		// Zero timeScale also freezes timeSinceLevelLoad and deltaTime, so hit timing and miss
		// checks stay in step with the paused audio.
		Time.timeScale = 0f;
		if (this.Song != null) {
			this.audio.Pause();
		}
	}

	public void UnpauseSong(){
		Time.timeScale = 1f;
		if (this.Song != null) {
			this.audio.Play();
		}
	}

	/// <summary>
	/// SNARE_AUTO and unknown types map to no object, so they create no whisperer.
	/// </summary>
	public void PlayAnimation(String type){
		GameObject gameObject = null;
		switch (type) {
			case KICK:
				gameObject = KickObject;
				break;
			case SNARE:
				gameObject = SnareObject;
				break;
			case TOM_TWO:
				gameObject = TomTwoObject;
				break;
			case TOM_THREE:
				gameObject = TomThreeObject;
				break;
			case RIDE:
				gameObject = RideObject;
				break;
			case CRASH:
				gameObject = CrashObject;
				break;
			case HI_HAT_OPEN:
				gameObject = HiHatOpenObject;
				break;
			case HI_HAT_CLOSE:
				gameObject = HiHatCloseObject;
				break;
		}
		if (gameObject != null) {
			Instrument instrument = gameObject.GetComponent<Instrument>();
			if (instrument != null) {
				instrument.CreateWhisperer();
			}
		}
	}

	/// <summary>
	/// Only the kick, the snares and the toms make a sound here; SNARE_AUTO uses the snare object,
	/// and the cymbal and hi-hat types select nothing.
	/// </summary>
	public void PlaySound(String type){
		GameObject gameObject = null;
		switch (type) {
			case KICK:
				gameObject = KickObject;
				break;
			case SNARE:
				gameObject = SnareObject;
				break;
			case SNARE_AUTO:
				gameObject = SnareObject;
				break;
			case TOM_TWO:
				gameObject = TomTwoObject;
				break;
			case TOM_THREE:
				gameObject = TomThreeObject;
				break;
			case RIDE:
				break;
			case CRASH:
				break;
			case HI_HAT_OPEN:
				break;
			case HI_HAT_CLOSE:
				break;
		}
		if (gameObject != null) {
			Instrument instrument = gameObject.GetComponent<Instrument>();
			if (instrument != null) {
				instrument.Hit();
			}
		}
	}

	/// <summary>
	/// Precision is an absolute tolerance in seconds and the comparison is strict.
	/// </summary>
	public static bool EqualsWithinPrecision(float left, float right, float precision) {
		// With precision 0.5, 1.0 and 1.5 are not equal, but 1.0 and 1.49 are.
		return Mathf.Abs(left - right) < precision;
	}
}
