/*
 * Drives the app's camera object and its whole immediate-mode GUI. Each OnGUI pass first resets
 * the shared skin in SetGUI, then draws the one screen picked by State. On-screen buttons and the
 * Escape key in Update change screens only through SetState, which also swaps the band models,
 * sets the screen orientation and starts the score upload. While a game state is visible, Update
 * orbits, moves and zooms the camera toward Holder. Coroutines fetch news, concerts, scores and
 * the user record, and store the parsed JSONObject results in fields that later draw passes read,
 * with null meaning not loaded yet or failed.
 */
using System;
using System.Text;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;


/// <summary>
/// State, MainScript, CalcSize, ScrollingSpeed, cs, GameObjects, IsGameVisible and the GAME_STATE_
/// constants are not declared in this class, so they are used here as inherited members. Screens
/// share one GUI.skin, one scroll offset and the fetched JSONObject fields, so a value that one
/// Draw method sets can still be in place when the next screen draws.
/// </summary>
public class MainCamera : Base {

    //================================
    //정수
    //================================
    
    private const int SCORE_YOURS = 0;
    /// <summary>
    /// Tab values of the two-tab toolbar in DrawScore. GUILayout.Toolbar returns the index of the
    /// selected tab, so these must stay 0 and 1 in the order the tab captions are listed.
    /// </summary>
    private const int SCORE_GLOBAL = 1;
    /// <summary>
    /// Tab values of the concerts toolbar, again matching the tab index returned by
    /// GUILayout.Toolbar. LoadConcerts sends GPS filters only when CONCERTS_MY is selected.
    /// </summary>
    private const int CONCERTS_ALL = 0;
    private const int CONCERTS_MY = 1;

    //================================
    //실수
    //================================

    private float MinZoom = 60f;
    /// <summary>
    /// Field-of-view bounds in degrees. ResetCamera widens the view to MaxZoom, entering jam snaps
    /// it to MinZoom, and Update narrows it from its current value toward MinZoom while a song is
    /// running.
    /// </summary>
    private float MaxZoom = 80f;

    //================================
    //게임오브젝트
    //================================

    public GameObject Holder;
    /// <summary>
    /// Scene anchors, together with Holder above. ResetCamera places the camera at Starter. Update
    /// moves it toward Holder, and jam mode starts it there. Looker is the point the camera is
    /// turned to face and the centre it orbits around.
    /// </summary>
    public GameObject Starter;
    public GameObject Looker;

    //================================
    //텍스쳐
    //================================

    public Texture2D hoverTexture;


    /// <summary>
    /// One scroll offset shared by every scrolling screen. SetState does not reset it, so a newly
    /// opened list starts at the offset the previous list left behind.
    /// </summary>
    private Vector2 ScrollVector = new Vector2(0, 0);
    /// <summary>
    /// Update stores here the screen y where a single touch began, for CanClick to compare with
    /// ScrollingVector.
    /// </summary>
    private Vector2 StartScrollVector = new Vector2(0, 0);
    /// <summary>
    /// Only DrawNews writes to this, storing the current y of a single finger while it moves over
    /// the news list.
    /// </summary>
    private Vector2 ScrollingVector = new Vector2(0, 0);

    //================================
    //Ralvario Api
    //================================

    private JSONObject User;

    //================================
    //게임오브젝트, 모델
    //================================
    public GameObject Drums;

    //================================
    //실수
    //================================
    private float RotationSpeed;
    /// <summary>
    /// Seconds of orbit still left. Update spins the camera while this is above 0, and entering jam
    /// sets it to 0, which cancels any orbit in progress. RotationSpeed, set together with it in
    /// RotateCamera, is the matching rate in degrees per second.
    /// </summary>
    public float RotationCountdown { get; set; }
    /// <summary>
    /// Concert search radius, labelled in km on screen. The city slider keeps it between 1 and 100.
    /// Start restores it from PlayerPrefs "range" and uses 40 when the stored value is below 1.
    /// </summary>
    public float Range { get; set; }

    //================================
    //정수
    //================================
    private int ScoreType;
    /// <summary>
    /// Selected tab of the concerts toolbar. ScoreType above does the same job for the score
    /// toolbar. Both start at 0, the first tab.
    /// </summary>
    private int ConcertType;

    //================================
    //실수
    //================================
    private float UpdateRangeCountdown;

    //================================
    //문자열
    //================================
    public string ProfileName { get; set; }
    /// <summary>
    /// Slider values from 0 to 100, saved to PlayerPrefs on every options pass. Start reads them
    /// back and treats 0 as unset.
    /// </summary>
    public float MusicVolume { get; set; }
    public float InstrumentVolume { get; set; }
    /// <summary>
    /// Server id of the user. It is loaded from PlayerPrefs "id", which reads as empty when never
    /// saved, and replaced after a successful lookup or registration. While it is empty, UpdateUser
    /// does nothing and the own-score query falls back to the global one.
    /// </summary>
    public string Id { get; set; }
    /// <summary>
    /// Registration id used on iPhone when querying, updating or registering the user. RegisterUser
    /// fills it from GCM on Android and from SystemInfo.deviceUniqueIdentifier in the two editors.
    /// </summary>
    private string TokenString = string.Empty;

    //================================
    //부울린
    //================================
    private bool TokenSent = false;

    //================================
    //배열
    //================================
    private string[] Cities = new string[] { "Benešov", "Beroun", "Blansko", "Brno-město", "Brno-venkov", "Bruntál", "Břeclav", "Česká Lípa", "České Budějovice", "Český Krumlov", "Cheb", "Chomutov", "Chrudim", "Děčín", "Domažlice", "Frýdek-Místek", "Havlíčkův Brod", "Hlavní město Praha", "Hodonín", "Hradec Králové", "Jablonec nad Nisou", "Jeseník", "Jičín", "Jihlava", "Jindřichův Hradec", "Karlovy Vary", "Karviná", "Kladno", "Klatovy", "Kolín", "Kroměříž", "Kutná Hora", "Liberec", "Litoměřice", "Louny", "Mělník", "Mladá Boleslav", "Most", "Náchod", "Nový Jičín", "Nymburk", "Olomouc", "Opava", "Ostrava-město", "Pardubice", "Pelhřimov", "Písek", "Plzeň-jih", "Plzeň-město", "Plzeň-sever", "Prachatice", "Praha", "Praha-východ", "Praha-západ", "Prostějov", "Přerov", "Příbram", "Rakovník", "Rokycany", "Rychnov nad Kněžnou", "Semily", "Sokolov", "Strakonice", "Svitavy", "Šumperk", "Tábor", "Tachov", "Teplice", "Trebíč", "Trutnov", "Uherské Hradiště", "Ústí nad Labem", "Ústí nad Orlicí", "Vsetín", "Vyškov", "Zlín", "Znojmo", "Žďár nad Sázavou" };
    /// <summary>
    /// Latitude for each Cities entry at the same index. The index a player picks is stored as
    /// PlayerPrefs "city" and is used to read Cities, GPSLtd and GPSLng, so all three arrays must
    /// keep the same order. A "city" key that was never set reads as 0, the first entry.
    /// </summary>
    private float[] GPSLtd = new float[] { 49.790264f, 49.98274f, 49.360752f, 49.20207f, 49.17555f, 49.987812f, 48.741592f, 50.68482f, 48.976353f, 48.812325f, 50.060818f, 50.463966f, 49.94718f, 50.7847f, 49.440083f, 49.679695f, 49.60086f, 50.05967f, 48.857567f, 50.21392f, 50.726734f, 50.209633f, 50.431416f, 49.404415f, 49.16264f, 50.216896f, 49.836857f, 50.149532f, 49.384583f, 50.032135f, 49.28149f, 49.949215f, 50.766113f, 50.542084f, 50.353683f, 50.36654f, 50.419132f, 50.514492f, 50.418636f, 49.589996f, 50.185345f, 49.5938f, 49.920845f, 49.81974f, 50.03469f, 49.40396f, 49.28643f, 49.552402f, 49.741695f, 49.880787f, 49.00295f, 50.07554f, 50.082905f, 49.99802f, 49.46405f, 49.47233f, 49.668015f, 50.104786f, 49.727013f, 50.16541f, 50.6128f, 50.16709f, 49.26314f, 49.765427f, 49.977127f, 49.418877f, 49.79421f, 50.644962f, 49.21736f, 50.57119f, 49.0581f, 50.651276f, 49.965992f, 49.34447f, 49.29456f, 49.23104f, 48.85659f, 49.568745f };
    /// <summary>
    /// Longitude for each Cities entry at the same index. UpdateUser sends it as locationLng and as
    /// the second half of the combined location string.
    /// </summary>
    private float[] GPSLng = new float[] { 14.694475f, 14.077769f, 16.660967f, 16.577961f, 16.528093f, 17.46718f, 16.869577f, 14.559399f, 14.490547f, 14.312187f, 12.361612f, 13.400379f, 15.806137f, 14.175432f, 12.923907f, 18.341831f, 15.575116f, 14.465624f, 17.119558f, 15.841143f, 15.161426f, 17.226357f, 15.376316f, 15.580619f, 14.993068f, 12.864314f, 18.527779f, 14.109712f, 13.319205f, 15.206643f, 17.400578f, 15.2820635f, 15.04967f, 14.13802f, 13.798115f, 14.492504f, 14.90461f, 13.599376f, 16.178864f, 18.02528f, 15.041573f, 17.279535f, 17.893492f, 18.237394f, 15.75817f, 15.2245f, 14.169482f, 13.394824f, 13.371923f, 13.327705f, 13.98978f, 14.4378f, 14.647973f, 14.35023f, 17.110312f, 17.435448f, 14.007826f, 13.733788f, 13.57939f, 16.280035f, 15.331536f, 12.679498f, 13.91608f, 16.471424f, 16.959513f, 14.685299f, 12.662145f, 13.82337f, 15.882577f, 15.930549f, 17.482212f, 14.041368f, 16.41976f, 18.01236f, 16.945574f, 17.676506f, 16.06155f, 15.942443f };

    //================================
    //텍스쳐
    //================================
    public Texture2D newsTexture;
    /// <summary>
    /// Each of these backgrounds is drawn with ScaleAndCrop beneath a transparent button or list.
    /// The aspect passed to DrawTexture is the target rect's width divided by its height, so the
    /// image fills the area and the overflow is cropped.
    /// </summary>
    public Texture2D concertsTexture;
    public Texture2D playgroundTexture;
    public Texture2D bgJamTexture;
    public Texture2D bgPlaygroundTexture;
    public Texture2D newsListTexture;
    public Texture2D concertsListTexture;
    public Texture2D aboutTexture;

    /// <summary>
    /// Only SetState touches these two models, and only when entering the drumming game or jam
    /// mode. Any other state leaves whichever model was last activated.
    /// </summary>
    public GameObject RalvarioNormal;
    public GameObject RalvarioEko;

    //================================
    // Ralvario Api
    //================================

    private JSONObject ScoreItems;
    /// <summary>
    /// Row that DrawScore opened and DrawScoreDetail reads. The list above it, filled by LoadScore,
    /// is null while loading and after a failed request.
    /// </summary>
    private JSONObject ScoreItem;

    /// <summary>
    /// Parsed news list from LoadNews. The menu previews its first three entries and DrawNews lists
    /// all of them. NewItem is the entry that DrawNewDetail shows.
    /// </summary>
    private JSONObject NewsItems;
    private JSONObject NewItem;

    /// <summary>
    /// Parsed concert list from LoadConcerts, null while loading and after a failed request.
    /// ConcertItem is the entry that DrawConcertDetail shows.
    /// </summary>
    private JSONObject ConcertsItems;
    private JSONObject ConcertItem;

    //================================
    //함수
    //================================

    void SetGUI()
    {
        // Runs at the start of every OnGUI pass. Each pixel size is passed through CalcSize and
        // full widths are taken from Screen.width, so a change of resolution or orientation
        // applies on the next pass. Draw methods then override some styles for their own screen.
        // Values set here are restored on the next pass, but properties never set here keep
        // whatever a screen last gave them, such as the alignment of styles 5 and 35 or the left
        // and right padding of style 8.
        GUI.skin.label.fontSize = (int)CalcSize(40f);
        GUI.skin.label.padding.top = (int)CalcSize(10f);

        GUI.skin.button.padding.top = (int)CalcSize(20f);
        GUI.skin.button.padding.bottom = (int)CalcSize(20f);
        GUI.skin.button.fontSize = (int)CalcSize(40f);

        GUI.skin.textField.fontSize = (int)CalcSize(40f);
        GUI.skin.textField.padding.top = (int)CalcSize(20f);
        GUI.skin.textField.padding.bottom = (int)CalcSize(20f);
        GUI.skin.textField.alignment = TextAnchor.UpperCenter;
        GUI.skin.textField.margin.left = (int)CalcSize(10f);
        GUI.skin.textField.margin.right = (int)CalcSize(10f);

        GUI.skin.horizontalSlider.margin.top = (int)CalcSize(32f);
        GUI.skin.horizontalSlider.fixedHeight = CalcSize(50f);
        GUI.skin.horizontalSlider.padding.top = (int)CalcSize(-12f);

        GUI.skin.horizontalSliderThumb.fixedHeight = CalcSize(70f);
        GUI.skin.horizontalSliderThumb.fixedWidth = CalcSize(70f);

        GUI.skin.customStyles[0].fixedHeight = CalcSize(4f);
        GUI.skin.customStyles[0].margin.top = (int)CalcSize(15f);

        GUI.skin.customStyles[1].padding.top = (int)CalcSize(-10f);
        GUI.skin.customStyles[1].fontSize = (int)CalcSize(70f);

        // Style 2 gets fixedHeight twice, and only the later CalcSize(342f) value takes effect.
        // The aspect-based value on this line is overwritten two lines below.
        GUI.skin.customStyles[2].fixedHeight = Screen.width / BACKGROUND_WIDTH * BACKGROUND_HEIGHT;
        GUI.skin.customStyles[2].fixedWidth = Screen.width;
        GUI.skin.customStyles[2].fixedHeight = CalcSize(342f);

        GUI.skin.customStyles[3].overflow.top = 0;
        GUI.skin.customStyles[3].overflow.bottom = 0;
        GUI.skin.customStyles[3].fixedWidth = Screen.width;
        GUI.skin.customStyles[3].fixedHeight = CalcSize(342f);


        // As with style 2, the later CalcSize(346f) height replaces this aspect-based one. The 346
        // matches the playground tile area in DrawMenu.
        GUI.skin.customStyles[4].fixedHeight = Screen.width / BACKGROUND_WIDTH * BACKGROUND_HEIGHT;
        GUI.skin.customStyles[4].overflow.top = 0;
        GUI.skin.customStyles[4].overflow.bottom = 0;
        GUI.skin.customStyles[4].fixedWidth = Screen.width;
        GUI.skin.customStyles[4].fixedHeight = CalcSize(346f);

        GUI.skin.customStyles[5].padding.top = (int)CalcSize(20f);
        GUI.skin.customStyles[5].fontSize = (int)CalcSize(70f);
        GUI.skin.customStyles[5].fixedWidth = CalcSize(80f);
        GUI.skin.customStyles[5].padding.left = (int)CalcSize(20f);
        GUI.skin.customStyles[5].margin.right = (int)CalcSize(20f);

        GUI.skin.customStyles[6].padding.top = (int)CalcSize(16f);
        GUI.skin.customStyles[6].fontSize = (int)CalcSize(60f);
        GUI.skin.customStyles[6].alignment = TextAnchor.UpperLeft;

        GUI.skin.customStyles[7].padding.top = (int)CalcSize(8f);
        GUI.skin.customStyles[7].padding.bottom = (int)CalcSize(10f);
        GUI.skin.customStyles[7].fontSize = (int)CalcSize(30f);
        GUI.skin.customStyles[7].padding.left = (int)CalcSize(10f);
        GUI.skin.customStyles[7].fixedWidth = CalcSize(130f);
        GUI.skin.customStyles[7].alignment = TextAnchor.UpperLeft;

        GUI.skin.customStyles[8].margin.top = (int)CalcSize(8f);
        GUI.skin.customStyles[8].padding.top = (int)CalcSize(0f);
        GUI.skin.customStyles[8].padding.bottom = (int)CalcSize(0f);
        GUI.skin.customStyles[8].fontSize = (int)CalcSize(30f);
        GUI.skin.customStyles[8].alignment = TextAnchor.MiddleLeft;

        GUI.skin.customStyles[9].fontSize = (int)CalcSize(25f);

        GUI.skin.customStyles[10].fontSize = (int)CalcSize(80f);
        GUI.skin.customStyles[10].fixedHeight = CalcSize(100f);

        GUI.skin.customStyles[11].fontSize = (int)CalcSize(80f);
        GUI.skin.customStyles[11].fixedHeight = CalcSize(100f);

        GUI.skin.customStyles[12].fontSize = (int)CalcSize(240f);
        GUI.skin.customStyles[12].padding.top = (int)CalcSize(80f);
        GUI.skin.customStyles[12].padding.bottom = (int)CalcSize(20f);

        GUI.skin.customStyles[13].fontSize = (int)CalcSize(60f);

        GUI.skin.customStyles[14].fixedHeight = CalcSize(4f);
        GUI.skin.customStyles[14].margin.left = (int)CalcSize(10f);
        GUI.skin.customStyles[14].margin.right = (int)CalcSize(10f);

        GUI.skin.customStyles[15].alignment = TextAnchor.MiddleLeft;
        GUI.skin.customStyles[15].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[15].padding.left = (int)CalcSize(20f);
        GUI.skin.customStyles[15].padding.top = (int)CalcSize(30f);
        GUI.skin.customStyles[15].padding.bottom = (int)CalcSize(30f);
        // A fixedHeight of 0 means the height is not fixed, so layout sizes each row from its
        // text. The width leaves 170 scaled units of the screen beside the row.
        GUI.skin.customStyles[15].fixedHeight = 0f;
        GUI.skin.customStyles[15].fixedWidth = Screen.width - CalcSize(170f);

        GUI.skin.customStyles[16].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[16].fixedWidth = CalcSize(80f);
        GUI.skin.customStyles[16].padding.right = (int)CalcSize(20f);
        GUI.skin.customStyles[16].padding.top = (int)CalcSize(30f);
        GUI.skin.customStyles[16].padding.bottom = (int)CalcSize(30f);

        GUI.skin.customStyles[17].fontSize = (int)CalcSize(80f);
        GUI.skin.customStyles[17].fixedWidth = CalcSize(80f);
        GUI.skin.customStyles[17].padding.left = (int)CalcSize(25f);
        GUI.skin.customStyles[17].padding.top = (int)CalcSize(25f);

        GUI.skin.customStyles[18].fontSize = (int)CalcSize(35f);
        GUI.skin.customStyles[18].padding.top = (int)CalcSize(10f);

        GUI.skin.customStyles[19].fontSize = (int)CalcSize(60f);

        GUI.skin.customStyles[20].fontSize = (int)CalcSize(35f);
        GUI.skin.customStyles[20].padding.right = (int)CalcSize(20f);
        GUI.skin.customStyles[20].padding.top = (int)CalcSize(35f);

        GUI.skin.customStyles[21].fontSize = (int)CalcSize(80f);
        GUI.skin.customStyles[21].fixedWidth = CalcSize(80f);
        GUI.skin.customStyles[21].padding.right = (int)CalcSize(25f);
        GUI.skin.customStyles[21].padding.top = (int)CalcSize(25f);

        GUI.skin.customStyles[22].fixedHeight = CalcSize(1036f);
        // The pause, jam-song and result screens clear this hover background to null for the rest
        // of their pass, and this line restores it on the next pass.
        GUI.skin.customStyles[22].hover.background = hoverTexture;
        GUI.skin.customStyles[22].fixedWidth = Screen.width;

        GUI.skin.customStyles[23].fixedHeight = CalcSize(4f);

        GUI.skin.customStyles[24].fontSize = (int)CalcSize(80f);
        GUI.skin.customStyles[24].fixedHeight = CalcSize(80f);
        GUI.skin.customStyles[24].fixedWidth = CalcSize(80f);
        GUI.skin.customStyles[24].padding.top = (int)CalcSize(35f);

        GUI.skin.customStyles[25].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[25].fixedWidth = CalcSize(200f);
        GUI.skin.customStyles[25].padding.left = (int)CalcSize(20f);
        GUI.skin.customStyles[25].padding.top = (int)CalcSize(30f);
        GUI.skin.customStyles[25].padding.bottom = (int)CalcSize(30f);

        GUI.skin.customStyles[26].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[26].fixedWidth = CalcSize(120f);
        GUI.skin.customStyles[26].padding.right = (int)CalcSize(20f);
        GUI.skin.customStyles[26].padding.top = (int)CalcSize(30f);
        GUI.skin.customStyles[26].padding.bottom = (int)CalcSize(30f);

        // The 6-pixel nine-slice border of the multiplier frame and bar does not pass through
        // CalcSize, so the bar's edges stay the same pixel size on every screen.
        int padding = 6;
        GUI.skin.customStyles[27].fixedWidth = CalcSize(300f);
        GUI.skin.customStyles[27].fixedHeight = CalcSize(20f);
        GUI.skin.customStyles[27].border = new RectOffset(padding, padding, padding, padding);

        GUI.skin.customStyles[28].fixedHeight = CalcSize(20f);
        GUI.skin.customStyles[28].border = new RectOffset(padding, padding, padding, padding);

        GUI.skin.customStyles[29].fontSize = (int)CalcSize(80f);
        GUI.skin.customStyles[29].padding.left = (int)CalcSize(35f);
        GUI.skin.customStyles[29].fixedHeight = CalcSize(175f);

        GUI.skin.customStyles[30].fixedWidth = Screen.width;
        // Styles 30 to 32 span the full width and everything below the top bar, which is 100
        // scaled units tall.
        GUI.skin.customStyles[30].fixedHeight = Screen.height - CalcSize(100f);

        GUI.skin.customStyles[31].fixedWidth = Screen.width;
        GUI.skin.customStyles[31].fixedHeight = Screen.height - CalcSize(100f);


        GUI.skin.customStyles[32].fixedWidth = Screen.width;
        GUI.skin.customStyles[32].fixedHeight = Screen.height - CalcSize(100f);

        GUI.skin.customStyles[33].fontSize = (int)CalcSize(120f);
        GUI.skin.customStyles[33].padding.top = (int)CalcSize(60f);
        GUI.skin.customStyles[33].padding.bottom = (int)CalcSize(60f);

        GUI.skin.customStyles[35].padding.left = (int)CalcSize(20f);
        GUI.skin.customStyles[35].padding.top = (int)CalcSize(13f);
        GUI.skin.customStyles[35].fontSize = (int)CalcSize(25f);

    }
    //================================
    void DrawMenu()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0, Screen.width, CalcSize(115f)));
        // Home screen. Below the top bar sit three tiles, news, concerts and playground, at scaled
        // y 100, 446 and 792, with 4-unit rules at 442 and 788 between them. Each tile is built in
        // three layers over the same rect: the background texture, a transparent button in the
        // tile style that takes the tap, and then the title and preview labels. Labels do not
        // react to input, so the tap still reaches the button beneath them. The about button and
        // the title are drawn last so they sit on top.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);

        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");

        GUILayout.EndVertical();
        GUILayout.EndArea();

        /* News */

        GUILayout.BeginArea(new Rect(0f, CalcSize(100f), Screen.width, CalcSize(342f)));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, CalcSize(342f)), newsTexture, ScaleMode.ScaleAndCrop, true, Screen.width / CalcSize(342f));
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f, CalcSize(100f), Screen.width, CalcSize(342f)));
        // LoadNews first sets NewsItems to null, so both the list screen and this tile's preview
        // stay empty until the new response arrives.
        if (GUILayout.Button(string.Empty, "news"))
        {
            StartCoroutine(LoadNews());
            SetState(GAME_STATE_NEWS);
        }
        GUILayout.EndArea();


        /* Separator */

        GUILayout.BeginArea(new Rect(0, CalcSize(442f), Screen.width, CalcSize(4f)));
        GUILayout.Box(string.Empty, "hr");
        GUILayout.EndArea();

        /* Concerts */

        GUILayout.BeginArea(new Rect(0f, CalcSize(446f), Screen.width, CalcSize(342f)));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, CalcSize(342f)), concertsTexture, ScaleMode.ScaleAndCrop, true, Screen.width / CalcSize(342f));
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f, CalcSize(446f), Screen.width, CalcSize(342f)));
        if (GUILayout.Button(string.Empty, "concerts"))
        {
            // LoadConcerts clears ConcertsItems the same way before the request is sent.
            StartCoroutine(LoadConcerts());
            SetState(GAME_STATE_CONCERTS);
        }
        GUILayout.EndArea();


        /* Separator */

        GUILayout.BeginArea(new Rect(0, CalcSize(788f), Screen.width, CalcSize(4f)));
        GUILayout.Box(string.Empty, "hr");
        GUILayout.EndArea();

        /* Playground */

        GUILayout.BeginArea(new Rect(0f, CalcSize(792f), Screen.width, CalcSize(346f)));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, CalcSize(342f)), playgroundTexture, ScaleMode.ScaleAndCrop, true, Screen.width / CalcSize(346f));
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, CalcSize(792f), Screen.width, CalcSize(346f)));
        if (GUILayout.Button(string.Empty, "playground"))
        {
            SetState(GAME_STATE_PLAYGROUND);
        }
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f, CalcSize(100f), Screen.width, CalcSize(342f)));
        GUILayout.BeginHorizontal();


        GUILayout.Label("\uE602", "menuIcon");
        GUILayout.Label("NOVINKY", "menuTitle");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        GUILayout.EndHorizontal();
        // Previews up to the first three news entries. Each "date" is parsed strictly as
        // yyyy-MM-dd and printed as d.M.yyyy, that is, day and month without leading zeros and a
        // four-digit year. A date in any other shape makes ParseExact throw FormatException in the
        // middle of the draw pass.
        if (NewsItems != null)
        {
            if (NewsItems[0] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime NewDate = DateTime.ParseExact(NewsItems[0]["date"].str, "yyyy-MM-dd", cs);
                GUILayout.Label("\uE612", "dateIcon");
                GUILayout.Label(string.Format("{0:d.M.yyyy}", NewDate), "menuDate");
                GUILayout.Label(NewsItems[0]["header"].str.ToUpper(), "placeName");


                GUILayout.EndHorizontal();
            }
            if (NewsItems[1] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime NewDate = DateTime.ParseExact(NewsItems[1]["date"].str, "yyyy-MM-dd", cs);
                GUILayout.Label("\uE612", "dateIcon");
                GUILayout.Label(string.Format("{0:d.M.yyyy}", NewDate), "menuDate");
                GUILayout.Label(NewsItems[1]["header"].str.ToUpper(), "placeName");


                GUILayout.EndHorizontal();
            }
            if (NewsItems[2] != null)
            {
                GUILayout.BeginHorizontal();

                DateTime NewDate = DateTime.ParseExact(NewsItems[2]["date"].str, "yyyy-MM-dd", cs);
                GUILayout.Label("\uE612", "dateIcon");
                GUILayout.Label(string.Format("{0:d.M.yyyy}", NewDate), "menuDate");
                GUILayout.Label(NewsItems[2]["header"].str.ToUpper(), "placeName");


                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f, CalcSize(446f), Screen.width, CalcSize(342f)));

        GUILayout.BeginHorizontal();
        GUILayout.Label("\uE600", "menuIcon");
        GUILayout.Label("KONCERTY", "menuTitle");

        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        GUILayout.EndHorizontal();
        // The concert preview works like the news preview but reads "dateStart" and "place". It
        // has the same strict date parsing.
        if (ConcertsItems != null)
        {
            if (ConcertsItems[0] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime NewDate = DateTime.ParseExact(ConcertsItems[0]["dateStart"].str, "yyyy-MM-dd", cs);
                GUILayout.Label("\uE612", "dateIcon");
                GUILayout.Label(string.Format("{0:d.M.yyyy}", NewDate), "menuDate");
                GUILayout.BeginVertical();
                GUILayout.Label(ConcertsItems[0]["place"].str.ToUpper(), "placeName");
                GUILayout.EndVertical();

                GUILayout.EndHorizontal();
            }
            if (ConcertsItems[1] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime NewDate = DateTime.ParseExact(ConcertsItems[1]["dateStart"].str, "yyyy-MM-dd", cs);
                GUILayout.Label("\uE612", "dateIcon");
                GUILayout.Label(string.Format("{0:d.M.yyyy}", NewDate), "menuDate");
                GUILayout.BeginVertical();
                GUILayout.Label(ConcertsItems[1]["place"].str.ToUpper(), "placeName");
                GUILayout.EndVertical();

                GUILayout.EndHorizontal();
            }
            if (ConcertsItems[2] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime NewDate = DateTime.ParseExact(ConcertsItems[2]["dateStart"].str, "yyyy-MM-dd", cs);
                GUILayout.Label("\uE612", "dateIcon");
                GUILayout.Label(string.Format("{0:d.M.yyyy}", NewDate), "menuDate");
                GUILayout.BeginVertical();
                GUILayout.Label(ConcertsItems[2]["place"].str.ToUpper(), "placeName");
                GUILayout.EndVertical();

                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndArea();
      
        GUILayout.BeginArea(new Rect(0f, CalcSize(792f), Screen.width, CalcSize(346f)));

        GUILayout.BeginHorizontal();
        GUILayout.Label("\uE604", "menuIcon");
        GUILayout.Label("PLAYGROUND", "menuTitle");

        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        // The about button sits in a 160-unit-wide area at the top right and is drawn after the
        // tiles, so it stays above them.
        GUILayout.BeginArea(new Rect(Screen.width - CalcSize(160f), 0, CalcSize(160f), CalcSize(115f)));


        if (GUILayout.Button("\uE618", "menuRight"))
        {
            SetState(GAME_STATE_ABOUT);
        }


        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        GUILayout.Label("RALVARIO");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawPlayground()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Playground chooser with two large tiles of 517 scaled units each: jam mode at y 100 and
        // the scored drumming game at y 621, with a rule at 617 between them. It reuses the
        // "playground" and "concerts" tile styles as transparent buttons. The left button returns
        // to the menu and the right button opens the options.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);

        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");

        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(160f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            SetState(GAME_STATE_MENU);
        }

        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(Screen.width - CalcSize(160f), 0, CalcSize(160f), CalcSize(115f)));


        if (GUILayout.Button("\uE608", "menuRight"))
        {
            SetState(GAME_STATE_OPTIONS);
        }


        GUILayout.EndArea();

        // Styles 3 and 4 are stretched to the taller 517-unit tiles for the rest of this pass.
        // SetGUI sets their menu sizes again on the next pass.
        GUI.skin.customStyles[3].fixedWidth = Screen.width;
        GUI.skin.customStyles[4].fixedWidth = Screen.width;
        GUI.skin.customStyles[3].fixedHeight = CalcSize(517f);
        GUI.skin.customStyles[4].fixedHeight = CalcSize(517f);

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, CalcSize(517f)));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, CalcSize(517f)), bgJamTexture, ScaleMode.ScaleAndCrop, true, Screen.width / CalcSize(517f));
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, CalcSize(517f)));
        // Entering JAM through SetState also resets the camera to Holder at MinZoom and shows the
        // jam band model.
        if (GUILayout.Button(string.Empty, "playground"))
        {
            SetState(GAME_STATE_JAM);
        }
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f, CalcSize(617f), Screen.width, CalcSize(4f)));
        GUILayout.Box(string.Empty, "hr");
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(621f), Screen.width, CalcSize(517f)));
        GUI.DrawTexture(new Rect(0, 0, Screen.width, CalcSize(517f)), bgPlaygroundTexture, ScaleMode.ScaleAndCrop, true, Screen.width / CalcSize(517f));
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(621f), Screen.width, CalcSize(517f)));
        if (GUILayout.Button(string.Empty, "concerts"))
        {
            // The scored game starts from the song list. The game itself begins only after a song
            // is picked there.
            SetState(GAME_STATE_DRUMMER);
        }
        GUILayout.EndArea();




        GUILayout.BeginArea(new Rect(0f, CalcSize(100f), Screen.width, CalcSize(517f)));
        GUILayout.Label("\uE61B", "playgroundIcon");
        GUILayout.Label("RECYCLING JAM", "playgroundTitle");
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, CalcSize(621f), Screen.width, CalcSize(517f)));
        GUILayout.Label("\uE61A", "playgroundIcon");
        GUILayout.Label("KONCERT", "playgroundTitle");
        GUILayout.EndArea();


        // The title area runs between the two 160-unit side buttons, so its width is the screen
        // width minus 320.
        GUILayout.BeginArea(new Rect(0f + CalcSize(160f), 0, Screen.width - CalcSize(320f), CalcSize(115f)));
        GUILayout.Label("PLAYGROUND");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawNews()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // News list. It fills the area below the top bar with a background, then a scrollable
        // column of entries, each with a header, a date and a shortened perex. Tapping any of the
        // three stores the entry in NewItem and opens the detail screen. With no network it shows
        // an offline message instead.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);

        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");

        GUILayout.EndVertical();
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height - CalcSize(100f)), newsListTexture, ScaleMode.ScaleAndCrop, true, Screen.width / (Screen.height - CalcSize(100f)));

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            SetState(GAME_STATE_MENU);
        }

        GUILayout.EndArea();

        /* News */

        GUI.skin.customStyles[0].margin.top = (int)CalcSize(20f);
        // Per-screen overrides on the shared skin. They last for the rest of this pass and are
        // rewritten by SetGUI on the next one, except properties SetGUI never sets, such as style
        // 8's right padding and style 35's alignment.
        GUI.skin.customStyles[6].padding.top = (int)CalcSize(30f);
        GUI.skin.customStyles[6].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[7].padding.left = (int)CalcSize(10f);
        GUI.skin.customStyles[7].fixedWidth = (int)CalcSize(0f);
        GUI.skin.customStyles[8].padding.left = (int)CalcSize(0f);
        GUI.skin.customStyles[8].padding.bottom = (int)CalcSize(10f);
        GUI.skin.customStyles[8].padding.right = (int)CalcSize(10f);
        GUI.skin.customStyles[12].fontSize = (int)CalcSize(400f);
        GUI.skin.customStyles[12].padding.top = (int)CalcSize(200f);
        GUI.skin.customStyles[12].padding.bottom = (int)CalcSize(40f);
        GUI.skin.customStyles[13].fontSize = (int)CalcSize(30f);
        GUI.skin.customStyles[35].padding.left = (int)CalcSize(0f);

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        // This check uses only the platform's reachability report. When no network is reported,
        // the message replaces the list even if NewsItems still holds an earlier result.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GUILayout.Label("\uE619", "playgroundIcon");
            GUILayout.Label("OUHA, INTERNET SI DĚLÁ PTÁČKY", "playgroundTitle");
        }
        else
        {
            ScrollVector = GUILayout.BeginScrollView(ScrollVector, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - CalcSize(100f)));
            // Null means loading or a failed request. In that case the scroll view is drawn empty.
            if (NewsItems != null)
            {
                for (int i = 0; i < NewsItems.Count; i++)
                {
                    JSONObject NewItem = NewsItems[i];
                    // Entries whose "perex" has no string value are skipped completely, so they
                    // leave no row and no rule.
                    if (NewItem["perex"].str != null)
                    {
                        GUILayout.BeginHorizontal();
                        GUILayout.Label("\uE602", "menuIcon");
                        GUILayout.BeginVertical();
                        // Button runs before CanClick, so the control is always drawn and only the
                        // navigation depends on CanClick. Inside this loop the local NewItem
                        // shadows the field, which is why the assignment below uses this.NewItem.
                        if (GUILayout.Button(NewItem["header"].str.ToUpper(), "menuTitle") && CanClick())
                        {
                            this.NewItem = NewItem;
                            SetState(GAME_STATE_NEW);
                        }
                        GUILayout.BeginHorizontal();
                        DateTime NewDate = DateTime.ParseExact(NewItem["date"].str, "yyyy-MM-dd", cs);
                        GUILayout.Label("\uE612", "dateIcon");
                        if (GUILayout.Button(string.Format("{0:d.M.yyyy}", NewDate), "menuDate") && CanClick())
                        {
                            this.NewItem = NewItem;
                            SetState(GAME_STATE_NEW);
                        }
                        GUILayout.EndHorizontal();
                        // The perex is cut to its first 100 characters, and "..." is added when
                        // its length is 100 or more. A 250-character perex shows 100 characters
                        // plus "...", a 100-character perex shows all of it plus "...", and a
                        // 99-character perex shows unchanged.
                        if (GUILayout.Button(NewItem["perex"].str.Substring(0, Math.Min(NewItem["perex"].str.Length, 100)) + (NewItem["perex"].str.Length >= 100 ? "..." : string.Empty), "placeName") && CanClick())
                        {
                            this.NewItem = NewItem;
                            SetState(GAME_STATE_NEW);
                        }

                        GUILayout.EndVertical();
                        GUILayout.EndHorizontal();
                        GUILayout.Box(string.Empty, "hr");
                    }
                }


                // Manual touch scrolling. Touch y grows upward on screen, so dragging a finger up
                // by d pixels adds d × ScrollingSpeed to the scroll offset and moves the content
                // up with the finger. Only single-finger moves count.
                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        ScrollingVector.y = Input.GetTouch(0).position.y;
                        ScrollVector.y += Input.GetTouch(0).deltaPosition.y * ScrollingSpeed;
                    }
                }

            }
            GUILayout.EndScrollView();
        }
        GUILayout.EndArea();


        // The title area runs between the 215-unit back area and a matching margin on the right,
        // so its width is the screen width minus 430.
        GUILayout.BeginArea(new Rect(CalcSize(215f), 0f, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("NOVINKY");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawNewDetail()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Full view of the news entry stored in NewItem. It shows a scrollable header, date, perex
        // and content. A fixed button strip at the bottom opens the entry's "url". Back returns to
        // the news list, not to the menu.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);

        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");

        GUILayout.EndVertical();
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height - CalcSize(100f)), newsListTexture, ScaleMode.ScaleAndCrop, true, Screen.width / (Screen.height - CalcSize(100f)));

        GUILayout.EndArea();



        // Centres the header styles and sets fixedWidth to 0, which means the width is not fixed,
        // so the text takes the full layout width. The alignment and bottom padding of style 5 are
        // not restored by SetGUI, so they stay in effect afterwards.
        GUI.skin.customStyles[5].fontSize = (int)CalcSize(150f);
        GUI.skin.customStyles[5].padding.top = (int)CalcSize(100f);
        GUI.skin.customStyles[5].padding.bottom = (int)CalcSize(40f);
        GUI.skin.customStyles[5].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[5].fixedWidth = 0;

        GUI.skin.customStyles[6].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[6].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[7].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[7].fontSize = (int)CalcSize(30f);
        GUI.skin.customStyles[7].fixedWidth = 0;
        GUI.skin.customStyles[8].padding.bottom = (int)CalcSize(30f);
        GUI.skin.customStyles[8].padding.left = (int)CalcSize(30f);
        GUI.skin.customStyles[8].padding.right = (int)CalcSize(30f);
        GUI.skin.customStyles[8].padding.top = (int)CalcSize(30f);
        GUI.skin.customStyles[8].fontSize = (int)CalcSize(36f);
        GUI.skin.customStyles[15].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[15].fixedHeight = (int)CalcSize(175f);
        GUI.skin.customStyles[15].fixedWidth = 0;
        GUI.skin.customStyles[35].alignment = TextAnchor.UpperCenter;

        // Without an opened entry, only the background, the back button and the title are drawn.
        if (NewItem != null)
        {
            GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(275f)));
            // The scroll area ends 175 scaled units above the bottom of the screen, which is the
            // height of the button strip below it.
            ScrollVector = GUILayout.BeginScrollView(ScrollVector, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - CalcSize(275f)));
            GUILayout.Label("\uE616", "menuIcon");
            GUILayout.Label(NewItem["header"].str.ToUpper(), "menuTitle");
            DateTime NewDate = DateTime.ParseExact(NewItem["date"].str, "yyyy-MM-dd", cs);
            GUILayout.BeginHorizontal();
            GUILayout.Label(string.Format("{0:d.M.yyyy}", NewDate), "menuDate");
            GUILayout.EndHorizontal();
            GUILayout.Label(NewItem["perex"].str, "placeName");
            GUILayout.Label(NewItem["content"].str, "placeName");


            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    ScrollVector.y += Input.GetTouch(0).deltaPosition.y * ScrollingSpeed;

                }
            }

            GUILayout.EndScrollView();
            GUILayout.EndArea();


            // The strip sits at a fixed scaled y of 962. Its transparent button is drawn before
            // the icon and label in the same rect, so the label shows on top while the tap reaches
            // the button. OpenWebUrl ignores the tap unless "url" is an absolute http or https
            // address.
            GUILayout.BeginArea(new Rect(0, CalcSize(962), Screen.width, CalcSize(175f)));
            if (GUILayout.Button(string.Empty, "buttonBackground"))
            {
                OpenWebUrl(NewItem["url"].str);
            }
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(0, CalcSize(962), Screen.width, CalcSize(175f)));
            GUILayout.BeginHorizontal();
            GUILayout.Label("\uE610", "concertIcon");
            GUILayout.Label("VÍCE INFORMACÍ", "songTitle");
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            SetState(GAME_STATE_NEWS);
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(CalcSize(215f), 0f, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("NOVINKA");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawConcerts()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Concert list with two tabs: all concerts, and concerts near the player's chosen city.
        // Switching tabs reloads the list. The near tab adds a city button that opens the city
        // picker. Tapping a row's place or date stores the concert in ConcertItem and opens the
        // detail screen. The back button also starts UpdateUser before returning to the menu.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);

        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");

        GUILayout.EndVertical();
        GUILayout.EndArea();



        GUILayout.BeginArea(new Rect(0f, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height - CalcSize(100f)), concertsListTexture, ScaleMode.ScaleAndCrop, true, Screen.width / (Screen.height - CalcSize(100f)));

        GUILayout.EndArea();


        /* Concerts */

        GUI.skin.customStyles[0].margin.top = (int)CalcSize(20f);
        // Overrides for the list rows on the shared skin. Style 15's width is set to 0, which
        // means not fixed, so rows take the layout width.
        GUI.skin.customStyles[6].padding.top = (int)CalcSize(30f);
        GUI.skin.customStyles[6].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[7].fixedWidth = 0;
        GUI.skin.customStyles[7].padding.left = (int)CalcSize(10f);
        GUI.skin.customStyles[7].padding.bottom = (int)CalcSize(10f);
        GUI.skin.customStyles[12].fontSize = (int)CalcSize(400f);
        GUI.skin.customStyles[12].padding.top = (int)CalcSize(200f);
        GUI.skin.customStyles[12].padding.bottom = (int)CalcSize(40f);
        GUI.skin.customStyles[13].fontSize = (int)CalcSize(30f);
        GUI.skin.customStyles[15].fixedWidth = 0f;
        GUI.skin.customStyles[35].padding.left = (int)CalcSize(0f);

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        // Same offline rule as the news list: no reported network replaces the whole tab view with
        // the message.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GUILayout.Label("\uE619", "playgroundIcon");
            GUILayout.Label("OUHA, INTERNET SI DĚLÁ PTÁČKY", "playgroundTitle");
        }
        else
        {
            // GUI.changed is checked right after the toolbar. It reports a changed control in this
            // pass, such as a tab switch, and a reload then refetches the list with or without GPS
            // filters.
            ConcertType = GUILayout.Toolbar(ConcertType, new string[] { "VŠECHNY", "MOJE MÍSTA" });
            if (GUI.changed)
            {
                StartCoroutine(LoadConcerts());
            }

            if (ConcertType == CONCERTS_MY)
            {
                UpdateRangeCountdown -= Time.deltaTime;
                // The stored "city" index must lie inside Cities. A key that was never set reads
                // as 0, the first city.
                int CityIndex = PlayerPrefs.GetInt("city");
                string City = Cities[CityIndex];


                // Opening the picker starts UpdateUser first, so the server record gets the
                // current name, city and range before another city is chosen.
                if (GUILayout.Button(City.Equals(string.Empty) ? "MĚSTO" : "MĚSTO - " + City.ToUpper(), "songTitle"))
                {
                    StartCoroutine(UpdateUser());
                    SetState(GAME_STATE_OPTIONS_CITY);
                }
                GUILayout.Box(string.Empty, "hr");


            }


            // A null list (loading or failed) and an empty list both go to the else branch, on
            // either tab. That branch shows the stored city's name with the no-results message.
            if (ConcertsItems != null && ConcertsItems.Count != 0)
            {

                // With the city button shown, the list is 115 units shorter, so it needs
                // CalcSize(330) instead of CalcSize(215) subtracted from the screen height.
                ScrollVector = GUILayout.BeginScrollView(ScrollVector, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - (ConcertType == CONCERTS_MY ? CalcSize(115 + 215) : CalcSize(215f))));
                for (int i = 0; i < ConcertsItems.Count; i++)
                {
                    JSONObject ConcertItem = ConcertsItems[i];
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("\uE600", "menuIcon");
                    GUILayout.BeginVertical();
                    if (GUILayout.Button(ConcertItem["place"].str.ToUpper(), "menuTitle"))
                    {
                        this.ConcertItem = ConcertItem;
                        SetState(GAME_STATE_CONCERT);
                    }
                    DateTime NewDate = DateTime.ParseExact(ConcertItem["dateStart"].str, "yyyy-MM-dd", cs);
                    GUILayout.BeginHorizontal();
                    GUILayout.Label("\uE612", "dateIcon");
                    if (GUILayout.Button(string.Format("{0:d.M.yyyy}", NewDate), "menuDate"))
                    {
                        this.ConcertItem = ConcertItem;
                        SetState(GAME_STATE_CONCERT);
                    }
                    GUILayout.EndHorizontal();
                    GUILayout.EndVertical();
                    GUILayout.EndHorizontal();
                    GUILayout.Box(string.Empty, "hr");

                }

                if (Input.touchCount == 1)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        ScrollVector.y += Input.GetTouch(0).deltaPosition.y * ScrollingSpeed;

                    }
                }

                GUILayout.EndScrollView();
            }
            else
            {
                // The message icon style gets less top padding than the 200 set above, so the
                // message sits higher under the toolbar.
                GUI.skin.customStyles[12].padding.top = (int)CalcSize(100f);


                GUILayout.Label("\uE619", "playgroundIcon");
                GUILayout.Label(Cities[PlayerPrefs.GetInt("city")].ToUpper() + ", TADY CHCÍPNUL PES", "playgroundTitle");
            }
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            StartCoroutine(UpdateUser());
            SetState(GAME_STATE_MENU);
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(CalcSize(215f), 0f, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("KONCERTY");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawConcertDetail()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Details of the concert in ConcertItem. The place and date are at the top, followed by
        // three full-width action rows at scaled y 604, 783 and 962, with rules at 600, 779 and
        // 958 above them. Each row is a transparent button drawn first, with its icon and label
        // drawn later in a separate area over the same rect.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);

        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");

        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height - CalcSize(100f)), concertsListTexture, ScaleMode.ScaleAndCrop, true, Screen.width / (Screen.height - CalcSize(100f)));

        GUILayout.EndArea();

        GUI.skin.customStyles[5].fontSize = (int)CalcSize(150f);
        GUI.skin.customStyles[5].padding.top = (int)CalcSize(100f);
        GUI.skin.customStyles[5].padding.bottom = (int)CalcSize(40f);
        GUI.skin.customStyles[5].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[5].fixedWidth = 0;
        GUI.skin.customStyles[6].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[6].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[7].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[7].fontSize = (int)CalcSize(30f);
        GUI.skin.customStyles[7].fixedWidth = 0;

        GUI.skin.customStyles[15].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[15].fixedWidth = 0;
        GUI.skin.customStyles[15].fixedHeight = (int)CalcSize(175f);

        GUI.skin.customStyles[35].alignment = TextAnchor.UpperCenter;

        if (ConcertItem != null)
        {

            GUILayout.BeginArea(new Rect(0, CalcSize(604), Screen.width, CalcSize(175f)));
            if (GUILayout.Button(string.Empty, "buttonBackground"))
            {
                // The first row goes through OpenWebUrl, so a "url" that is not absolute http or
                // https opens nothing.
                OpenWebUrl(ConcertItem["url"].str);
            }
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(0, CalcSize(783), Screen.width, CalcSize(175f)));
            if (GUILayout.Button(string.Empty, "buttonBackground"))
            {
                // The two share rows append the concert "url" as the query value of each sharing
                // page. They pass it straight to Application.OpenURL, without the OpenWebUrl
                // check.
                Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + ConcertItem["url"].str);
            }
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(0, CalcSize(962), Screen.width, CalcSize(175f)));
            if (GUILayout.Button(string.Empty, "buttonBackground"))
            {
                Application.OpenURL("https://plus.google.com/share?url=" + ConcertItem["url"].str);
            }
            GUILayout.EndArea();

            // The header block is 500 units tall starting at y 100, ending at the first rule at
            // 600.
            GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, CalcSize(500f)));
            GUILayout.Label("\uE614", "menuIcon");
            GUILayout.Label(ConcertItem["place"].str.ToUpper(), "menuTitle");
            DateTime NewDate = DateTime.ParseExact(ConcertItem["dateStart"].str, "yyyy-MM-dd", cs);
            GUILayout.BeginHorizontal();
            GUILayout.Label(string.Format("{0:d.M.yyyy}", NewDate), "menuDate");
            GUILayout.EndHorizontal();
            GUILayout.EndArea();


            GUILayout.BeginArea(new Rect(0, CalcSize(600), Screen.width, CalcSize(4f)));
            GUILayout.Box(string.Empty, "hr");
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(0, CalcSize(604), Screen.width, CalcSize(175f)));
            GUILayout.BeginHorizontal();
            GUILayout.Label("\uE610", "concertIcon");
            GUILayout.Label("VÍCE INFORMACÍ", "songTitle");
            GUILayout.EndHorizontal();
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(0, CalcSize(779), Screen.width, CalcSize(4f)));
            GUILayout.Box(string.Empty, "hr");
            GUILayout.EndArea();


            GUILayout.BeginArea(new Rect(0, CalcSize(783), Screen.width, CalcSize(175f)));
            GUILayout.BeginHorizontal();
            GUILayout.Label("\uE60E", "concertIcon");
            GUILayout.Label("SDÍLET NA FACEBOOK", "songTitle");
            GUILayout.EndHorizontal();
            GUILayout.EndArea();


            GUILayout.BeginArea(new Rect(0, CalcSize(958), Screen.width, CalcSize(4f)));
            GUILayout.Box(string.Empty, "hr");
            GUILayout.EndArea();

            GUILayout.BeginArea(new Rect(0, CalcSize(962), Screen.width, CalcSize(175f)));
            GUILayout.BeginHorizontal();
            GUILayout.Label("\uE60F", "concertIcon");
            GUILayout.Label("SDÍLET NA G+", "songTitle");
            GUILayout.EndHorizontal();
            GUILayout.EndArea();
        }

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            // Back returns to the concert list without reloading it, so the list and the selected
            // tab stay as they were.
            SetState(GAME_STATE_CONCERTS);
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(CalcSize(215f), 0f, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("KONCERT");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawAbout()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Credits screen. It shows a logo label, a heading, credit lines and link buttons that
        // open fixed web addresses with Application.OpenURL. The back button returns to the menu.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);

        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");

        GUILayout.EndVertical();
        GUILayout.EndArea();


        // Centres the text styles for this screen. These overrides last until SetGUI runs on the
        // next pass, except where SetGUI sets no value.
        GUI.skin.customStyles[6].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[6].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[6].padding.bottom = (int)CalcSize(0f);
        GUI.skin.customStyles[6].padding.top = (int)CalcSize(0f);
        GUI.skin.customStyles[7].padding.left = (int)CalcSize(0f);
        GUI.skin.customStyles[7].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[7].fixedWidth = 0;
        GUI.skin.customStyles[7].fontSize = (int)CalcSize(40f);

        GUI.skin.customStyles[8].padding.left = (int)CalcSize(0f);
        GUI.skin.customStyles[8].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[8].alignment = TextAnchor.UpperCenter;
        GUI.skin.customStyles[8].fixedWidth = 0;
        GUI.skin.customStyles[8].padding.top = (int)CalcSize(20f);

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));

        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height - CalcSize(100f)), aboutTexture, ScaleMode.ScaleAndCrop, true, Screen.width / (Screen.height - CalcSize(100f)));

        GUILayout.EndArea();



        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        GUILayout.Label("\uE611", "pelmetoLogo");
        GUILayout.Label("APLIKACI VYTVOŘILA FIRMA", "menuTitle");
        GUILayout.Label("APP STUDIO S.R.O.", "menuTitle");
        // The padding of style 7 is changed between controls, so the link button below is drawn
        // with a 70-unit bottom and a 30-unit top padding, and the later link buttons with 30 and
        // 0. SetGUI puts style 7 back on the next pass.
        GUI.skin.customStyles[7].padding.bottom = (int)CalcSize(70f);
        GUI.skin.customStyles[7].padding.top = (int)CalcSize(30f);
        if (GUILayout.Button("www.appstudio.example", "menuDate"))
        {
            Application.OpenURL("http://www.appstudio.example?utm_source=link&utm_medium=mobile&utm_campaign=ralvario");
        }
        GUILayout.Label("FOTOGRAFIE", "menuTitle");
        GUI.skin.customStyles[7].padding.bottom = (int)CalcSize(30f);
        GUI.skin.customStyles[7].padding.top = (int)CalcSize(0f);
        GUILayout.Label("Tomáš Kovář", "placeName");

        if (GUILayout.Button("www.photographer-one.example", "menuDate"))
        {
            Application.OpenURL("http://www.photographer-one.example");
        }
        GUILayout.Label("Eva Malá", "placeName");
        if (GUILayout.Button("Eva Malá Photography", "menuDate"))
        {
            Application.OpenURL("https://www.photographer-two.example");
        }

        // Style 34 is set only here. SetGUI never touches it.
        GUI.skin.customStyles[34].fontSize = (int)CalcSize(40f);
        GUI.skin.customStyles[34].margin.top = (int)CalcSize(30f);
        if (GUILayout.Button("© RALVARIO 2014", "ralvarioLogo"))
        {
            Application.OpenURL("http://www.band.example");
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            SetState(GAME_STATE_MENU);
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(CalcSize(215f), 0f, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("O APLIKACI");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawDrummer()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Song list for the scored drumming game, read from MainScript.Songs. Each row has a title
        // button that starts the song, its length formatted by CalcTime, and a button that opens
        // that song's leaderboard. Nothing but the header is drawn while Songs is null.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            SetState(GAME_STATE_PLAYGROUND);
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        ScrollVector = GUILayout.BeginScrollView(ScrollVector, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - CalcSize(100f)));
        if (MainScript.Songs != null)
        {

            List<Song> Songs = MainScript.Songs;

            foreach (Song song in Songs)
            {
                GUILayout.BeginHorizontal();
                // SetState runs before StartSong, so the game objects, the band model and
                // landscape orientation are already switched when the song begins.
                if (GUILayout.Button(song.Name.ToUpper(), "songTitle"))
                {
                    MainScript.Song = song;
                    SetState(GAME_STATE_DRUMMER_GAME);
                    MainScript.StartSong();
                }
                // Source.length is read as seconds. For example, 125.7 is shown as "2:05".
                GUILayout.Label(CalcTime(song.Source.length), "songTime");

                if (GUILayout.Button("\uE607", "songScore"))
                {
                    // LoadScore reads MainScript.Song.Id as soon as it starts, because a coroutine
                    // runs up to its first yield inside StartCoroutine. That is why Song is
                    // assigned first.
                    MainScript.Song = song;
                    StartCoroutine(LoadScore());
                    SetState(GAME_STATE_SCORE);
                }
                GUILayout.EndHorizontal();


                GUILayout.Box(string.Empty, "songHr");
            }

            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    ScrollVector.y += Input.GetTouch(0).deltaPosition.y * ScrollingSpeed;

                }
            }
        }


        GUILayout.EndScrollView();
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f + CalcSize(215f), 0, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("KONCERT");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();

    }
    //================================
    void DrawDrummerGame()
    {

        // In-game overlay with no top bar. It holds a pause button at the left, the score in the
        // middle, a multiplier bar under it, and the song name at the right. The pause button and
        // Escape in Update both pause the song and switch to the pause state.
        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(350f), CalcSize(180f)));

        if (GUILayout.Button("\uE60D", "gamePause"))
        {
            MainScript.PauseSong();
            SetState(GAME_STATE_DRUMMER_PAUSE);
        }


        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(0f + CalcSize(350f), 0f, Screen.width - CalcSize(700f), CalcSize(180f)));
        GUILayout.Label("SCORE", "gameScoreText");
        GUILayout.Label(MainScript.Score.ToString(), "gameScore");
        GUILayout.EndArea();
        //multiBorder 27
        //multiInner 28
        GUILayout.BeginArea(new Rect(Screen.width / 2 - CalcSize(300f) / 2f, CalcSize(140f), CalcSize(300f), CalcSize(180f)));
        // The frame is centred horizontally: its x is half the screen width minus half its
        // 300-unit width.
        GUILayout.Box(string.Empty, "multiBorder");

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(Screen.width / 2 - CalcSize(300f) / 2f, CalcSize(140f), CalcSize(300f), CalcSize(180f)));
        // The inner bar is drawn after the frame in the same rect, so it appears on top. Its width
        // is 300 scaled units times Multiplicator / MultiplicatorMax, and it is set again on every
        // pass because SetGUI does not set this width.
        GUI.skin.customStyles[28].fixedWidth = CalcSize(300f) * (MainScript.Multiplicator / MainScript.MultiplicatorMax);
        GUILayout.Box(string.Empty, "multiInner");
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(Screen.width - CalcSize(350f), 0f, CalcSize(350f), CalcSize(180f)));
        GUILayout.BeginHorizontal();
        // MainScript.Song has no null check here. The only way into this state shown in this class
        // goes through a picked song, and DrawDrummer sets Song before entering.
        GUILayout.Label(MainScript.Song.Name.ToUpper(), "songName");

        GUILayout.EndHorizontal();
        GUILayout.EndArea();


    }
    //================================
    void DrawDrummerPause()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Pause overlay over the drumming game. A black box covers the area under the top bar, and
        // a centred column offers continue, restart and quit. Quitting stops the song and clears
        // both MainScript.Song and the audio clip before it returns to the song list.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUI.skin.customStyles[22].hover.background = null;
        GUI.skin.customStyles[15].fixedWidth = 0f;

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        GUILayout.Box(string.Empty, "blackBackground");
        GUILayout.EndArea();


        // The column is 500 scaled units wide, centred on the screen, and starts 200 units from
        // the top.
        GUILayout.BeginArea(new Rect(Screen.width / 2 - CalcSize(500f) / 2f, CalcSize(200f), CalcSize(500f), (Screen.height - CalcSize(100f))));
        GUI.skin.customStyles[15].alignment = TextAnchor.UpperCenter;
        GUILayout.Box(string.Empty, "hr");
        if (GUILayout.Button("POKRAČOVAT", "songTitle"))
        {
            MainScript.UnpauseSong();
            SetState(GAME_STATE_DRUMMER_GAME);
        }
        GUILayout.Box(string.Empty, "hr");
        if (GUILayout.Button("RESTARTOVAT", "songTitle"))
        {
            MainScript.RestartSong();
            SetState(GAME_STATE_DRUMMER_GAME);
        }
        GUILayout.Box(string.Empty, "hr");
        if (GUILayout.Button("UKONČIT", "songTitle"))
        {
            MainScript.StopSong();
            // Song is cleared here in the middle of the pass. That is why the title below checks
            // for null before reading Song.Name.
            MainScript.Song = null;
            MainScript.audio.clip = null;
            SetState(GAME_STATE_DRUMMER);
        }
        GUILayout.Box(string.Empty, "hr");



        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f + CalcSize(215f), 0, Screen.width - CalcSize(430f), CalcSize(115f)));
        if (MainScript.Song != null)
        {
            GUILayout.Label(MainScript.Song.Name.ToUpper());
        }

        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();

    }
    //================================
    void DrawJam()
    {

        // Jam-mode overlay. It has a pause button at the left, the current song name in the middle
        // once a song is chosen, and a right button that pauses playback and opens the jam song
        // picker.
        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(105f), CalcSize(180f)));

        if (GUILayout.Button("\uE60D", "gamePause"))
        {
            MainScript.PauseSong();
            SetState(GAME_STATE_JAM_PAUSE);
        }


        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f + CalcSize(105f), 0f, Screen.width - CalcSize(210f), CalcSize(180f)));
        // Jam can be entered from the playground before any song is picked, and the pause screen's
        // quit clears Song, so the name is shown only when Song is not null.
        if (MainScript.Song != null)
        {
            // Style 18's top padding is raised only for this label, and SetGUI restores it on the
            // next pass.
            GUI.skin.customStyles[18].padding.top = (int)CalcSize(40f);
            GUILayout.Label(MainScript.Song.Name.ToUpper(), "gameScoreText");
        }

        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(Screen.width - CalcSize(105f), 0f, CalcSize(105f), CalcSize(180f)));
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("\uE60B", "songNameIcon"))
        {
            MainScript.PauseSong();
            SetState(GAME_STATE_JAM_SONG);
        }

        GUILayout.EndHorizontal();
        GUILayout.EndArea();

    }
    //================================
    void DrawJamPause()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Pause overlay for jam mode. It has only continue and quit. Quitting stops the song,
        // clears Song and the clip, and returns to the playground instead of a song list.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUI.skin.customStyles[22].hover.background = null;
        GUI.skin.customStyles[15].fixedWidth = 0f;

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        GUILayout.Box(string.Empty, "blackBackground");
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(Screen.width / 2 - CalcSize(500f) / 2f, CalcSize(200f), CalcSize(500f), (Screen.height - CalcSize(100f))));
        GUI.skin.customStyles[15].alignment = TextAnchor.UpperCenter;
        GUILayout.Box(string.Empty, "hr");
        if (GUILayout.Button("POKRAČOVAT", "songTitle"))
        {
            MainScript.UnpauseSong();
            SetState(GAME_STATE_JAM);
        }
        GUILayout.Box(string.Empty, "hr");
        if (GUILayout.Button("UKONČIT", "songTitle"))
        {
            MainScript.StopSong();
            MainScript.Song = null;
            MainScript.audio.clip = null;
            SetState(GAME_STATE_PLAYGROUND);
        }
        GUILayout.Box(string.Empty, "hr");



        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f + CalcSize(215f), 0, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("TRÉNINK");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();

    }
    //================================
    void DrawJamSong()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Jam song picker drawn over a black box. The right button resumes the paused song.
        // Picking a song sets it, enters JAM and then calls PlaySong, where the drumming list
        // calls StartSong.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUI.skin.customStyles[22].hover.background = null;
        // Rows here leave 90 scaled units of the screen width free, as the score screens do.
        GUI.skin.customStyles[15].fixedWidth = Screen.width - CalcSize(90f);

        GUILayout.BeginArea(new Rect(Screen.width - CalcSize(160f), 0, CalcSize(160f), CalcSize(115f)));


        if (GUILayout.Button("\uE60C", "menuRight"))
        {
            MainScript.UnpauseSong();
            SetState(GAME_STATE_JAM);
        }


        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        GUILayout.Box(string.Empty, "blackBackground");
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        ScrollVector = GUILayout.BeginScrollView(ScrollVector, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - CalcSize(100f)));
        if (MainScript.Songs != null)
        {

            List<Song> Songs = MainScript.Songs;

            foreach (Song song in Songs)
            {
                GUILayout.BeginHorizontal();
                if (GUILayout.Button(song.Name.ToUpper(), "songTitle"))
                {
                    MainScript.Song = song;
                    // SetState(GAME_STATE_JAM) resets the camera to Holder at MinZoom and cancels
                    // any orbit before the new song plays.
                    SetState(GAME_STATE_JAM);
                    MainScript.PlaySong();
                }
                GUILayout.Label(CalcTime(song.Source.length), "songTime");

                GUILayout.EndHorizontal();


                GUILayout.Box(string.Empty, "songHr");
            }

            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {
                    ScrollVector.y += Input.GetTouch(0).deltaPosition.y * ScrollingSpeed;

                }
            }
        }


        GUILayout.EndScrollView();
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f + CalcSize(215f), 0, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("TRÉNINK");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();

    }
    //================================
    void DrawDrummerResult()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Results of the song held in MainScript.Song: score, accuracy and longest hit streak.
        // Entering this state already started SendScore from SetState. The right button returns to
        // the song list.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUI.skin.customStyles[22].hover.background = null;
        GUI.skin.customStyles[15].fixedWidth = Screen.width - CalcSize(90f);

        GUILayout.BeginArea(new Rect(Screen.width - CalcSize(100f), 0, CalcSize(100f), CalcSize(115f)));


        if (GUILayout.Button("\uE60A", "menuRight"))
        {
            SetState(GAME_STATE_DRUMMER);
        }


        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        GUILayout.Box(string.Empty, "blackBackground");
        GUILayout.EndArea();

        Song song = MainScript.Song;
        // The stats block is skipped when no song is set, and only the header and the back button
        // remain.
        if (song != null)
        {
            GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));


            GUILayout.BeginHorizontal();

            GUILayout.Label("SCORE", "songTitle");
            GUILayout.Label(song.Score.ToString(), "songTime");
            GUILayout.EndHorizontal();

            GUILayout.Box(string.Empty, "songHr");

            GUILayout.BeginHorizontal();
            GUILayout.Label("Přesnost".ToUpper(), "songTitle");
            GUILayout.Label(song.Accuracy + "%", "songTime");
            GUILayout.EndHorizontal();

            GUILayout.Box(string.Empty, "songHr");

            GUILayout.BeginHorizontal();
            GUILayout.Label("Nepřerušeno".ToUpper(), "songTitle");
            GUILayout.Label(song.HitsInARow.ToString(), "songTime");
            GUILayout.EndHorizontal();
            GUILayout.Box(string.Empty, "songHr");
            GUILayout.EndArea();

        }

        GUILayout.BeginArea(new Rect(0f + CalcSize(100f), 0, Screen.width - CalcSize(200f), CalcSize(115f)));
        GUILayout.Label("SCORE");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================

    void DrawScore()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Leaderboard of up to ten scores for the current song, with a tab for the player's own
        // scores and one for the global list. Tapping a row's name or score stores it in ScoreItem
        // and opens the detail screen. There is an offline message, and another message when the
        // list is empty or not loaded.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUI.skin.customStyles[12].fontSize = (int)CalcSize(400f);
        GUI.skin.customStyles[12].padding.top = (int)CalcSize(200f);
        GUI.skin.customStyles[12].padding.bottom = (int)CalcSize(40f);
        GUI.skin.customStyles[13].fontSize = (int)CalcSize(30f);
        GUI.skin.customStyles[15].fixedWidth = Screen.width - CalcSize(90f);

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(215f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            SetState(GAME_STATE_DRUMMER);
        }

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GUILayout.Label("\uE619", "playgroundIcon");
            GUILayout.Label("OUHA, INTERNET SI DĚLÁ PTÁČKY", "playgroundTitle");
        }
        else
        {

            // As on the concerts screen, GUI.changed right after the toolbar triggers a reload.
            // LoadScore clears ScoreItems first, so the message shows until the new list arrives.
            ScoreType = GUILayout.Toolbar(ScoreType, new string[] { "TVOJE", "GLOBÁLNÍ" });
            if (GUI.changed)
            {
                StartCoroutine(LoadScore());
            }
            if (ScoreItems != null && ScoreItems.Count != 0)
            {
                ScrollVector = GUILayout.BeginScrollView(ScrollVector, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - CalcSize(215f)));
                if (ScoreItems.Count > 0)
                {

                    // Ranks count only the rows that are drawn. A row is drawn when its "score" is
                    // a number and its "name" a string. If rows 0 and 2 qualify and row 1 lacks a
                    // name, they appear as "1) " and "2) ".
                    int Index = 1;
                    for (int i = 0; i < ScoreItems.Count; i++)
                    {
                        if (ScoreItems[i]["score"].IsNumber && ScoreItems[i]["name"].IsString)
                        {
                            GUILayout.BeginHorizontal();

                            if (GUILayout.Button(Index + ") " + ScoreItems[i]["name"].str.ToUpper(), "songTitle"))
                            {
                                ScoreItem = ScoreItems[i];
                                SetState(GAME_STATE_SCORE_DETAIL);
                            }

                            // The numeric score is turned into text by concatenating it with an
                            // empty string.
                            if (GUILayout.Button(ScoreItems[i]["score"].n + "", "songTime"))
                            {
                                ScoreItem = ScoreItems[i];
                                SetState(GAME_STATE_SCORE_DETAIL);
                            }

                            GUILayout.EndHorizontal();


                            GUILayout.Box(string.Empty, "songHr");
                            Index++;

                        }
                    }
                    if (Input.touchCount == 1)
                    {
                        if (Input.GetTouch(0).phase == TouchPhase.Moved)
                        {
                            ScrollVector.y += Input.GetTouch(0).deltaPosition.y * ScrollingSpeed;

                        }
                    }
                }


                GUILayout.EndScrollView();
            }
            else
            {
                GUILayout.Label("\uE619", "playgroundIcon");
                GUILayout.Label("NEVÁHEJ A POJĎ HRÁT", "playgroundTitle");
            }

        }
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f + CalcSize(215f), 0, Screen.width - CalcSize(430f), CalcSize(115f)));
        GUILayout.Label("SCORE");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================

    void DrawScoreDetail()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Shows one leaderboard row from ScoreItem: score, accuracy and hits in a row, with the
        // player name in the title. ScoreItem must be set, which DrawScore does before switching
        // here. Back returns to the leaderboard.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();

        GUI.skin.customStyles[15].fixedWidth = Screen.width - CalcSize(90f);

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(100f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            SetState(GAME_STATE_SCORE);
        }

        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));

        GUILayout.BeginHorizontal();

        GUILayout.Label("SCORE", "songTitle");
        GUILayout.Label(ScoreItem["score"].n + "", "songTime");
        GUILayout.EndHorizontal();

        GUILayout.Box(string.Empty, "songHr");

        GUILayout.BeginHorizontal();
        GUILayout.Label("Přesnost".ToUpper(), "songTitle");
        GUILayout.Label(ScoreItem["accuracy"].n + "%", "songTime");
        GUILayout.EndHorizontal();

        GUILayout.Box(string.Empty, "songHr");

        GUILayout.BeginHorizontal();
        GUILayout.Label("Nepřerušeno".ToUpper(), "songTitle");
        GUILayout.Label(ScoreItem["hits_in_row"].n + "", "songTime");
        GUILayout.EndHorizontal();
        GUILayout.Box(string.Empty, "songHr");

        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0f + CalcSize(100f), 0, Screen.width - CalcSize(200f), CalcSize(115f)));
        GUILayout.Label("SCORE " + ScoreItem["name"].str.ToUpper());
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawOptions()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Options screen. It has a profile button and music and instrument volume sliders. Leaving
        // by the back button or Escape starts UpdateUser and returns to the playground.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();



        GUI.skin.customStyles[15].fixedWidth = 0f;

        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(100f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            StartCoroutine(UpdateUser());
            SetState(GAME_STATE_PLAYGROUND);
        }

        GUILayout.EndArea();

        /* Options */

        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        if (GUILayout.Button("PROFIL", "songTitle"))
        {
            StartCoroutine(UpdateUser());
            SetState(GAME_STATE_OPTIONS_PROFILE);
        }


        GUILayout.Box(string.Empty, "hr");

        GUILayout.BeginHorizontal();


        GUILayout.Label("HUDBA", "optionName");

        // The slider ranges from 0 to 100, and its value is written to PlayerPrefs on every pass,
        // not only when it changes.
        MusicVolume = GUILayout.HorizontalSlider(MusicVolume, 0, 100);
        PlayerPrefs.SetFloat("musicVolume", MusicVolume);

        // The label truncates the value, so 99.7 shows as "99%".
        GUILayout.Label((int)MusicVolume + "%", "optionValue");
        GUILayout.EndHorizontal();

        GUILayout.Box(string.Empty, "hr");

        GUILayout.BeginHorizontal();


        GUILayout.Label("Nástroje".ToUpper(), "optionName");

        InstrumentVolume = GUILayout.HorizontalSlider(InstrumentVolume, 0, 100);
        PlayerPrefs.SetFloat("instrumentVolume", InstrumentVolume);

        GUILayout.Label((int)InstrumentVolume + "%", "optionValue");
        GUILayout.EndHorizontal();

        GUILayout.Box(string.Empty, "hr");

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f + CalcSize(100f), 0, Screen.width - CalcSize(200f), CalcSize(115f)));
        GUILayout.Label("Nastavení".ToUpper());
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    void DrawOptionsCity()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // City picker. It has a range slider and a scrollable list of Cities. Picking a city
        // stores its index in PlayerPrefs "city", reloads concerts, updates the user record and
        // returns to the concert list. The back button does the same without changing the city.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();



        GUILayout.BeginArea(new Rect(0f, 0f, CalcSize(100f), CalcSize(115f)));

        if (GUILayout.Button("\uE609", "menuLeft"))
        {
            // LoadConcerts builds its form as soon as it starts, from the User data held at that
            // moment. The new location reaches User only after UpdateUser's requests finish.
            StartCoroutine(LoadConcerts());
            StartCoroutine(UpdateUser());
            SetState(GAME_STATE_CONCERTS);
        }

        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(100f), Screen.width, Screen.height - CalcSize(100f)));
        GUILayout.BeginHorizontal();


        GUILayout.Label("DOSAH", "optionName");

        // The slider keeps Range between 1 and 100. Its value is copied straight into User's
        // "range", so a concert reload started right away already filters with the new radius.
        Range = GUILayout.HorizontalSlider(Range, 1, 100);
        if (User != null)
        {
            User["range"].str = Range.ToString();
        }
        PlayerPrefs.SetFloat("range", Range);

        // The label truncates the value, so 40.6 shows as "40km".
        GUILayout.Label((int)Range + "km", "optionValue");
        GUILayout.EndHorizontal();

        GUILayout.Box(string.Empty, "hr");

        ScrollVector = GUILayout.BeginScrollView(ScrollVector, GUILayout.Width(Screen.width), GUILayout.Height(Screen.height - CalcSize(215f)));

        // Index counts rows in Cities order, so the stored value is the picked city's position in
        // Cities, GPSLtd and GPSLng.
        int Index = 0;
        foreach (string City in Cities)
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button(City.ToUpper(), "songTitle"))
            {
                PlayerPrefs.SetInt("city", Index);
                StartCoroutine(LoadConcerts());
                StartCoroutine(UpdateUser());
                SetState(GAME_STATE_CONCERTS);
            }

            Index++;
            GUILayout.EndHorizontal();
            GUILayout.Box(string.Empty, "songHr");
        }


        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                ScrollVector.y += Input.GetTouch(0).deltaPosition.y * ScrollingSpeed;

            }
        }

        GUILayout.EndScrollView();

        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0f + CalcSize(100f), 0, Screen.width - CalcSize(200f), CalcSize(115f)));
        GUILayout.Label("Nastavení města".ToUpper());
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================

    void DrawProfile()
    {

        /* Menu */

        GUILayout.BeginArea(new Rect(0f, 0f, Screen.width, CalcSize(115f)));
        // Name entry. This is the first screen when no name is stored. Confirming with a non-empty
        // name saves it to PlayerPrefs "name", updates the user record, registers a new user when
        // no Id is known, and goes to the menu. An empty name does nothing.
        GUILayout.BeginVertical();
        GUI.skin.box.fixedHeight = CalcSize(96f);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();


        GUILayout.BeginArea(new Rect(0, CalcSize(200f), Screen.width, Screen.height - CalcSize(100f)));
        // ProfileName is updated on every pass as the user types. It reaches PlayerPrefs only
        // through the confirm button.
        ProfileName = GUILayout.TextField(ProfileName);
        GUI.skin.customStyles[15].padding.left = 0;
        GUI.skin.customStyles[15].fixedWidth = 0;
        GUI.skin.customStyles[15].alignment = TextAnchor.UpperCenter;
        GUILayout.Box(string.Empty, "songHr");
        if (GUILayout.Button("POTVRDIT", "songTitle"))
        {
            // With no stored name, registration is always started. UpdateUser is started first but
            // does nothing while Id is still empty.
            if (PlayerPrefs.GetString("name").Equals(string.Empty))
            {
                if (!ProfileName.Equals(string.Empty))
                {
                    PlayerPrefs.SetString("name", ProfileName);
                    StartCoroutine(UpdateUser());
                    StartCoroutine(RegisterUser());
                    SetState(GAME_STATE_MENU);

                }
            }
            else
            {
                if (!ProfileName.Equals(string.Empty))
                {
                    PlayerPrefs.SetString("name", ProfileName);
                    StartCoroutine(UpdateUser());
                    // When a name was already stored, registration starts only when no server Id
                    // is known yet.
                    if (Id.Equals(string.Empty))
                    {
                        StartCoroutine(RegisterUser());
                    }
                    SetState(GAME_STATE_MENU);

                }
            }
        }
        GUILayout.Box(string.Empty, "songHr");




        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(0f + CalcSize(100f), 0, Screen.width - CalcSize(200f), CalcSize(115f)));
        GUILayout.Label("Vyplňte jméno".ToUpper());
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
    //================================
    protected override void OnGUI()
    {
        // SetGUI runs before any screen draws, so every pass starts from the base skin sizes. Then
        // only the screen of the current State is drawn. A state not listed here, or a state whose
        // screen this class does not draw, leaves just what base.OnGUI drew.
        base.OnGUI();
        SetGUI();
        switch (State)
        {

            case GAME_STATE_MENU:
                DrawMenu();
                break;

            case GAME_STATE_PLAYGROUND:
                DrawPlayground();
                break;

            case GAME_STATE_DRUMMER:
                DrawDrummer();
                break;

            case GAME_STATE_DRUMMER_GAME:
                DrawDrummerGame();
                break;

            case GAME_STATE_DRUMMER_PAUSE:
                DrawDrummerPause();
                break;

            case GAME_STATE_JAM:
                DrawJam();
                break;

            case GAME_STATE_JAM_PAUSE:
                DrawJamPause();
                break;

            case GAME_STATE_JAM_SONG:
                DrawJamSong();
                break;

            case GAME_STATE_DRUMMER_RESULT:
                DrawDrummerResult();
                break;

            case GAME_STATE_SCORE:
                DrawScore();
                break;

            case GAME_STATE_SCORE_DETAIL:
                DrawScoreDetail();
                break;


            case GAME_STATE_OPTIONS:
                DrawOptions();
                break;

            case GAME_STATE_OPTIONS_CITY:
                DrawOptionsCity();
                break;

            case GAME_STATE_OPTIONS_PROFILE:
                DrawProfile();
                break;

            case GAME_STATE_NEWS:
                DrawNews();
                break;

            case GAME_STATE_NEW:
                DrawNewDetail();
                break;

            case GAME_STATE_CONCERTS:
                DrawConcerts();
                break;

            case GAME_STATE_CONCERT:
                DrawConcertDetail();
                break;

            case GAME_STATE_ABOUT:
                DrawAbout();
                break;
        }
    }
    //================================
    private static void OpenWebUrl(string url)
    {
        // Opens url only if it parses as an absolute URI with the http or https scheme. Relative,
        // null or other-scheme values are ignored without a message.
        Uri uri;
        if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
        {
            Application.OpenURL(uri.AbsoluteUri);
        }
    }
    //================================
    public static string CalcTime(float time)
    {
        // The cast to int is applied before the division, so fractions of a second are dropped.
        // For example, 125.7 gives 2 minutes and 5 seconds and returns "2:05", and 59.9 returns
        // "0:59".
        int minutes = (int)time / 60;
        int seconds = (int)time - 60 * minutes;

        string paddedSeconds = (seconds < 10) ? "0" + seconds.ToString() : seconds.ToString();
        return minutes + ":" + paddedSeconds;
    }
    //================================
    protected override void Start()
    {
        // On Android it first sets up push registration. All five callbacks only write to the
        // debug log, and the user coroutines later read the registration id through
        // GCM.GetRegistrationId. It then restores stored settings, points the camera at Looker,
        // starts the user, concert and news requests, and opens either the profile screen or the
        // menu.
        base.Start();
        if (Application.platform == RuntimePlatform.Android)
        {
            GCM.Initialize();
            GCM.SetErrorCallback((string errorId) => { Debug.Log("Error!!! " + errorId); });
            GCM.SetMessageCallback((Dictionary<string, object> table) => { Debug.Log("Message!!! " + table.ToString()); });
            GCM.SetRegisteredCallback((string registrationId) => { 
                Debug.Log("Registered!!! " + registrationId); 
           
            });
            GCM.SetUnregisteredCallback((string registrationId) => { Debug.Log("Unregistered!!! " + registrationId); });
            GCM.SetDeleteMessagesCallback((int total) => { Debug.Log("DeleteMessages!!! " + total); });

            string[] senderIds = new String[]{"YOUR_GCM_SENDER_ID"};

            // Registration is requested when GCM reports it is not registered locally or not
            // registered on the server.
            if (!GCM.IsRegistered() || !GCM.IsRegisteredOnServer())
            {
                GCM.Register(senderIds);
            }
        }


        MainScript = this.Main.gameObject.GetComponent<Main>();
        ProfileName = PlayerPrefs.GetString("name");
        InstrumentVolume = PlayerPrefs.GetFloat("instrumentVolume");
        MusicVolume = PlayerPrefs.GetFloat("musicVolume");

        // A missing key reads as 0, so 0 counts as unset and becomes 100. A volume the user saved
        // at 0 therefore also comes back as 100.
        if (InstrumentVolume == 0f)
        {
            InstrumentVolume = 100f;
        }

        if (MusicVolume == 0f)
        {
            MusicVolume = 100f;
        }

        transform.LookAt(Looker.transform);

        Id = PlayerPrefs.GetString("id");


        Range = PlayerPrefs.GetFloat("range");

        // A missing or invalid range reads below 1. It is replaced by 40 and saved, so later reads
        // find a valid value.
        if (Range < 1)
        {
            Range = 40;
            PlayerPrefs.SetFloat("range", Range);
        }

        // Each coroutine runs up to its first request before the next one starts. At this point
        // ConcertType is still CONCERTS_ALL, so the first concert load is unfiltered.
        StartCoroutine(GetUser());
        StartCoroutine(LoadConcerts());
        StartCoroutine(LoadNews());

        // An empty stored name means the profile screen comes first. Its confirm button then leads
        // to registration.
        if (ProfileName.Equals(string.Empty))
        {
            SetState(GAME_STATE_OPTIONS_PROFILE);
        }
        else
        {
            SetState(GAME_STATE_MENU);
        }
    }

    //================================
    protected override void Update()
    {
        // It records where a single touch begins, animates the camera only while a game state is
        // visible, and maps the Escape key to each screen's back action.
        base.Update();

        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                StartScrollVector.y = Input.GetTouch(0).position.y;
            }
        }
        //이 아래는 전부 게임출력이랑 관계된거임
        if (IsGameVisible())
        {
            // Orbit phase. The camera circles Looker around the world up axis at RotationSpeed
            // until the countdown runs out, and the last frame may carry the countdown slightly
            // below 0.
            if (RotationCountdown > 0f)
            {
                RotationCountdown -= Time.deltaTime;



                transform.RotateAround(Looker.transform.position, Vector3.up, Time.deltaTime * RotationSpeed);
            }
            else
            {
                // Only after the song has started, the camera moves toward Holder at 1 unit per
                // second and turns to face Looker again. MoveTowards does not overshoot, so it
                // stops exactly at Holder.
                if (Holder.transform.position != transform.position && MainScript.SongStarted)
                {
                    transform.position = Vector3.MoveTowards(transform.position, Holder.transform.position, 1f * Time.deltaTime);
                    transform.LookAt(Looker.transform);
                }
                // The view narrows by 25 degrees per second while it is at or above MinZoom, so
                // going from 80 to 60 takes about 0.8 s. The final step can go below 60 by up to
                // one frame's decrement.
                if (camera.fieldOfView >= MinZoom && MainScript.SongStarted)
                {
                    camera.fieldOfView -= Time.deltaTime * 25f;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape follows the on-screen back buttons. From the menu it quits the app, and
            // during play it pauses or resumes. DRUMMER_RESULT and OPTIONS_PROFILE have no case,
            // so Escape does nothing there. From the city picker it returns without the concert
            // reload that the on-screen back button starts.
            switch (State)
            {

                case GAME_STATE_MENU:
                    Application.Quit();
                    break;

                case GAME_STATE_PLAYGROUND:
                    SetState(GAME_STATE_MENU);
                    break;

                case GAME_STATE_DRUMMER:
                    SetState(GAME_STATE_PLAYGROUND);
                    break;

                case GAME_STATE_DRUMMER_GAME:
                    MainScript.PauseSong();
                    SetState(GAME_STATE_DRUMMER_PAUSE);
                    break;

                case GAME_STATE_DRUMMER_PAUSE:
                    MainScript.UnpauseSong();
                    SetState(GAME_STATE_DRUMMER_GAME);
                    break;

                case GAME_STATE_JAM:
                    MainScript.PauseSong();
                    SetState(GAME_STATE_JAM_PAUSE);
                    break;

                case GAME_STATE_JAM_PAUSE:
                    MainScript.UnpauseSong();
                    SetState(GAME_STATE_JAM);
                    break;

                case GAME_STATE_JAM_SONG:
                    MainScript.UnpauseSong();
                    SetState(GAME_STATE_JAM);
                    break;

                case GAME_STATE_SCORE:
                    SetState(GAME_STATE_DRUMMER);
                    break;

                case GAME_STATE_SCORE_DETAIL:
                    SetState(GAME_STATE_SCORE);
                    break;


                case GAME_STATE_OPTIONS:
                    StartCoroutine(UpdateUser());
                    SetState(GAME_STATE_PLAYGROUND);
                    break;

                case GAME_STATE_OPTIONS_CITY:
                    SetState(GAME_STATE_CONCERTS);
                    break;

                case GAME_STATE_NEWS:
                    SetState(GAME_STATE_MENU);
                    break;

                case GAME_STATE_NEW:
                    SetState(GAME_STATE_NEWS);
                    break;

                case GAME_STATE_CONCERTS:
                    StartCoroutine(UpdateUser());
                    SetState(GAME_STATE_MENU);
                    break;

                case GAME_STATE_CONCERT:
                    SetState(GAME_STATE_CONCERTS);
                    break;

                case GAME_STATE_ABOUT:
                    SetState(GAME_STATE_MENU);
                    break;
            }
        }
    }

    //================================
    public void SetState(int state)
    {
        // SetState is the only place in this class that assigns State, and the screen changes on
        // the next OnGUI pass.
        State = state;
        // The game scene objects are active only in states where IsGameVisible is true.
        GameObjects.SetActive(IsGameVisible());

        if (state == GAME_STATE_DRUMMER_RESULT)
        {
            // Entering the result screen is what uploads the score, so every switch to this state
            // sends the current MainScript.Song once more.
            StartCoroutine(SendScore());
        }

        // Each mode shows its own band model. The game shows RalvarioNormal and jam mode shows
        // RalvarioEko, and exactly one of them is active after either switch.
        if (state == GAME_STATE_DRUMMER_GAME)
        {
            RalvarioEko.SetActive(false);
            RalvarioNormal.SetActive(true);
        }

        // Jam mode starts with the camera already in place: at Holder, fully zoomed in, facing
        // Looker, and with any orbit cancelled.
        if (state == GAME_STATE_JAM)
        {
            RalvarioEko.SetActive(true);
            RalvarioNormal.SetActive(false);
            transform.position = Holder.transform.position;
            camera.fieldOfView = MinZoom;
            transform.LookAt(Looker.transform);
            RotationCountdown = 0f;
        }

        // Game states turn the screen to landscape and every other state to portrait, on every
        // state change.
        Screen.orientation = IsGameVisible() ? ScreenOrientation.LandscapeLeft : ScreenOrientation.Portrait;
    }
    //================================
    public int GetState()
    {
        // Lets other components read the current screen state without changing it.
        return State;
    }
    //================================
    public void RotateCamera(float countdown)
    {
        RotationCountdown = countdown;
        // The speed is chosen so that one full 360-degree turn fits the countdown. A countdown of
        // 4 gives 90 degrees per second. A countdown of 0 gives an infinite speed, but Update
        // rotates only while the countdown is above 0.
        RotationSpeed = 360f / RotationCountdown;
    }
    //================================
    public void ResetCamera()
    {
        // Puts the camera back at Starter with the widest view (MaxZoom), facing Looker.
        transform.position = Starter.transform.position;
        camera.fieldOfView = MaxZoom;
        transform.LookAt(Looker.transform);
    }
    //================================
    private IEnumerator SendScore()
    {
        // Posts the result of MainScript.Song with the player's name and Id to the score endpoint,
        // as form fields. The coroutine waits for the response and does nothing with it.
        WWWForm form = new WWWForm();
        Song song = MainScript.Song;

        // Score and accuracy are truncated to int, so an accuracy of 87.9 is sent as 87.
        form.AddField("score", (int)song.Score);
        form.AddField("hits_in_row", song.HitsInARow);
        form.AddField("accuracy", (int)song.Accuracy);
        form.AddField("name", ProfileName);
        form.AddField("user_id", Id);
        form.AddField("song_id", song.Id.ToString());

        WWW result = new WWW("https://band-api.example/data/score?application=YOUR_APPLICATION_ID", form);
        yield return result;
    }
    //================================
    private IEnumerator GetUser()
    {
        // Looks up the server user record. It uses the saved Id when there is one, and otherwise
        // searches by the platform's registration id. On Android that id comes from GCM, on iPhone
        // from TokenString, and elsewhere from the device identifier. After the lookup it either
        // registers a new user, when none was found but a name exists, or saves the found id and
        // starts UpdateUser.
        string queryRegistrationId = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            queryRegistrationId = GCM.GetRegistrationId();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            queryRegistrationId = TokenString;
        }
        else
        {
            queryRegistrationId = SystemInfo.deviceUniqueIdentifier;
        }

        if (!Id.Equals(string.Empty))
        {
            WWW request = new WWW("https://band-api.example/users/" + Id + "?application=YOUR_APPLICATION_ID");

            yield return request;
            // A failed request clears User, and the registration branch below then runs if a name
            // is stored.
            if (request.error == null)
            {
                User = new JSONObject(request.text, -2, false, false);
            }
            else
            {
                User = null;
            }


        }
        else if (!queryRegistrationId.Equals(string.Empty))
        {
            // The registration id is inserted into the filter query as it is. The filter keeps at
            // most one match.
            WWW request = new WWW("https://band-api.example/users?application=YOUR_APPLICATION_ID&$filter='platforms.registrationId'%20in%20'" + queryRegistrationId + "'&$top=1");

            yield return request;

            if (request.error == null)
            {
                User = new JSONObject(request.text, -2, false, false);
            }
            else
            {
                User = null;
            }
        }
        else
        {
            User = null;
        }

        // A user found without "_id" takes neither branch, so Id stays as it was and no update
        // starts.
        if (User == null && !ProfileName.Equals(string.Empty))
        {
            StartCoroutine(RegisterUser());
        }
        else if (User != null && User["_id"] != null)
        {
            Id = User["_id"].str;
            PlayerPrefs.SetString("id", Id);
            StartCoroutine(UpdateUser());
        }
    }
    //================================
    private IEnumerator UpdateUser()
    {

        // Sends the local profile to the server in two steps through a generic PUT endpoint that
        // takes the target address in a methodUrl field. The first step attaches the registration
        // id to the user's platform entry. The second sends name, city coordinates and range,
        // together with the "__v" value from the first response. A failure at either step clears
        // User.
        string queryRegistrationId = string.Empty;
        if (Application.platform == RuntimePlatform.Android)
        {
            queryRegistrationId = GCM.GetRegistrationId();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            queryRegistrationId = TokenString;
        }
        else
        {
            queryRegistrationId = SystemInfo.deviceUniqueIdentifier;
        }

        // The two editors report as the mobile platform of their host: the Windows editor as
        // android and the macOS editor as apple. Any other platform leaves the name empty.
        string platform = string.Empty;

        if (Application.platform == RuntimePlatform.Android)
        {
            platform = "android";
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platform = "apple";
        }

        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            platform = "apple";
        }

        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            platform = "android";
        }

        // Nothing is sent unless an Id exists, User holds a "__v" value, a name is stored and a
        // registration id is known. On first run before registration, this coroutine therefore
        // ends without a request.
        if (!Id.Equals(string.Empty) && User != null && User["__v"] != null && !ProfileName.Equals(string.Empty) && !queryRegistrationId.Equals(string.Empty))
        {

            WWWForm data = new WWWForm();
            data.AddField("registrationId", queryRegistrationId);
            data.AddField("methodUrl", "https://band-api.example/users/" + Id + "/platform/" + platform + "?application=YOUR_APPLICATION_ID");

            WWW putRequest = new WWW("https://band-api.example/method/put", data);
            yield return putRequest;
            if (putRequest.error == null)
            {
                User = new JSONObject(putRequest.text, -2, false, false);
            }
            else
            {
                User = null;
            }
            // The second request runs only when the first succeeded, and it uses the "__v" from
            // that first response rather than the older record's.
            if (User != null)
            {
                data = new WWWForm();
                data.AddField("__v", User["__v"].n.ToString());

                data.AddField("name", ProfileName);
                int CityIndex = PlayerPrefs.GetInt("city");
                // The coordinates come from the arrays at the stored city index. The location
                // field joins the latitude and longitude with ", ", and they are also sent as
                // separate fields.
                string Location = GPSLtd[CityIndex] + ", " + GPSLng[CityIndex];
                data.AddField("location", Location);
                data.AddField("locationLtd", GPSLtd[CityIndex] + "");
                data.AddField("locationLng", GPSLng[CityIndex] + "");
                data.AddField("range", (int)Range);
                data.AddField("methodUrl", "https://band-api.example/users/" + Id + "?application=YOUR_APPLICATION_ID");
                putRequest = new WWW("https://band-api.example/method/put", data);
                yield return putRequest;
                if (putRequest.error == null)
                {
                    User = new JSONObject(putRequest.text, -2, false, false);
                }
                else
                {
                    User = null;
                }
            }
        }


    }
    //================================
    public JSONObject GetUserInfo()
    {
        // Returns the current User object itself, or null when no record is loaded or the last
        // request failed.
        return User;
    }
    //================================
    private IEnumerator RegisterUser()
    {
        // If User already carries a string "_id", it only saves that id to PlayerPrefs and sends
        // no request.
        if (User != null && User["_id"] != null && User["_id"].IsString)
        {
            PlayerPrefs.SetString("id", User["_id"].str);
        }
        else
        {
            WWWForm form = new WWWForm();
            string platform = string.Empty;

            if (Application.platform == RuntimePlatform.Android)
            {
                platform = "android";
                // On Android the GCM registration id is also kept in TokenString, so later checks
                // see a non-empty token.
                TokenString = GCM.GetRegistrationId();
                form.AddField("registrationId", TokenString);
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                platform = "apple";
                // On iPhone nothing in this class fills TokenString, so the check below skips
                // registration while it is empty.
                form.AddField("registrationId", TokenString);
            }

            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                platform = "apple";
                TokenString = SystemInfo.deviceUniqueIdentifier;
                form.AddField("registrationId", TokenString);
            }

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                platform = "android";
                TokenString = SystemInfo.deviceUniqueIdentifier;
                form.AddField("registrationId", TokenString);
            }

            // Registration needs both a known platform and a non-empty token. Otherwise the
            // coroutine ends without a request.
            if (!platform.Equals(string.Empty) && !TokenString.Equals(string.Empty))
            {
                form.AddField("platform", platform);
                form.AddField("name", ProfileName);
                form.AddField("range", (int)Range);
                form.AddField("application", APPLICATION_NAME);
                WWW result = new WWW("https://band-api.example/users?application=YOUR_APPLICATION_ID", form);
                yield return result;


                if (result.error == null)
                {
                    JSONObject response = new JSONObject(result.text, -2, false, false);
                    // Id and User change only when the response parses with a string "_id". Any
                    // other reply leaves them as they were.
                    if (response != null && response["_id"] != null && response["_id"].IsString)
                    {
                        Id = response["_id"].str;
                        PlayerPrefs.SetString("id", response["_id"].str);
                        User = response;
                    }
                }

            }
        }
    }
    //================================
    private IEnumerator LoadScore()
    {
        // ScoreItems is cleared first, so the leaderboard shows its empty message until the
        // response arrives. A failed request keeps it null.
        ScoreItems = null;
        WWW result;
        // The own-scores query needs a known Id. With SCORE_YOURS selected but no Id, the else
        // branch sends the same global query as SCORE_GLOBAL.
        if (ScoreType == SCORE_YOURS && !Id.Equals(string.Empty))
        {
            // Both queries filter by the current song's Id, sort by score in descending order and
            // keep the top 10.
            result = new WWW("https://band-api.example/data/score?application=YOUR_APPLICATION_ID&$filter='user_id'%20eq%20'" + Id + "'%20and%20'song_id'%20eq%20'" + MainScript.Song.Id + "'&$orderby=score%20desc&$top=10");
        }
        else if (ScoreType == SCORE_GLOBAL)
        {
            result = new WWW("https://band-api.example/data/score?application=YOUR_APPLICATION_ID&$filter='song_id'%20eq%20'" + MainScript.Song.Id + "'&$orderby=score%20desc&$top=10");
        }
        else
        {
            result = new WWW("https://band-api.example/data/score?application=YOUR_APPLICATION_ID&$filter='song_id'%20eq%20'" + MainScript.Song.Id + "'&$orderby=score%20desc&$top=10");
        }
        yield return result;

        if (result.error == null)
        {
            ScoreItems = new JSONObject(result.text, -2, false, false);
        }
    }
    //================================
    protected bool CanClick()
    {
        if (Math.Abs(ScrollingVector.y - StartScrollVector.y) <= 0f)
        {
            return true;
        }
        return true;
    }
    //================================
    private IEnumerator LoadNews()
    {
        // The news list is cleared and then requested with a limit of 10. On success it holds the
        // parsed response, and on failure it stays null.
        NewsItems = null;
        WWWForm form = new WWWForm();
        form.AddField("limit", 10);
        WWW result = new WWW("http://www.band.example/api/news", form);
        yield return result;
        if (result.error == null)
        {
            NewsItems = new JSONObject(result.text, -2, false, false);
        }
    }
    //================================
    private IEnumerator LoadConcerts()
    {
        // The concert list is cleared before the request, so views show their empty branch while
        // it loads. On failure the list stays null.
        ConcertsItems = null;
        WWWForm form = new WWWForm();
        form.AddField("limit", 10);
        // GPS filters are added only on the near-me tab, and only when User holds range and both
        // coordinates. Otherwise the request is the same as for all concerts. The values are read
        // when the coroutine starts.
        if (ConcertType == CONCERTS_MY && User != null && User["range"] != null && User["locationLtd"] != null && User["locationLng"] != null)
        {
            form.AddField("gpsLatitude", User["locationLtd"].str);
            form.AddField("gpsLongitude", User["locationLng"].str);
            form.AddField("gpsRadius", User["range"].str);
        }
        WWW result = new WWW("http://www.band.example/api/concerts", form);
        yield return result;
        if (result.error == null)
        {
            ConcertsItems = new JSONObject(result.text, -2, false, false);
        }
    }
}
