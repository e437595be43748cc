/*
 * Turns a single-finger swipe on a tile into a one-cell slide on the board grid. Update finds the
 * tile under a new touch and stores its start position and grid cell. While the finger is down,
 * CheckDragging locks one of four directions and DragWithFinger makes the tile follow the finger
 * along that axis, but only into an empty, in-bounds cell. The move runs through ExecMove once the
 * tile passes half a cell, or on release past a quarter cell; a shorter drag slides back. ExecMove
 * updates GM.gameTiles, the move history, the hint check and the win check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SwipeManager : MonoBehaviour
{
    public GameManager GM;
    /// <summary>
    /// True from a qualifying touch until the drag ends, snaps back or triggers a move; Update only
    /// drags while it is set.
    /// </summary>
    bool check = false;
    Vector2 firstPress;
    Tiles tileScript;
    GameObject swipedTile = null;
    Touch t;
    public Transform tileTransform = null;
    Vector2 oldPosition;
    Vector2 actualTouchPosition;
    /// <summary>
    /// Distance between finger and tile on the drag axis, captured on the first drag frame; zero
    /// means not yet captured.
    /// </summary>
    float offset = 0.0f;
    int oldPosX, oldPosY;
    /// <summary>
    /// 1 up, 2 right, 3 down, 4 left; 9 matches no case below and means no direction chosen.
    /// </summary>
    uint direction;
    bool dirCheck = false;
    /// <summary>
    /// Set once ExecMove has been started for the current drag, so it is not started again on later
    /// frames or on release.
    /// </summary>
    bool moving = false;

    private void Awake()
    {
        // Gameplay reads only GetTouch(0), and Update ignores frames with more than one touch.
        Input.multiTouchEnabled = false;
    }

    public void ResetEverything()
    {
        // Also halts any slide or ExecMove still running, so a pending move never writes into the
        // grid after the reset.
        StopAllCoroutines();
        moving = false;
        check = false;
        dirCheck = false;
        offset = 0.0f;
        direction = 9;
        swipedTile = null;
        tileTransform = null;
        tileScript = null;
    }

    void Update()
    {
        // Input is ignored while the fullscreen blocker is shown or the level is still loading.
        if (GM.UIM.fullscreenBlocker.gameObject.activeInHierarchy || !GM.GFM.levelFullyLoaded) return;
        if (Input.touchCount == 1)
        {
            t = Input.GetTouch(0);
            if (t.phase == TouchPhase.Began)
            {
                // The ray starts at the touch's world point, so it returns the tile collider under
                // the finger; other tags are ignored.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(t.position), -Vector2.up);
                if (hit.collider != null)
                {
                    if (hit.collider.tag == "corner" || hit.collider.tag == "straight" || hit.collider.tag == "empty")
                    {
                        firstPress = t.position;
                        swipedTile = hit.collider.gameObject;
                        tileTransform = swipedTile.transform;
                        tileScript = swipedTile.GetComponent<Tiles>();
                        oldPosition = tileTransform.localPosition;
                        // Casting truncates the local position to the grid cell index used with
                        // GM.gameTiles.
                        oldPosX = (int)oldPosition.x;
                        oldPosY = (int)oldPosition.y;
                        check = true;
                        // A new drag starts clean, even while the last move's tile still slides.
                        moving = false;
                        direction = 9;
                    }
                }
            }

            // Runs every frame of an active drag, including the Ended frame, so the last finger
            // position is applied before the release is judged.
            if (check && GM.playing)
            {
                CheckDragging();
                DragWithFinger();

                if (t.phase == TouchPhase.Ended)
                {
                    if (!moving && GM.playing)
                    {
                        // On release, a tile moved more than a quarter cell but not yet triggered
                        // still counts as a move; a shorter drag slides back to its start.
                        if (Vector2.Distance(oldPosition, tileTransform.localPosition) > 0.25f)
                        {
                            StartCoroutine(ExecMove());
                        }
                        else
                        {
                            StartCoroutine(tileScript.MoveTowardsTarget(oldPosition, GM));
                        }
                    }
                    moving = false;
                    check = false;
                    dirCheck = false;
                    offset = 0.0f;
                    direction = 9;
                }
            }

            // A revert requested elsewhere cancels any drag, slides the current tile back and
            // clears the flag. It is checked only while exactly one touch is down.
            if (GM.GFM.revertMoveInMovingMode)
            {
                moving = false;
                check = false;
                dirCheck = false;
                offset = 0.0f;
                direction = 9;
                if (tileTransform != null)
                {
                    StartCoroutine(tileScript.MoveTowardsTarget(oldPosition, GM));
                }
                GM.GFM.revertMoveInMovingMode = false;
            }
        }
    }

    void CheckDragging()
    {
        if (GM.UIM.fullscreenBlocker.gameObject.activeInHierarchy) return;
        // The direction is fixed once, after the finger has moved more than 0.1 world units, and
        // stays fixed for the rest of the drag.
        if (!dirCheck && Vector2.Distance(Camera.main.ScreenToWorldPoint(t.position), Camera.main.ScreenToWorldPoint(firstPress)) > 0.1f)
        {
            dirCheck = true;
            // The axis comes from the larger screen delta. For example, a delta of (30, -10) gives
            // |30| > |10| and x > 0, so direction 2, right.
            Vector2 delta = t.position - firstPress;
            if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                if (delta.x > 0)
                {
                    direction = 2;
                }
                else
                {
                    direction = 4;
                }
            }
            else
            {
                if (delta.y > 0)
                {
                    direction = 1;
                }
                else
                {
                    direction = 3;
                }
            }
        }
    }

    void DragWithFinger()
    {
        if (GM.UIM.fullscreenBlocker.gameObject.activeInHierarchy) return;
        // Each case drags only if the next cell in that direction is inside the sizeOfGame board,
        // holds no tile and the tile is movable; otherwise the tile stays put.
        switch (direction)
        {
            case 1:
                if ((oldPosY < GM.LLM.sizeOfGame - 1) && GM.gameTiles[oldPosX, oldPosY + 1] == null && tileScript.movable)
                {
                    actualTouchPosition = Camera.main.ScreenToWorldPoint(t.position);
                    actualTouchPosition.x = tileTransform.position.x;
                    // Keeping the first-frame offset stops the tile jumping to the finger. For
                    // example, finger at y 3.4 and tile at 3.0 give offset 0.4, so a finger at 3.9
                    // puts the tile at 3.5.
                    if (offset == 0)
                    {
                        offset = actualTouchPosition.y - tileTransform.position.y;
                    }
                    actualTouchPosition.y -= offset;
                    tileTransform.position = actualTouchPosition;
                    // Dragging backward more than 0.1 past the start cell resets the tile and ends
                    // the drag, so a tile cannot be pulled the other way.
                    if (tileTransform.localPosition.y < (oldPosY - 0.1f))
                    {
                        tileTransform.localPosition = oldPosition;
                        check = false;
                        dirCheck = false;
                        offset = 0.0f;
                        direction = 9;
                    }
                }
                break;

            case 2:
                if ((oldPosX < GM.LLM.sizeOfGame - 1) && GM.gameTiles[oldPosX + 1, oldPosY] == null && tileScript.movable)
                {
                    actualTouchPosition = Camera.main.ScreenToWorldPoint(t.position);
                    actualTouchPosition.y = tileTransform.position.y;
                    if (offset == 0)
                    {
                        offset = actualTouchPosition.x - tileTransform.position.x;
                    }
                    actualTouchPosition.x -= offset;
                    tileTransform.position = actualTouchPosition;
                    if (tileTransform.localPosition.x < (oldPosX - 0.1f))
                    {
                        tileTransform.localPosition = oldPosition;
                        check = false;
                        dirCheck = false;
                        offset = 0.0f;
                        direction = 9;
                    }
                }
                break;

            case 3:
                if ((oldPosY > 0) && GM.gameTiles[oldPosX, oldPosY - 1] == null && tileScript.movable)
                {
                    actualTouchPosition = Camera.main.ScreenToWorldPoint(t.position);
                    actualTouchPosition.x = tileTransform.position.x;
                    if (offset == 0)
                    {
                        offset = actualTouchPosition.y - tileTransform.position.y;
                    }
                    actualTouchPosition.y -= offset;
                    tileTransform.position = actualTouchPosition;
                    if (tileTransform.localPosition.y > (oldPosY + 0.1f))
                    {
                        tileTransform.localPosition = oldPosition;
                        check = false;
                        dirCheck = false;
                        offset = 0.0f;
                        direction = 9;
                    }
                }
                break;

            case 4:
                if ((oldPosX > 0) && GM.gameTiles[oldPosX - 1, oldPosY] == null && tileScript.movable)
                {
                    actualTouchPosition = Camera.main.ScreenToWorldPoint(t.position);
                    actualTouchPosition.y = tileTransform.position.y;
                    if (offset == 0)
                    {
                        offset = actualTouchPosition.x - tileTransform.position.x;
                    }
                    actualTouchPosition.x -= offset;
                    tileTransform.position = actualTouchPosition;
                    if (tileTransform.localPosition.x > (oldPosX + 0.1f))
                    {
                        tileTransform.localPosition = oldPosition;
                        check = false;
                        dirCheck = false;
                        offset = 0.0f;
                        direction = 9;
                    }
                }
                break;
        }

        // Past half a cell the move commits at once, without waiting for release; moving is set
        // even when tileScript.playing is false, so release does not retry it.
        if (Vector2.Distance(oldPosition, tileTransform.localPosition) > 0.5 && !moving)
        {
            if (tileScript.playing)
                StartCoroutine(ExecMove());
            moving = true;
            check = false;
            dirCheck = false;
            offset = 0.0f;
        }
    }

    IEnumerator ExecMove()
    {
        if (GM.UIM.fullscreenBlocker.gameObject.activeInHierarchy || !GM.GFM.levelFullyLoaded)
            yield break;

        if (tileScript == null)
            yield break;

        Vector2 placeToGo = Vector2.zero;
        // This move's tile and cell, as a new touch takes the fields while the tile slides.
        GameObject movedTile = swipedTile;
        Tiles movedTileScript = tileScript;
        int movedX = oldPosX, movedY = oldPosY;

        // Maps direction to the move code stored in history: up 0, right 1, down 2, left 3.
        int executedMove = (int)direction - 1;
        bool foundPath = false;
        bool removingMove = false;

        GM.GFM.AM.PlayTileSwipeSound();
        switch (direction)
        {
            case 1:
                placeToGo = Vector2.up;
                break;

            case 2:
                placeToGo = Vector2.right;
                break;

            case 3:
                placeToGo = Vector2.down;
                break;

            case 4:
                placeToGo = Vector2.left;
                break;

            default:
                placeToGo = Vector2.zero;
                break;
        }
        // The grid is only updated after the slide finishes; the target is the start position plus
        // one unit cell.
        yield return StartCoroutine(tileScript.MoveTowardsTarget(oldPosition + placeToGo, GM));
        // The old cell is cleared before the new one is filled, using the cell saved at the start
        // of this move.
        GM.gameTiles[movedX, movedY] = null;
        movedX += (int)placeToGo.x;
        movedY += (int)placeToGo.y;
        GM.gameTiles[movedX, movedY] = movedTile;

        if (!removingMove && GM.playing)
        {
            GM.movesHistory.Add(new MovesHistory(movedTileScript.gameId, executedMove));
            if (!GM.enabledHint)
            {
                foundPath = GM.PathFinder();
            }
        }

        // With hints on, the newest history entry is compared with the expected hint move. A
        // mismatch calls BackupFromMove; a match hides the hand and sets hintMove.
        if (GM.enabledHint && !removingMove)
        {
            if (GM.typeOfThisLevel != 2)
            {
                // Levels of any type except 2 check against GM.move; type 2 checks against
                // GM.movingMove.
                if (GM.movesHistory[(GM.movesHistory.Count - 1)].id != GM.move.id || GM.movesHistory[(GM.movesHistory.Count - 1)].move != GM.move.move)
                {
                    GM.BackupFromMove();
                }
                else
                {
                    GM.hand.SetActive(false);
                    GM.hintMove = true;
                }
            }
            else
            {
                if (GM.movesHistory[(GM.movesHistory.Count - 1)].id != GM.movingMove.id || GM.movesHistory[(GM.movesHistory.Count - 1)].move != GM.movingMove.move)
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

        // Level type 1 does not refresh the move counter.
        if (GM.typeOfThisLevel != 1) GM.UIM.RefreshMovesCount();
        if (foundPath && GM.playing)
        {
            GM.LevelWon();
        }
        // A drag begun while this tile slid keeps its own state.
        if (!check)
        {
            // Only cleared when no new drag is active, so a later swipe's direction is not
            // overwritten.
            moving = false;
            direction = 9;
        }

        yield return null;
    }
}
