/*
 * Draws the main menu with Unity's immediate-mode GUI on each Draw call: a header band, then three
 * stacked full-width sections. Each section's textless styled button switches the camera script's
 * state. Titles and up to three news and concert rows are then drawn over the same rectangles. The
 * news and concert clicks start the matching loader coroutine by name before changing state, while
 * the playground click only changes state.
 */
using UnityEngine;
using System;

public class Menu : Base {
    public GameObject MainCamera;

    /// <summary>
    /// Cached in the constructor so each click reaches the coroutines and SetState of the
    /// MainCamera component without another lookup.
    /// </summary>
    private MainCamera CameraScript;

    public Menu()
    {
        // GameObject.Find returns null if no object has this name, and the next line then throws.
        MainCamera = GameObject.Find("MainCamera");
        CameraScript = MainCamera.gameObject.GetComponent<MainCamera>();
    }

    /// <summary>
    /// Either argument may be null, and then that section shows only its title row.
    /// </summary>
    public void Draw(JSONObject NewsItems, JSONObject ConcertsItems)
    {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, CalcSize(115)));
        GUILayout.BeginVertical();
        // This changes the shared skin's default box style, so every later default box keeps this
        // height, not just this header.
        GUI.skin.box.fixedHeight = CalcSize(96);
        GUILayout.Box(string.Empty);
        GUILayout.Box(string.Empty, "hrTop");
        GUILayout.EndVertical();
        GUILayout.EndArea();

        // In scaled units, news spans 100 to 442, then a 4-unit separator, concerts 446 to 788,
        // another separator, and playground 792 to 1138; the news area overlaps the header's
        // bottom 15 units.
        GUILayout.BeginArea(new Rect(0, CalcSize(100), Screen.width, CalcSize(342)));
        // The button is drawn before the labels, so the labels later placed in this rectangle
        // render on top of it, while clicks still reach the button.
        if (GUILayout.Button(string.Empty, "news"))
        {
            // The coroutine is started by name, so the camera script must have a coroutine method
            // called LoadNews.
            CameraScript.StartCoroutine("LoadNews");
            CameraScript.SetState(GAME_STATE_NEWS);
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, CalcSize(442), Screen.width, CalcSize(4)));
        GUILayout.Box(string.Empty, "hr");
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(0, CalcSize(446), Screen.width, CalcSize(342)));
        if (GUILayout.Button(string.Empty, "concerts"))
        {
            CameraScript.StartCoroutine("LoadConcerts");
            CameraScript.SetState(GAME_STATE_CONCERTS);
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, CalcSize(788), Screen.width, CalcSize(4)));
        GUILayout.Box(string.Empty, "hr");
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(0, CalcSize(792), Screen.width, CalcSize(346)));
        if (GUILayout.Button(string.Empty, "playground"))
        {
            CameraScript.SetState(GAME_STATE_PLAYGROUND);
        }
        GUILayout.EndArea();

        // A second pass over the news rectangle draws the icon, the title and the entries over the
        // button.
        GUILayout.BeginArea(new Rect(0, CalcSize(100), Screen.width, CalcSize(342)));
        GUILayout.BeginHorizontal();
        GUILayout.Label("\uE602", "menuIcon");
        GUILayout.Label("NOVINKY", "menuTitle");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.EndHorizontal();
        if (NewsItems != null)
        { 
            // Each of the first three entries draws only if present. The date must be exactly
            // year-month-day with zero padding, or ParseExact throws, and it is shown as
            // day.month.year without padding, so a day of 05 shows as 5.
            if (NewsItems[0] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime date = DateTime.ParseExact(NewsItems[0]["date"].str, "yyyy-MM-dd", cs);
                GUILayout.Label(string.Format("{0:d.M.yyyy}", date), "menuDate");
                GUILayout.Label(NewsItems[0]["header"].str.ToUpper(), "placeName");
                GUILayout.EndHorizontal();
            }
            if (NewsItems[1] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime date = DateTime.ParseExact(NewsItems[1]["date"].str, "yyyy-MM-dd", cs);
                GUILayout.Label(string.Format("{0:d.M.yyyy}", date), "menuDate");
                GUILayout.Label(NewsItems[1]["header"].str.ToUpper(), "placeName");
                GUILayout.EndHorizontal();
            }
            if (NewsItems[2] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime date = DateTime.ParseExact(NewsItems[2]["date"].str, "yyyy-MM-dd", cs);
                GUILayout.Label(string.Format("{0:d.M.yyyy}", date), "menuDate");
                GUILayout.Label(NewsItems[2]["header"].str.ToUpper(), "placeName");
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, CalcSize(446), Screen.width, CalcSize(342)));
        GUILayout.BeginHorizontal();
        GUILayout.Label("\uE600", "menuIcon");
        GUILayout.Label("KONCERTY", "menuTitle");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.EndHorizontal();
        if (ConcertsItems != null)
        { 
            // Concert rows read dateStart and place rather than date and header.
            if (ConcertsItems[0] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime date = DateTime.ParseExact(ConcertsItems[0]["dateStart"].str, "yyyy-MM-dd", cs);
                GUILayout.Label(string.Format("{0:d.M.yyyy}", date), "menuDate");
                GUILayout.BeginVertical();
                GUILayout.Label(ConcertsItems[0]["place"].str.ToUpper(), "placeName"); 
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }
            if (ConcertsItems[1] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime date = DateTime.ParseExact(ConcertsItems[1]["dateStart"].str, "yyyy-MM-dd", cs);
                GUILayout.Label(string.Format("{0:d.M.yyyy}", date), "menuDate");
                GUILayout.BeginVertical();
                GUILayout.Label(ConcertsItems[1]["place"].str.ToUpper(), "placeName"); 
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }
            if (ConcertsItems[2] != null)
            {
                GUILayout.BeginHorizontal();
                DateTime date = DateTime.ParseExact(ConcertsItems[2]["dateStart"].str, "yyyy-MM-dd", cs);
                GUILayout.Label(string.Format("{0:d.M.yyyy}", date), "menuDate");
                GUILayout.BeginVertical();
                GUILayout.Label(ConcertsItems[2]["place"].str.ToUpper(), "placeName"); 
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
            }    
        }
        GUILayout.EndArea();

        GUILayout.BeginArea(new Rect(0, CalcSize(792), Screen.width, CalcSize(346)));
        GUILayout.BeginHorizontal();
        GUILayout.Label("\uE604", "menuIcon");
        GUILayout.Label("PLAYGROUND", "menuTitle");
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        // The header area is drawn again last so its text and icon sit on top of the header box.
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, CalcSize(115)));
        GUILayout.Label("RALVARIO");
        GUILayout.Label("\uE606", "icon");
        GUILayout.EndArea();
    }
}
