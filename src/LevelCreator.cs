/*
 * Builds a grid level from a text asset. The text, with line breaks removed, is split on '-' into
 * rows. Each digit becomes a tile: 1 a wall, 2 a paint tile, 3 a paint tile tagged Playerpos. Tile
 * (x, y) goes to (x * tilesize, -0.25, -y * tilesize) under this object and is named after that
 * position. With tilesize 1, row "121" at index 1 gives tiles at x 0, 1 and 2 with z -1. The width
 * comes from the first row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelCreator : MonoBehaviour {

    public GameObject ColorPrefab;
    public GameObject WallPrefab;
    public GameObject PlayerPrefab;
    public int mapx1;
    public int mapy1;
    public float tilesize;
    private GameObject newtile;

    public TextAsset ass;

    IEnumerator Start() {
        createLeve();
        yield return new WaitForEndOfFrame();
    }

    void Update() {

    }

    void createLeve() {
        string[] lines = readLevelText();
        int leveWidth = lines[0].ToCharArray().Length;
        int leveHeight = lines.Length;
        mapx1 = leveWidth;
        mapy1 = leveHeight;
        Vector3 worldStart = Vector3.zero;
        for(int y=0 ; y < leveHeight; y++) {
            char[] newtiles = lines[y].ToCharArray();
            for (int x=0 ; x<leveWidth ; x++) {
                PlaceTile(newtiles[x].ToString() , x , y, worldStart);
            }
        }
    }

    void PlaceTile(string tiletype , int x , int y , Vector3 worldstart) {
        // int.Parse throws on any non-digit character.
        int tileindex = int.Parse(tiletype);
        if (tileindex==1) {
            newtile = Instantiate(WallPrefab) as GameObject;
        }
        if (tileindex==2) {
            newtile = Instantiate(ColorPrefab) as GameObject;
        }
        if (tileindex == 3) {
            newtile = Instantiate(ColorPrefab) as GameObject;
            newtile.tag = "Playerpos";
        }
        newtile.transform.position = new Vector3(worldstart.x + tilesize * x , -0.25f , worldstart.z - tilesize * y);
        newtile.name = newtile.transform.position.ToString();
        newtile.transform.parent = gameObject.transform;
    }

    string[] readLevelText() {
        // Only System.Environment.NewLine sequences are removed, so '-' alone marks the end of a
        // row.
        return ass.text.Replace(System.Environment.NewLine, string.Empty).Split('-');
    }
}
