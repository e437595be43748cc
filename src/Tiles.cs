/*
 * Drives one tile of a sliding path puzzle: its tag sets a numeric id, its rotation (0 to 3) turns
 * the child and picks the sprite, and the id and rotation together decide which of four sides are
 * open in `exits`. A swipe goes through MoveMe to ExecuteMove, which slides the tile one cell into
 * an empty neighbour of `GM.gameTiles`, the grid it shares with the GameManager, indexed by the
 * tile's rounded local position. After a move it updates the grid, records the move, and either
 * runs the path check or compares the move with the hint. CheckEverything must run ResetTile and
 * DetermineID before the steps that read `id`; the tile starts at zero scale until ShowTile grows
 * it, and DestroyTile plays a falling fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tiles : MonoBehaviour {

    /// <summary>
    /// Static info
    /// </summary>
    [Header("Basic info")]
    public int id;
    /// <summary>
    /// Used as the tile's identifier in `MovesHistory` entries, which the hint check compares
    /// against the expected move.
    /// </summary>
    public int gameId;
    /// <summary>
    /// Also used as an array index for `exits` and both sprite sets, so it must stay in the range 0
    /// to 3.
    /// </summary>
    public int rotation;
    /// <summary>
    /// Blocks every slide in ExecuteMove when false, and selects the locked sprite set in
    /// DetermineRotation.
    /// </summary>
    public bool movable;
    public bool star;
    public bool hint;
    public bool playing;
    public int usedExit;
    public GameObject child;
    public GameObject starObj;
    public GameObject hintObj;
    [Header("Sprites")]
    public Sprite[] setOfSprites;
    public Sprite[] setOfLockedSprites;
    private Transform tr;

    /// <summary>
    /// Movement info
    /// </summary>
    [Header("Moving and exits")]
    public bool[] exits = new bool[4];
    public bool sliding; //while MoveTowardsTarget runs: a slide the finger has let go
    public GameObject[] forSpline = new GameObject[4];

    /// <summary>
    /// Information tags
    /// </summary>
    private string emptyTag = "empty";
    private string startTag = "start";
    private string endTag = "end";
    private string straightTag = "straight";
    private string cornerTag = "corner";
    
    private void Awake()
    {
        tr = transform;
    }

	void Start () {
        tr.localScale = new Vector3(0, 0);
        // Scale is set to zero before the visual state is built, so the tile stays invisible until
        // ShowTile scales it up.
        CheckEverything();
    }

    private void OnEnable()
    {
        // Re-hides a tile that is enabled again, so each appearance can go through ShowTile.
        tr.localScale = new Vector3(0, 0);
    }

    public void CheckEverything()
    {
        // Order matters: DetermineExits and DetermineHint read `id`, so DetermineID must run
        // before them.
        ResetTile();
        DetermineID();
        DetermineRotation();
        DetermineExits();
        DetermineStars();
        DetermineHint();
    }

    public void DetermineID()
    {
        if(tag == emptyTag)
        {
            id = 1;
        }
        else if(tag == startTag)
        {
            id = 2;
        }
        else if(tag == endTag)
        {
            id = 3;
        }
        else if(tag == straightTag)
        {
            id = 4;
        }
        else if(tag == cornerTag)
        {
            id = 5;
        }
        else
        {
            // Any other tag gives -1, which DetermineExits has no case for, so such a tile has no
            // open sides.
            id = -1;
        }
    }

    public void DetermineRotation()
    {
        if(child != null)
        {
            // Maps rotation to a child angle: 0 gives 90 degrees, 1 gives 0, 2 gives 270 and 3
            // gives 180; any other value leaves the child as it is.
            switch (rotation)
            {
                case 0:
                    {
                        child.transform.rotation = Quaternion.Euler(0, 0, 90);
                        break;
                    }
                case 1:
                    {
                        child.transform.rotation = Quaternion.Euler(0, 0, 0);
                        break;
                    }
                case 2:
                    {
                        child.transform.rotation = Quaternion.Euler(0, 0, 270);
                        break;
                    }
                case 3:
                    {
                        child.transform.rotation = Quaternion.Euler(0, 0, 180);
                        break;
                    }
            }
        }
        // Sprites change only when both sets are filled; each set is indexed by rotation, so it
        // needs four entries.
        if(setOfSprites.Length > 0 && setOfLockedSprites.Length > 0)
        {
            if(!movable)
            {
                GetComponent<SpriteRenderer>().sprite = setOfLockedSprites[rotation];
            }
            else
            {
                GetComponent<SpriteRenderer>().sprite = setOfSprites[rotation];
            }
        }
    }

    public void DetermineExits()
    {
        // Clears all sides first, so an empty tile (id 1) or an unknown id ends with no exits.
        for(int i = 0; i < 4; i++)
        {
            exits[i] = false;
        }
        switch (id)
        {
            case 1:
                {
                    break;
                }
            case 2: //| start
                {
                    // A start tile opens the single side equal to its rotation, for example
                    // rotation 2 opens side 2.
                    exits[rotation] = true;
                    break;
                }
            case 3: // | end
                {
                    // An end tile opens the side opposite its rotation: rotation 3 opens side 1
                    // and rotation 0 opens side 2.
                    if (rotation > 1)
                    {
                        exits[rotation - 2] = true;
                    }
                    else
                    {
                        exits[rotation + 2] = true;
                    }
                    break;
                }
            case 4: // | straight
                {
                    // A straight tile opens the pair 1 and 3 for odd rotations and the pair 0 and
                    // 2 for even ones.
                    if (rotation == 1 || rotation == 3)
                    {
                        exits[1] = true;
                        exits[3] = true;
                    }
                    else
                    {
                        exits[0] = true;
                        exits[2] = true;
                    }
                    break;
                }
            case 5: // | corner
                {
                    // A corner opens two neighbouring sides: rotation 0 gives sides 2 and 1,
                    // rotation 1 gives 3 and 2, rotation 2 gives 3 and 0, and rotation 3 gives 0
                    // and 1.
                    if (rotation == 2)
                    {
                        exits[3] = true;
                        exits[0] = true;
                    }
                    else if (rotation == 3)
                    {
                        exits[0] = true;
                        exits[1] = true;
                    }
                    else
                    {
                        exits[rotation + 2] = true;
                        exits[rotation + 1] = true;
                    }
                    break;
                }
        }
    }
    
    public void DetermineStars()
    {
        if(starObj == null)
        {
            return;
        }
        if(star)
        {
            starObj.SetActive(true);
            // Sets the world rotation to zero, so the star stays upright whatever the tile's
            // rotation.
            starObj.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            starObj.SetActive(false);
        }
    }

    public void DetermineHint()
    {
        // Only end tiles (id 3) show the hint marker; other tiles leave `hintObj` untouched.
        if(id != 3)
        {
            return;
        }
        if(hint)
        {
            hintObj.SetActive(true);
            hintObj.transform.localPosition = Vector3.zero;
            hintObj.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            hintObj.SetActive(false);
        }
    }

    public void ResetTile()
    {
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        if (starObj != null)
        {
            starObj.GetComponent<SpriteRenderer>().color = Color.white;
        }
        if (hintObj != null)
        {
            hintObj.GetComponent<SpriteRenderer>().color = Color.white;
        }
        // Clears the spin left over from FallOfTile; the tile's visible orientation comes from the
        // child and the sprite, not from this transform.
        tr.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    public void MoveMe(Vector2 where, bool removing, GameManager GM)
    {
        if(!playing)
        {
            return;
        }
        // Small drags are ignored: the x and y magnitudes are summed, so (0.4, 0.3) gives 0.7 and
        // counts as a swipe, while (0.3, 0.1) gives 0.4 and does not.
        if(Mathf.Abs(where.x)+Mathf.Abs(where.y) > 0.5f)
        {
            // The larger axis wins; in the example (0.4, 0.3) the move is horizontal and goes
            // right. A tie goes to the vertical branch.
            if(Mathf.Abs(where.x) > Mathf.Abs(where.y))
            {
                StartCoroutine(ExecuteMove(where.x, true, removing, GM));
            }
            else
            {
                StartCoroutine(ExecuteMove(where.y, false, removing, GM));
            }
        }
    }
    
    /// <summary>
    /// Coroutine that moves the tile, look for 4 possibilites and do everything. THE MAIN SCALER OF TILE MOVING
    /// </summary>
    IEnumerator ExecuteMove(float where,bool how, bool removingMove, GameManager GM)
    {
        // The grid cell comes from the rounded local position, so tiles must sit on whole-unit
        // local coordinates that match `gameTiles` indices.
        int positionX = Mathf.RoundToInt(tr.localPosition.x);
        int positionY = Mathf.RoundToInt(tr.localPosition.y);
        bool foundPath = false;
        int executedMove = -1; // 0 - > (up), 1 - right,  2 - down, 3 - left
        // The swipe sound plays even when the slide is blocked.
        GM.GFM.AM.PlayTileSwipeSound();
        if(how) //x
        {
            if(where > 0) //right
            {
                // A slide needs the neighbour to lie inside the `sizeOfGame` square grid, that
                // neighbour cell to be empty, and the tile to be movable.
                if (positionX < GM.LLM.sizeOfGame-1 && GM.gameTiles[positionX + 1, positionY] == null && movable)
                {
                    yield return StartCoroutine(MoveTowardsTarget(new Vector2(positionX+1,positionY), GM));
                    // The old cell is cleared only after the slide finishes, so while the tile is
                    // moving it still occupies its old cell and the target cell stays null.
                    GM.gameTiles[positionX, positionY] = null;
                    positionX += 1;
                    executedMove = 1;
                }
            }
            else //left
            {
                if (positionX > 0 && GM.gameTiles[positionX - 1, positionY] == null && movable)
                {
                    yield return StartCoroutine(MoveTowardsTarget(new Vector2(positionX - 1, positionY), GM));
                    GM.gameTiles[positionX, positionY] = null;
                    positionX -= 1;
                    executedMove = 3;
                }
            }
        }
        else if(!how) //y
        {
            if (where > 0) //up
            {
                if (positionY < GM.LLM.sizeOfGame-1 && GM.gameTiles[positionX, positionY + 1] == null && movable)
                {
                    yield return StartCoroutine(MoveTowardsTarget(new Vector2(positionX, positionY + 1), GM));
                    GM.gameTiles[positionX, positionY] = null;
                    positionY += 1;
                    executedMove = 0;
                }
            }
            else //down
            {
                if (positionY > 0 && GM.gameTiles[positionX, positionY - 1] == null && movable)
                {
                    yield return StartCoroutine(MoveTowardsTarget(new Vector2(positionX, positionY - 1), GM));
                    GM.gameTiles[positionX, positionY] = null;
                    positionY -= 1;
                    executedMove = 2;
                }
            }
        }
        if(executedMove != -1) //some move was executed
        {
            // Stores the tile in its new cell; this happens once, after whichever direction ran.
            GM.gameTiles[positionX, positionY] = gameObject;
            // Removing moves are not added to the history and skip both the path check and the
            // hint comparison, but they still update the moves count.
            if(!removingMove)
            {
                GM.movesHistory.Add(new MovesHistory(GetComponent<Tiles>().gameId, executedMove));
                if (!GM.enabledHint)
                {
                    // With hints on, PathFinder is not called here, so `foundPath` stays false and
                    // this coroutine never calls LevelWon.
                    foundPath = GM.PathFinder();
                }
                
            }
            if(GM.enabledHint && !removingMove)
            {
                if (GM.typeOfThisLevel != 2)
                {
                    // Checks the newest history entry against the expected hint move; a different
                    // tile or direction calls BackupFromMove, while a match hides the hand and
                    // sets `hintMove`.
                    if (GM.movesHistory[GM.movesHistory.Count - 1].id != GM.move.id || GM.movesHistory[GM.movesHistory.Count - 1].move != GM.move.move)
                    {   
                        GM.BackupFromMove();
                    }
                    else
                    {
                        GM.hand.SetActive(false);
                        GM.hintMove = true;
                    }
                }
                else if (GM.typeOfThisLevel == 2)
                {
                    // Level type 2 compares against `movingMove` instead of `move`, and otherwise
                    // follows the same rule.
                    if (GM.movesHistory[GM.movesHistory.Count - 1].id != GM.movingMove.id || GM.movesHistory[GM.movesHistory.Count - 1].move != GM.movingMove.move)
                    {
                        GM.BackupFromMove();
                    }
                    else
                    {
                        GM.hand.SetActive(false);
                        GM.hintMove = true;
                    }
                }
            }

            // Level type 1 does not refresh the moves count display.
            if(GM.typeOfThisLevel != 1)
            {
                GM.UIM.RefreshMovesCount();
            }
        }
        if(foundPath && GM.playing)
        {
            GM.LevelWon();
        }
        yield return null;
    }

    public IEnumerator MoveTowardsTarget(Vector2 target, GameManager GM)
    {
        sliding = true;
        // Moves at 12 units per second, so one cell takes about 1/12 of a second, then snaps
        // exactly onto the target once within 0.02.
        while (Vector3.Distance(tr.localPosition, target) > 0.02f)
        {
            tr.localPosition = Vector3.MoveTowards(tr.localPosition, target, Time.deltaTime * 12);
            if(GM.typeOfThisLevel == 2 && GM.enabledHint)
            {
                // In level type 2 with hints on, the ball's hint position is refreshed every frame
                // so it follows the moving tile.
                GM.ball.GetComponent<BallScript>().RefreshHintPositionOnTile();
            }
            yield return null;
        }
        tr.localPosition = target;
        sliding = false;
    }

    /// <summary>
    /// Starts the coroutine that scales in the tile
    /// </summary>
    public void ShowTile()
    {
        StartCoroutine(RiseOfTheTile());
    }
    IEnumerator RiseOfTheTile()
    {
        // Grows 10 units per second and stops once x reaches 0.75, then snaps to full size; at 60
        // frames per second that is about five frames.
        while (tr.localScale.x < 0.75f)
        {
            tr.localScale += new Vector3(Time.deltaTime * 10, Time.deltaTime * 10);
            yield return null;
        }
        tr.localScale = new Vector3(1, 1);
    }

    // When win everything
    public void DestroyTile()
    {
        StartCoroutine(FallOfTile());
    }
    IEnumerator FallOfTile()
    {
        // The raised sorting order draws the falling tile above the other tiles; it goes back to 3
        // at the end.
        GetComponent<SpriteRenderer>().sortingOrder = 20;
        Vector3 resetPos = tr.position;
        float t = 0;
        // The fall has four timed phases, with a spin of 500 degrees per second throughout: a 0.12
        // s rise at 5 units per second (about 0.6 units), a 0.08 s spin with no movement, a 0.08 s
        // drop at 2 units per second, and a 0.35 s drop at 5 units per second.
        while(t < 0.12f)
        {
            tr.localPosition += new Vector3(0, Time.deltaTime * 5);
            tr.localRotation = Quaternion.Euler(new Vector3(0, 0, tr.localEulerAngles.z + 500 * Time.deltaTime));
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        t = 0;
        while (t < 0.08f)
        {
            tr.localRotation = Quaternion.Euler(new Vector3(0, 0, tr.localEulerAngles.z + 500 * Time.deltaTime));
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        t = 0;
        while (t < 0.08f)
        {
            tr.localPosition -= new Vector3(0, Time.deltaTime * 2);
            tr.localRotation = Quaternion.Euler(new Vector3(0, 0, tr.localEulerAngles.z + 500 * Time.deltaTime));
            t += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        t = 0;
        Color newC = GetComponent<SpriteRenderer>().color;
        while (t < 0.35f)
        {
            t += Time.deltaTime;
            tr.localPosition -= new Vector3(0, Time.deltaTime * 5);
            tr.localRotation = Quaternion.Euler(new Vector3(0, 0, tr.localEulerAngles.z + 500 * Time.deltaTime));
            // Alpha drops by deltaTime/0.35 each frame, so starting from 1 it reaches about zero
            // over the 0.35 s phase; the star gets the same colour.
            newC = new Color(newC.r, newC.g, newC.b, newC.a - Time.deltaTime / 0.35f);
            GetComponent<SpriteRenderer>().color = newC;
            if(starObj != null)
            {
                starObj.GetComponent<SpriteRenderer>().color = newC;
            }
            yield return new WaitForEndOfFrame();
        }
        // Restores the world position but keeps the faded colour and the spin; ResetTile sets both
        // back to their defaults.
        tr.position = resetPos;
        GetComponent<SpriteRenderer>().sortingOrder = 3;
    }
}
