/*
 * Edits a tile grid kept under this object. CreateAllWall fills mapx1 by mapy1 cells (5 by 5 by
 * default) with walls placed at (x * tilesize, -0.25, -y * tilesize). DrawACol and DrawARow then
 * turn the tiles lying between two marker objects into paint tiles and remove the tiles they
 * replace.
 */
using UnityEngine;

public class LevelCreatorr : MonoBehaviour
{

    public GameObject ColorPrefab;
    public GameObject WallPrefab;
    public GameObject PlayerPrefab;
    public int mapx1=5;
    public int mapy1 = 5;
    public float tilesize=1f;
    private GameObject newtile;

    void Start()
    {

    }


    void PlaceTile(string tiletype, int x, int y, Vector3 worldstart)
    {
        int tileindex = int.Parse(tiletype);
        if (tileindex == 1)
        {
            newtile = Instantiate(WallPrefab) as GameObject;
        }
        if (tileindex == 2)
        {
            newtile = Instantiate(ColorPrefab) as GameObject;
        }
        if (tileindex == 3)
        {
            newtile = Instantiate(ColorPrefab) as GameObject;
            newtile.tag = "Playerpos";
        }
        newtile.transform.position = new Vector3(worldstart.x + tilesize * x, -0.25f, worldstart.z - tilesize * y);
        newtile.name = newtile.transform.position.ToString();
        newtile.transform.parent = gameObject.transform;
    }

    public void CreateAllWall()
    {
        Vector3 worldStart = Vector3.zero;
        for (int y = 0; y < mapy1; y++)
        {
            for(int x = 0; x < mapx1; x++)
            {
                PlaceTile("1", x, y, worldStart);
            }
        }
    }

    public void DrawACol(GameObject obj1, GameObject obj2)
    {
        // The child count is taken before the loop, so paint tiles that SetParent appends during
        // it are not tested again.
        int len = gameObject.transform.childCount;
        for (int j = 0; j < len; j++)
        {
            // Matches children in obj1's column (x within 0.1) whose z lies from obj2's z up to
            // obj1's, both ends included, so obj1 must have the larger z. With obj1 at z 0 and
            // obj2 at z -3, tiles at z 0, -1, -2 and -3 are swapped. Paint tiles that match are
            // swapped as well.
            if (Mathf.Abs(transform.GetChild(j).transform.position.x - obj1.transform.position.x) <= 0.1f && transform.GetChild(j).transform.position.z <= obj1.transform.position.z && transform.GetChild(j).transform.position.z >= obj2.transform.position.z)
            {
                GameObject colorPre = Instantiate(ColorPrefab) as GameObject;
                colorPre.transform.position = transform.GetChild(j).transform.position;
                colorPre.transform.SetParent(transform);
                // Deactivating marks the old tile for the removal pass below without shifting
                // indices inside this loop.
                transform.GetChild(j).gameObject.SetActive(false);
            }
        }
        for (int j = 0; j < gameObject.transform.childCount; j++)
        {
            if (!transform.GetChild(j).gameObject.activeSelf)
            {
                // DestroyImmediate removes the child at once, so the next child slides into index
                // j, and stepping back re-tests it. Any child that was already inactive is removed
                // too.
                DestroyImmediate(transform.GetChild(j).gameObject);
                j--;
            }
        }
    }

    public void DrawARow(GameObject obj1, GameObject obj2)
    {
        int len = gameObject.transform.childCount;
        for (int j = 0; j < len; j++)
        {
            // Works like DrawACol with the axes swapped: z within 0.1 of obj1, and x from obj2's
            // up to obj1's, so obj1 must have the larger x.
            if (Mathf.Abs(transform.GetChild(j).transform.position.z - obj1.transform.position.z) <= 0.1f && transform.GetChild(j).transform.position.x <= obj1.transform.position.x && transform.GetChild(j).transform.position.x >= obj2.transform.position.x)
            {
                GameObject colorPre = Instantiate(ColorPrefab) as GameObject;
                colorPre.transform.position = transform.GetChild(j).transform.position;
                colorPre.transform.SetParent(transform);
                transform.GetChild(j).gameObject.SetActive(false);
            }
        }
        for (int j = 0; j < gameObject.transform.childCount; j++)
        {
            if (!transform.GetChild(j).gameObject.activeSelf)
            {
                // Stepping j back after each removal keeps the next child, now at index j, from
                // being skipped.
                DestroyImmediate(transform.GetChild(j).gameObject);
                j--;
            }
        }
    }
}
