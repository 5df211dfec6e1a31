/*
 * A scrolling-list entry for one dungeon. It shows its item name and a difficulty label, reports
 * its height from the background sprite's renderer bounds, and tints the background green when
 * selected and white when deselected.
 */
using UnityEngine;

public class DungeonListItem : ScrollingListItem
{

    public string _itemName;
    public Dungeon _dungeonRepresented;
    public tk2dTextMesh _nameMesh;
    public tk2dTextMesh _difficultyMesh;
    public tk2dSprite _theBackgroundImage;

    public string ItemName
    {
        get { return _itemName; }
        set { _itemName = value; }
    }

    public Dungeon DungeonRepresented
    {
        get { return _dungeonRepresented; }
        set { _dungeonRepresented = value; }
    }



    void Start()
    {

        _nameMesh.SetText(ItemName);
        // The difficulty label is a fixed string and does not read the dungeon's difficulty field.
        _difficultyMesh.SetText("NORMAL");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override float GetYSize()
    {
        // Height is the world-space bounds' max y minus min y, kept non-negative by Abs; for
        // example, min -0.5 and max 1.5 give 2.
        return Mathf.Abs(_theBackgroundImage.renderer.bounds.max.y - _theBackgroundImage.renderer.bounds.min.y);
    }

    public override void Select()
    {
        _theBackgroundImage.GetComponent<tk2dSprite>().color = Color.green;
    }

    public override void Deselect()
    {
        _theBackgroundImage.GetComponent<tk2dSprite>().color = Color.white;
    }
}
