/*
 * Connects taps to overworld actions. At Start it subscribes to the settings button and to every
 * active NavPoint whose collider is enabled, and a NavPoint tap sends the character to that point.
 * The settings GUI spawns in its portrait or wide form at z -70. LoadSettings opens it the same
 * way without a tap, and OnDestroy unsubscribes the nav point handlers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OverworldInputHandler : MonoBehaviour
{

    public DungeonSelectGui _dungeonSelectGuiPrefab;
    public BlacksmithGui _blackSmithGui;
    public FingerTappable _theBlacksmith;
    public FingerTappable _theSignpost;
    public SettingsGui _settingsGuiPrefab;
    public WideSettingsGui _wideSettingsGuiPrefab;

    public FingerTappable _settingsButton;
    public List<FingerTappable> NavPoints;
    public OverworldCharacter character;

    // Use this for initialization
    void Start()
    {
        
        _settingsButton.OnTap += (_, __) => _settingsButton_OnTap(_, __);

        // FindObjectsOfType only returns active objects, so points that are hidden at this moment
        // get no handler.
        NavPoint[] allPoints = (NavPoint[])GameObject.FindObjectsOfType(typeof(NavPoint));

        foreach (var item in allPoints.Where(n => n.collider.enabled))
        {
            item.GetComponent<FingerTappable>().OnTap += NavPoint_OnTap;
            // Kept so that OnDestroy can remove the same handler from each point.
            NavPoints.Add(item.GetComponent<FingerTappable>());
        }
    }

    void _settingsButton_OnTap(object sender, System.EventArgs e)
    {
        Vector3 center = new Vector3(0, 0, -70);
        GameObject guiToShow = (Locator.Portrait) ? _settingsGuiPrefab.gameObject : _wideSettingsGuiPrefab.gameObject;
        Instantiate(guiToShow, center, Quaternion.identity);
        OverworldJukebox.Get().PlayGenericUIClick(0.8f);
    }

    void NavPoint_OnTap(object sender, System.EventArgs e)
    {
        NavPoint theOne = ((FingerTappable)sender).GetComponent<NavPoint>();
        character.MoveToNode(theOne);
    }

    /// <summary>
    /// Spawns the GUI centered on the main camera and then places it at x 0, y 0, z -5; the
    /// signpost handler below does the same with the dungeon select GUI.
    /// </summary>
    void _theBlacksmith_OnTap(object sender, System.EventArgs e)
    {

        

        BlacksmithGui gui = (BlacksmithGui)Instantiate(_blackSmithGui);
        Helpers.CenterOnScreen(gui.gameObject, Camera.main);
        gui.transform.SetZ(-5f);
        gui.transform.SetX(0f);
        gui.transform.SetY(0f);
    }

    void _theSignpost_OnTap(object sender, System.EventArgs e)
    {
        DungeonSelectGui gui = (DungeonSelectGui)Instantiate(_dungeonSelectGuiPrefab);
        Helpers.CenterOnScreen(gui.gameObject, Camera.main);
        gui.transform.SetZ(-5f);
        gui.transform.SetX(0f);
        gui.transform.SetY(0f);
    }

    void OnDestroy()
    {
        foreach (var item in NavPoints)
        {
            item.OnTap -= NavPoint_OnTap;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    internal void LoadSettings()
    {
        // A null sender and null args are fine here because the handler reads neither.
        _settingsButton_OnTap(null, null);
    }
}
